using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace KNmIsiudBD.Tests
{
	public class JobTests : StandInServer
	{
		[Fact]
		public void BuscarFechaServidor_returns_the_server_date()
		{
			var date = this.LogIn().BuscarFechaServidor();
			Assert.InRange(date, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		}

		[Fact]
		public void Generic_returns_the_server_answer()
		{
			object dataOut;
			Assert.Equal(2, this.LogIn().Generic(new object[] { "a", 5 }, out dataOut));
			Assert.Equal(new object[] { "a", 5 }, dataOut);
		}

		[Fact]
		public void ActualizarSalidas_and_AsignaEmpresa_reach_the_server_with_their_values()
		{
			var server = this.LogIn();
			server.ActualizarSalidas("P01");
			server.AsignaEmpresa(new object[] { "E1", 7 });
			Assert.Equal(new[] { "ActualizarSalidas P01" }, Received("ActualizarSalidas"));
			Assert.Equal(new[] { "AsignaEmpresa {E1,7}" }, Received("AsignaEmpresa"));
		}

		[Fact]
		public void BuscarPathProgramaArreglo_returns_the_server_answer()
		{
			object dataOut;
			this.LogIn().BuscarPathProgramaArreglo(new object[] { "PRG1", "PRG2" }, "p", "A", "ana", out dataOut);
			Assert.Equal(new object[] { "PRG1", "PRG2" }, dataOut);
			Assert.Equal(new[] { "BuscarPathProgramaArreglo {PRG1,PRG2} p A ana" }, Received("BuscarPathProgramaArreglo"));
		}

		[Fact]
		public void GenerarRMT_returns_the_server_answer()
		{
			Assert.Equal(3, this.LogIn().GenerarRMT(new object[] { "R", 1, 2 }));
		}

		[Fact]
		public void EjecutarSQL_returns_the_server_answer()
		{
			object dataOut;
			string error;
			Assert.Equal(0, this.LogIn().EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
			Assert.Equal(new object[] { "SELECT 1" }, dataOut);
			Assert.Equal("", error);
		}

		[Fact]
		public void Data_provider_calls_keep_and_return_a_packet()
		{
			var server = this.LogIn();
			var packet = Encoding.UTF8.GetBytes("fila 1");
			object owner = "dueno";
			object parameters = new object[] { "x" };
			int errors, recs;

			Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("Clientes", packet, -1, out errors, ref owner));
			Assert.Equal(0, errors);
			Assert.Equal(packet, server.AS_GetRecords("Clientes", -1, out recs, 0, "", ref parameters, ref owner));
			// RecsOut is 1 whenever a packet is kept under the provider name, and 0 when none is.
			Assert.Equal(1, recs);
			Assert.Contains("Clientes", ((string)server.AS_GetProviderNames()).Split(','));
			Assert.Equal("dueno", server.AS_GetParams("Clientes", ref owner));
			Assert.Equal(packet, server.AS_RowRequest("Clientes", packet, 1, ref owner));
			Assert.Equal("d", server.AS_DataRequest("Clientes", new object[] { "d" }));
			object command = "x";
			server.AS_Execute("Clientes", "UPDATE", ref command, ref owner);
			Assert.Equal(new[] { "AS_Execute Clientes UPDATE x dueno" }, Received("AS_Execute"));
		}

		[Fact]
		public void After_Dispose_a_call_no_longer_reaches_the_server()
		{
			var server = this.LogIn();
			server.Dispose();
			Assert.Throws<COMException>(() => server.BuscarFechaServidor());
			Assert.Empty(Received("BuscarFechaServidor"));
		}
	}
}
