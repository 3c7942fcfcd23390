/*
 * Declares the COM-visible contract that the front end calls, which KNmIsiud implements by
 * forwarding to the WCF service. Set_Appserver must run before the other members, and ProgramLogin
 * must run before any call whose reconnect replays the login.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmIsiudBD
{

	/// <summary>
	/// Interfaz COM expuesta a la Capa FrontEnd
	/// </summary>
	[ComVisible(true), Guid("AEAD4BE0-FD7B-4D4B-96FD-284333E1BEC9")]
	public interface IKNmIsiud
	{
		void Set_Appserver(string host, string port);

		int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

		int Generic(object pDataIN, out object pDataOUT);

		System.DateTime BuscarFechaServidor();

		void ActualizarSalidas(string pStCodProg);

		void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

		int GenerarRMT(object pDataIN);

		void AsignaEmpresa(object pDataIN);

		int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
	}

}
