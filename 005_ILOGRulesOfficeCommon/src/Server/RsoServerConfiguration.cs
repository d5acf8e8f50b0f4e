/*
 * Holds the connection settings for one server-linked document, read from its XML settings node,
 * plus a password and a small property bag that can change. Parse or Load builds the fixed request
 * URL, data source, user name and artifact id. The login dialog then sets Password, and the
 * check-in dialog stores the comment and major-version flag through SetProperty for the request
 * code to read with GetProperty.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using ILOG.Rules.Xml;

namespace ILOG.Rules.Office.Common.Server
{
    /// <summary>
    /// Represents RsoAddIn server settings.
    /// </summary>
    internal sealed class RsoServerConfiguration
    {
        private readonly string _requestUrl;
        private readonly string _serverUrl;
        private readonly string _artifactUuid;
        private readonly string _dataSource;
        private readonly string _userName;
        /// <summary>
        /// Per-session values keyed by name; nothing in this bag is read from or written back to
        /// the XML.
        /// </summary>
        private readonly Dictionary<string, object> _properties;

        private RsoServerConfiguration(string requestUrl, string dataSource, string userName,
            string artifactUuid)
        {
            _requestUrl = requestUrl;
            // Derived once from the request URL with SubstringBeforeFirst on "/servlet"; this
            // value is what the login header shows and what the browser opens.
            _serverUrl = requestUrl.SubstringBeforeFirst("/servlet");
            _dataSource = dataSource;
            _userName = userName;
            _artifactUuid = artifactUuid;
            _properties = new Dictionary<string, object>();
        }

        /// <summary>
        /// Request url.
        /// </summary>
        public string RequestUrl
        {
            get { return _requestUrl; }
        }

        /// <summary>
        /// Rule server url.
        /// </summary>
        public string ServerUrl
        {
            get { return _serverUrl; }
        }

        /// <summary>
        /// Data source of the document.
        /// </summary>
        public string DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// User name to connect to the Rule Team Server.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
        }

        /// <summary>
        /// UUID of the artifact.
        /// </summary>
        public string ArtifactUuid
        {
            get { return _artifactUuid; }
        }

        /// <summary>
        /// Password to connect to the Rule Team Server.
        /// </summary>
        public string Password
        {
            // Kept only in memory: Load never sets it, so it stays null until the login dialog
            // stores what the user typed.
            get;
            set;
        }

        private Dictionary<string, object> Properties
        {
            get { return _properties; }
        }

        public void SetProperty(string propName, object value)
        {
            // A null value removes the key instead of storing null, so GetProperty then falls back
            // to its default for that name.
            if (value != null)
            {
                Properties[propName] = value;
            }
            else
            {
                Properties.Remove(propName);
            }
        }

        public object GetProperty(string propName, object defaultValue)
        {
            object value;
            if (Properties.TryGetValue(propName, out value))
                return value;

            return defaultValue;
        }

        public static RsoServerConfiguration Parse(string xml)
        {
            // A null string yields a null configuration rather than an exception.
            if (xml == null)
                return null;

            return Load(XElement.Parse(xml));
        }

        public static RsoServerConfiguration Load(XElement elt)
        {
            // The four child elements are matched by local name; Url becomes the request URL
            // passed to the constructor.
            string serverUrl = elt.LocalElement("Url").Value;
            string artifactUuid = elt.LocalElement("ArtifactUuid").Value;
            string dataSource = elt.LocalElement("DataSource").Value;
            string userName = elt.LocalElement("UserName").Value;

            return new RsoServerConfiguration(serverUrl, dataSource, userName, artifactUuid);
        }
    }
}
