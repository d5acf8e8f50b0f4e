/*
 * Reads a `double` from the text of a `double` element through the Convert hook of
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
    /// Converter for double data type.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDoubleConverter : IlrPrimitiveConverter
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("double");

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            // Both entries are the same type, because `double` is the alias of System.Double.
            return new Type[] { typeof(double), typeof(System.Double) };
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
            // Parses with NumberFormatProvider.NumberFormat instead of the thread's current
            // culture, unlike the int, long and short converters, which call Parse with no
            // provider. Non-numeric text makes double.Parse throw FormatException, and the
            // errorManager argument is not used.
            return double.Parse(text, NumberFormatProvider.NumberFormat);
        }
    }
}
