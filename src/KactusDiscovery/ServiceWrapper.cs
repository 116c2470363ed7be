using System.ServiceModel;
using System.ServiceModel.Channels;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the channel to the service serviceName of the application server at address (host:port).
    /// The contract requires a session, so the binding is TCP, which keeps one per channel.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string address, string serviceName)
        {
            Binding binding = new CustomBinding(new TextMessageEncodingBindingElement(), new TcpTransportBindingElement());
            Channel = new ChannelFactory<T>(binding, new EndpointAddress("net.tcp://" + address + "/" + serviceName)).CreateChannel();
        }
    }
}
