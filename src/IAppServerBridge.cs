using System;
using System.Runtime.InteropServices;

namespace AppServerProxy 
{
	/// <summary>
	/// Documentación de la Interface:
	/// Esta interface sirve de comunicacion con el Cliente RvMenu y el Servidor KGnLgorfBD
	/// </summary>
	[ 
	ComVisibleAttribute(true),
	GuidAttribute( "C56CE36E-6854-4DEE-8122-ED5EC4C2B551")
	]
	public interface IAppServerBridge
	{
		/// <summary>
		/// Documentación del método Set_AppServer:
		/// Este metodo se encarga de realizar la cadena de conexion que 
		/// Sera utilizada cuando se halla realizado el Login
		/// </summary>
		void  Set_Appserver(String endpointName, String url);
		/// <summary>
		/// Documentación del método ProgramLogin: 
		/// Este metodo se encarga de realizar el Login
		/// </summary>
		int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError);
		/// <summary>
		/// Documentación del metodo Generic: 
		/// Este metodo se encarga de llamar genericamente
		/// </summary>
		int Generic(Object pDataIN, out Object pDataOUT);
		/// <summary>
		/// Documentación del metodo BuscarFechaServidor: 		
		/// </summary>
		DateTime BuscarFechaServidor();
		/// <summary>
		/// Documentación del método ActualizarSalidas:
		/// Este metodo se encarga de Actualizar las Salidas
		/// </summary>
		void ActualizarSalidas(String pStCodProg);
		/// <summary>
		/// Documentación del metodo BuscarPathProgramaArreglo:
		/// Este Metodo se encarga de buscar el Path del programa
		/// </summary>
		void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT);
		/// <summary>
		/// Documentación del metodo GenerarRMT
		/// Este Metodo se encarga de Generar RMT
		/// </summary>
		Int32 GenerarRMT(Object pDataIN);
		/// <summary>
		/// Documentación del método AsignaEmpresa:
		/// Este metodo se encarga de asignar la Empresa
		/// </summary>
		void AsignaEmpresa(Object pDataIN);
		/// <summary>
		/// Documentación del método EjecutarSQL:
		/// Este metodo se encarga de realizar cualquier Comando SQL
		/// </summary>
		int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError);  
	}
}
