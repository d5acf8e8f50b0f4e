/*
 * Bundles the SessionHost and the IRuleSessionContract channel factory used for one session. The
 * service address is the only member that can change after construction.
 */
using System.ServiceModel;

namespace ILOG.Rules.ExecutionServer.Session
{
    class SessionResource
    {
        SessionHost sessionHost;
        ChannelFactory<IRuleSessionContract> factory;
        string serviceAddress;

        internal ChannelFactory<IRuleSessionContract> Factory
        {
            get { return factory; }
        }

        internal SessionHost SessionHost
        {
            get { return sessionHost; }
        }

        internal string ServiceAddress
        {
            get { return serviceAddress; }
            // Starts out null, because the constructor never sets it.
            set { serviceAddress = value; }
        }

        internal SessionResource(SessionHost sessionHost, ChannelFactory<IRuleSessionContract> factory)
        {
            this.sessionHost = sessionHost;
            this.factory = factory;
        }
    }
}
