/*
 * Parses the text of a `url` element into a System.Uri. If parsing fails, the problem is recorded
 * through the error manager, and the exception that manager builds is thrown in place of the
 * UriFormatException.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for instances of <c>System.Uri</c>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrURLConverter : IlrPrimitiveConverter, IlrXmlBaseConstants
    {

        /// <summary>
        /// Shared element name; Convert also includes it in the error arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("url");

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            return new Type[] { typeof(Uri) };
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetXmlElement()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrQName GetXmlElement()
        {
            return XML_ELEMENT;
        }

        /// <summary>
        /// <seealso cref="IlrPrimitiveConverter.Convert(String, IlrErrorManager)"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override object Convert(String text, IlrErrorManager errorManager)
        {
            try
            {
                // The single-string Uri constructor accepts only absolute URIs, so relative text
                // such as "a/b" throws UriFormatException and takes the error path.
                return new Uri(text);
            }
            catch (UriFormatException e)
            {
                // The arguments are the fixed label "MalformedURLException", the parser's message,
                // and the element name. Because XML_ELEMENT has no namespace or prefix, ToString
                // gives just "url". The original exception is passed along with ERROR_XML_012 and
                // the message prefix.
                errorManager.AddError(IlrXmlBaseConstants_Constants.ERROR_XML_012, new String[] { "MalformedURLException", e.Message, XML_ELEMENT.ToString() },
                               IlrXmlBaseConstants_Constants.MSG_ID_PREFIX, e);
                // Convert therefore never returns normally on malformed text. Only
                // UriFormatException is caught, so any other exception from the Uri constructor
                // passes through unchanged.
                throw errorManager.CreateException();
            }
        }
    }
}
