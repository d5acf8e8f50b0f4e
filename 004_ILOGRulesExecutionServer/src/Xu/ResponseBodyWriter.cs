using System.ServiceModel.Channels;
using System.Xml;

namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Custom body writer
    /// </summary>
    public class ResponseBodyWriter : BodyWriter
    {
        private string _strresponse;
	    /// <summary>
        ///  Body writer constructor
        /// </summary>
        /// <param name="response"> xml/string response of execute or get WSDL</param>
        public ResponseBodyWriter(string response)
            : base(true)
        {
            _strresponse = response;
        }

        /// <summary>
        ///  Overrides the base.  Writes contents of custom wrapper element
        /// </summary>
        /// <param name="writer"> XmlDictionaryWriter writer</param>
        protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
        {
            var reader = new XmlTextReader(new System.IO.StringReader(_strresponse));
            // Clearing the resolver stops the reader from fetching external DTDs or entities named
            // in the response text.
            reader.XmlResolver = null;
            // The whole response document is copied into the message body. A string that is not
            // well-formed XML fails here, at write time.
            writer.WriteNode(reader, false);
        }
    }
}
