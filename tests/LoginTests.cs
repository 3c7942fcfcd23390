using System.Runtime.InteropServices;
using Xunit;

namespace KNmIsiudBD.Tests
{
	public class LoginTests : StandInServer
	{
		[Fact]
		public void ProgramLogin_accepts_a_user_and_refuses_an_empty_one()
		{
			var server = this.Connect();
			object dataOut;
			string error;

			Assert.Equal(0, server.ProgramLogin(new object[] { "ana", 7 }, out dataOut, out error));
			Assert.Equal(new object[] { "ana", 7 }, dataOut);

			// A fresh connection is used, so the refusal is tested on a session with no earlier
			// login.
			Assert.Equal(1, this.Connect().ProgramLogin(new object[] { "" }, out dataOut, out error));
			Assert.Equal("Login refused: no user given", error);
		}

		[Fact]
		public void A_call_before_login_raises_the_fault_text_as_COMException()
		{
			var ex = Assert.Throws<COMException>(() => this.Connect().BuscarFechaServidor());
			Assert.Equal("BuscarFechaServidor: no login accepted in this session", ex.Message);
		}
	}
}
