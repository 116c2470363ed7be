using Xunit;
using KAcPlantServer;

namespace KAcPlantBD.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void DisposeClosesTheChannel()
        {
            using (var server = new Server())
            {
                var plant = server.Login();
                plant.Dispose();
                Assert.Throws<System.Runtime.InteropServices.COMException>(() => plant.GenerarRMT(new object[0]));
            }
        }

        [Fact]
        public void EjecutarSQLLogsInAgainAfterTheSessionIsLost()
        {
            using (var server = new Server())
            {
                var plant = server.Login();
                server.Host.Close();
                server.Host = KAcPlantService.Open(server.Port);
                object dataOut;
                string error;
                Assert.Equal(0, plant.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
                Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);
            }
        }

        [Fact]
        public void ProgramLoginWithTheServerGoneReturnsZeroAndTheErrorText()
        {
            using (var server = new Server())
            {
                var plant = server.Login();
                server.Host.Close();
                object dataOut;
                string error;
                Assert.Equal(0, plant.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
                Assert.Equal(0, dataOut);
                Assert.NotEmpty(error);
            }
        }
    }
}
