using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Ilog.Rules.Model;
using Ilog.Rules.Model.Dataaccess;
using Ilog.Rules.Model.Impl;
using Ilog.Rules.Model.Signature;

namespace Ilog.Rules.Synchronization.Remote
{
    /// <summary>
    /// Reaches the rule projects of the server through XML command messages carried by an
    /// access provider. Each request element XRequest is answered by an XResponse element whose
    /// Status is OK or ERROR and whose Message children (Level, Code, Argument) are passed on to
    /// the task notification.
    /// </summary>
    public class MessageBasedRemoteDataAccess : IRemoteRuleModelDataAccess
    {
        private static readonly XNamespace Comm = "http://schemas.ilog.com/brms/1.0/Commands";

        private readonly IRemoteAccessProvider _provider;
        private readonly IExtensionModelProvider _extensionModelProvider;
        /// <summary>
        /// This is null when there is no extension model provider, and CheckinProject then sends no
        /// schemas.
        /// </summary>
        private XmlSchemaSet _schemaBinder;

        public MessageBasedRemoteDataAccess(IRemoteAccessProvider provider, IExtensionModelProvider extensionModelProvider)
        {
            _provider = provider;
            _extensionModelProvider = extensionModelProvider;
            // Schemas are fetched at construction, so each instance starts with the provider's set
            // of that moment.
            InitSchemaBinder();
        }

        /// <summary>
        /// Takes again the local extension schemas, which go with the artifacts of a new project.
        /// </summary>
        public void InitSchemaBinder()
        {
            _schemaBinder = _extensionModelProvider == null ? null : _extensionModelProvider.FetchExtensionModel();
        }

        public bool Connect(SyncConfiguration configuration)
        {
            return _provider.Connect(configuration);
        }

        public bool IsConnected()
        {
            return _provider.IsConnected();
        }

        public bool Disconnect()
        {
            return _provider.Disconnect();
        }

        public SyncConfiguration Configuration
        {
            get { return _provider.Configuration; }
        }

        public ICollection<string> AllProjectNames(ITaskNotification notification)
        {
            XElement response = Send(new XElement(Comm + "ListProjectNamesRequest"), notification);
            // A failed or ERROR answer gives an empty list, not null.
            return response == null ? new List<string>() : response.Elements(Comm + "Project").Select(p => (string)p.Attribute("Name")).ToList();
        }

        public ICollection<RemoteArtifactSignature> CollectSignatures(IArtifactsSelector selector, ITaskNotification notification)
        {
            XElement request = new XElement(Comm + "CollectSignaturesRequest");
            // The selector must add its elements before the request is sent.
            selector.WriteTo(request);
            return ReadSignatures(Send(request, notification));
        }

        public ICollection<RemoteArtifact> Update(IArtifactsSelector selector, ITaskNotification notification)
        {
            XElement request = new XElement(Comm + "UpdateRequest");
            selector.WriteTo(request);
            XElement response = Send(request, notification);
            List<RemoteArtifact> artifacts = new List<RemoteArtifact>();
            if (response != null)
            {
                foreach (XElement element in response.Elements(Comm + "Artifact"))
                {
                    // The Kind attribute chooses the artifact type. The same element also carries
                    // the signature attributes.
                    IArtifact artifact = ArtifactImpl.Create((string)element.Attribute("Kind"));
                    artifact.ReadFrom(element);
                    artifacts.Add(new RemoteArtifact(artifact, ReadSignature(element)));
                }
            }
            return artifacts;
        }

        public ICollection<RemoteArtifactSignature> Publish(ICollection<IArtifact> added, ICollection<IArtifact> modified,
            ICollection<IArtifactSignature> removed, ITaskNotification notification)
        {
            // Added, Modified and Removed are always present, and are empty when their collections
            // are. Removed signatures take the same form as in ExplicitSelector.
            XElement request = new XElement(Comm + "PublishRequest",
                new XElement(Comm + "Added", added.Select(WriteArtifact)),
                new XElement(Comm + "Modified", modified.Select(WriteArtifact)),
                new XElement(Comm + "Removed", removed.Select(s => new XElement(Comm + "Signature",
                    new XAttribute("Uuid", s.Uuid), new XAttribute("Project", s.ProjectName ?? "")))));
            return ReadSignatures(Send(request, notification));
        }

        public ICollection<RemoteArtifactSignature> CheckinProject(string projectName, IDictionary<string, string> properties,
            ICollection<IArtifact> artifacts, ITaskNotification notification)
        {
            // A property with a null value throws, as XAttribute rejects null.
            XElement request = new XElement(Comm + "CheckinProjectRequest", new XAttribute("Project", projectName),
                properties.Select(p => new XElement(Comm + "Property", new XAttribute("Name", p.Key), new XAttribute("Value", p.Value))),
                WriteSchemas(_schemaBinder),
                new XElement(Comm + "Added", artifacts.Select(WriteArtifact)));
            return ReadSignatures(Send(request, notification));
        }

