using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using AppServerProxy;
using AppServerProxy.ServiceReference;
using AppServerStandIn;
using Xunit;

namespace AppServerProxy.Tests
{
    /// <summary>
    /// The stand-in application server, hosted in the test process.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const string Address = "net.tcp://localhost:8734/AppServer";
        public const string Password = "clave";
        public const string LosingAddress = "net.tcp://localhost:8735/AppServer";
        /// <summary>
        /// Field initializers run in textual order, so this Open sets the shared static password to
        /// "clave" before the losing host below is opened; LoseWriteAnswers.Open sets no password
        /// of its own.
        /// </summary>
        public ServiceHost Host = AppServerService.Open(Address, Password);
        public ServiceHost LosingHost = LoseWriteAnswers.Open(LosingAddress);

        /// <summary>
        /// Closes the host, dropping every session, and opens it again with the password.
        /// </summary>
        public void Restart(string password)
        {
            // The old host must be closed first so that the new one can listen on the same
            // address. Open also replaces the static password, which the losing host then uses as
            // well.
            Host.Close();
            Host = AppServerService.Open(Address, password);
        }

        public void Dispose()
        {
            Host.Close();
            LosingHost.Abort();
        }
    }

    /// <summary>
    /// Hosts the stand-in so that it carries out AS_ApplyUpdates and EjecutarSQL but drops the
    /// session instead of answering them, as when a channel drops after the server did the work.
    /// </summary>
    public class LoseWriteAnswers : IEndpointBehavior, IDispatchMessageInspector
    {
        /// <summary>
        /// Same service and binding as AppServerService.Open, with this inspector added to the
        /// endpoint and the password left as the last Open set it.
        /// </summary>
        public static ServiceHost Open(string address)
        {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), address)
                .Behaviors.Add(new LoseWriteAnswers());
            host.Open();
            return host;
        }

        /// <summary>
        /// The returned object is the correlation state that the dispatcher hands to
        /// BeforeSendReply once the operation has run. For example, an action ending in
        /// "/EjecutarSQL" returns the session's channel, while one ending in "/Generic" returns
        /// null and is answered normally.
        /// </summary>
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            // Mono hands no channel to the inspector; the operation's context holds it.
            string action = request.Headers.Action;
            return action.EndsWith("/AS_ApplyUpdates") || action.EndsWith("/EjecutarSQL") ? OperationContext.Current.Channel : null;
        }

        /// <summary>
        /// Runs after the operation has already changed the records, so aborting here loses only
        /// the reply, and the client sees a failed call for work that was done.
        /// </summary>
        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            if (correlationState != null)
            { ((ICommunicationObject)correlationState).Abort(); }
        }

        /// <summary>
        /// The inspector is only added on the dispatch side; the other three behavior members have
        /// nothing to do.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }
        public void Validate(ServiceEndpoint endpoint) { }
    }

    /// <summary>
    /// IClassFixture gives every test in this class the same ServerFixture, so a Restart in one
    /// test drops the sessions of any bridge still in use.
    /// </summary>
    public class ComAppServerBridgeTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Text that a call is expected to end with when its session is gone and the bridge does
        /// not retry it.
        /// </summary>
        private const string Inactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        private readonly ServerFixture server;

        public ComAppServerBridgeTests(ServerFixture server)
        {
            this.server = server;
        }

        private static ComAppServerBridge Connect(string address = ServerFixture.Address)
        {
            ComAppServerBridge bridge = new ComAppServerBridge();
            bridge.Set_Appserver("NetTcpBinding_IAppServerService", address);
            return bridge;
        }

        private static ComAppServerBridge LogIn(string address = ServerFixture.Address)
        {
            ComAppServerBridge bridge = Connect(address);
            object dataOut;
            string error;
            Assert.Equal(0, bridge.ProgramLogin(new object[] { "ana", ServerFixture.Password }, out dataOut, out error));
            return bridge;
        }

        private static object Records(ComAppServerBridge bridge, string provider)
        {
            int recsOut;
            object parameters = DBNull.Value;
            object owner = null;
            return bridge.AS_GetRecords(provider, -1, out recsOut, 0, "SELECT", ref parameters, ref owner);
        }

        [Fact]
        public void ProgramLogin_AcceptsThePasswordAndRefusesAnother()
        {
            ComAppServerBridge bridge = Connect();
            object dataOut;
            string error;
            Assert.Equal(0, bridge.ProgramLogin(new object[] { "ana", ServerFixture.Password }, out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, dataOut);
            // A fresh bridge is used so that the refused login does not run in the session that
            // has just logged in.
            Assert.Equal(1, Connect().ProgramLogin(new object[] { "ana", "otra" }, out dataOut, out error));
            Assert.Contains("rechazado", error);
        }

        [Fact]
        public void ProviderReads_SeeTheRecordsWrittenBefore()
        {
            ComAppServerBridge bridge = LogIn();
            int errors;
            object owner = null;
            foreach (string delta in new[] { "a", "b", "c" })
            { bridge.AS_ApplyUpdates("Lecturas", delta, 0, out errors, ref owner); }

            int recsOut;
            object parameters = new object[] { 1, "x" };
            Assert.Equal("a\nb", bridge.AS_GetRecords("Lecturas", 2, out recsOut, 0, "SELECT", ref parameters, ref owner));
            Assert.Equal(2, recsOut);
            Assert.Equal("SELECT,1,x", owner);
            // AS_GetParams answers with the provider's record count, 3, and AS_RowRequest with the
            // zero-based position of "b", 1.
            Assert.Equal(3, bridge.AS_GetParams("Lecturas", ref owner));
            Assert.Equal(1, bridge.AS_RowRequest("Lecturas", "b", 0, ref owner));
            Assert.Equal("p,q", bridge.AS_DataRequest("Lecturas", new object[] { "p", "q" }));
            Assert.Contains("Lecturas", ((string)bridge.AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void ProviderWrites_AreSeenInALaterRead()
        {
            ComAppServerBridge bridge = LogIn();
            int errors;
            object owner = null;
            Assert.Equal(DBNull.Value, bridge.AS_ApplyUpdates("Escrituras", "d1", 0, out errors, ref owner));
            object parameters = "p";
            bridge.AS_Execute("Escrituras", "UPDATE t", ref parameters, ref owner);
            Assert.Equal("d1\nUPDATE t", Records(bridge, "Escrituras"));

            // A delta that the server applied before the channel dropped is not sent again.
            Assert.Throws<COMException>(() => LogIn(ServerFixture.LosingAddress).AS_ApplyUpdates("Perdidas", "d2", 0, out errors, ref owner));
            // Exactly "d2" means the delta was stored once, even though the call failed on the
            // client.
            Assert.Equal("d2", Records(bridge, "Perdidas"));
        }

        [Fact]
        public void Generic_SendsTheValuesAndReturnsTheAnswer()
        {
            object dataOut;
            Assert.Equal(2, LogIn().Generic(new object[] { "uno", 2 }, out dataOut));
            Assert.Equal(new object[] { "ana", null, "uno", 2 }, dataOut);
        }

        [Fact]
        public void BuscarFechaServidor_ReturnsTheServersDate()
        {
            // Server and test share a process and clock, so a one-minute window is enough.
            Assert.InRange(LogIn().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ProgramUtilities_ReachTheServer()
        {
            ComAppServerBridge bridge = LogIn();
            object dataOut;
            // The company is held per session, so the Generic call below must go through the same
            // bridge to see "ACME".
            bridge.AsignaEmpresa(new object[] { "ACME" });
            bridge.Generic(new object[0], out dataOut);
            Assert.Equal("ACME", ((object[])dataOut)[1]);

            bridge.ActualizarSalidas("PRG1");
            Assert.Contains("PRG1", (string)Records(bridge, "Salidas"));
            bridge.BuscarPathProgramaArreglo(new object[] { "PRG1" }, "", "A", "ana", out dataOut);
            Assert.Equal(new object[] { Path.Combine(Environment.CurrentDirectory, "PRG1") }, dataOut);
            Assert.Equal(2, bridge.GenerarRMT(new object[] { "r1", "r2" }));
            Assert.Equal("r1\nr2", Records(bridge, "RMT"));
        }

        [Fact]
        public void EjecutarSQL_RunsAStatementAndRefusesAnEmptyOne()
        {
            ComAppServerBridge bridge = LogIn();
            object dataOut;
            string error;
            Assert.Equal(0, bridge.EjecutarSQL(new object[] { "DELETE FROM t", "p" }, out dataOut, out error));
            Assert.Equal(new object[] { "p" }, dataOut);
            Assert.Equal(1, bridge.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Contains("vacía", error);

            // A statement that the server ran before the channel dropped is not run again.
            Assert.Throws<COMException>(() => LogIn(ServerFixture.LosingAddress).EjecutarSQL(new object[] { "DELETE FROM perdidas" }, out dataOut, out error));
            // "SQL" also holds "DELETE FROM t" from above; Assert.Single with a value requires
            // exactly one entry equal to the lost statement, so the statement was not run a second
            // time.
            Assert.Single(((string)Records(bridge, "SQL")).Split('\n'), "DELETE FROM perdidas");
        }

        [Fact]
        public void AfterTheChannelDrops_RetryingCallsLogInAgainAndOthersReportInactivity()
        {
            ComAppServerBridge retrying = LogIn();
            ComAppServerBridge other = LogIn();
            // Restart drops both sessions while keeping the password, so a replayed login can
            // succeed.
            server.Restart(ServerFixture.Password);

            // The test expects AS_GetRecords to log in again with the stored credentials and
            // repeat the read; the provider is empty, so the result is "".
            Assert.Equal("", Records(retrying, "SinRegistros"));
            object dataOut;
            // Generic is expected not to be retried: the message is an exception type name, such
            // as one starting with "System." and ending with "Exception", followed directly by the
            // inactivity text.
            COMException e = Assert.Throws<COMException>(() => other.Generic(new object[0], out dataOut));
            Assert.StartsWith("System.", e.Message);
            Assert.EndsWith("Exception" + Inactividad, e.Message);
        }

        [Fact]
        public void AReplayedLoginThatTheServerRefuses_RaisesItsTextAndDoesNotRetry()
        {
            ComAppServerBridge bridge = LogIn();
            server.Restart("nueva");
            try
            {
                COMException e = Assert.Throws<COMException>(() => Records(bridge, "SinRegistros"));
                Assert.Contains("rechazado", e.Message);
            }
            finally
            {
                // Puts the original password back for the later tests and for the losing host,
                // which shares it.
                server.Restart(ServerFixture.Password);
            }
        }

        [Fact]
        public void AServerFault_ArrivesWithTheServersText()
        {
            COMException e = Assert.Throws<COMException>(() => Connect().BuscarFechaServidor());
            Assert.Equal("Se requiere iniciar sesión antes de llamar al servidor", e.Message);
        }

        [Fact]
        public void ACallAfterDispose_FailsAsCOMException()
        {
            ComAppServerBridge bridge = LogIn();
            bridge.Dispose();
            object dataOut;
            Assert.Throws<COMException>(() => bridge.Generic(new object[0], out dataOut));
        }

        [Fact]
        public void GetRecordsParams_AreWrappedAndHandedBackEmpty()
        {
            ComAppServerBridge bridge = LogIn();
            int recsOut;
            object owner = null;
            object parameters = 5;
            bridge.AS_GetRecords("SinRegistros", -1, out recsOut, 0, null, ref parameters, ref owner);
            Assert.Equal(",5", owner);
            // The ref parameter is expected to come back as an empty string after the call.
            Assert.Equal("", parameters);
            parameters = DBNull.Value;
            bridge.AS_GetRecords("SinRegistros", -1, out recsOut, 0, "c", ref parameters, ref owner);
            // DBNull.Value as Params is expected to arrive as one empty value, so owner is "c"
            // followed by a single empty field: "c,".
            Assert.Equal("c,", owner);
        }

        [Fact]
        public void DataRequest_SendsDBNullAsOneEmptyValue()
        {
            Assert.Equal("", LogIn().AS_DataRequest("SinRegistros", DBNull.Value));
        }
    }
}
