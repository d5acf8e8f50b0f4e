/*
 * Maps a char to and from a `char` XML element. The character is written as a text node, except
 * the NUL character, which becomes a `null="true"` attribute with no text. Unlike the numeric
 * converters beside it, this class implements IlrXmlConverter directly, so it supplies its own
 * WriteObject and ReadObject instead of a Convert override.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml;
using System.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for <c>char</c> data types.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrCharConverter : IlrXmlConverter
    {
        /// <summary>
        /// Built once per type and shared; GetXmlElement returns this same instance on every call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("char");

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Type[] GetSupportedClasses()
        {
            // Both entries name the same type, because `char` is the C# alias of System.Char.
            return new Type[] { typeof(System.Char), typeof(char) };
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetXmlType()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrQName GetXmlType()
        {
            // With no XML type and no schema location, only the element name from GetXmlElement
            // identifies what this converter produces.
            return null;
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetXmlElement()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrQName GetXmlElement()
        {
            return XML_ELEMENT;
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSchemaLocation()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrQName GetSchemaLocation()
        {
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsReferenceWorthy()
        {
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void WriteObject(object obj0, XmlElement element, IlrXmlMarshallingContext context)
        {
            char? obj = (char?)obj0;
            // The boxed value is unboxed through `char?` and then to `char`, and '\0' serves as
            // the null marker. For example, 'A' is written as a text child "A", while '\0' is
            // written as an empty element carrying `null="true"`.
            if (((char)obj) == 0)
            {
                element.SetAttribute("null", "true");
            }
            else
            {
                // For a `char?` that holds a value, ToString gives the one-character string, so
                // 'A' becomes the text "A".
                XmlText textNode = context.GetDocument().CreateTextNode(obj.ToString());
                element.AppendChild(textNode);
            }
        }

        /// <seealso cref="IlrXmlConverter.ReadObject(XmlElement, IlrXmlUnmarshallingContext)"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context)
        {
            String isNull = element.GetAttribute("null");
            // XmlElement.GetAttribute returns an empty string, not null, when the attribute is
            // absent. So only the exact value "true" takes the null branch, and any other value
            // falls through to reading the text.
            if (isNull != null && isNull.Equals("true"))
            {
                // Mirrors WriteObject: an element marked null reads back as '\0', the same value
                // that produced the marker.
                return (char)'\0';
            }
            // The element's first child must be a text node for this cast to succeed.
            XmlText txt = (XmlText)element.FirstChild;
            // Only the first character of that text is kept; for example, the text "AB" reads back
            // as 'A'.
            return txt.Data[0];
        }
    }
}
