/*
 * Declares the contract for one XML converter: it names the CLR types it handles, gives qualified
 * names for its XML type, element and schema location, says whether its objects are
 * reference-worthy, and turns an object into an XmlElement or back using the context it is given.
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
    public interface IlrXmlConverter
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Type[] GetSupportedClasses();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrQName GetXmlType();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrQName GetXmlElement();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrQName GetSchemaLocation();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsReferenceWorthy();
        [EditorBrowsable(EditorBrowsableState.Never)]
        void WriteObject(Object obj, XmlElement element, IlrXmlMarshallingContext context);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context);
    }
}
