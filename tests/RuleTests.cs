/*
 * Checks reconnection after a server restart, the wire form of DBNull, scalar and null inputs, and
 * how faults and cast errors reach the caller. After the host is aborted and reopened on the same
 * port, the new host knows no logins. The sessions that call AS_GetRecords and EjecutarSQL are
 * expected to log in again and succeed, while BuscarFechaServidor gets an inactivity message.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmIsiudBD.Tests
{
	public class RuleTests : StandInServer
	{
		[Fact]
		public void After_the_server_restarts_retrying_calls_reconnect_and_the_others_report_inactivity()
		{
			var records = this.LogIn();
			var sql = this.LogIn("luis");
			var date = this.LogIn("eva");
			object parameters = "", owner = "", dataOut;
			int errors, recs;
			string error;
			records.AS_ApplyUpdates("Reconexion", new byte[] { 1, 2 }, -1, out errors, ref owner);
			this.Host.Abort();
			this.Host = AppServer.AppServer.Open(this.Port);

			Assert.Equal(new byte[] { 1, 2 }, records.AS_GetRecords("Reconexion", -1, out recs, 0, "", ref parameters, ref owner));
			Assert.Equal(0, sql.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
			Assert.Equal(new object[] { "SELECT 1" }, dataOut);
			// The two extra ProgramLogin lines, for ana and luis, are the re-logins; eva's session
			// makes none.
			Assert.Equal(new[] { "ProgramLogin {ana}", "ProgramLogin {luis}", "ProgramLogin {eva}", "ProgramLogin {ana}", "ProgramLogin {luis}" }, Received("ProgramLogin"));

			var ex = Assert.Throws<COMException>(() => date.BuscarFechaServidor());
			Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", ex.Message);
		}

		[Fact]
		public void DBNull_scalar_and_null_inputs_are_sent_in_their_wire_form()
		{
			var server = this.LogIn();
			object dataOut;
			Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
			Assert.Equal(new object[] { "" }, dataOut);
			Assert.Equal("", server.AS_DataRequest("P", DBNull.Value));

			object parameters = 5, owner = "";
			int recs;
			server.AS_GetRecords("P", -1, out recs, 0, null, ref parameters, ref owner);
			// The null CommandText is logged as empty and the scalar 5 as {5}, which leaves two
			// spaces after 0 and a trailing space for the empty owner.
			Assert.Equal(new[] { "AS_GetRecords P -1 0  {5} " }, Received("AS_GetRecords"));
			Assert.Equal("", parameters);
		}

		[Fact]
		public void Faults_and_bad_input_types_reach_the_caller_as_COMException()
		{
			object parameters = "", owner = "";
			int recs;
			var fault = Assert.Throws<COMException>(() => this.Connect().AS_GetRecords("P", -1, out recs, 0, "", ref parameters, ref owner));
			Assert.Equal("AS_GetRecords: no login accepted in this session", fault.Message);

			var cast = Assert.Throws<COMException>(() => this.LogIn().GenerarRMT("no es arreglo"));
			Assert.StartsWith("System.InvalidCastException", cast.Message);
		}
	}
}
