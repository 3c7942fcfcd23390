using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace KNmIsiudBD.ServiceReference
{

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace = "http://appserver.example", ConfigurationName = "ServiceReference.IKNmIsiudWCF", SessionMode = SessionMode.Required)]
	public interface IAppServerWcf
	{

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/AS_ApplyUpdates", ReplyAction = "http://appserver.example/IKNmIsiudWCF/AS_ApplyUpdatesResponse")]
		[ServiceKnownType(typeof(object[]))]
		object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/AS_GetRecords", ReplyAction = "http://appserver.example/IKNmIsiudWCF/AS_GetRecordsResponse")]
		[ServiceKnownType(typeof(object[]))]
		object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/AS_DataRequest", ReplyAction = "http://appserver.example/IKNmIsiudWCF/AS_DataRequestResponse")]
		[ServiceKnownType(typeof(object[]))]
		object AS_DataRequest(string ProviderName, object[] Data);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/AS_GetProviderNames", ReplyAction = "http://appserver.example/IKNmIsiudWCF/AS_GetProviderNamesResponse")]
		object AS_GetProviderNames();

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/AS_GetParams", ReplyAction = "http://appserver.example/IKNmIsiudWCF/AS_GetParamsResponse")]
		[ServiceKnownType(typeof(object[]))]
		object AS_GetParams(string ProviderName, ref object OwnerData);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/AS_RowRequest", ReplyAction = "http://appserver.example/IKNmIsiudWCF/AS_RowRequestResponse")]
		[ServiceKnownType(typeof(object[]))]
		object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/AS_Execute", ReplyAction = "http://appserver.example/IKNmIsiudWCF/AS_ExecuteResponse")]
		[ServiceKnownType(typeof(object[]))]
		void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/ProgramLogin", ReplyAction = "http://appserver.example/IKNmIsiudWCF/ProgramLoginResponse")]
		[ServiceKnownType(typeof(object[]))]
		int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/Generic", ReplyAction = "http://appserver.example/IKNmIsiudWCF/GenericResponse")]
		[ServiceKnownType(typeof(object[]))]
		int Generic(object[] pDataIN, out object[] pDataOUT);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/BuscarFechaServidor", ReplyAction = "http://appserver.example/IKNmIsiudWCF/BuscarFechaServidorResponse")]
		DateTime BuscarFechaServidor();

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/ActualizarSalidas", ReplyAction = "http://appserver.example/IKNmIsiudWCF/ActualizarSalidasResponse")]
		void ActualizarSalidas(string pStCodProg);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/BuscarPathProgramaArreglo", ReplyAction = "http://appserver.example/IKNmIsiudWCF/BuscarPathProgramaArregloResponse")]
		[ServiceKnownType(typeof(object[]))]
		void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/GenerarRMT", ReplyAction = "http://appserver.example/IKNmIsiudWCF/GenerarRMTResponse")]
		[ServiceKnownType(typeof(object[]))]
		int GenerarRMT(object[] pDataIN);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/AsignaEmpresa", ReplyAction = "http://appserver.example/IKNmIsiudWCF/AsignaEmpresaResponse")]
		[ServiceKnownType(typeof(object[]))]
		void AsignaEmpresa(object[] pDataIN);

		[OperationContract(Action = "http://appserver.example/IKNmIsiudWCF/EjecutarSQL", ReplyAction = "http://appserver.example/IKNmIsiudWCF/EjecutarSQLResponse")]
		[ServiceKnownType(typeof(object[]))]
		int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
	}

}
