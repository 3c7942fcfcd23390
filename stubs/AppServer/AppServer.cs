// Stand-in for the application server, which can't be had here. It implements the contract
// IAppServerWcf and answers each call plainly from the request, printing one line a call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

using KNmIsiudBD.ServiceReference;

namespace AppServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
	public class AppServer : IAppServerWcf
	{
		/// <summary>One line for each call received, in order.</summary>
		public static readonly List<string> Calls = new List<string>();

		/// <summary>The data kept for each provider, shared by all sessions.</summary>
		static readonly Dictionary<string, object> Providers = new Dictionary<string, object>();

		string user;

		public static void Main(string[] args)
		{
			Open(int.Parse(args[0]));
			Console.WriteLine("AppServer listening on port " + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}

		public static ServiceHost Open(int port)
		{
			var host = new ServiceHost(typeof(AppServer));
			host.AddServiceEndpoint(typeof(IAppServerWcf), new NetTcpBinding(SecurityMode.None),
				"net.tcp://localhost:" + port + "/KNmIsiudWCF");
			host.Open();
			return host;
		}

		static string Show(object value)
		{
			if (value == null) return "null";
			if (value is byte[]) return "byte[" + ((byte[])value).Length + "]";
			if (value is object[]) return "{" + string.Join(",", ((object[])value).Select(Show)) + "}";
			return value.ToString();
		}

		/// <summary>Records the call, then refuses it unless this session has logged in.</summary>
		void Received(string operation, params object[] values)
		{
			string line = operation + " " + string.Join(" ", values.Select(Show));
			Console.WriteLine(line);
			lock (Calls) {
				Calls.Add(line);
			}
			if (operation != "ProgramLogin" && this.user == null) {
				throw new FaultException(operation + ": no login accepted in this session");
			}
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			Received("ProgramLogin", (object)pDataIN);
			pDataOUT = pDataIN;
			if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string)) {
				pStError = "Login refused: no user given";
				return 1;
			}
			this.user = (string)pDataIN[0];
			pStError = "";
			return 0;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			Received("Generic", (object)pDataIN);
			pDataOUT = pDataIN;
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			Received("BuscarFechaServidor");
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			Received("ActualizarSalidas", pStCodProg);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			Received("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
			pDataOUT = pArrPrograma;
		}

		public int GenerarRMT(object[] pDataIN)
		{
			Received("GenerarRMT", (object)pDataIN);
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			Received("AsignaEmpresa", (object)pDataIN);
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			Received("EjecutarSQL", (object)pDataIN);
			pDataOUT = pDataIN;
			pStError = "";
			return 0;
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			Received("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
			lock (Providers) {
				Providers[ProviderName] = Delta;
			}
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			Received("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
			object data;
			lock (Providers) {
				Providers.TryGetValue(ProviderName, out data);
			}
			RecsOut = data == null ? 0 : 1;
			return data;
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			Received("AS_DataRequest", ProviderName, Data);
			return Data[0];
		}

		public object AS_GetProviderNames()
		{
			Received("AS_GetProviderNames");
			lock (Providers) {
				return string.Join(",", Providers.Keys);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			Received("AS_GetParams", ProviderName, OwnerData);
			return OwnerData;
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			Received("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
			return Row;
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			Received("AS_Execute", ProviderName, CommandText, Params, OwnerData);
		}
	}
}
