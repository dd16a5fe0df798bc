using System;
using AppServerProxy;

namespace Cliente
{
    /// <summary>
    /// The COM client's part: connects, logs in and asks the server's date.
    /// Arguments: the server's URL, the user and the password.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            ComAppServerBridge bridge = new ComAppServerBridge();
            bridge.Set_Appserver("NetTcpBinding_IAppServerService", args[0]);
            Object dataOut;
            String txtError;
            int resultado = bridge.ProgramLogin(new Object[] { args[1], args[2] }, out dataOut, out txtError);
            Console.WriteLine("ProgramLogin: " + resultado);
            Console.WriteLine("Datos: " + String.Join(",", (Object[])dataOut));
            Console.WriteLine("Error: " + txtError);
            if (resultado == 0)
            { Console.WriteLine("Fecha del servidor: " + bridge.BuscarFechaServidor()); }
            bridge.Dispose();
        }
    }
}
