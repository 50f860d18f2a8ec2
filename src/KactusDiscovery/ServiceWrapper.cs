using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Builds the client channel to a service of the application server: valueA is the server's
	/// host and port, valueB the service's name.
	/// </summary>
	public class ServiceWrapper<T>
	{
		public ServiceWrapper(string valueA, string valueB)
		{
			Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + valueA + "/" + valueB)).CreateChannel();
		}

		public T Channel { get; private set; }
	}
}
