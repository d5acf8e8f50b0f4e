using System;
using System.IO;
using System.Net;
using System.Xml;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// Resolves the schemas of the rule files (by their namespace or file name) to the schemas
    /// embedded in this assembly; anything else is not resolved.
    /// </summary>
    public class XmlResourceResolver : XmlResolver
    {
        public override ICredentials Credentials
        {
            set { }
        }

        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            Stream stream = XmlRuleUtilities.GetSchemaStream(absoluteUri.OriginalString);
            if (stream == null)
            {
                stream = XmlRuleUtilities.GetSchemaStream(Path.GetFileName(absoluteUri.LocalPath));
            }
            if (stream == null)
            {
                throw new XmlException(absoluteUri.OriginalString);
            }
            return stream;
        }

        public override Uri ResolveUri(Uri baseUri, string relativeUri)
        {
            Uri uri;
            if (Uri.TryCreate(relativeUri, UriKind.Absolute, out uri))
            {
                return uri;
            }
            return new Uri("res:///" + relativeUri);
        }
    }
}
