/*
 * Drives KGnCamar from the caller's side against the local KGnCamarWCF stub host, checking what
 * each call hands back through its COM-style object and out parameters. The field initializer
 * opens the host and Dispose aborts it; Connect binds a KGnCamar to that address, and Login adds a
 * successful ProgramLogin. DropConnection swaps the host in the middle of a test, so the next call
 * meets a session that has not logged in. The recovery tests use this to check reconnecting,
 * logging in again and which calls are repeated. Faults thrown by the stub are expected to reach
 * the caller as COMException carrying the fault text.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KGnCamarBD;
using Xunit;

namespace KGnCamarBD.Tests
{
    // One host on one port for each test; the tests of this class never run at the same time.
    public class KGnCamarTests : IDisposable
    {
        /// <summary>
        /// Port 8091 differs from the stub's default of 8090, so a stub started by hand on the
        /// default does not clash with these hosts.
        /// </summary>
        private const string Address = "net.tcp://localhost:8091/KGnCamarWCF";
        /// <summary>
        /// Text that a call which is not retried after a dropped connection is expected to include
        /// in its exception message.
        /// </summary>
        private const string Inactivity = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// xUnit builds a new class instance for each test, so this initializer opens one host per
        /// test.
        /// </summary>
        private ServiceHost host = KGnCamarWCF.KGnCamarWCF.Open(Address);

        public void Dispose()
        {
            host.Abort();
        }

        // The server drops the connection: a new host answers at the same address, with no session.
        private void DropConnection()
        {
            // Abort ends the open sessions at once. The new host then serves a fresh PerSession
            // instance with loggedIn false and no providers.
            host.Abort();
            host = KGnCamarWCF.KGnCamarWCF.Open(Address);
        }

        private static KGnCamar Connect()
        {
            KGnCamar camar = new KGnCamar();
            camar.Set_Appserver(Address, "KGnCamarWCF");
            return camar;
        }

        private static KGnCamar Login(string user)
        {
            KGnCamar camar = Connect();
            object dataOut;
            string error;
            Assert.Equal(0, camar.ProgramLogin(new object[] { user, "secreto" }, out dataOut, out error));
            // The stub echoes pDataIN as pDataOUT, so the pair that was sent comes back unchanged.
            Assert.Equal(new object[] { user, "secreto" }, (object[])dataOut);
            return camar;
        }

        [Fact]
        public void ConnectsLogsInAndReadsTheServerDate()
        {
            KGnCamar camar = Login("ana");
            DateTime date = camar.BuscarFechaServidor();
            // The stub returns its own DateTime.Now on the same machine, so a one-minute window on
            // either side absorbs call latency.
            Assert.InRange(date, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ReadsThroughAProvider()
        {
            KGnCamar camar = Login("ana");
            int recsOut;
            object param = "p1";
            object ownerData = "dueno";
            // The stub answers with ProviderName, CommandText and Show(Params); "{p1}" shows that
            // the single value "p1" was sent as a one-element array.
            Assert.Equal("Clientes SELECT {p1}", camar.AS_GetRecords("Clientes", -1, out recsOut, 0, "SELECT", ref param, ref ownerData));
            // RecsOut is Params.Length in the stub, which gives 1 here.
            Assert.Equal(1, recsOut);
            Assert.Equal("", param);

            param = DBNull.Value;
            // A null CommandText concatenates as empty, which leaves two spaces. DBNull still
            // reaches the stub as a one-element array whose item prints empty, so Show gives "{}"
            // and recsOut is 1.
            Assert.Equal("Clientes  {}", camar.AS_GetRecords("Clientes", -1, out recsOut, 0, null, ref param, ref ownerData));
            Assert.Equal(1, recsOut);
            Assert.Equal("", param);

            Assert.Equal("fila", camar.AS_RowRequest("Empleados", "fila", 1, ref ownerData));
            Assert.Equal("Nomina", camar.AS_GetParams("Nomina", ref ownerData));
            // DBNull.Value reaches the stub as a one-element array, so Data.Length is 1; two items
            // give 2.
            Assert.Equal(1, camar.AS_DataRequest("Nomina", DBNull.Value));
            Assert.Equal(2, camar.AS_DataRequest("Nomina", new object[] { "a", "b" }));
            // The stub adds each provider name the first time a session uses it, so the order is
            // that of first use within this session.
            Assert.Equal("Clientes,Empleados,Nomina", camar.AS_GetProviderNames());
        }

        [Fact]
        public void WritesThroughAProvider()
        {
            KGnCamar camar = Login("ana");
            int errorCount;
            object ownerData = "dueno";
            object param = "p1";
            // The stub's AS_ApplyUpdates returns null, and the test expects it to come back as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, camar.AS_ApplyUpdates("Clientes", new byte[] { 1, 2 }, 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            camar.AS_Execute("Clientes", "DELETE", ref param, ref ownerData);
        }

        [Fact]
        public void FindsProgramPathsUpdatesExitsAndAssignsTheCompany()
        {
            KGnCamar camar = Login("ana");
            object dataOut;
            camar.BuscarPathProgramaArreglo(new object[] { "NOM001" }, "params", "U", "ana", out dataOut);
            Assert.Equal(new object[] { "NOM001" }, (object[])dataOut);
            camar.ActualizarSalidas("NOM001");
            camar.AsignaEmpresa(new object[] { 420 });
        }

        [Fact]
        public void GeneratesRmtAndRunsSql()
        {
            KGnCamar camar = Login("ana");
            // The stub returns pDataIN.Length, which is 3.
            Assert.Equal(3, camar.GenerarRMT(new object[] { "a", "b", "c" }));
            object dataOut;
            string error;
            Assert.Equal(0, camar.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void MakesGenericCalls()
        {
            KGnCamar camar = Login("ana");
            object dataOut;
            Assert.Equal(1, camar.Generic(DBNull.Value, out dataOut));
            // This shows DBNull.Value was sent as a one-element array holding "", which the stub
            // echoes back.
            Assert.Equal(new object[] { "" }, (object[])dataOut);
            string error;
            Assert.Equal(0, camar.GenericMethod(new object[] { "consulta", 7 }, out dataOut, out error));
            Assert.Equal(new object[] { "consulta", 7 }, (object[])dataOut);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            KGnCamar camar = Login("ana");
            camar.Dispose();
            COMException fault = Assert.Throws<COMException>(() => camar.BuscarFechaServidor());
            // After Dispose, calls fail with a COMException whose message names
            // ObjectDisposedException.
            Assert.Contains("ObjectDisposedException", fault.Message);
        }

        [Fact]
        public void LoginNeedsAUserAndAnswersADroppedConnection()
        {
            KGnCamar camar = Connect();
            object dataOut;
            string error;
            // An empty user makes the stub return 1 with "Usuario requerido" and leave the session
            // logged out.
            Assert.Equal(1, camar.ProgramLogin(new object[] { "", "secreto" }, out dataOut, out error));
            Assert.Equal("Usuario requerido", error);

            DropConnection();
            Assert.Equal(0, camar.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
            // After the drop the login still returns 0. However, dataOut is 0 instead of the
            // echoed pair and the error text is not empty, so the result does not come from the
            // stub's reply.
            Assert.Equal(0, dataOut);
            Assert.NotEmpty(error);
        }

        [Fact]
        public void ServerFaultsReachTheHostBeforeLogin()
        {
            KGnCamar camar = Connect();
            object param = "p1";
            object ownerData = "dueno";
            // The FaultException thrown by the stub's Call comes back as a COMException with
            // exactly the fault text.
            Assert.Equal("Sesion no iniciada", Assert.Throws<COMException>(() => camar.BuscarFechaServidor()).Message);
            Assert.Equal("Sesion no iniciada", Assert.Throws<COMException>(() => camar.ActualizarSalidas("NOM001")).Message);
            Assert.Equal("Sesion no iniciada", Assert.Throws<COMException>(() => camar.AsignaEmpresa(new object[] { 420 })).Message);
            Assert.Equal("Sesion no iniciada", Assert.Throws<COMException>(() => camar.AS_Execute("Clientes", "DELETE", ref param, ref ownerData)).Message);
        }

        [Fact]
        public void RecoveringCallsReconnectAndLogInAgain()
        {
            KGnCamar camar = Login("ana");
            int recsOut;
            object param = "p1";
            object ownerData = "dueno";
            DropConnection();
            // The new host has not logged in and would refuse this call, so a matching answer
            // means the client logged in again and repeated the read.
            Assert.Equal("Clientes SELECT {p1}", camar.AS_GetRecords("Clientes", -1, out recsOut, 0, "SELECT", ref param, ref ownerData));

            // The writes reconnect and log in again but are not sent twice: the server may have run them.
            DropConnection();
            object dataOut;
            string error;
            // The first write after the drop throws. The next call succeeds with no login in the
            // test, so the session was rebuilt during the failed call.
            Assert.Throws<COMException>(() => camar.EjecutarSQL(new object[] { "DELETE" }, out dataOut, out error));
            Assert.Equal(0, camar.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);

            DropConnection();
            int errorCount;
            Assert.Throws<COMException>(() => camar.AS_ApplyUpdates("Clientes", new byte[] { 1, 2 }, 0, out errorCount, ref ownerData));
            Assert.Equal(DBNull.Value, camar.AS_ApplyUpdates("Clientes", new byte[] { 1, 2 }, 0, out errorCount, ref ownerData));

            DropConnection();
            // Generic is not repeated after the drop; its error carries the inactivity text.
            Assert.Contains(Inactivity, Assert.Throws<COMException>(() => camar.Generic(new object[] { "x" }, out dataOut)).Message);
        }

        [Fact]
        public void RecoveryFailsWhenTheSavedLoginIsRefused()
        {
            KGnCamar camar = Connect();
            object dataOut;
            string error;
            Assert.Equal(1, camar.ProgramLogin(new object[] { "", "secreto" }, out dataOut, out error));
            DropConnection();
            // The saved login has an empty user, so logging in again on the new host is refused,
            // and the stub's "Usuario requerido" becomes the message of the failing call.
            Assert.Equal("Usuario requerido", Assert.Throws<COMException>(() => camar.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error)).Message);
        }
    }
}
