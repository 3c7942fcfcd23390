/*
 * Bridges COM callers to a session-based WCF service through one shared channel held in com.
 * Set_Appserver builds that channel from host and port, ProgramLogin logs in and keeps its input,
 * and InicializaServer uses both to rebuild the session after a lost connection. The public
 * methods forward to the channel, turning DBNull or variant arguments into the object[] values the
 * contract takes where needed, and report most failures as COMException. AS_ApplyUpdates,
 * AS_GetRecords and EjecutarSQL retry once after a communication failure or a timeout;
 * AS_DataRequest, AS_GetProviderNames, AS_GetParams and AS_RowRequest retry only after a
 * communication failure; the rest don't retry. Dispose closes or aborts the channel depending on
 * its state.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;

using KactusDiscovery;
using KNmIsiudBD.ServiceReference;

namespace KNmIsiudBD
{
	/// <summary>
	/// 
	/// KNmIsiudBD.KNmIsiud
	/// 
	/// Interfaz para conexion con Capa FrontEnd para invocar el WCF
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true), Guid("6AF281E1-0013-43C4-98F0-F07B0BE8DB44"), ProgId("KNmIsiudBD.KNmIsiud")]
	public class KNmIsiud : IKNmIsiud, Midas.IAppServer, IDisposable
	{
		/// <summary>
		/// Inactivity text reported after the exception's full type name for timeouts, and in
		/// several methods for communication failures. AS_DataRequest, for example, gives
		/// "System.TimeoutException" followed directly by this text, while BuscarFechaServidor puts
		/// two spaces between them.
		/// </summary>
		string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
		/// <summary>
		/// Shared channel for every call. It is null until Set_Appserver runs, so earlier calls
		/// fail with a NullReferenceException, which the general catch blocks turn into a
		/// COMException.
		/// </summary>
		IAppServerWcf com;

		/// <summary>
		/// Input of the last ProgramLogin, stored before the service call, so even a failed login
		/// is what InicializaServer replays.
		/// </summary>
		object g_data_in;
		/// <summary>
		/// Receive the outputs of the login replayed by InicializaServer; only g_Txterror is read,
		/// as the error text it throws.
		/// </summary>
		object g_data_out;
		string g_Txterror;

		/// <summary>
		/// Host and port from the last Set_Appserver call, reused by InicializaServer to rebuild
		/// the channel.
		/// </summary>
		string g_host;
		string g_port;


		/// <summary>
		/// Rebuilds the channel from the last Set_Appserver values and replays the last
		/// ProgramLogin input. Both must have been called before, or the replay works from null
		/// values. Only a login result of 1 raises an error, with the server's or the failure's text.
		/// </summary>
		private void InicializaServer()
		{
			this.Set_Appserver(this.g_host, this.g_port);
			if (this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1) {
				throw new COMException(this.g_Txterror);
			}
		}
		public void Set_Appserver(string host, string port)
		{
			this.g_host = host;
			this.g_port = port;

			// Each call replaces the channel used by every later request, and the session starts
			// anew under SessionMode.Required. The previous channel, often faulted, is aborted.
			if (this.com != null) {
				((IClientChannel)this.com).Abort();
			}
			// The casts to IClientChannel here and in Dispose rely on this channel object also
			// implementing IClientChannel.
			this.com = new ServiceWrapper<IAppServerWcf>(host, port).Channel;
		}



		/// <summary>
		/// IAppServer.AS_ApplyUpdates(String, Object, Integer, Integer, Object)
		/// </summary>
		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			object result;
			// FaultException derives from CommunicationException, so its catch must come first;
			// otherwise a fault sent by the service would trigger a reconnect and a second apply.
			try {
				result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				// A null result is returned as DBNull.Value, which marshals to COM as a Null
				// variant rather than Empty; only this method maps null this way.
				if (result == null) {
					return System.DBNull.Value;
				} else {
					return (result);
				}

			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException) {
				// After a lost connection, InicializaServer rebuilds the channel and replays the
				// login, and the same update is sent once more.
				this.InicializaServer();
				result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (result == null) {
					return System.DBNull.Value;
				} else {
					return (result);
				}
			} catch (System.TimeoutException) {
				// A timeout takes the same rebuild-and-retry path, as it also does in
				// AS_GetRecords and EjecutarSQL.
				this.InicializaServer();
				result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (result == null) {
					return System.DBNull.Value;
				} else {
					return (result);
				}
			} catch (System.Exception ex) {
				// Other failures carry the full type name followed directly by the message, e.g.
				// "System.InvalidCastException" and then its text with no separator.
				throw new COMException(ex.GetType().FullName + ex.Message);
			}

		}


		/// <summary>
		/// IAppServer.AS_GetRecords(String, Integer, Integer, Integer, String, Object, Object)
		/// </summary>
		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
		{
			// The contract takes a string, so a null CommandText is sent as an empty string.
			if (CommandText == null) {
				CommandText = "";
			}
			// Params always reaches the service as an array: DBNull becomes [""], an object[] is
			// passed as is, and any other value, null included, is wrapped, e.g. 5 becomes [5] and
			// null becomes [null].
			if (Params is DBNull) {
				Params = "";
			}

			object[] arrayParams;
			if ((Params is object[]) && !(Params is DBNull)) {
				arrayParams = (object[])Params;
			} else {
				arrayParams = new object[1];
				arrayParams[0] = Params;
			}

			object result;
			try {
				result = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParams, ref OwnerData);
				// Params is set to an empty string after each successful call, so whatever the
				// service writes back into arrayParams never reaches the caller.
				Params = "";
				return (result);
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException) {
				this.InicializaServer();
				result = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParams, ref OwnerData);
				Params = "";
				return (result);
			} catch (System.TimeoutException) {
				this.InicializaServer();
				result = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParams, ref OwnerData);
				Params = "";
				return (result);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + ex.Message);
			}

		}



		/// <summary>
		/// IAppServer.AS_DataRequest(String, Object)
		/// </summary>
		public object AS_DataRequest(string ProviderName, object Data)
		{
			object[] Params;
			// Data must be DBNull, which is sent as [""], or an object[]; this cast runs before
			// the try block.
			if (!(Data is DBNull)) {
				Params = (object[])Data;
			} else {
				Params = new object[1];
				Params[0] = "";
			}

			try {
				return (this.com.AS_DataRequest(ProviderName, Params));

			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException) {
				// Only a lost connection is retried here; a timeout is reported with the
				// inactivity text instead.
				this.InicializaServer();
				return (this.com.AS_DataRequest(ProviderName, Params));
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + ex.Message);
			}

		}


		/// <summary>
		/// IAppServer.AS_GetProviderNames() 
		/// </summary>
		public object AS_GetProviderNames()
		{
			// Same handling as AS_DataRequest, which AS_GetParams and AS_RowRequest also follow: a
			// lost connection triggers one retry after InicializaServer, and a timeout is reported
			// with the inactivity text.
			try {
				return (this.com.AS_GetProviderNames());

			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException) {
				this.InicializaServer();
				return (this.com.AS_GetProviderNames());
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + ex.Message);
			}

		}


		/// <summary>
		/// IAppServer.AS_GetParams
		/// </summary>
		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			try {
				return (this.com.AS_GetParams(ProviderName, ref OwnerData));

			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException) {
				this.InicializaServer();
				return (this.com.AS_GetParams(ProviderName, ref OwnerData));
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + ex.Message);
			}

		}



		/// <summary>
		/// IAppServer.AS_RowRequest
		/// </summary>
		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			try {
				return (this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData));

			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException) {
				this.InicializaServer();
				return (this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData));
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + ex.Message);
			}

		}


		/// <summary>
		/// IAppServer.AS_Execute
		/// </summary>
		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			// Nothing is retried here: a lost connection is reported with the communication
			// exception's own message, and a timeout with the inactivity text.
			try {
				this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException exComm) {
				throw new COMException(exComm.Message);
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}

		/// <summary>
		/// 
		/// Autentificacio del Usuario
		/// 
		/// </summary>
		public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{

			//Desde esta capa se prepara para llamar el produccion del WCF
			try {
				this.g_data_in = p_data_in;
				object[] arrDataOUT;
				// The cast runs inside the try, so an input that isn't an object[] ends in the
				// general catch as a COMException carrying only the message.
				int result = this.com.ProgramLogin((object[])p_data_in, out arrDataOUT, out p_txtError);
				p_data_out = arrDataOUT;
				return result;
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException exComm) {
				// Communication and timeout failures come back as result 1, a refusal, with the
				// message instead of an exception, so InicializaServer raises it and a failed
				// replay stops the retry.
				p_data_out = 0;
				p_txtError = exComm.Message;
				return 1;
			} catch (System.TimeoutException exTime) {
				p_data_out = 0;
				p_txtError = exTime.Message;
				return 1;
			} catch (System.Exception ex) {
				throw new COMException(ex.Message);
			}

		}


		public int Generic(object pDataIN, out object pDataOUT)
		{
			object[] arrDataIN;
			// A DBNull input is sent as [""]; any other input must be an object[], and that cast
			// runs before the try block.
			if (pDataIN is DBNull) {
				arrDataIN = new object[1];
				arrDataIN[0] = "";
			} else {
				arrDataIN = (object[])pDataIN;
			}

			try {
				object[] arrDataOUT;
				int result = this.com.Generic(arrDataIN, out arrDataOUT);
				pDataOUT = arrDataOUT;
				return result;
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException exComm) {
				// Unlike AS_DataRequest, a lost connection isn't retried here; it is reported with
				// the inactivity text, like a timeout.
				throw new COMException(exComm.GetType().FullName + Message);
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + ex.Message);
			}

		}


		/// <summary>
		/// 
		/// Busca la fecha del servidor
		/// 
		/// </summary>
		public System.DateTime BuscarFechaServidor()
		{
			//Desde esta capa se prepara para llamar el produccion del WCF
			try {
				// Nothing reconnects here or in the methods down to AsignaEmpresa; each failure
				// text joins the type name and the message with two spaces.
				return this.com.BuscarFechaServidor();
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException exComm) {
				throw new COMException(exComm.GetType().FullName + "  " + this.Message);
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + "  " + this.Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}

		}


		/// <summary>
		/// 
		/// actualiza Salidas 
		/// 
		/// </summary>
		public void ActualizarSalidas(string pStCodProg)
		{
			try {
				this.com.ActualizarSalidas(pStCodProg);
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException exComm) {
				throw new COMException(exComm.GetType().FullName + "  " + this.Message);
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + "  " + this.Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}

		}


		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
		{
			// pDataOUT is assigned only when the call returns, since every catch here throws.
			try {
				object[] arrDataOUT;
				this.com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out arrDataOUT);
				pDataOUT = arrDataOUT;

			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException exComm) {
				throw new COMException(exComm.GetType().FullName + "  " + this.Message);
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + "  " + this.Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}

		}


		/// <summary>
		/// 
		/// Captura Datos ya Sea RMT CxP de Ordenes (Contratista ODT)
		/// 
		/// </summary>
		public int GenerarRMT(object pDataIN)
		{
			try {
				return this.com.GenerarRMT((object[])pDataIN);
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException exComm) {
				throw new COMException(exComm.GetType().FullName + "  " + this.Message);
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + "  " + this.Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}

		}


		/// <summary>
		/// 
		/// Asigna Masivamente Los Empleados a Una Empresa
		/// 
		/// </summary>
		public void AsignaEmpresa(object pDataIN)
		{
			try {
				this.com.AsignaEmpresa((object[])pDataIN);
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException exComm) {
				throw new COMException(exComm.GetType().FullName + "  " + this.Message);
			} catch (System.TimeoutException exTime) {
				throw new COMException(exTime.GetType().FullName + "  " + this.Message);
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}

		}

		/// <summary>
		/// 
		/// Ejecuta SQL Sencillo
		/// 
		/// </summary>
		public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
		{
			try {
				object[] arrDataOUT;
				// The cast runs inside the try, so a non-array input ends in the general catch
				// rather than in a retry.
				int result = this.com.EjecutarSQL((object[])pDataIN, out arrDataOUT, out pStError);
				pDataOUT = arrDataOUT;
				return result;
			} catch (System.ServiceModel.FaultException exFault) {
				throw new COMException(exFault.Message);
			} catch (System.ServiceModel.CommunicationException) {
				// A lost connection or a timeout rebuilds the session and runs the statement once
				// more. If the rebuild's login returns 1, InicializaServer throws with that
				// login's error text.
				this.InicializaServer();
				object[] arrDataOUT;
				int result = this.com.EjecutarSQL((object[])pDataIN, out arrDataOUT, out pStError);
				pDataOUT = arrDataOUT;
				return result;
			} catch (System.TimeoutException) {
				this.InicializaServer();
				object[] arrDataOUT;
				int result = this.com.EjecutarSQL((object[])pDataIN, out arrDataOUT, out pStError);
				pDataOUT = arrDataOUT;
				return result;
			} catch (System.Exception ex) {
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}

		}

		private void OnChannelFaulted(object sender, EventArgs e)
		{
		}

		public void Dispose()
		{
			// Close on a faulted WCF channel throws, so a faulted channel is aborted instead. com
			// keeps its reference afterwards, so a second Dispose runs the same state check again.
			if (this.com != null) {
				if (((IClientChannel)this.com).State == System.ServiceModel.CommunicationState.Faulted) {
					((IClientChannel)this.com).Abort();
				} else {
					((IClientChannel)this.com).Close();
				}
			}
		}

	}

}
