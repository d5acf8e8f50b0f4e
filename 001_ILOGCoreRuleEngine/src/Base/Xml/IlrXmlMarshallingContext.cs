/*
 * Declares the services a converter gets while writing. Nested objects are written under a parent
 * element, optionally under a chosen qualified name, and elements, attributes, xsi:type markers
 * and schema locations go through the shared XmlDocument and namespace manager. A keyed object
 * store lets converters exchange values through the context, and errors go to its error manager.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Base.Xml
{
    using System;
    using System.Xml;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrXmlMarshallingContext
    {
        /// <summary>
        /// Unlike IlrXmlConverter.WriteObject, this returns the XmlElement it made under father, so
        /// the caller can keep adding to it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        XmlElement WriteObject(Object obj, XmlElement father);
        [EditorBrowsable(EditorBrowsableState.Never)]
        XmlElement WriteObject(Object obj, XmlElement father, IlrQName elementQName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        XmlElement CreateElement(String ns, String localName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        XmlElement CreateElement(String localName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetAttribute(XmlElement element, String ns, String localName, String value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        XmlDocument GetDocument();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrXmlNamespaceManager GetNamespaceManager();
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetXsiTypeAttribute(XmlElement element, IlrQName xmlType);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddSchemaLocation(String ns, String location);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrErrorManager GetErrorManager();
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object GetData(Object key);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object PutData(Object key, Object value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object RemoveData(Object key);
    }
}
