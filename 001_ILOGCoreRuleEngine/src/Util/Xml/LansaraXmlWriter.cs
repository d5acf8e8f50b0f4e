using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using System;
using System.IO;
using System.Text;

namespace ILOG.CoreRuleEngine.Util.Xml
{
    /// <summary>
    /// Marker interface with no members; the values are held in IlrXmlConstants_Constants.
    /// </summary>
    public interface IlrXmlConstants
    {
    }

    internal class IlrXmlConstants_Constants
    {
        public const string XML_HEADER = "<?xml version=\"1.0\" standalone=\"yes\"?>";
        /**
        * Elements.
        */
        public const string XML_TAG_HANDLER = "lansara-xml-handler";
        public const string XML_TAG_OBJECT = "lansara-xml-object";
        public const string XML_TAG_PROPERTY = "lansara-xml-property";

        /**
        * Attributes.
        */
        public const string XML_ATTR_CLASS = "class";
        public const string XML_ATTR_TYPE = "type";
        public const string XML_ATTR_VERSION = "version";
        public const string XML_ATTR_NAME = "name";
        public const string XML_VALUE_STRING = "string";
        public const string XML_VALUE_OBJECT = "object";
        /**
        * XML Processing Instruction.
        */
        public const string XML_ATTR_HREF = "href";

        public const string XML_MSG_CANNOTCREATEPARSER = "Xml.CreateParserError";
        public const string XML_MSG_PARSEERROR = "Xml.ParseError";
        public const string XML_MSG_NOHANDLERCLASS = "Xml.NoHandlerClass";
        public const string XML_MSG_BADHANDLERCLASS = "Xml.BadHandlerClass";
        public const string XML_MSG_NOOBJECTCLASS = "Xml.NoObjectClass";
        public const string XML_MSG_BADOBJECTCLASS = "Xml.BadObjectClass";
        public const string XML_MSG_BADOBJECTVERSION = "Xml.BadObjectVersion";
        public const string XML_MSG_MISSINGATTR = "Xml.MissingAttr";
        public const string XML_MSG_NOHANDLERTAG = "Xml.NoHandlerTag";
        public const string XML_MSG_INTERNAL = "Xml.InternalError";

        /**
        * Message prefix.
        */
        public const string XML_MESSAGE_PREFIX = "ilog.rules.xml";
    }
    /// <summary>
    /// The cause is kept in its own field and returned by GetException; InnerException is left
    /// unset.
    /// </summary>
    internal class LansaraXmlWriteException : System.Exception
    {
        private System.Exception exception = null;

        public LansaraXmlWriteException(string message, System.Exception exception)
            : base(message)
        {
            this.exception = exception;
        }
        public System.Exception GetException()
        {
            return this.exception;
        }
    }
    /// <summary>
    /// Message comes from the localized error, while the base message holds only msgId.
    /// </summary>
    internal class LansaraXmlLocalizedWriteException : LansaraXmlWriteException
    {
        private IlrLocalizedError error;

        public LansaraXmlLocalizedWriteException(string prefix, string msgId,
                                      System.Exception exception)
            : base(msgId, exception)
        {
            this.error = new IlrLocalizedError(prefix, msgId);
        }
        public LansaraXmlLocalizedWriteException(string prefix, string msgId,
                                      Object arg1,
                                      System.Exception exception)
            : base(msgId, exception)
        {
            error = new IlrLocalizedError(prefix, msgId, arg1);
        }
        public LansaraXmlLocalizedWriteException(string prefix, string msgId,
                                      Object arg1, Object arg2,
                                      System.Exception exception)
            : base(msgId, exception)
        {
            error = new IlrLocalizedError(prefix, msgId, arg1, arg2);
        }

