// Stand-in for the application server: the service behind IAppServerService, with a login per
// session and records per provider that it keeps while it runs. It is no copy of the real server's
// business rules; every answer comes from the input and what it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using AppServerProxy.ServiceReference;

namespace AppServerStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        private static readonly Dictionary<string, List<string>> Records = new Dictionary<string, List<string>>();
        private static string password;
        private string user;
        private string company;

        /// <summary>
        /// Opens the stand-in at the net.tcp address; a login with the password succeeds.
        /// </summary>
        public static ServiceHost Open(string address, string loginPassword)
        {
            password = loginPassword;
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            return host;
        }

        private void RequireLogin()
        {
            if (user == null)
            { throw new FaultException("Se requiere iniciar sesión antes de llamar al servidor"); }
        }

        private static List<string> Provider(string name)
        {
            List<string> list;
            if (!Records.TryGetValue(name, out list))
            { Records[name] = list = new List<string>(); }
            return list;
        }

        private void Add(string providerName, IEnumerable<object> values)
        {
            RequireLogin();
            lock (Records)
            { Provider(providerName).AddRange(values.Select(Convert.ToString)); }
        }

        private static string Join(IEnumerable<object> values)
        {
            return string.Join(",", values.Select(Convert.ToString));
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (pDataIN != null && pDataIN.Length > 1 && Convert.ToString(pDataIN[1]) == password)
            {
                user = Convert.ToString(pDataIN[0]);
                pDataOUT = new object[] { user };
                pStError = "";
                return 0;
            }
            pDataOUT = new object[0];
            pStError = "Inicio de sesión rechazado: usuario o contraseña no válidos";
            return 1;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Add(ProviderName, new[] { Delta });
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RequireLogin();
            lock (Records)
            {
                List<string> records = Provider(ProviderName);
                List<string> taken = Count == -1 ? records.ToList() : records.Take(Count).ToList();
                RecsOut = taken.Count;
                OwnerData = Join(new object[] { CommandText }.Concat(Params ?? new object[0]));
                return string.Join("\n", taken);
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            RequireLogin();
            return Join(Data ?? new object[0]);
        }

        public object AS_GetProviderNames()
        {
            RequireLogin();
            lock (Records)
            { return string.Join(",", Records.Keys); }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            RequireLogin();
            lock (Records)
            { return Provider(ProviderName).Count; }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            RequireLogin();
            lock (Records)
            { return Provider(ProviderName).IndexOf(Convert.ToString(Row)); }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Add(ProviderName, new object[] { CommandText });
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            RequireLogin();
            object[] values = pDataIN ?? new object[0];
            pDataOUT = new object[] { user, company }.Concat(values).ToArray();
            return values.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            RequireLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Add("Salidas", new object[] { pStCodProg });
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            RequireLogin();
            pDataOUT = (pArrPrograma ?? new object[0])
                .Select(codigo => (object)Path.Combine(Environment.CurrentDirectory, Convert.ToString(codigo))).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            object[] values = pDataIN ?? new object[0];
            Add("RMT", values);
            return values.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            RequireLogin();
            company = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            RequireLogin();
            string statement = pDataIN == null || pDataIN.Length == 0 ? "" : Convert.ToString(pDataIN[0]);
            if (statement.Trim().Length == 0)
            {
                pDataOUT = new object[0];
                pStError = "La sentencia SQL está vacía";
                return 1;
            }
            Add("SQL", new object[] { statement });
            pDataOUT = pDataIN.Skip(1).ToArray();
            pStError = "";
            return 0;
        }
    }
}
