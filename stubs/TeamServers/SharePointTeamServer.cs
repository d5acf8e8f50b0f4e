// Stands in for the SharePoint site that hosts the rule team-server web service
// (<site>/_vti_bin/ILOGRulesTeamServerWebService.asmx) called by part 009's
// WindowsSharePointServicesDriver: it answers the SOAP 1.1 operations of the driver's proxy, on
// 127.0.0.1, to the one user given (HTTP Basic authentication, a 401 answer to another), and keeps
// each document library as a DocumentLibrary folder under a root folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using ILOG.Rules.TeamServer;

namespace ILOG.Rules.TeamServers.StandIns
{
    /// <summary>
    /// A SharePoint team-server web service on 127.0.0.1 storing its libraries in a folder.
    /// </summary>
    public sealed class SharePointTeamServer : LocalHttpServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService";

        private readonly string _root;
        private readonly string _authorization;
        private readonly Dictionary<string, DocumentLibrary> _libraries = new Dictionary<string, DocumentLibrary>();
        private readonly object _lock = new object();

        /// <summary>
        /// Serves the libraries under the root folder to the one user given, on the given port, or
        /// on a free port when it is 0.
        /// </summary>
        public SharePointTeamServer(string rootFolder, string user, string password, int port = 0)
            : base(port)
        {
            _root = rootFolder;
            _authorization = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(user + ":" + password));
            Directory.CreateDirectory(rootFolder);
        }

        /// <summary>
        /// The URL of the site, the SiteURL setting of the driver.
        /// </summary>
        public string SiteUrl
        {
            get { return BaseUrl + "sites/rules/"; }
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.EndsWith("/_vti_bin/ILOGRulesTeamServerWebService.asmx", StringComparison.OrdinalIgnoreCase))
            {
                response.StatusCode = 404;
                return;
            }
            if (request.Headers["Authorization"] != _authorization)
            {
                response.AddHeader("WWW-Authenticate", "Basic realm=\"rules\"");
                response.StatusCode = 401;
                return;
            }
            // The operation is taken from the first element of the SOAP body, and the SOAPAction
            // header is ignored; an ASMX service routes by that header by default.
            XElement operation = XDocument.Load(request.InputStream).Root.Element(Soap + "Body").Elements().First();
            XElement result;
            try
            {
                lock (_lock)
                {
                    result = Invoke(operation.Name.LocalName, operation);
                }
            }
            catch (Exception e)
            {
                result = Fallible(false, e.Message);
            }
            string name = operation.Name.LocalName;
            result.Name = Ns + (name + "Result");
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName),
                new XElement(Soap + "Body", new XElement(Ns + (name + "Response"), result)));
            Write(response, "text/xml; charset=utf-8", envelope.ToString(SaveOptions.DisableFormatting));
        }

        private XElement Invoke(string name, XElement call)
        {
            string library = (string)call.Element(Ns + "docLibName") ?? (string)call.Element(Ns + "docLibPath");
            switch (name)
            {
                case "GetVersion":
                    return new XElement("Result", "3.0");
                case "CanUserCreateDocLib":
                    return Fallible(true, null, new XElement(Ns + "Value", true));
                case "CanUserAddItemsToDocLib":
                case "CanUserEditItemsInDocLib":
                case "IsValid":
                    return Fallible(true, null, new XElement(Ns + "Value", Directory.Exists(GetLibraryPath(library))));
                case "HasRuleDocuments":
                    return Fallible(true, null, new XElement(Ns + "Value", GetLibrary(library).HasDocuments));
                case "CreateDocumentLibrary":
                    if (Directory.Exists(GetLibraryPath(library)))
                    {
                        return Fallible(false, "The document library " + library + " already exists.");
                    }
                    Directory.CreateDirectory(GetLibraryPath(library));
                    return Fallible(true, null, new XElement(Ns + "Value", SiteUrl + library));
            }
            DocumentLibrary documents = GetLibrary(library);
            switch (name)
            {
                case "AddDocument":
                {
                    XElement wrapper = call.Element(Ns + "wrapper");
                    XElement descriptor = wrapper.Element(Ns + "Descriptor");
                    DocumentLibrary.Entry entry = documents.Add((string)descriptor.Element(Ns + "Folder"), (string)descriptor.Element(Ns + "Name"),
                        (string)descriptor.Element(Ns + "Type"), (string)descriptor.Element(Ns + "PublishingLanguage"), Data(wrapper));
                    return Fallible(true, null, Descriptor(entry, "RuleArtifactDocumentWSDescriptor"));
                }
                case "Update":
                {
                    XElement wrapper = call.Element(Ns + "wrapper");
                    XElement descriptor = wrapper.Element(Ns + "Descriptor");
                    documents.Update(FindEntry(documents, descriptor), (string)descriptor.Element(Ns + "PublishingLanguage"), Data(wrapper));
                    return Fallible(true, null);
                }
                case "GetRuleArtifactDocument":
                {
                    DocumentLibrary.Entry entry = FindEntry(documents, call.Element(Ns + "descriptor"));
                    return Fallible(true, null, new XElement(Ns + "RuleArtifactDocumentWrapper", Descriptor(entry, "Descriptor"),
                        new XElement(Ns + "Data", Convert.ToBase64String(documents.Read(entry)))));
                }
                case "GetRuleArtifactDocumentWSDescriptors":
                    return Fallible(true, null, new XElement(Ns + "Descriptors", documents.Entries.Select(e => Descriptor(e, "RuleArtifactDocumentWSDescriptor"))));
                case "LockDocuments":
                    return Fallible(true, null, new XElement(Ns + "Descriptors", documents.LockAll().Select(e => Descriptor(e, "RuleArtifactDocumentWSDescriptor"))));
                case "CommitDocuments":
                    documents.Commit(Entries(documents, call));
                    return Fallible(true, null);
                case "RollbackDocuments":
                    documents.Rollback(Entries(documents, call));
                    return Fallible(true, null);
                case "UnlockDocuments":
                    documents.Unlock(Entries(documents, call));
                    return Fallible(true, null);
                case "Remove":
                    documents.Remove(FindEntry(documents, call.Element(Ns + "descriptor")));
                    return Fallible(true, null);
                case "GetRuleArtifactWSDescriptors":
                {
                    DocumentLibrary.Entry entry = FindEntry(documents, call.Element(Ns + "documentDescriptor"));
                    IEnumerable<XElement> artifacts = ReadArtifacts(entry, documents.Read(entry))
                        .Skip((int)call.Element(Ns + "start")).Take((int)call.Element(Ns + "count"))
                        .Select(a => new XElement(Ns + "RuleArtifactWSDescriptor",
                            new XElement(Ns + "Signature", a.Signature), new XElement(Ns + "Uuid", a.Uuid),
                            new XElement(Ns + "Name", a.Name), new XElement(Ns + "Package", a.Package),
                            new XElement(Ns + "Type", a.Type == null ? null : a.Type.Namespace)));
                    return Fallible(true, null, new XElement(Ns + "Descriptors", artifacts));
                }
                default:
                    throw new NotSupportedException("The operation " + name + " is not served by this stand-in.");
            }
        }

        /// <summary>
        /// The rule artifacts that a stored document holds, read as the file-system driver reads
        /// them.
        /// </summary>
        private static IEnumerable<RuleArtifactDescriptor> ReadArtifacts(DocumentLibrary.Entry entry, byte[] data)
        {
            bool excel = entry.Type == "ExcelDocument";
            RuleArtifactContainer container;
            if (Path.GetExtension(entry.Name) == ".xml")
            {
                using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(new MemoryStream(data)) { XmlResolver = null })
                {
                    container = excel
                        ? (RuleArtifactContainer)new TeamServer.Office2003.ExcelDocument(entry.Name, entry.Folder, reader, true)
                        : new TeamServer.Office2003.WordDocument(entry.Name, entry.Folder, reader, true);
                }
            }
            else if (excel)
            {
                container = TeamServer.Office2007.Trinity.ExcelDocument.IsValid(new MemoryStream(data))
                    ? (RuleArtifactContainer)new TeamServer.Office2007.Trinity.ExcelDocument(entry.Name, entry.Folder, new MemoryStream(data), true)
                    : new TeamServer.Office2007.ExcelDocument(entry.Name, entry.Folder, new MemoryStream(data), true);
            }
            else
            {
                container = TeamServer.Office2007.Trinity.WordDocument.IsValid(new MemoryStream(data))
                    ? (RuleArtifactContainer)new TeamServer.Office2007.Trinity.WordDocument(entry.Name, entry.Folder, new MemoryStream(data), true)
                    : new TeamServer.Office2007.WordDocument(entry.Name, entry.Folder, new MemoryStream(data), true);
            }
            return container.Descriptor.RuleArtifactDescriptors;
        }

        private static XElement Fallible(bool succeeded, string reason, params XElement[] values)
        {
            return new XElement("Result", new XElement(Ns + "HasSucceeded", succeeded),
                reason == null ? null : new XElement(Ns + "FailureReason", reason), values);
        }

        private static XElement Descriptor(DocumentLibrary.Entry entry, string name)
        {
            return new XElement(Ns + name, new XElement(Ns + "Folder", entry.Folder), new XElement(Ns + "Name", entry.Name),
                new XElement(Ns + "Id", entry.Id), new XElement(Ns + "PublishingLanguage", entry.Language ?? ""), new XElement(Ns + "Type", entry.Type));
        }

        private static byte[] Data(XElement wrapper)
        {
            return Convert.FromBase64String((string)wrapper.Element(Ns + "Data") ?? "");
        }

        private static DocumentLibrary.Entry FindEntry(DocumentLibrary documents, XElement descriptor)
        {
            DocumentLibrary.Entry entry = documents.Find((int?)descriptor.Element(Ns + "Id") ?? 0)
                ?? documents.Find((string)descriptor.Element(Ns + "Folder"), (string)descriptor.Element(Ns + "Name"));
            if (entry == null)
            {
                throw new FileNotFoundException("The document " + (string)descriptor.Element(Ns + "Name") + " is not in the library.");
            }
            return entry;
        }

        private static List<DocumentLibrary.Entry> Entries(DocumentLibrary documents, XElement call)
        {
            return call.Element(Ns + "descriptors").Elements().Select(d => FindEntry(documents, d)).ToList();
        }

        private string GetLibraryPath(string library)
        {
            if (string.IsNullOrEmpty(library) || library.IndexOfAny(Path.GetInvalidFileNameChars()) != -1 || library.StartsWith("."))
            {
                throw new ArgumentException("Invalid document library name: " + library);
            }
            return Path.Combine(_root, library);
        }

        private DocumentLibrary GetLibrary(string library)
        {
            DocumentLibrary documents;
            if (!_libraries.TryGetValue(library, out documents))
            {
                string path = GetLibraryPath(library);
                if (!Directory.Exists(path))
                {
                    throw new DirectoryNotFoundException("The document library " + library + " does not exist.");
                }
                documents = new DocumentLibrary(path);
                _libraries.Add(library, documents);
            }
            return documents;
        }
    }
}
