using System;
using System.ServiceModel;
using KGnCamarBD;
using Xunit;

namespace KGnCamarBD.Tests
{
    // One host on one port for each test; the tests of this class never run at the same time.
    public class KGnCamarTests : IDisposable
    {
        private const string Address = "net.tcp://localhost:8091/KGnCamarWCF";
        private ServiceHost host = KGnCamarWCF.KGnCamarWCF.Open(Address);

        public void Dispose()
        {
            host.Abort();
        }

        private static KGnCamar Connect(string user)
        {
            KGnCamar camar = new KGnCamar();
            camar.Set_Appserver(Address, "KGnCamarWCF");
            object dataOut;
            string error;
            Assert.Equal(0, camar.ProgramLogin(new object[] { user, "secreto" }, out dataOut, out error));
            Assert.Equal(new object[] { user, "secreto" }, (object[])dataOut);
            return camar;
        }

        [Fact]
        public void ConnectsLogsInAndReadsTheServerDate()
        {
            KGnCamar camar = Connect("ana");
            DateTime date = camar.BuscarFechaServidor();
            Assert.InRange(date, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            camar.Dispose();
        }
    }
}
