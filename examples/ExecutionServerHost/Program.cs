using System;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using ILOG.Rules.ExecutionServer.Model.Notification;
using ILOG.Rules.ExecutionServer.Persistence;
using ILOG.Rules.ExecutionServer.Session;

namespace ExecutionServerHost
{
    /// <summary>
    /// Does what IIS or a Windows service would for the execution server: opens the persistence service on the ruleset
    /// folder at the address of the client endpoint TCPPersistenceEndPoint, then the rule session service and the
    /// decision service at the addresses of the configuration file, and serves until Enter is pressed or the input ends.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The execution base directory "." is the folder of this program, as the application folder is under IIS.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            ServiceHost[] hosts = Open();
            Console.WriteLine("Rulesets: " + Path.GetFullPath(ConfigurationManager.AppSettings[WMIEventNotificationSubscriber.DIRECTORY_SETTING]));
            foreach (ServiceHost host in hosts)
            {
                foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
                    Console.WriteLine(endpoint.Contract.Name + ": " + endpoint.Address);
            }
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
            Array.Reverse(hosts);
            foreach (ServiceHost host in hosts)
                host.Close();
        }

        /// <summary>
        /// Opens the persistence service, the rule session service and the decision service.
        /// </summary>
        public static ServiceHost[] Open()
        {
            string folder = ConfigurationManager.AppSettings[WMIEventNotificationSubscriber.DIRECTORY_SETTING];
            Directory.CreateDirectory(folder);
            Uri persistenceAddress = null;
            foreach (ChannelEndpointElement endpoint in ((ClientSection)ConfigurationManager.GetSection("system.serviceModel/client")).Endpoints)
            {
                if (endpoint.Name == "TCPPersistenceEndPoint")
                    persistenceAddress = endpoint.Address;
            }
            ServiceHost persistence = FolderPersistenceService.Open(folder, persistenceAddress);
            ServiceHost sessions = new ServiceHost(typeof(RuleSessionService));
            sessions.Open();
            ServiceHost decisionService = new ServiceHost(typeof(HtdsService));
            // The decision service takes every address below its own: HtdsService asks for AddressFilterMode.Prefix,
            // which Mono's dispatcher leaves out, so the host sets the prefix filter.
            foreach (ServiceEndpoint endpoint in decisionService.Description.Endpoints)
                endpoint.Behaviors.Add(new PrefixAddressFilter());
            decisionService.Open();
            return new ServiceHost[] { persistence, sessions, decisionService };
        }
    }

    /// <summary>
    /// Lets an endpoint take the messages sent to any address that starts with its own, with that address as Via.
    /// </summary>
    internal class PrefixAddressFilter : IEndpointBehavior, IDispatchMessageInspector
    {
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.AddressFilter = new PrefixEndpointAddressMessageFilter(endpoint.Address);
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this);
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            // The decision service reads the ruleset path from the address the request came to, which .NET's HTTP
            // transport gives as Via and Mono's gives only as To.
            request.Properties.Via = request.Headers.To;
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
