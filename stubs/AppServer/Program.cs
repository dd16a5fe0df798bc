// Stand-in for the application server: starts the stand-in service and keeps it up until stopped.
using System;
using System.Threading;

namespace AppServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "net.tcp://localhost:8733/AppServer";
            string password = args.Length > 1 ? args[1] : "";
            using (AppServerService.Open(address, password))
            {
                Console.WriteLine("Servidor de aplicaciones (stand-in) en " + address);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
