// Stands in for the persistence service of the execution server: the rulesets deployed in a folder, laid out as
// <folder>/<ruleapp>/<version>/<ruleset>/<version>/ruleset.brc (the archive: a binary ruleset or a packed archive) and
// ruleset.properties (key=value lines: status, ruleset.debug.enabled, and displayName and description of the ruleset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using ILOG.Rules.Engine.Archive;
using ILOG.Rules.ExecutionServer.Model.Memory;
using ILOG.Rules.ExecutionServer.Model.Notification;
using ILOG.Rules.ExecutionServer.Session;

namespace ILOG.Rules.ExecutionServer.Persistence
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class FolderPersistenceService : IPersistenceService
    {
        private readonly string root;
        private readonly PathParserImpl parser = new PathParserImpl();

        public FolderPersistenceService(string root)
        {
            this.root = Path.GetFullPath(root);
        }

        /// <summary>
        /// Opens the service in a host at the given address (http://127.0.0.1:port/...), over the basic HTTP binding.
        /// </summary>
        public static ServiceHost Open(string folder, Uri address)
        {
            ServiceHost host = new ServiceHost(new FolderPersistenceService(folder));
            host.AddServiceEndpoint(typeof(IPersistenceService), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, address);
            host.Open();
            return host;
        }

        public string GetCanonicalRulesetPath(string rulesetPath)
        {
            PathImpl path;
            try
            {
                path = (PathImpl)parser.Parse(rulesetPath);
            }
            catch (ArgumentException e)
            {
                throw new FaultException<ServiceExceptionMessage>(new ServiceExceptionMessage { Message = e.Message }, e.Message);
            }
            foreach (string appVersion in Versions(Path.Combine(root, path.RuleAppName), path.RuleAppVersion))
            {
                string rulesetDirectory = Path.Combine(root, path.RuleAppName, appVersion, path.RulesetName);
                foreach (string rulesetVersion in Versions(rulesetDirectory, path.RulesetVersion))
                {
                    if (File.Exists(Path.Combine(rulesetDirectory, rulesetVersion, WMIEventNotificationSubscriber.ARCHIVE_FILE)))
                        return new PathImpl(path.RuleAppName, appVersion, path.RulesetName, rulesetVersion).ToString();
                }
            }
            string message = "No ruleset is deployed at " + rulesetPath;
            throw new FaultException<ServiceExceptionMessage>(new ServiceExceptionMessage { Message = message }, message);
        }

        public Stream GetRulesetArchive(string rulesetPath)
        {
            string directory = RulesetDirectory(rulesetPath);
            Dictionary<string, string> properties = ReadProperties(directory);
            string displayName, description;
            properties.TryGetValue("displayName", out displayName);
            properties.TryGetValue("description", out description);
            properties.Remove("displayName");
            properties.Remove("description");
            RulesetArchiveInformationImpl information = new RulesetArchiveInformationImpl(
                new RulesetArchive(File.ReadAllBytes(Path.Combine(directory, WMIEventNotificationSubscriber.ARCHIVE_FILE))),
                new RulesetArchivePropertiesImpl(properties), displayName, description);
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, information);
            stream.Position = 0;
            return stream;
        }

        public RulesetArchivePropertiesImpl GetRulesetProperties(string rulesetPath)
        {
            Dictionary<string, string> properties = ReadProperties(RulesetDirectory(rulesetPath));
            properties.Remove("displayName");
            properties.Remove("description");
            return new RulesetArchivePropertiesImpl(properties);
        }

        /// <summary>
        /// The folder of the ruleset of a canonical path; a fault when no ruleset is deployed there.
        /// </summary>
        private string RulesetDirectory(string rulesetPath)
        {
            string directory = root + rulesetPath.Replace('/', Path.DirectorySeparatorChar);
            if (!rulesetPath.StartsWith("/") || rulesetPath.Contains("..") || !File.Exists(Path.Combine(directory, WMIEventNotificationSubscriber.ARCHIVE_FILE)))
            {
                string message = "No ruleset is deployed at " + rulesetPath;
                throw new FaultException<RuleSessionExceptionDetail>(new RuleSessionExceptionDetail("RESES_PERSISTENCE_0002", message), message);
            }
            return directory;
        }

        /// <summary>
        /// The given version, or else the versions found in the folder, highest first.
        /// </summary>
        private static IEnumerable<string> Versions(string directory, string version)
        {
            if (version != null)
                return new[] { version };
            if (!Directory.Exists(directory))
                return new string[0];
            Version parsed;
            return Directory.GetDirectories(directory).Select(Path.GetFileName)
                .Where(v => Version.TryParse(v.Contains(".") ? v : v + ".0", out parsed))
                .OrderByDescending(v => new Version(v.Contains(".") ? v : v + ".0"));
        }

        private static Dictionary<string, string> ReadProperties(string directory)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            string file = Path.Combine(directory, WMIEventNotificationSubscriber.PROPERTIES_FILE);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0 && !line.StartsWith("#"))
                        properties[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            return properties;
        }
    }
}
