/*
 * Checks how KAcPlant behaves when its connection changes underneath it. Each test creates its own
 * Server, so closing and reopening a host affects no other test. Reopening on the same port keeps
 * the address but starts with no sessions. A new session's service instance has no logged-in user,
 * so every call except ProgramLogin faults until the client logs in again. The tests expect a
 * disposed KAcPlant to throw COMException, AS_GetRecords to survive a lost session, timed-out
 * calls to surface as COMException, and ProgramLogin with no host to return 0 with error text.
 */
using System.Runtime.InteropServices;
using System.Text;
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
        public void AS_GetRecordsLogsInAgainAfterTheSessionIsLost()
        {
            using (var server = new Server())
            {
                var plant = server.Login();
                // Replacing the host drops the session that held the login, yet AS_GetRecords is
                // still expected to return a byte array, so KAcPlant has to log in again by
                // itself.
                server.Host.Close();
                server.Host = KAcPlantService.Open(server.Port);
                int recsOut;
                object parameters = "", ownerData = null;
                // A Count of 0 takes no rows, so recsOut is 0 however many rows the provider
                // holds.
                Assert.IsType<byte[]>(plant.AS_GetRecords("dspEmpresas", 0, out recsOut, 0, "", ref parameters, ref ownerData));
                Assert.Equal(0, recsOut);
            }
        }

        // Under Mono a call on a session that the server has lost ends in a TimeoutException.
        [Fact]
        public void UpdatesThatTimeOutAreNotSentAgain()
        {
            using (var server = new Server())
            {
                // Two separate logins give two channels, so each of the two calls below meets its
                // own lost session.
                var sql = server.Login();
                var updates = server.Login();
                server.Host.Close();
                server.Host = KAcPlantService.Open(server.Port);
                object dataOut, ownerData = null;
                string error;
                int errorCount;
                Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => sql.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error)).Message);
                Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => updates.AS_ApplyUpdates("dspEmpleados", Encoding.UTF8.GetBytes("3;Eva\n"), 0, out errorCount, ref ownerData)).Message);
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
                // With the host closed, ProgramLogin is expected to return 0 rather than a failure
                // code, with dataOut the integer 0 and the failure reported only through error.
                Assert.Equal(0, plant.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
                Assert.Equal(0, dataOut);
                Assert.NotEmpty(error);
            }
        }
    }
}
