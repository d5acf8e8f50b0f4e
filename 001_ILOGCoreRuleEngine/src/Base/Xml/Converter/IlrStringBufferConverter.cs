/*
 * Maps StringBuilder to an element named by the type's full name, turning the element text into a
 * new builder. It overrides the default value and the reference flag in addition to the usual
 * type, element and Convert members of IlrPrimitiveConverter.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;
using System.Text;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for <c>System.Text.StringBuilder</c> instances.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrStringBufferConverter : IlrPrimitiveConverter
    {
        /// <summary>
        /// Unlike the short names used by the other converters, this element name is the full type
        /// name, "System.Text.StringBuilder"; the dots are legal in an XML name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName(typeof(StringBuilder).FullName);

        /// <summary>
        /// <seealso cref="IlrPrimitiveConverter.Convert(String, IlrErrorManager)"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override object Convert(String text, IlrErrorManager errorManager)
        {
            // The builder starts with the element text as its content.
            return new StringBuilder(text);
        }

        /// <summary>
        /// <seealso cref="IlrPrimitiveConverter.GetDefaultValue()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetDefaultValue()
        {
            // A new empty builder is created on each call, so no two callers share one mutable
            // default.
            return new StringBuilder();
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            return new Type[] { typeof(StringBuilder) };
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetXmlElement()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrQName GetXmlElement()
        {
            return XML_ELEMENT;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsReferenceWorthy()
        {
            // Answers true for this mutable type; IlrStringConverter leaves the base class's
            // answer unchanged.
            return true;
        }
    }
}
