/*
 * Declares what a converter may call while reading. Nested elements become objects with their
 * parent passed along, optionally limited to a required Type, and child elements are found by
 * namespace and local name. It also maps prefixes to namespaces, reads xsi:type, finds the
 * converter for a class and exposes the document, the error manager and string-keyed data.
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
    public interface IlrXmlUnmarshallingContext
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object ReadObject(Object parent, XmlElement element);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object ReadObject(Object parent, XmlElement element, Type requiredType);
        /// <summary>
        /// To walk matching children, call GetFirstElement once on father, then call GetNextElement
        /// with each element it returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        XmlElement GetFirstElement(XmlElement father, String ns, String localName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        XmlElement GetNextElement(XmlElement previousElmt, String ns, String localName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        XmlDocument GetDocument();
        [EditorBrowsable(EditorBrowsableState.Never)]
        String GetNamespace(String prefix);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrXmlConverter GetConverterFromClass(Type objectClass);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrErrorManager GetErrorManager();
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object GetData(String key);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrQName GetXsiType(XmlElement element);
    }
}
