/*
 * Test fixture that finds a free loopback port by binding a TcpListener to port 0, then releases
 * it and hosts KAcPlantService there. Login returns a KAcPlant already logged in as a fixed user
 * and fails the test if that login is refused.
 */
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KAcPlantBD;
using KAcPlantServer;

namespace KAcPlantBD.Tests
{
    /// <summary>Hosts the stand-in server on a free loopback port and logs a KAcPlant in to it.</summary>
    public class Server : System.IDisposable
    {
        public readonly int Port;
        /// <summary>
        /// This field is writable so tests can reopen the host on Port, and Dispose closes
        /// whichever host is current.
        /// </summary>
        public ServiceHost Host;

        public Server()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = KAcPlantService.Open(Port);
        }

        public KAcPlant Login()
        {
            var plant = new KAcPlant();
            plant.Set_Appserver("localhost:" + Port, "KAcPlantWCF");
            object dataOut;
            string error;
            Xunit.Assert.Equal(0, plant.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
            return plant;
        }

        public void Dispose()
        {
            Host.Close();
        }
    }
}
