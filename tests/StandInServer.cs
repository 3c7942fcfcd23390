using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KNmIsiudBD;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KNmIsiudBD.Tests
{
	/// <summary>
	/// Hosts the stand-in application server in-process on a free loopback port, for one test.
	/// </summary>
	public abstract class StandInServer : IDisposable
	{
		protected readonly int Port;
		protected ServiceHost Host;

		protected StandInServer()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			this.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			lock (AppServer.AppServer.Calls) {
				AppServer.AppServer.Calls.Clear();
			}
			this.Host = AppServer.AppServer.Open(this.Port);
		}

		/// <summary>Creates KNmIsiud and sets its server, as the front end does first.</summary>
		protected KNmIsiud Connect()
		{
			var server = new KNmIsiud();
			server.Set_Appserver("localhost", this.Port.ToString());
			return server;
		}

		/// <summary>Connects and logs in as the given user, which the stand-in accepts.</summary>
		protected KNmIsiud LogIn(string user = "ana")
		{
			var server = this.Connect();
			object dataOut;
			string error;
			Assert.Equal(0, server.ProgramLogin(new object[] { user }, out dataOut, out error));
			return server;
		}

		protected static string[] Received(string operation)
		{
			lock (AppServer.AppServer.Calls) {
				return AppServer.AppServer.Calls.Where(line => line.StartsWith(operation + " ")).ToArray();
			}
		}

		public void Dispose()
		{
			this.Host.Abort();
		}
	}
}
