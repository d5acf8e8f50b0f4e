/*
 * Maps System.String to the `string` element through IlrPrimitiveConverter. Conversion passes the
 * text straight through, and the default value is the empty string.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for <c>System.String</c> instances.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrStringConverter : IlrPrimitiveConverter
    {
        /// <summary>
        /// Shared element name that GetXmlElement returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("string");

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            return new Type[] { typeof(System.String) };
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
        /// <seealso cref="IlrPrimitiveConverter.GetDefaultValue()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetDefaultValue()
        {
            // The same empty string is returned on every call; it is immutable, so sharing it is
            // harmless.
            return "";
        }

        /// <summary>
        /// <seealso cref="IlrPrimitiveConverter.Convert(String, IlrErrorManager)"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override object Convert(String text, IlrErrorManager errorManager)
        {
            // The text is returned unchanged; this method does no trimming or unescaping of its
            // own.
            return text;
        }
    }
}
