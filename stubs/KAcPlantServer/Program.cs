// Stand-in for the application server: hosts KAcPlantService until it is stopped.
using System;
using System.Threading;

namespace KAcPlantServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8523;
            var host = KAcPlantService.Open(port);
            Console.WriteLine("Escuchando en " + host.BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