        public string GetPersistenceLocale(ITaskNotification notification)
        {
            XElement response = Send(new XElement(Comm + "GetPersistenceLocaleRequest"), notification);
            // The result is null both on failure and when the answer has no Locale.
            return response == null ? null : (string)response.Element(Comm + "Locale");
        }

        public XmlSchemaSet FetchExtensionModel(ITaskNotification notification)
        {
            XElement response = Send(new XElement(Comm + "FetchExtensionModelRequest"), notification);
            XmlSchemaSet schemas = new XmlSchemaSet();
            if (response != null)
            {
                // The children of each Schema element are read as schemas. A failed request gives
                // an empty set rather than null.
                foreach (XElement schema in response.Elements(Comm + "Schema").SelectMany(s => s.Elements()))
                {
                    using (XmlReader reader = schema.CreateReader())
                    {
                        schemas.Add(XmlSchema.Read(reader, null));
                    }
                }
            }
            return schemas;
        }

        public bool PushExtensionModel(XmlSchemaSet schemas, ITaskNotification notification)
        {
            // This is true only when the server answered and the status was not ERROR.
            return Send(new XElement(Comm + "PushExtensionModelRequest", WriteSchemas(schemas)), notification) != null;
        }

        private static IEnumerable<XElement> WriteSchemas(XmlSchemaSet schemas)
        {
            List<XElement> result = new List<XElement>();
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas.Schemas())
                {
                    using (StringWriter writer = new StringWriter())
                    {
                        schema.Write(writer);
                        // Each schema is written out as text and parsed back so it can be embedded
                        // as an element.
                        result.Add(new XElement(Comm + "Schema", XElement.Parse(writer.ToString())));
                    }
                }
            }
            return result;
        }

        private static XElement WriteArtifact(IArtifact artifact)
        {
            XElement element = new XElement(Comm + "Artifact");
            artifact.WriteTo(element);
            return element;
        }

        private static RemoteArtifactSignature ReadSignature(XElement element)
        {
            // A missing Checksum becomes an empty string, while other missing attributes stay
            // null.
            return new RemoteArtifactSignature((string)element.Attribute("Uuid"), (string)element.Attribute("Checksum") ?? "",
                (string)element.Attribute("QualifiedName"), (string)element.Attribute("Project"),
                (string)element.Attribute("Type"), (string)element.Attribute("Kind"));
        }

        private static ICollection<RemoteArtifactSignature> ReadSignatures(XElement response)
        {
            return response == null
                ? new List<RemoteArtifactSignature>()
                : response.Elements(Comm + "Signature").Select(ReadSignature).ToList();
        }

        /// <summary>
        /// Sends a request and returns the answer when its status is OK, else null; the messages
        /// of the answer, and a refused login or a failure to reach the server, go to the
        /// notification.
        /// </summary>
        private XElement Send(XElement request, ITaskNotification notification)
        {
            // With this, the rest of the method needs no null checks on the notification.
            notification = notification ?? new NullTaskNotification();
            string taskName = request.Name.LocalName;
            // The task is one unit of work. It is marked completed only when an answer arrives,
            // and the failure path ends the task without it.
            notification.NotifyTaskBegin(taskName, 1);
            // This replaces any ClientId already on the request.
            request.SetAttributeValue("ClientId", ".NET");
            // A provider that keeps its configuration without being connected had its login refused.
            bool refused = _provider.Configuration != null && !_provider.IsConnected();
            // Without a configuration nothing is sent. DisableFormatting sends the request on one
            // line, with no added whitespace.
            string answer = _provider.Configuration == null || refused ? null : _provider.Invoke(request.ToString(SaveOptions.DisableFormatting), notification);
            if (answer == null)
            {
                string text = refused ? ILOG.Rules.TeamServer.Synchronization.TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_PromptNewLoginMessage") : "The team server cannot be reached.";
                // The text is passed both as the message and as its only argument.
                notification.NotifyMessage((int)TaskNotificationMessageLevel.error, text, new object[] { text });
                notification.NotifyTaskDone();
                return null;
            }
            // A malformed answer throws XmlException here, and the task is then not ended.
            XElement response = XElement.Parse(answer);
            foreach (XElement message in response.Elements(Comm + "Message"))
            {
                string code = (string)message.Attribute("Code");
                object[] arguments = message.Elements(Comm + "Argument").Select(a => (object)a.Value).ToArray();
                // Level defaults to infos. A message without a Code is sent as its own text, which
                // also holds the text of any Argument children.
                notification.NotifyMessage((int?)message.Attribute("Level") ?? (int)TaskNotificationMessageLevel.infos,
                    code ?? message.Value, code == null ? new object[] { message.Value } : arguments);
            }
            notification.NotifyTaskUnitsCompleted(1);
            notification.NotifyTaskDone();
            // Messages are reported even for ERROR. Any status other than ERROR, or none at all,
            // counts as success, and the comparison is case-sensitive.
            return (string)response.Attribute("Status") == "ERROR" ? null : response;
        }
    }
}
