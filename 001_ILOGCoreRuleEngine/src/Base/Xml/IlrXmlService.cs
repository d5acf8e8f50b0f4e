/*
 * Declares the entry point of XML serialization: converters are added and removed, named
 * singletons are registered, and whole objects are read from or written to a TextReader,
 * TextWriter or Stream. Every read and write takes an IDictionary of extra data, a read may name
 * the Type it expects, and collected warnings come back as an IlrWarning array.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Base.Xml
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Collections;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrXmlService
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddConverter(IlrXmlConverter driver);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RemoveConverter(IlrXmlConverter driver);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddSingleton(String id, Object singleton);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object ReadObject(TextReader reader, String readerPublicId, IDictionary data, Type expectedType);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object ReadObject(Stream stream, String readerPublicId, IDictionary data, Type expectedType);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void WriteObject(Object obj, TextWriter writer, IDictionary data);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void WriteObject(Object obj, Stream os, IDictionary data);
        /// <summary>
        /// These two overloads also take an IlrQName for the root element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void WriteObject(Object obj, IlrQName elementQName, TextWriter writer, IDictionary data);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void WriteObject(Object obj, IlrQName elementQName, Stream os, IDictionary data);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrWarning[] GetWarnings();
    }
}
