/*
 * COM contract that KAcPlant implements. Set_Appserver must run first, and then ProgramLogin,
 * before the other members, which pass their calls on to a WCF service. The Object parameters
 * carry variant arrays that are cast to object[] before they are sent.
 */
using System;
using System.Runtime.InteropServices;

namespace KAcPlantBD
{
    [ComVisible(true)]
    [Guid("823B381B-ED9B-405C-B264-47B7EB2BEC5C")]
    public interface IKAcPlant
    {
        void Set_Appserver(string address, string serviceName);
        int ProgramLogin(Object p_data_in, out Object p_data_out, out string p_txtError);

        int Generic(Object pDataIN, out Object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT);
        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError);
    }
}
