using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the client channel for a service contract from the name of an endpoint
    /// configuration and the URL of the endpoint.
    /// </summary>
    public class ServiceWrapper<T>
    {
        private readonly ChannelFactory<T> factory;

        public ServiceWrapper(string endpointConfigurationName, string url)
        {
            factory = new ChannelFactory<T>(endpointConfigurationName, new EndpointAddress(url));
        }

        /// <summary>
        /// A new channel, with its own session, to the endpoint.
        /// </summary>
        public T Channel
        {
            get { return factory.CreateChannel(); }
        }
    }
}
