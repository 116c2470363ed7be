// Plays the COM host's part: creates KAcPlant, connects, logs in and reads from the first provider.
// Arguments: server address (host:port), service name, user, password.
using System;
using System.Text;
using KAcPlantBD;

namespace KAcPlantExample
{
    static class Program
    {
        static void Main(string[] args)
        {
            var plant = new KAcPlant();
            plant.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            // The calls below run only when ProgramLogin returns 0, while the result and error
            // text are printed either way.
            int login = plant.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + error);
            if (login == 0)
            {
                Console.WriteLine("BuscarFechaServidor: " + plant.BuscarFechaServidor());
                string names = plant.AS_GetProviderNames().ToString();
                Console.WriteLine("AS_GetProviderNames: " + names);
                // The names arrive as one comma-separated string and only the first is read; an
                // empty list yields an empty name.
                string provider = names.Split(',')[0];
                int recsOut;
                // DBNull.Value stands for no parameters, and both values are passed by reference
                // so the call may replace them.
                object parameters = DBNull.Value, ownerData = null;
                // A Count of -1 asks for every record, and the returned packet is cast to bytes
                // and decoded as UTF-8.
                var records = (byte[])plant.AS_GetRecords(provider, -1, out recsOut, 0, null, ref parameters, ref ownerData);
                Console.WriteLine("AS_GetRecords(" + provider + "): " + recsOut + " " + Encoding.UTF8.GetString(records));
            }
            plant.Dispose();
        }
    }
}
