/*
 * Reads a `float` from the text of a `float` element through the Convert hook of
 * IlrPrimitiveConverter. Everything else except the supported types and the element name comes
 * from that base class.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for <c>float</c> data type.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrFloatConverter : IlrPrimitiveConverter
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("float");

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            // Both entries are the same type, because `float` is the alias of System.Single.
            return new Type[] { typeof(float), typeof(System.Single) };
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
            // Like the double converter, this parses with NumberFormatProvider.NumberFormat rather
            // than the thread culture. Text that is not a number makes float.Parse throw
            // FormatException, and errorManager is not used.
            return float.Parse(text, NumberFormatProvider.NumberFormat);
        }
    }
}
