// Does the front end's part: Example HOST PORT USER [DATA...]
using System;
using System.Linq;
using System.Text;

using KNmIsiudBD;

namespace Example
{
	public static class Example
	{
		public static void Main(string[] args)
		{
			using (var server = new KNmIsiud()) {
				// args must hold at least HOST, PORT and USER; with fewer, the indexing throws
				// IndexOutOfRangeException.
				server.Set_Appserver(args[0], args[1]);

				object dataOut;
				string error;
				int login = server.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
				Console.WriteLine("ProgramLogin: " + login);
				// A result of 1 is taken as refusal, with error holding the reason, and the
				// program stops; any other result goes on.
				if (login == 1) {
					Console.WriteLine(error);
					return;
				}
				Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());

				object owner = "", parameters = "";
				int errors, recs;
				// The remaining arguments, joined by spaces, go as UTF-8 bytes under the provider
				// "Datos", the same name AS_GetRecords reads from next.
				server.AS_ApplyUpdates("Datos", Encoding.UTF8.GetBytes(string.Join(" ", args.Skip(3))), -1, out errors, ref owner);
				var packet = (byte[])server.AS_GetRecords("Datos", -1, out recs, 0, "", ref parameters, ref owner);
				Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString(packet));
			}
		}
	}
}
