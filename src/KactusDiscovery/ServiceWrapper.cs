using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Conecta con el servidor de aplicaciones: host es su nombre y port su puerto TCP.
	/// </summary>
	public class ServiceWrapper<T>
	{
		public T Channel { get; private set; }

		public ServiceWrapper(string host, string port)
		{
			var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + host + ":" + port + "/KNmIsiudWCF"));
			this.Channel = factory.CreateChannel();
			// The factory serves this one channel, so it is released once the channel closes or aborts.
			((ICommunicationObject)this.Channel).Closed += delegate { factory.Abort(); };
		}
	}
}
