/*
 * Exposes a COM object that passes every call on to a WCF channel held in one field, and turns
 * client failures into COMException so that COM callers see a single error type. The caller runs
 * Set_Appserver first, which stores the endpoint and builds the channel, and then ProgramLogin,
 * whose input is kept for later replays. After that, the AS_ members and the other interface
 * members cast their variant arguments to object[] where the contract needs it and forward them.
 * On a CommunicationException, AS_ApplyUpdates, AS_GetRecords, AS_DataRequest,
 * AS_GetProviderNames, AS_GetParams, AS_RowRequest and EjecutarSQL call InicializaServer, which
 * rebuilds the channel and repeats the login with the saved data, and then they try once more.
 * AS_GetRecords also does this on a TimeoutException, while the other members report failures
 * without retrying.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
using KAcPlantBD.ServiceReference;

namespace KAcPlantBD
{
    /// <summary>
    /// AutoDual generates a dual class interface, so COM clients can bind early through its vtable
    /// or late through IDispatch, and the ProgId lets them create the object by name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KAcPlantBD.KAcPlant")]
    [Guid("C91A7B91-8A1C-4A7B-A337-12E1CC8CE58F")]
    public class KAcPlant : IKAcPlant, Midas.IAppServer, System.IDisposable
    {
        /// <summary>
        /// Text appended after the exception type name when a call ends in a timeout or, for
        /// members that don't retry, in a communication failure. The AS_ members join it with no
        /// separator and the later members with two spaces.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Created only by Set_Appserver and null until then, so a forwarding call made earlier
        /// fails with a NullReferenceException inside its try, and the final catch turns that into
        /// a COMException.
        /// </summary>
        private IKAcPlantWCF com;
        
        /// <summary>
        /// Last input passed to ProgramLogin, which InicializaServer replays. The next two fields
        /// receive that replay's outputs, and nothing else reads them.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        private string g_address;
        private string g_serviceName;

        public KAcPlant()
        {
        }

        /// <summary>
        /// Rebuilds the channel from the saved endpoint and logs in again with the saved input. The
        /// contract requires a session, and a new channel starts a new session that lacks the
        /// earlier login. The callers retry their operation right after this returns.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_address, g_serviceName);
            // Only a result of 1 stops the retry and throws the login error text. A replay that
            // itself hits a communication or timeout failure makes ProgramLogin return 0, so in
            // that case the caller's retry still runs.
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new System.Runtime.InteropServices.COMException(g_Txterror);               
        }

        #region "Supuestos PROVIDER"

        /// <summary>
        /// Forwards the update data, and the service's ErrorCount and OwnerData come back through
        /// the out and ref parameters.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object result;
            try
            {
                result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is replaced by DBNull.Value, which COM interop marshals as a Null
                // variant instead of Empty.
                if (result != null)
                    return result;
                else
                    return System.DBNull.Value;               
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this catch has to stay
                // first. Because of that order, a fault raised by the service is passed on as its
                // message and does not cause a reconnect.
                throw new System.Runtime.InteropServices.COMException(ex.Message); 
            }
            catch (CommunicationException ex)
            {
                InicializaServer(); 
                // The retry sits outside the try, as in every retrying member, so if it fails the
                // caller receives that exception as it is, not wrapped in a COMException.
                result =  com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result != null)
                    return result;
                else
                    return System.DBNull.Value;          
            }
            catch (System.TimeoutException e)
            {
                // TimeoutException is not a CommunicationException, so it skips the reconnect. The
                // message is the type name followed directly by Message, for example
                // "System.TimeoutException" with the inactivity text joined on without a space.
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }

        }

        /// <summary>
        /// Normalizes the arguments before forwarding, because the contract takes Params as
        /// object[] while COM may pass Null, a scalar or an array.
        /// </summary>
        public  object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null) CommandText = "";
            // For example, Params as DBNull becomes "" and then {""}, Params 7 becomes {7}, and an
            // object[] passes through unchanged.
            if (Params is System.DBNull) Params = "";
            Object[] obj ;
            if (Params is Object[])
                 obj = (Object[])(Params);
            else
            {
                obj = new System.Object[1] { Params };
            }

            object result;
            try
            {             
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
                // Params is reset to an empty string before returning, so the COM caller never
                // gets back the array that the service may have changed through the ref argument.
                Params = "";
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                result =  com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
                Params = "";
                return result;
            }
            catch (System.TimeoutException e)
            {
                // Unlike the other members, a timeout here also reconnects and retries instead of
                // being reported.
                InicializaServer();
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
                Params = "";
                return result;
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Data must be DBNull or an object[]. A Null variant is sent as a one-element array
        /// holding an empty string.
        /// </summary>
        public  object AS_DataRequest(string ProviderName, object Data)
        {
            object[] obj;
            // This cast runs outside the try, so any other type reaches the caller as an
            // InvalidCastException rather than a COMException.
            if (!(Data is System.DBNull ))
                obj = (Object[]) Data;
            else
            {
                obj = new System.Object[1] {""};
            }

            try
            {
                return com.AS_DataRequest(ProviderName, obj);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, obj);
            }
            catch ( System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Follows the same catch pattern as AS_DataRequest, reconnecting once on a communication
        /// failure.
        /// </summary>
        public  object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        public  object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }

            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
             catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        public  object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
             catch (System.TimeoutException e)
            {
                 throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// AS_Execute never reconnects. A communication failure becomes a COMException carrying
        /// only the exception message, and Params and OwnerData come back from the service through
        /// ref.
        /// </summary>
        public  void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }           
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
             catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        #endregion


        #region "Implementacion interfaz"

        /// <summary>
        /// The input must be an object[]. Otherwise the cast fails and is reported as a
        /// COMException with the message only.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast, so even an input that fails the cast becomes the one
                // that InicializaServer replays.
                this.g_data_in = p_data_in;
                Object[] pDataIN = (Object[])p_data_in;
                Object[] pDataOUT;
                int result = com.ProgramLogin(pDataIN, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication and timeout failures are not thrown. The method returns 0, with
                // the integer 0 as p_data_out and the failure text in p_txtError, so only
                // p_txtError tells this case apart from a service result of 0.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
 
        }

        /// <summary>
        /// Forwards a generic request. Unlike most members it sends DBNull as {""}, and it never
        /// reconnects, reporting communication failures with the type name and the inactivity text.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            Object[] pCap;
            // The cast of a value that is not DBNull sits outside the try, so a value that is not
            // an object[] surfaces as an InvalidCastException.
            if (pDataIN is System.DBNull)
            {
                pCap = new System.Object[1] { "" };
            }
            else
                pCap = (Object[])pDataIN;

            try
            {
                Object[] pCapOUT;

                int result = com.Generic(pCap, out pCapOUT);
                pDataOUT = pCapOUT;

                return result;

            }
             catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Returns the service's clock. Each failure message puts two spaces between the type name
        /// and the text.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {

            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// The cast happens inside the try, so a wrong argument type is reported as a COMException
        /// naming InvalidCastException. There is no reconnect.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT)
        {
            try
            {
                Object[] sArrPrograma = (Object[]) pArrPrograma;
                Object[] sDataOUT;
                com.BuscarPathProgramaArreglo(sArrPrograma, pStParams, pStTipUsua,pStCodUsua, out sDataOUT);    
                pDataOUT = sDataOUT;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Casts inside the try and forwards the call with no retry. The service's integer result
        /// is returned unchanged.
        /// </summary>
        public int GenerarRMT(Object pDataIN)
        {
            try
            {
                Object[] sDataIN = (Object[])pDataIN;
                return com.GenerarRMT(sDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Uses the same cast-then-forward pattern as GenerarRMT, with no return value.
        /// </summary>
        public void AsignaEmpresa(Object pDataIN)
        {

            try
            {
                Object[] sDataIN = (Object[])pDataIN;
                com.AsignaEmpresa(sDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Forwards a SQL request with the service's error text in pStError. This is the only
        /// member outside the AS_ group that reconnects.
        /// </summary>
        public int EjecutarSQL(Object pDataIN,out Object pDataOUT, out string pStError)
        {

            try
            {
                 Object[] sDataIN = (Object[]) pDataIN;
                 Object[] sDataOUT;
                 int result = com.EjecutarSQL(sDataIN, out sDataOUT, out pStError);
                 pDataOUT = sDataOUT;
                 return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // The input is cast again here because the variables from the try block are out of
                // scope in this catch. A second failure propagates unwrapped.
                InicializaServer();
                Object[] sDataIN = (Object[]) pDataIN;
                Object[] sDataOUT;
                int result = com.EjecutarSQL(sDataIN, out sDataOUT, out pStError);
                pDataOUT = sDataOUT;
                return result;
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

       # endregion

        #region "BASE"

        /// <summary>
        /// Saves both values so that InicializaServer can rebuild the channel after a failure. A
        /// new channel replaces the field, and the old one is aborted here.
        /// </summary>
        public void Set_Appserver(string address, string serviceName)
        {
            this.g_address = address;
            this.g_serviceName = serviceName;

            // Abort drops the old channel at once, without the graceful close that would throw if
            // the channel has faulted.
            if (com != null)
                ((System.ServiceModel.IClientChannel)com).Abort();

            com = new ServiceWrapper<IKAcPlantWCF>(address, serviceName).Channel;
        }

         private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public void Dispose()
        {
            if ( com != null)
            {
                // Close throws on a faulted channel, so a faulted channel is aborted. Any other
                // state gets Close, which lets pending work finish first.
                if ( ((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted )
                    ((System.ServiceModel.IClientChannel)com).Abort();
                else
                    ((System.ServiceModel.IClientChannel)com).Close();
            }
        }


        #endregion
    }
}
