/*
 * Represents the null value by an element named `null`. Writing adds nothing to the element it is
 * given, and reading ignores the element and yields null. It implements IlrXmlConverter directly
 * rather than through the primitive or collection bases.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml;
using System.Xml;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for the <c>null</c> value.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrNullConverter : IlrXmlConverter
    {
        /// <summary>
        /// Shared element name that GetXmlElement returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("null");

        /// <seealso cref="IlrXmlConverter.GetXmlType()"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrQName GetXmlType()
        {
            return null;
        }

        /// <seealso cref="IlrXmlConverter.GetSchemaLocation()"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrQName GetSchemaLocation()
        {
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsReferenceWorthy()
        {
            // Answers false, as the char converter does, while dictionaries answer true.
            return false;
        }

        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Type[] GetSupportedClasses()
        {
            // Returns an array of length one whose single entry is null rather than a Type, so the
            // null value itself is the one class this converter declares.
            return new Type[] { null };
        }

        /// <seealso cref="IlrXmlConverter.GetXmlElement()"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrQName GetXmlElement()
        {
            return XML_ELEMENT;
        }

        /// <summary>
        /// Leaves the element exactly as it was passed in; obj0 and context are not read.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void WriteObject(object obj0, XmlElement element, IlrXmlMarshallingContext context)
        {
        }

        /// <seealso cref="IlrXmlConverter.ReadObject(XmlElement, IlrXmlUnmarshallingContext)"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context)
        {
            // Returns null whatever the element holds, including any children or attributes.
            return null;
        }
    }
}
