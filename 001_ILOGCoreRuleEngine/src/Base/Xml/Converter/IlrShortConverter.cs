/*
 * Reads a `short` from the text of a `short` element through the Convert hook of
 * IlrPrimitiveConverter. Everything else except the supported types and the element name comes
 * from that base class.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for <c>short</c> data type.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrShortConverter : IlrPrimitiveConverter
    {
        /// <summary>
        /// Shared element name that GetXmlElement returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("short");

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            // Both entries are the same type, because `short` is the alias of System.Int16.
            return new Type[] { typeof(short), typeof(System.Int16) };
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
            // The accepted range is -32768 to 32767 in the current culture. "40000" makes
            // short.Parse throw OverflowException, and non-numeric text throws FormatException.
            return short.Parse(text);
        }
    }
}
