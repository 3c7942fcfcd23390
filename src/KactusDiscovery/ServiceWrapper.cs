using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Conecta con el servidor de aplicaciones: valueA es el nombre del host y valueB su puerto TCP.
	/// </summary>
	public class ServiceWrapper<T>
	{
		public T Channel { get; private set; }

		public ServiceWrapper(string valueA, string valueB)
		{
			var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/KNmIsiudWCF"));
			this.Channel = factory.CreateChannel();
			// The factory serves this one channel, so it is released once the channel closes or aborts.
			((ICommunicationObject)this.Channel).Closed += delegate { factory.Abort(); };
		}
	}
}
