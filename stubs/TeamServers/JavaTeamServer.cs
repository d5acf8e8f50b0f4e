// Stands in for the Java rule team server that part 009's TeamServerForJavaDriver reaches through
// RemoteProvider: the form login (<url>/j_security_check), the session servlet
// (<url>/servlet/SessionServlet) and the synchronization service (<url>/rts-sync) that answers the
// XML command messages of Ilog.Rules.Synchronization.Remote.MessageBasedRemoteDataAccess. It runs
// on 127.0.0.1 and keeps, for each data source, one folder per rule project holding one file per
// artifact.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace ILOG.Rules.TeamServers.StandIns
{
    /// <summary>
    /// A Java rule team server on 127.0.0.1 storing its projects in a folder.
    /// </summary>
    public sealed class JavaTeamServer : LocalHttpServer
    {
        private static readonly XNamespace Comm = "http://schemas.ilog.com/brms/1.0/Commands";
        private const string SessionCookie = "JSESSIONID";

        private readonly string _root;
        private readonly string _user;
        private readonly string _password;
        /// <summary>
        /// Sessions here never expire and stay until logout; a servlet container drops an idle
        /// session after its session timeout.
        /// </summary>
        private readonly HashSet<string> _sessions = new HashSet<string>();
        private readonly object _lock = new object();

        /// <summary>
        /// Serves the projects under the root folder to the one user given, on the given port or
        /// on a free port when it is 0.
        /// </summary>
        public JavaTeamServer(string rootFolder, string user, string password, int port = 0)
            : base(port)
        {
            _root = rootFolder;
            _user = user;
            _password = password;
            PersistenceLocale = "en_US";
            Directory.CreateDirectory(rootFolder);
        }

        /// <summary>
        /// The URL of the team server application, the TeamServerURL setting of the driver.
        /// </summary>
        public string Url
        {
            get { return BaseUrl + "teamserver"; }
        }

        /// <summary>
        /// The locale in which the server keeps artifacts.
        /// </summary>
        public string PersistenceLocale { get; set; }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            Cookie cookie = request.Cookies[SessionCookie];
            bool inSession;
            lock (_lock)
            {
                inSession = cookie != null && _sessions.Contains(cookie.Value);
            }
            if (path.EndsWith("/j_security_check") && request.HttpMethod == "POST")
            {
                Dictionary<string, string> form = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()
                    .Split('&').Select(p => p.Split(new[] { '=' }, 2))
                    .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
                string user, password;
                form.TryGetValue("j_username", out user);
                form.TryGetValue("j_password", out password);
                if (user != _user || password != _password)
                {
                    // As a form-login container answers: no session, the login page again.
                    Write(response, "text/html", "<html><body>Login failed.</body></html>");
                    return;
                }
                string session = Guid.NewGuid().ToString("N");
                lock (_lock)
                {
                    _sessions.Add(session);
                }
                // A successful login here answers 200 with plain text; a servlet container's form
                // login instead redirects to the page first asked for.
                response.Headers.Add("Set-Cookie", SessionCookie + "=" + session + "; Path=/");
                Write(response, "text/plain", "logged in");
            }
            else if (path.EndsWith("/servlet/SessionServlet"))
            {
                if (request.QueryString["logout"] != null && inSession)
                {
                    lock (_lock)
                    {
                        _sessions.Remove(cookie.Value);
                    }
                    inSession = false;
                }
                Write(response, "text/plain", inSession ? "access_ok" : "login required");
            }
            else if (path.EndsWith("/rts-sync") && request.HttpMethod == "POST")
            {
                if (!inSession)
                {
                    response.StatusCode = 401;
                    return;
                }
                XElement message = XElement.Load(request.InputStream);
                string dataSource = request.Headers["ILOG-Sync-Client-DataSource"];
                XElement answer;
                lock (_lock)
                {
                    // A data source is a JNDI name such as jdbc/ilogDataSource; its folder takes "_" for "/".
                    answer = Answer(message, Path.Combine(_root, string.IsNullOrEmpty(dataSource) ? "default" : Check(dataSource.Replace('/', '_'))));
                }
                Write(response, "text/xml; charset=utf-8", answer.ToString(SaveOptions.DisableFormatting));
            }
            else if (path.EndsWith("/rts-sync") && request.HttpMethod == "GET")
            {
                // The Office add-ins' session probe (?function=authentication).
                Write(response, "text/plain", inSession ? "access_ok" : "login required");
            }
            else if (path.EndsWith("/servlet/OfficeServlet") && request.HttpMethod == "POST")
            {
                if (!inSession)
                {
                    response.StatusCode = 401;
                    return;
                }
                lock (_lock)
                {
                    Write(response, "text/xml; charset=utf-8", OfficeRequest(request).ToString());
                }
            }
            else
            {
                response.StatusCode = 404;
            }
        }

        /// <summary>
        /// A request of the Office add-ins on one rule document (elementId): CheckIn stores the
        /// document sent and its comment under office/; DiscardCheckOut releases it.
        /// </summary>
        private XElement OfficeRequest(HttpListenerRequest request)
        {
            string document = Path.Combine(_root, "office", new Guid(request.QueryString["elementId"]).ToString("D"));
            Directory.CreateDirectory(Path.GetDirectoryName(document));
            switch (request.QueryString["command"])
            {
                case "CheckIn":
                    using (FileStream file = File.Create(document))
                    {
                        request.InputStream.CopyTo(file);
                    }
                    File.WriteAllText(document + ".comment", request.Headers["ILOG-Sync-Client-CheckInComment"] ?? string.Empty);
                    return new XElement("Result", new XAttribute("Success", true));
                case "DiscardCheckOut":
                    return new XElement("Result", new XAttribute("Success", true));
                default:
                    return new XElement("Result", new XAttribute("Success", false), new XElement("Message", "Unknown command."));
            }
        }

        private XElement Answer(XElement request, string store)
        {
            string name = request.Name.LocalName;
            XElement response = new XElement(Comm + name.Replace("Request", "Response"), new XAttribute("Status", "OK"),
                new XAttribute(XNamespace.Xmlns + "comm", Comm.NamespaceName));
            try
            {
                string projects = Path.Combine(store, "projects");
                Directory.CreateDirectory(projects);
                switch (name)
                {
                    case "ListProjectNamesRequest":
                        response.Add(Directory.GetDirectories(projects).Select(d => new XElement(Comm + "Project", new XAttribute("Name", Path.GetFileName(d)))));
                        break;
                    case "CollectSignaturesRequest":
                        response.Add(Select(request, projects).Select(Signature));
                        break;
                    case "UpdateRequest":
                        response.Add(Select(request, projects));
                        break;
                    case "PublishRequest":
                        foreach (XElement removed in request.Element(Comm + "Removed").Elements())
                        {
                            File.Delete(ArtifactPath(projects, (string)removed.Attribute("Project"), (string)removed.Attribute("Uuid")));
                        }
                        response.Add(Store(projects, request.Element(Comm + "Added").Elements().Concat(request.Element(Comm + "Modified").Elements())));
                        break;
                    case "CheckinProjectRequest":
                    {
                        string project = Check((string)request.Attribute("Project"));
                        if (Directory.Exists(Path.Combine(projects, project)))
                        {
                            throw new InvalidOperationException("The project " + project + " already exists.");
                        }
                        Directory.CreateDirectory(Path.Combine(projects, project));
                        new XElement("Properties", request.Elements(Comm + "Property")).Save(Path.Combine(store, project + ".properties.xml"));
                        SaveSchemas(store, request);
                        response.Add(Store(projects, request.Element(Comm + "Added").Elements()));
                        break;
                    }
                    case "GetPersistenceLocaleRequest":
                        response.Add(new XElement(Comm + "Locale", PersistenceLocale));
                        break;
                    case "FetchExtensionModelRequest":
                        if (File.Exists(Path.Combine(store, "extensions.xml")))
                        {
                            response.Add(XElement.Load(Path.Combine(store, "extensions.xml")).Elements());
                        }
                        break;
                    case "PushExtensionModelRequest":
                        SaveSchemas(store, request);
                        break;
                    default:
                        throw new NotSupportedException("Unknown command " + name + ".");
                }
            }
            catch (Exception e)
            {
                response.RemoveNodes();
                response.SetAttributeValue("Status", "ERROR");
                response.Add(new XElement(Comm + "Message", new XAttribute("Level", 2), e.Message));
            }
            return response;
        }

        /// <summary>
        /// The stored artifacts that the request selects: those of its Project elements and those
        /// named by its Signature elements.
        /// </summary>
        private static IEnumerable<XElement> Select(XElement request, string projects)
        {
            List<XElement> result = new List<XElement>();
            foreach (XElement project in request.Elements(Comm + "Project"))
            {
                string folder = Path.Combine(projects, Check((string)project.Attribute("Name")));
                if (Directory.Exists(folder))
                {
                    result.AddRange(Directory.GetFiles(folder, "*.xml").Select(file => XElement.Load(file, LoadOptions.PreserveWhitespace)));
                }
            }
            foreach (XElement signature in request.Elements(Comm + "Signature"))
            {
                string file = ArtifactPath(projects, (string)signature.Attribute("Project"), (string)signature.Attribute("Uuid"));
                if (File.Exists(file))
                {
                    result.Add(XElement.Load(file, LoadOptions.PreserveWhitespace));
                }
            }
            return result;
        }

        /// <summary>
        /// Stores the artifacts with the digest of their content, and returns their signatures.
        /// </summary>
        private static IEnumerable<XElement> Store(string projects, IEnumerable<XElement> artifacts)
        {
            List<XElement> signatures = new List<XElement>();
            foreach (XElement artifact in artifacts.ToList())
            {
                artifact.SetAttributeValue("Checksum", null);
                using (MD5 md5 = MD5.Create())
                {
                    byte[] digest = md5.ComputeHash(Encoding.UTF8.GetBytes(artifact.ToString(SaveOptions.DisableFormatting)));
                    artifact.SetAttributeValue("Checksum", string.Concat(digest.Select(b => b.ToString("x2"))));
                }
                string file = ArtifactPath(projects, (string)artifact.Attribute("Project"), (string)artifact.Attribute("Uuid"));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                artifact.Save(file, SaveOptions.DisableFormatting);
                signatures.Add(Signature(artifact));
            }
            return signatures;
        }

        private static XElement Signature(XElement artifact)
        {
            return new XElement(Comm + "Signature", artifact.Attributes().Where(a => !a.IsNamespaceDeclaration));
        }

        private static void SaveSchemas(string store, XElement request)
        {
            new XElement("Extensions", request.Elements(Comm + "Schema")).Save(Path.Combine(store, "extensions.xml"));
        }

        private static string ArtifactPath(string projects, string project, string uuid)
        {
            return Path.Combine(Path.Combine(projects, Check(project)), new Guid(uuid).ToString("D") + ".xml");
        }

        /// <summary>
        /// A name that can be a folder name.
        /// </summary>
        private static string Check(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1 || name.StartsWith("."))
            {
                throw new ArgumentException("Invalid name: " + name);
            }
            return name;
        }
    }
}
