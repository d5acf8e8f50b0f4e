/*
 * Defines both sides of XML persistence. A persistent object keeps named XML properties that can
 * be added, removed, read and enumerated, and names its handler class and XML version. The handler
 * receives parse events in document order, from document and external entity boundaries through
 * elements, attributes, text and processing instructions, can resolve entities, and is told of
 * errors with file and position.
 */
namespace ILOG.CoreRuleEngine.Util.Xml {
    using System;
    using ILOG.J2CsMapping.Collections;

    internal interface IlrPersistentObject {
        void AddXmlProperty(string name, object value);

        void RemoveXmlProperty(string name);

        object GetXmlProperty(string name);

        IIterator GetXmlPropertyNames();

        Type GetXmlHandlerClass();

        string GetXmlVersion();
    }

    internal interface XmlHandler {
        void StartDocument();

        void EndDocument();

        object ResolveEntity(string publicId, string systemId);

        void StartExternalEntity(string systemId);

        void EndExternalEntity(string systemId);

        void DoctypeDecl(string name, string publicId, string systemId);

        void Attribute(string name, string value, bool specified);

        void StartElement(string name);

        void EndElement(string name);

        /// <summary>
        /// The text is the length characters starting at offset in buffer, not the whole array.
        /// </summary>
        void CharData(char[] buffer, int offset, int length);

        void IgnorableWhitespace(char[] buffer, int offset, int length);

        void ProcessingInstruction(string target, string data);

        void Error(string message, string systemId, int line, int column);
    }
}
