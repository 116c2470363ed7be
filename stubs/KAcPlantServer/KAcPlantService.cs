// Stand-in for the application server: answers IKAcPlantWCF from its inputs and its session,
// with the providers' rows kept in memory for the whole server. It runs no SQL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using KAcPlantBD.ServiceReference;

namespace KAcPlantServer
{
    // Under Mono a FaultException's text reaches the client only when exception details are included.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KAcPlantService : IKAcPlantWCF
    {
        static readonly Dictionary<string, List<string>> Providers = new Dictionary<string, List<string>>
        {
            { "dspEmpleados", new List<string>() },
            { "dspEmpresas", new List<string>() },
        };

        string user;
        string company = "";

        /// <summary>Opens a host of this service at net.tcp://localhost:port/KAcPlantWCF.</summary>
        public static ServiceHost Open(int port)
        {
            var host = new ServiceHost(typeof(KAcPlantService), new Uri("net.tcp://localhost:" + port + "/KAcPlantWCF"));
            host.AddServiceEndpoint(typeof(IKAcPlantWCF), new CustomBinding(new TextMessageEncodingBindingElement(), new TcpTransportBindingElement()), "");
            host.Open();
            return host;
        }

        void RequireLogin()
        {
            if (user == null)
                throw new FaultException("La sesión no ha iniciado: ingrese nuevamente");
        }

        List<string> Rows(string providerName)
        {
            RequireLogin();
            List<string> rows;
            if (providerName == null || !Providers.TryGetValue(providerName, out rows))
                throw new FaultException("Proveedor desconocido: " + providerName);
            return rows;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string name = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            string password = pDataIN != null && pDataIN.Length > 1 ? Convert.ToString(pDataIN[1]) : "";
            if (name == "" || password == "")
            {
                pDataOUT = new object[0];
                pStError = "Usuario o clave vacíos";
                return 1;
            }
            user = name;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            RequireLogin();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            RequireLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            RequireLogin();
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Código de programa vacío");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            RequireLogin();
            pDataOUT = pArrPrograma.Select(p => (object)(company + "/" + p + "?" + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            RequireLogin();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            RequireLogin();
            company = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            RequireLogin();
            string sql = pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            if (sql == "")
            {
                pDataOUT = new object[0];
                pStError = "Texto SQL vacío";
                return 1;
            }
            pDataOUT = new object[] { sql };
            pStError = "";
            return 0;
        }

        public object AS_GetProviderNames()
        {
            RequireLogin();
            return string.Join(",", Providers.Keys);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            var rows = Rows(ProviderName);
            lock (rows)
                rows.AddRange(Encoding.UTF8.GetString((byte[])Delta).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            var rows = Rows(ProviderName);
            lock (rows)
            {
                var taken = Count >= 0 ? rows.Take(Count).ToList() : rows.ToList();
                RecsOut = taken.Count;
                return Encoding.UTF8.GetBytes(string.Join("\n", taken));
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            var rows = Rows(ProviderName);
            lock (rows)
                rows.Add(CommandText);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Rows(ProviderName);
            return Data.Length;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Rows(ProviderName);
            return Row;
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            var rows = Rows(ProviderName);
            lock (rows)
                return rows.Count;
        }
    }
}
