using System;
using System.Runtime.InteropServices;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using KactusDiscovery;

namespace AppServerProxy
{
    /// <summary>
    /// Documentación de la Clase:
    /// Este Class permite controlar la comunicación entre el Cliente (RvMenu) y el Servidor (KGnlgorfWCF).
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("907B211F-16A9-4557-B3AA-A2F27DB79C17"), ProgId("KGnLgorfBD.KGnLgorf"), ComVisible(true)]
    public class ComAppServerBridge : IAppServerBridge, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Text shown to the user when a call fails because of a dropped channel or inactivity; it
        /// is used in place of the exception's own message.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        AppServerProxy.ServiceReference.IAppServerService com;
        /// <summary>
        /// Documentación de la variable g_data_in:
        /// Varible que contiene el DATA que se envia al metodo ProgramLogin, cuando el canal se cae
        /// </summary>
        private Object g_data_in;
        /// <summary>
        /// Documentación de la variable g_data_out:
        /// Varible que contiene el DATAOUT que se envia al metodo ProgramLogin, cuando el canal se cae
        /// </summary>
        private Object g_data_out;
        /// <summary>
        /// Documentación de la variable g_Txterror:
        /// Varible que contiene el Txterror que se envia al metodo ProgramLogin, cuando el canal se cae
        /// </summary>
        private String g_Txterror;

        /// <summary>
        /// Documentación de la variable g_endpointName:
        /// Varible que contiene el nombre de la configuración de EndPoint, cuando el canal se cae
        /// </summary>
        private String g_endpointName;

        /// <summary>
        /// Documentación de la variable g_url:
        /// Varible que contiene la URL del EndPoint, cuando el canal se cae
        /// </summary>
        private String g_url;

        public Object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Object Resultado;
            try
            {
                Resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull so the COM caller receives an empty variant
                // it can test, rather than a null reference.
                if (Resultado == null)
                { return (DBNull.Value); }
                return Resultado;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // A dropped channel or a timeout reconnects and logs in again, but the delta is not
                // sent a second time, as the first call may have reached the server before the
                // channel dropped; the caller is told with the inactivity message.
                InicializaServer();
                throw new COMException(e.GetType().FullName + Message);

            }
            catch (System.TimeoutException e)
            {
                InicializaServer();
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                // Any other error is passed to COM with the exception type name directly followed
                // by its message, with no separator.
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public Object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null command text is sent as an empty string.
            if (CommandText == null)
            { CommandText = ""; }
            Object[] ParametrosConn;
            // DBNull is replaced by an empty string, so the check below then wraps it as a
            // one-element array holding "".
            if (Params is System.DBNull)
            { Params = ""; }
            // The service takes an object array; any single value that is not an array is wrapped
            // in a one-element array, so a scalar 5 is sent as { 5 }.
            if ((Params is object[]) && !(Params is System.DBNull))
            {
                ParametrosConn = (Object[])Params;
            }
            else
            {
                ParametrosConn = new Object[1];
                ParametrosConn[0] = Params;
            }

            try
            {
                Object Resultado;
                Resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParametrosConn, ref OwnerData);
                // Params is set to an empty string after the call instead of the array the server
                // sent back, so the caller never sees returned parameters.
                Params = "";
                return Resultado;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                Object Resultado;
                Resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParametrosConn, ref OwnerData);
                Params = "";
                return Resultado;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                Object Resultado;
                Resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParametrosConn, ref OwnerData);
                Params = "";
                return Resultado;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public Object AS_DataRequest(string ProviderName, object Data)
        {
            Object[] ParametrosConn;
            if (!(Data is System.DBNull))
            {
                // Anything other than DBNull must already be an object array; other types fail
                // this cast outside the try and reach the caller as InvalidCastException, not
                // COMException.
                ParametrosConn = (Object[])Data;
            }
            else
            {
                // DBNull is sent as a one-element array holding "".
                ParametrosConn = new Object[1];
                ParametrosConn[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, ParametrosConn);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                // Only channel drops are retried here; a timeout is reported to the caller with
                // the inactivity message.
                return com.AS_DataRequest(ProviderName, ParametrosConn);
            }
            catch (System.TimeoutException e)
            {
                // Timeouts are reported with the fixed inactivity message, so the caller sees the
                // exception type followed by a prompt to log in again, not the original text.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public Object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public Object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public Object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // AS_Execute never reconnects: channel drops and timeouts both surface as
                // COMException.
                com.AS_Execute( ProviderName,  CommandText, ref  Params, ref  OwnerData);
                return;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                 throw new COMException(e.Message);
               
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }



        /// <summary>
        /// Documentación del Metodo Set_AppServer
        /// Esta Función permite cargar el appServer en el cliente
        /// </summary>
        /// <param name="endpointName"></param>
        /// <param name="url"></param>
        public void Set_Appserver(String endpointName, String url)
        {
            this.g_endpointName = endpointName;
            this.g_url = url;
            // Creates a new channel on every call; the one it replaces is aborted.
            if (com != null)
            { ((System.ServiceModel.IClientChannel)com).Abort(); }
            com = new KactusDiscovery.ServiceWrapper<AppServerProxy.ServiceReference.IAppServerService>(endpointName, url).Channel;
        }
        /// <summary>
        /// Documentación del metodo InicializaServer:
        /// En este metodo se realiza la inicializacion cuando el cliente 
        /// detecte que se cayo el servicio.
        /// </summary>
        private void InicializaServer()
        {

            // Reconnect rebuilds the channel from the endpoint name and URL stored by the last
            // Set_Appserver call, so Set_Appserver must have run before any retry path; with both
            // still null the wrapper is built from nulls.
            Set_Appserver(g_endpointName, g_url);
            // The service contract requires a session, so a new channel carries no login; the
            // stored login data is replayed here. A result of 1 is treated as login failure and
            // raised with the server's error text, so the retry that follows never runs.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                // g_Txterror and g_data_out are overwritten by every replayed login, so they
                // always hold the latest reconnect's result.
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Empty handler; nothing attaches it to the channel.
        /// </summary>
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (com != null)
            {
                // A faulted channel cannot be closed cleanly, so it is aborted; otherwise Close
                // ends the session in an orderly way.
                if (((System.ServiceModel.IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            }
        }
        #endregion


        /// <summary>
        /// Documentación del método ProgramLogin:
        /// Este metodo se encarga de realizar el Login del Servicio WCF
        /// </summary>
        /// <param name="p_data_in"></param>
        /// <param name="p_data_out"></param>
        /// <param name="p_txtError"></param>
        /// <returns></returns>
        public int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError)
        {
            try
            {
                // The input is stored before the cast and the call, so a later reconnect replays
                // it even if this login fails; a value that is not an object array is still stored
                // and then fails the cast on every replay.
                g_data_in = p_data_in;
                Object[] pData_IN = (Object[])p_data_in;
                Object[] pDataOUT;
                int Resultado = com.ProgramLogin(pData_IN, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return Resultado;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Channel and timeout errors return 1 with the error text instead of throwing, so
                // InicializaServer raises them and the retry does not run.
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (System.TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);

            }
        }

        /// <summary>
        /// Documentación del método Generic:
        /// Este metodo se encarga de realizar el Metodo Generico 
        /// </summary>
        /// <param name="pDataIN"></param>
        /// <param name="pDataOUT"></param>
        /// <returns></returns>
        public int Generic(Object pDataIN, out Object pDataOUT)
        {
            Object[] pData_IN;
            // DBNull is sent as a one-element array holding ""; any other value must be an object
            // array, and a failed cast here is outside the try.
            if (pDataIN is System.DBNull)
            {
                pData_IN = new Object[1];
                pData_IN[0] = "";
            }
            else
            {
                pData_IN = (Object[])pDataIN;
            }
            try
            {
                Object[] pData_OUT;
                int Resultado = com.Generic(pData_IN, out pData_OUT);
                pDataOUT = pData_OUT;
                return Resultado;

            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Generic and the utility calls below do not reconnect; a dropped channel is
                // reported with the inactivity message, and the client must log in again itself.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);

            }
        }
        /// <summary>
        /// Documentación del método BuscarFechaServidor:
        /// Este metodo se encarga de buscar la fecha del Servidor
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Message text is the exception type, two spaces, then the inactivity prompt.
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);

            }
        }

        /// <summary>
        /// Documentación del método ActualizarSalidas:
        /// Este metodo se encarga de Actualizar Las Salidas
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);

            }
        }

        /// <summary>
        /// Documentación del método BuscarPathProgramaArreglo:
        /// Este metodo se encarga de Buscar el Path Programa
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a wrong argument type reaches COM as a
                // COMException naming InvalidCastException.
                Object[] pArr_IN = (Object[])pArrPrograma;
                Object[] pArr_OUT;
                com.BuscarPathProgramaArreglo(pArr_IN, pStParams, pStTipUsua, pStCodUsua, out pArr_OUT);
                pDataOUT = pArr_OUT;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + "  " + e.Message);

            }
        }

        /// <summary>
        /// Documentación del método GenerarRMT:
        /// Este metodo se encarga de Generar RMT
        /// </summary>
        public Int32 GenerarRMT(Object pDataIN)
        {
            try
            {
                Object[] pArr_IN = (Object[])pDataIN;
                return com.GenerarRMT(pArr_IN);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);

            }
        }

        /// <summary>
        /// Documentación del método AsignaEmpresa:
        /// Este metodo se encarga de asignar la empresa
        /// </summary>
        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                Object[] pData_IN = (Object[])pDataIN;
                com.AsignaEmpresa(pData_IN);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + "  " + e.Message);

            }
        }


        /// <summary>
        /// Documentación del método EjecutarSQL:
        /// Este metodo se encarga de ejecutar cualquier comando SQL
        /// </summary>
        public int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError)
        {
            try
            {
                Object[] pData_IN = (Object[])pDataIN;
                Object[] pData_OUT;
                int Resultado = com.EjecutarSQL(pData_IN, out pData_OUT, out pStError);
                pDataOUT = pData_OUT;
                return Resultado;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // As in AS_ApplyUpdates, a drop reconnects and logs in again but does not run the
                // statement a second time, as it may already have run before the drop.
                InicializaServer();
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                InicializaServer();
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);

            }
        }


    }
}