        public LansaraXmlLocalizedWriteException(string prefix, string msgId,
                                      System.Object[] args,
                                      System.Exception exception)
            : base(msgId, exception)
        {
            error = new IlrLocalizedError(prefix, msgId, args);
        }
        public System.String GetMessageId()
        {
            return error.GetMessageId();
        }
        public System.Object[] GetArguments()
        {
            return error.GetArguments();
        }
        public override String Message
        {
            get
            {
                return error.Message;
            }
        }
    }
    /// <summary>
    /// LansaraXmlWriter pretty-prints XML documents.
    /// LansaraXmlWriter performs indentation only while the element mode is set 
    /// to element-content mode while mixed-content mode doesn't perform an 
    /// automatic indentation.
    /// </summary>
    public class LansaraXmlWriter : TextWriter
    {
        /// <summary>
        /// Indentation depth, written as one space per step. It must not go below zero, since
        /// MakeIndent would then throw when indentation is enabled.
        /// </summary>
        int indent;
        /// <summary>
        /// Nesting counter. Indentation is written only while it is exactly zero, so each
        /// BeginDisableIndent needs a matching EndDisableIndent.
        /// </summary>
        int disableIndentCount;
        TextWriter writer;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="writer">TextWriter where an XML is pretty-printed</param>
        public LansaraXmlWriter(TextWriter writer) :
            base()
        {
            this.writer = writer;
            indent = 0;
            disableIndentCount = 0;
        }
        /// <summary>
        /// Print the spaces corresponding to the internal indentation.
        /// </summary>
        public void PrintIndent()
        {
            PrintIndent(indent);
        }
        /// <summary>
        /// Print the given string preceeded by the indentation and followed by
        /// a line break.
        /// </summary>
        public void PrintLine(String s)
        {
            PrintIndent();
            WriteLine(s);
        }
        /// <summary>
        /// Print the given tag preceeded by the indentation and followed by a line break.
        /// </summary> /// <param name="tag">name of tag.</param>
        public void PrintStartTag(String tag)
        {
            // Does not change indent; callers use IncIndent and DecIndent around nested content.
            // Tag names are written without escaping.
            PrintIndent();
            StringBuilder sb = new StringBuilder(20);
            sb.Append("<").Append(tag).Append(">");
            WriteLine(sb.ToString());
        }
        /// <summary>
        /// Print the given tag preceeded by the indentation.
        /// </summary>
        /// <param name="tag">name of tag</param>
        /// <param name="withNewline">if set to true, appends a newline after
        /// the tag.</param>
        public void PrintStartTag(System.String tag, bool withNewline)
        {
            PrintIndent();
            StringBuilder sb = new StringBuilder(20);
            sb.Append('<').Append(tag).Append('>');
            String str = sb.ToString();
            if (withNewline)
            {
                WriteLine(str);
            }
            else
            {
                Write(str);
            }
        }
        /// <summary>
        /// Print the given tag preceeded by the indentation and followed by a line break.
        /// </summary>
        /// <param name="tag">name of tag</param>
        public void PrintEndTag(System.String tag)
        {
            PrintIndent();
            StringBuilder sb = new StringBuilder(20);
            sb.Append('<').Append('/').Append(tag).Append('>');
            WriteLine(sb.ToString());
        }
        /// <summary>
        /// Print the given tag followed by a line break and optionally preceeding
        /// with an indentation.
        /// </summary>
        /// <param name="tag">name of tag</param>
        /// <param name="withIndent">if set to true, preceedes the tag with an
        /// indentation.</param>
        public void PrintEndTag(String tag, bool withIndent)
        {
            if (withIndent)
            {
                PrintIndent();
            }
            StringBuilder sb = new StringBuilder(20);
            sb.Append('<').Append('/').Append(tag).Append('>');
            WriteLine(sb.ToString());
        }
        /// <summary>
        /// Print the given string inserting the beginning and ending tag.
        /// He CDATA protection is called.
        /// </summary>
        /// <param name="tag">tag to surrond the string</param>
        /// <param name="s">string to print</param>
        public void PrintInTag(String tag, String s)
        {
            // A null or empty s writes nothing at all, not even an empty element.
            StringBuilder sb = new StringBuilder(20);
            if ((s != null) && s.Length > 0)
            {
                PrintIndent();
                sb.Append('<').Append(tag).Append('>');
                Write(sb.ToString());
                Write(CDATA(s));
                sb.Length = 0;
                sb.Append('<').Append('/').Append(tag).Append('>');
                WriteLine(sb.ToString());
            }
        }
        /// <summary>
        /// Print empty tag whose name is the given one.
        /// </summary>
        /// <param name="tag">name of tag</param>
        /// <param name="withIndent">if set to true, preceedes the tag with an
        /// indentation.</param>
        public void PrintEmptyTag(String tag, bool withIndent)
        {
            // No trailing line break, unlike PrintEndEmptyTag.
            if (withIndent)
            {
                PrintIndent();
            }
            StringBuilder sb = new StringBuilder(20);
            sb.Append('<').Append(tag).Append('/').Append('>');
            Write(sb.ToString());
        }
        /// <summary>
        /// Used with PrintAttribute and PrintEndEmptyTag. For example PrintStartEmptyTag("p"),
        /// PrintAttribute("a", "1"), PrintEndEmptyTag() gives &lt;p a="1" /&gt;.
        /// </summary>
        public void PrintStartEmptyTag(System.String tag)
        {
            PrintIndent();
            StringBuilder sb = new StringBuilder(20);
            sb.Append('<').Append(tag);
            Write(sb.ToString());
        }
        /// <summary>
        /// Only the value is escaped. The trailing space means two attributes in a row are
        /// separated by two spaces.
        /// </summary>
        public void PrintAttribute(String aname, String value)
        {
            StringBuilder sb = new StringBuilder(50);
            sb.Append(' ').Append(aname);
            sb.Append('=').Append('"');
            sb.Append(Escape(value));
            sb.Append('"').Append(' ');
            Write(sb.ToString());
        }
        public void PrintEndEmptyTag()
        {
            WriteLine("/>");
        }
        /// <summary>
        /// target and data are written unescaped, with no indentation and no line break.
        /// </summary>
        public void PrintProcessingInstruction(String target, String data)
        {
            StringBuilder sb = new StringBuilder(50);
            sb.Append("<?").Append(target);
            sb.Append(' ').Append(data).Append(" ?>");
            Write(sb.ToString());
        }
        /// <summary>
        /// Protect the CDATA.
        /// </summary>
        public string CDATA(String s)
        {
            // Escapes the text rather than wrapping it in a CDATA section. Null stays null, and
            // writing null outputs nothing.
            if (s != null)
            {
                return Escape(s);
            }
            return null;
        }
        public void PrintCDATA(String text)
        {
            Write(CDATA(text));
        }
        public void PrintlnCDATA(String text)
        {
            PrintIndent();
            WriteLine(CDATA(text));
        }
        /// <summary>
        /// restores the specified string, replacing '<' by "&lt;",'>' by "&gt;",'&' by "&amp;"
        /// '"' by "&quot;" and '\'' by "&apos;" and other characters 
        /// by "&#"+unicode+";"
        /// </summary>
        /// <param name="s">specified string.</param>
        /// <returns>restored string.</returns>
        public static String Escape(String s)
        {
            // Null gives null. < > ' " & become named entities. ] and / become numeric references,
            // e.g. "a/b" gives "a&#47;b". Characters below decimal 20 or above 0x7F also become
            // numeric references, e.g. é gives &#233;.
            if (s == null)
            {
                return null;
            }

            int len = s.Length;
            StringBuilder sb = new StringBuilder(len * 4);
            bool allowNewline = true;
            for (int i = 0; i < len; i++)
            {
                char c = s[i];
                switch (c)
                {
                    case '\b':
                    case '\t':
                    case '\f':
                        sb.Append("&#").Append((int)c).Append(';');
                        continue;

                    // allowNewline stays true, so \r and \n are copied literally.
                    case '\r':
                        if (allowNewline)
                            sb.Append('\r');
                        else
                            sb.Append("&#").Append((int)c).Append(';');
                        continue;

                    case '\n':
                        if (allowNewline)
                            sb.Append('\n');
                        else
                            sb.Append("&#").Append((int)c).Append(';');
                        continue;

                    case '<':
                        sb.Append("&lt;");
                        continue;

                    case '>':
                        sb.Append("&gt;");
                        continue;

                    case '\'':
                        sb.Append("&apos;");
                        continue;

                    case '"':
                        sb.Append("&quot;");
                        continue;

                    case '&':
                        sb.Append("&amp;");
                        continue;
                    case ']':
                    case '/':
                        sb.Append("&#").Append((int)c).Append(';');
                        continue;
                    case '=':
                        sb.Append(c);
                        continue;
                    default:
                        if (c < 20 || c > 0x7f)
                        {
                            sb.Append("&#").Append((int)c).Append(';');
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        continue;
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Get the indentation step
        /// </summary>
        public int GetIndent()
        {
            return indent;
        }
        /// <summary>
        /// Increment the indentation step
        /// </summary>
        public void IncIndent()
        {
            indent++;
        }
        /// <summary>
        /// Decrement the indentation step
        /// </summary>
        public void DecIndent()
        {
            indent--;
        }
        /// <summary>
        /// Set the indentation step
        /// </summary>
        public void SetIndent(int indent)
        {
            this.indent = indent;
        }
        /// <summary>
        /// Begin to disable the automatic insertion of indentation.
        /// </summary>
        public void BeginDisableIndent()
        {
            disableIndentCount++;
        }
        /// <summary>
        /// End to disable the automatic insertion of indentation.
        /// </summary>
        public void EndDisableIndent()
        {
            disableIndentCount--;
        }
        internal void SetDisableIndentCount(int count)
        {
            disableIndentCount = count;
        }
        public int DisableIndentCount()
        {
            return disableIndentCount;
        }
        /// <summary>
        /// The indent argument overrides the stored depth for this call only.
        /// </summary>
        internal void PrintIndent(int indent)
        {
            if (disableIndentCount == 0)
            {
                Write(MakeIndent(indent));
            }
        }
        private string MakeIndent(int indent)
        {
            StringBuilder sb = new StringBuilder(indent);

            for (int i = 0; i < indent; i++)
            {
                sb.Append(' ');
            }
            return sb.ToString();
        }
        /// <summary>
        /// The base TextWriter routes Write(string) and WriteLine through this method, so all
        /// output passes here. With a null writer, output is silently dropped.
        /// </summary>
        public override void Write(char value)
        {
            if (writer != null)
            {
                writer.Write(value);
            }
        }
        /// <summary>
        /// Reports the encoding of the wrapped writer, or UTF-16 when there is none.
        /// </summary>
        public override System.Text.Encoding Encoding
        {
            get
            {
                return (writer != null) ? writer.Encoding : System.Text.Encoding.Unicode;
            }
        }
    }
    /// <summary>
    /// Carries the location of a parse problem. Message returns the given text, not the base
    /// message.
    /// </summary>
    internal class XmlException : System.Exception
    {

        private string message;

        private string systemId;
        private int line;
        private int column;
        public override string Message
        {
            get
            {
                return this.message;
            }
        }
        public XmlException(string message, string systemId, int line,
            int column)
        {
            this.message = message;

            this.systemId = systemId;
            this.line = line;
            this.column = column;
        }
        public String GetSystemId()
        {
            return systemId;
        }
        public int GetLine()
        {
            return line;
        }
        public int GetColumn()
        {
            return column;
        }

    }

}
