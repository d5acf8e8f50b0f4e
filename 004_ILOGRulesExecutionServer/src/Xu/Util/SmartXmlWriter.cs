using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace ILOG.Rules.ExecutionServer.Xu.Util
{
    /// <summary>
    /// Smart XML writer.
    /// </summary>
    public class SmartXmlWriter
    {
        private Stack<string> nodes;
        private XmlWriter writer;
        private string previousNodeName;
        private string ns;

        /// <summary>
        /// Writer constructor
        /// </summary>
        /// <param name="stream"> stream where xml output will be written.</param>
        public SmartXmlWriter(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";
            // UTF-8 is used without a byte order mark, so the stream starts directly with the XML
            // declaration.
            settings.Encoding = new UTF8Encoding(false);
            init(XmlWriter.Create(stream, settings), null);
        }
        /// <summary>
        /// Writer constructor
        /// </summary>
        /// <param name="stream">Stream where xml output will be written.</param>
        /// <param name="ns">default namespace.</param>
        public SmartXmlWriter(Stream stream, string ns)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";
            // When a default namespace is given, the XML declaration is omitted, so the output can
            // be embedded inside another document.
            settings.OmitXmlDeclaration = true;
            settings.Encoding = new UTF8Encoding(false);
            init(XmlWriter.Create(stream, settings), ns);
        }

        /// <summary>
        /// Writer constructor
        /// </summary>
        /// <param name="writer">a given xml writer.</param>
        public SmartXmlWriter(XmlWriter writer)
        {
            init(writer, null);
        }

        /// <summary>
        /// Writer constructor
        /// </summary>
        /// <param name="writer">a given xml writer.</param>
        /// <param name="ns">default namespace.</param>
        public SmartXmlWriter(XmlWriter writer, string ns)
        {
            init(writer, ns);
        }

        /// <summary>
        /// Xml writer.
        /// </summary>
        public XmlWriter XmlWriter
        {
            get { return writer; }
        }

        /// <summary>
        /// init process.
        /// </summary>
        /// <param name="writer"> Xml writer</param>
        /// <param name="ns">namespace.</param>
        private void init(XmlWriter writer, string ns)
        {
            this.writer = writer;
            // The stack mirrors the open elements so that EndNode can record which name was
            // closed.
            nodes = new Stack<string>(10);
            this.ns = ns;
        }

        /// <summary>
        /// Appends xml block to writter.
        /// </summary>
        /// <param name="xmlBlock">xml block to be appended.</param>
        public void AppendXmlBlock(byte[] xmlBlock)
        {
            var stream = new MemoryStream(xmlBlock);
            var reader = new XmlTextReader(stream);
            // Clearing the resolver stops DTDs and entities in the block from being resolved
            // externally.
            reader.XmlResolver = null;

            //we don't want whitespaces to be readed. 
            //This avoids line returns at the top of returned string.
            reader.WhitespaceHandling = WhitespaceHandling.None;

            // This skips the declaration and any prolog, so LocalName is the root element's name.
            reader.MoveToContent(); // Ignore the declaration

            // Only the local name is written, so the root's prefix and namespace are dropped. Its
            // attributes are not copied either.
            XmlWriter.WriteStartElement(reader.LocalName); // Write <execute> (just the start tag)

            // The inner XML is written raw, without escaping or checks, so it must already be
            // well-formed.
            XmlWriter.WriteRaw(reader.ReadInnerXml()); // Write everything that's inside <execute>...</execute>

            XmlWriter.WriteEndElement(); // Write </execute> (the closing tag)
        }

        /// <summary>
        /// Start the new node with the given name.
        /// </summary>
        /// <param name="nodeName">The name of the node to start</param>
        public void StartNode(string nodeName)
        {
            // The name is pushed before the element is written, so the stack and the writer stay
            // in step.
            nodes.Push(nodeName);
            if (ns != null)
                XmlWriter.WriteStartElement(nodeName, ns);
            else
                XmlWriter.WriteStartElement(nodeName);
        }

        /// <summary>
        /// Opens nodeName unless the last closed element was nodeNameIf. It throws if nodeNameIf is
        /// null.
        /// </summary>
        public void ConditionStartNodeIfFirst(string nodeName, string nodeNameIf)
        {
            // previousNodeName is null until the first EndNode, so the first call always opens the
            // node.
            if (!nodeNameIf.Equals(previousNodeName))
            {
                StartNode(nodeName);
            }
        }

        /// <summary>
        /// Set the value of the current node.
        /// Should be used only once or else it will overwrite the previously set value.
        /// </summary>
        /// <param name="value">current node value.</param>
        public void SetValue(string value)
        {
            // A null value writes nothing, so the element may end up empty.
            if (value != null)
                XmlWriter.WriteString(value);
        }

        public void SetCDATAValue(string value)
        {
            if (value != null)
                XmlWriter.WriteCData(value);
        }

        /// <summary>
        /// Add an attribute to the current node.
        /// </summary>
        /// <param name="key">attribute key.</param>
        /// <param name="value">attribute value. </param>
        public void AddAttribute(string key, string value)
        {
            // A null key or null value silently skips the attribute. This must run before any
            // content is written to the current element.
            if (key != null && value != null)
                XmlWriter.WriteAttributeString(key, value);

        }

        /// <summary>
        /// Stop the current node.
        /// If the value is null then no character data will be written.
        /// </summary>
        public void EndNode()
        {
            // Pop throws if more EndNode calls are made than StartNode calls.
            previousNodeName = nodes.Pop();
            XmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Closes the current element unless it is nodeName. Peek throws on an empty stack.
        /// </summary>
        public void ConditionalEndNodeIfNot(string nodeName)
        {
            string peek = nodes.Peek();
            if (!nodeName.Equals(peek))
            {
                EndNode();
            }
        }

        /// <summary>
        /// Closes every open element except the bottom one. With one element or none open, nothing
        /// happens.
        /// </summary>
        public void CloseAllNodesButRoot()
        {
            // The count is captured first because each EndNode shrinks the stack during the loop.
            int nodeSize = nodes.Count;
            if (nodeSize > 1)
                for (int i = 0; i < nodeSize - 1; i++) EndNode();
        }

        /// <summary>
        /// Flush writer.
        /// </summary>
        public void Flush()
        {
            XmlWriter.Flush();
        }


    }

}
