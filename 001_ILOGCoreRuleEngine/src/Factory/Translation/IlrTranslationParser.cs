/*
 * Reads B2X translation XML into an IlrTranslationConfiguration with a SAX parser whose content
 * handler is swapped as elements nest. Parse builds a fresh parser through InitParser and starts a
 * B2XContentHandler. On a class element that handler passes the parser to a class handler, which
 * passes it on to constructor, method or attribute handlers; each child passes it back to its
 * parent at its own end tag and stores what it built in the parent's object. All handlers share
 * one parser through the ChainedHandler parent link, and each gathers element text in the
 * BasicHandler buffer, which is cleared at every tag boundary.
 */
using ILOG.CoreRuleEngine;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Text;
namespace ILOG.CoreRuleEngine.Factory.Translation
{
    /// <summary>
    /// Holds the parse settings (the validation flag and an optional error handler) and the SAX
    /// parser of the latest Parse call; the nested handler classes do the element-by-element work.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class IlrTranslationParser
    {
        /// <summary>Where is the boot translation file located.</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private static string BOOT_B2X_PATH = "ilog/rules/bom/boot.b2x";

        /// <summary>
        /// Wraps one action that opens the boot translation file named by BOOT_B2X_PATH from the
        /// files of this type's assembly manifest.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public class Anonymous_C1
        {

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public virtual object Run()
            {
                // Assembly.GetFile looks the name up among the files listed in the assembly
                // manifest and returns it as a FileStream, which the caller then owns and must
                // close.
                return GetType().Assembly.GetFile(IlrTranslationParser.BOOT_B2X_PATH);
            }
        
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            public Anonymous_C1()
            {
            }
        }


        #region Constructors

        /// <summary>Creates a translation parser.</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrTranslationParser()
        {
        }

        /// <summary>Creates a translation parser with the given error handler.</summary>
        /// <param name="errorHandler_0">The error handler.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrTranslationParser(ILOG.J2CsMapping.XML.Sax.IErrorHandler errorHandler_0)
        {
            // When this constructor is not used, or null is passed here, InitParser falls back to
            // a DefaultHandler for parse errors.
            errorHandler = errorHandler_0;
        }

        #endregion


        #region Set-Get methods

        /// <summary>Is the parser validating XML against schema.</summary>
        /// <returns>True if the parser is validating XML against schema.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsValidating()
        {
            // InitParser reads this at the start of every Parse, so a change takes effect with the
            // next parse.
            return validating;
        }

        /// <summary>Sets validation of XML against schema on/off.</summary>
        /// <param name="validating_0">True if the parser should validate XML or else False.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetValidating(bool validating_0)
        {
            validating = validating_0;
        }

        #endregion


        #region methods

        /// <summary>Parses the given readers, then the bootstrap translations, into the configuration.</summary>
        /// <param name="configuration">The translation configuration to fill.</param>
        /// <param name="readers">The translation readers to be parsed.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void ParsePath(IlrTranslationConfiguration configuration, System.IO.TextReader[] readers)
        {
            int i;
            // Each caller reader is parsed into the same configuration, in array order, before the
            // embedded bootstrap entries; a null array throws here.
            for (i = 0; i < readers.Length; i++)
            {
                Parse(configuration, readers[i]);
                // Close runs only after Parse returns normally; if Parse throws, this reader is
                // not closed and the later readers are not parsed.
                readers[i].Close();
            }
            // GetManifestResourceStream returns null when the assembly embeds no resource of this
            // name; the ResourceReader is built outside the try below, so any failure here reaches
            // the caller.
            System.IO.Stream bootstrapStream = GetType().Assembly.GetManifestResourceStream("ILOG.Rules.jrules2dotnet.b2x.resources");
            System.Resources.ResourceReader resourceReader = new System.Resources.ResourceReader(bootstrapStream);
            try
            {
                // Each entry of the resource set is expected to hold a whole B2X document as a
                // string, and the entries are parsed one after another into the same
                // configuration.
                foreach (System.Collections.DictionaryEntry file in resourceReader)
                {
                    Parse(configuration, new System.IO.StringReader((string)file.Value));
                }
            }
            catch (System.Exception exception)
            {
                // Any exception from the entries ends the loop, including a cast failure for a
                // non-string value or an error from Parse. Its message goes to the console, the
                // remaining entries are skipped, and nothing is rethrown.
                System.Console.WriteLine(exception.Message);
            }
            // Reached after the loop and after the catch alike, so the resource stream is closed
            // in both cases.
            bootstrapStream.Close();
        }

        /// <summary>Parses the given translation reader into the configuration.</summary>
        /// <param name="configuration">The translation configuration to fill.</param>
        /// <param name="reader">The translation reader.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Parse(IlrTranslationConfiguration configuration, System.IO.TextReader reader)
        {
            // Both arguments are checked before a parser is built, so a null argument throws
            // NullReferenceException and leaves the parser field as it was.
            if (reader == null || configuration == null)
            {
                throw new System.NullReferenceException();
            }
            // Anonymous_C0 captures the arguments and this instance. Its Run builds a new parser,
            // attaches a fresh handler tree bound to configuration and parses the whole reader
            // synchronously. The reader is not closed here.
            new IlrTranslationParser.Anonymous_C0(configuration, reader, this).Run();
        }
        #endregion


        #region Fields

        /// <summary>
        /// Optional SAX error handler taken from the constructor; when it is null, InitParser
        /// installs a DefaultHandler instead.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private ILOG.J2CsMapping.XML.Sax.IErrorHandler errorHandler;


        /// <summary>
        /// False by default; when true, InitParser turns on schema validation if at least one
        /// bundled B2X schema is found.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool validating;


        /// <summary>
        /// Replaced by InitParser at the start of each Parse, so it refers to the parser of the
        /// latest call; the handlers switch its Handler property as elements nest.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private ILOG.J2CsMapping.XML.Sax.SaxParser parser;

        #endregion


        #region Constants

        /// <summary>B2X v1.1 XSD schema definition path.</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal static string SCHEMA_LOCATION = "ilog/rules/schemas/1_1/b2x.xsd";


        /// <summary>B2X v1.0 XSD schema definition path kept for backward compatibility.</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal static string SCHEMA_LOCATION_1 = "ilog/rules/schemas/1/b2x.xsd";

        #endregion

        /// <summary>
        /// Runs one parse; it carries the configuration, the reader and the outer parser into Run.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public class Anonymous_C0
        {

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public virtual ILOG.J2CsMapping.ObjectVoid Run()
            {
                // This call must come first: InitParser replaces the parser field, and the handler
                // below is bound to that new instance so that its children switch handlers on the
                // parser that is actually reading.
                outer_IlrTranslationParser.InitParser();
                // A new B2XContentHandler per parse builds its own class, constructor, method and
                // attribute handlers, so no handler state carries over between Parse calls.
                outer_IlrTranslationParser.parser.Handler = new IlrTranslationParser.B2XContentHandler(outer_IlrTranslationParser.parser, f_configuration);
                // By the time this returns, the handlers' end-element callbacks have added every
                // completed class to f_configuration.
                outer_IlrTranslationParser.parser.Parse(f_reader);
                return null;
            }

            /// <summary>
            /// Set once by the constructor; Run uses it to reach the outer instance's private
            /// parser field and its InitParser method.
            /// </summary>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrTranslationParser outer_IlrTranslationParser;

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrTranslationConfiguration f_configuration;

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private System.IO.TextReader f_reader;

            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            public Anonymous_C0(IlrTranslationConfiguration tmpConfiguration, System.IO.TextReader tmpReader, IlrTranslationParser ilrTranslationParser)
            {
                outer_IlrTranslationParser = ilrTranslationParser;
                f_configuration = tmpConfiguration;
                f_reader = tmpReader;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal static string SCHEMA_ID = "http://schemas.ilog.com/JRules/1.1/Translation";

        /// <summary>
        /// Collects the character data of the current element. The buffer is emptied at every start
        /// and end tag, so when a leaf element closes it holds exactly that element's text.
        /// Subclasses must read it before calling base.EndElement, which empties it.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private class BasicHandler : ILOG.J2CsMapping.XML.Sax.DefaultHandler
        {

            /// <summary>
            /// Null until this handler object first receives Characters. Each handler in the chain
            /// keeps its own buffer, which fills only while that handler is the parser's current
            /// one.
            /// </summary>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private System.Text.StringBuilder buffer;
            /// <summary>Receive notification of the end of an element. By default, it clears the buffer.</summary>
            /// <param name="uri">The element's Namespace URI.</param>
            /// <param name="localName">The element's local name.</param>
            /// <param name="qName">The element's qualified name.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void EndElement(string uri, string localName, string qName)
            {
                if (buffer != null)
                {
                    // Setting Length to zero empties the builder but keeps its capacity for the
                    // next element.
                    buffer.Length = 0;
                }
            }

            /// <summary>Receive notification of the start of an element. By default, it clears the buffer.</summary>
            /// <param name="uri">The element's Namespace URI.</param>
            /// <param name="localName">The element's local name.</param>
            /// <param name="qName">The element's qualified name.</param>
            /// <param name="attributes">The element's attributes.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void StartElement(string uri, string localName, string qName, ILOG.J2CsMapping.XML.Sax.IAttributes attributes)
            {
                // Clearing on the start tag as well drops text between tags, such as the
                // indentation before a child element, so that text cannot prefix the child's own
                // text.
                if (buffer != null)
                {
                    buffer.Length = 0;
                }
            }

            /// <summary>Receive notification of character data. By default, it appends the data in the buffer.</summary>
            /// <param name="ch">The characters from the XML document.</param>
            /// <param name="start">The start position in the array.</param>
            /// <param name="length">The number of characters to read from the array.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void Characters(char[] ch, int start, int length)
            {
                // SAX may deliver one text node in several calls, so each call appends to the
                // buffer instead of replacing it.
                if (buffer == null)
                {
                    // The first chunk's length only sets the initial capacity; the builder grows
                    // as later chunks arrive.
                    buffer = new System.Text.StringBuilder(length);
                }
                buffer.Append(ch, start, length);
            }

            /// <summary>Returns the buffer as a string.</summary>
            /// <returns>The buffer.</returns>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            protected internal string GetBuffer()
            {
                // Throws NullReferenceException if this handler has never received character data,
                // because the buffer is then still null. Example: for <name>total</name>, the
                // start tag clears the buffer, Characters adds 'total', and this returns 'total'.
                return buffer.ToString();
            }

            /// <summary>Returns the buffer as a string for rules or method body.</summary>
            /// <returns>The buffer.</returns>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            protected internal string GetBodyBuffer()
            {
                // Strips leading newlines and spaces in place, because StringBuilder.Remove
                // returns the same builder; leading tabs and carriage returns are kept. Example:
                // '\n  x = 1;\n\t' first loses its leading newline and two spaces.
                while (buffer.Length > 0 && (buffer[0] == '\n' || buffer[0] == ' '))
                {
                    buffer = buffer.Remove(0, 1);
                }
                // Trailing tabs are removed as well as newlines and spaces. Continuing the
                // example, 'x = 1;\n\t' loses the tab and then the newline, giving 'x = 1;'. A
                // buffer holding only such characters ends up empty.
                while (buffer.Length > 0 && (buffer[buffer.Length - 1] == '\n' || buffer[buffer.Length - 1] == ' ' || buffer[buffer.Length - 1] == '\t'))
                {
                    buffer = buffer.Remove(buffer.Length - 1, 1);
                }
                return buffer.ToString();
            }
        }

        /// <summary>
        /// Adds the link that passes the shared SaxParser from a parent handler to a child and
        /// back. A child gives control back by setting GetReader().Handler to GetParent() at its
        /// own end tag.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private class ChainedHandler : IlrTranslationParser.BasicHandler
        {
            /// <summary>The XML reader.</summary>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private ILOG.J2CsMapping.XML.Sax.SaxParser reader;

            /// <summary>The parent handler.</summary>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrTranslationParser.ChainedHandler parent;

            /// <summary>Creates a chained handler,</summary>
            /// <param name="aReader">The XML reader.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public ChainedHandler(ILOG.J2CsMapping.XML.Sax.SaxParser aReader)
            {
                // Root constructor: there is no parent, so GetParent returns null for the top
                // handler.
                reader = aReader;
            }

            /// <summary>Creates a chained handler with a parent,</summary>
            /// <param name="aParent">The parent handler.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public ChainedHandler(IlrTranslationParser.ChainedHandler aParent)
            {
                parent = aParent;
                // Copies the parent's parser, so every handler in one chain switches handlers on
                // the same SaxParser instance.
                reader = parent.reader;
            }

            /// <summary>Returns the parent handler.</summary>
            /// <returns>The parent handler.</returns>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public IlrTranslationParser.ChainedHandler GetParent()
            {
                return parent;
            }

            /// <summary>Returns the XML reader.</summary>
            /// <returns>The XML reader.</returns>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public ILOG.J2CsMapping.XML.Sax.SaxParser GetReader()
            {
                return reader;
            }
        }

        /// <summary>
        /// Top-level handler for one B2X document: it reads the id element into the configuration
        /// and passes each class element to the class handler.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private class B2XContentHandler : IlrTranslationParser.ChainedHandler
        {
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrTranslationParser.B2XClassContentHandler classHandler;


            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrTranslationConfiguration translationConfiguration;

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public B2XContentHandler(ILOG.J2CsMapping.XML.Sax.SaxParser aReader, IlrTranslationConfiguration translationConfiguration_0)
                                     : base(aReader)
            {
                // The class handler, and through it the constructor, method and attribute
                // handlers, is built once and reused for every class in the document; Init resets
                // the per-class object each time.
                classHandler = new IlrTranslationParser.B2XClassContentHandler(this);
                translationConfiguration = translationConfiguration_0;
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void StartElement(string namespaceUri, string localName, string qualifiedName, ILOG.J2CsMapping.XML.Sax.IAttributes attributes)
            {
                // Called first so that the buffer is cleared before this element's text arrives.
                base.StartElement(namespaceUri, localName, qualifiedName, attributes);
                if (localName.Equals("class"))
                {
                    // Init must run before SetCaseSensitivity below, because that call writes into
                    // the new class object that Init creates.
                    classHandler.Init();
                    // From here the class handler receives every event inside the class, including
                    // the closing class tag, where it passes the parser back to this handler.
                    GetReader().Handler = classHandler;
                    // Without this attribute, the class object keeps whatever case sensitivity a
                    // new IlrClassTranslation starts with.
                    if (attributes.GetValue("caseSensitivity") != null)
                    {
                        classHandler.SetCaseSensitivity(attributes.GetValue("caseSensitivity"));
                    }
                }
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void EndElement(string uri, string localName, string qName)
            {
                // The text of an id element received while this handler is current, that is,
                // outside any class, is passed to SetId; each such element calls SetId again.
                if (localName.Equals("id"))
                {
                    translationConfiguration.SetId(GetBuffer());
                }
                // Runs after GetBuffer so that the text is read before the base clears it.
                base.EndElement(uri, localName, qName);
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public IlrTranslationConfiguration GetTranslationConfiguration()
            {
                return translationConfiguration;
            }
        }

        /// <summary>
        /// Builds one IlrClassTranslation per class element and adds it to the configuration at the
        /// closing tag; nested constructor, method and attribute elements go to dedicated child
        /// handlers.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private class B2XClassContentHandler : IlrTranslationParser.ChainedHandler
        {

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrTranslationParser.B2XConstructorContentHandler constructorHandler;


            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrTranslationParser.B2XMethodContentHandler methodHandler;


            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrTranslationParser.B2XAttributeContentHandler attributeHandler;


            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrClassTranslation classTranslation;


            /// <summary>
            /// Tester body of the current class, or null when the class has none; Init resets it.
            /// </summary>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrBody tester;
            /// <summary>Creates a B2X class content handler.</summary>
            /// <param name="aParent">The parent handler.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public B2XClassContentHandler(IlrTranslationParser.ChainedHandler aParent)
                : base(aParent)
            {
                tester = null;
                classTranslation = null;
                // Each child gets this handler as its parent, which the child's end-tag code casts
                // back to B2XClassContentHandler to reach the current class object.
                constructorHandler = new IlrTranslationParser.B2XConstructorContentHandler(this);
                methodHandler = new IlrTranslationParser.B2XMethodContentHandler(this);
                attributeHandler = new IlrTranslationParser.B2XAttributeContentHandler(this);
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void StartElement(string namespaceUri, string localName, string qualifiedName, ILOG.J2CsMapping.XML.Sax.IAttributes attributes)
            {
                base.StartElement(namespaceUri, localName, qualifiedName, attributes);
                if (localName.Equals("constructor"))
                {
                    // Each child handler's Init creates a fresh translation object before the
                    // switch, so a second constructor or method in the same class does not reuse
                    // the first one's object.
                    constructorHandler.Init();
                    GetReader().Handler = constructorHandler;
                }
                else if (localName.Equals("method"))
                {
                    methodHandler.Init();
                    GetReader().Handler = methodHandler;
                }
                else if (localName.Equals("attribute"))
                {
                    attributeHandler.Init();
                    GetReader().Handler = attributeHandler;
                }
                else if (localName.Equals("tester"))
                {
                    // No handler switch happens for a tester, so its text collects in this
                    // handler's own buffer; the body text is filled in when the tester element
                    // ends.
                    tester = new IlrBody();
                    tester.SetLanguage(attributes.GetValue("language"));
                }
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public void Init()
            {
                // The parent calls this at each class start tag; without it, the handler would
                // keep adding to the previous class's object.
                classTranslation = new IlrClassTranslation();
                tester = null;
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public void SetCaseSensitivity(string caseSensitivity)
            {
                // ValueOf turns the attribute text into a CaseSensitivity value before it is
                // stored on the class.
                classTranslation.SetCaseSensitivity(IlrTranslationConstants_Constants.CaseSensitivity.ValueOf(caseSensitivity));
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void EndElement(string uri, string localName, string qName)
            {
                // On the closing class tag, the finished class is added to the parent's
                // configuration. The parent is a B2XContentHandler because of how that handler
                // constructs this one, and the parser is then passed back to it.
                if (localName.Equals("class"))
                {
                    ((IlrTranslationParser.B2XContentHandler)GetParent()).GetTranslationConfiguration().AddClassTranslation(classTranslation);
                    GetReader().Handler = GetParent();
                }
                else if (localName.Equals("businessName"))
                {
                    classTranslation.SetBusinessName(GetBuffer());
                }
                else if (localName.Equals("executionName"))
                {
                    classTranslation.SetExecutionName(GetBuffer());
                }
                else if (localName.Equals("extenderName"))
                {
                    classTranslation.SetExtenderName(GetBuffer());
                }
                else if (localName.Equals("import"))
                {
                    // Imports accumulate: each import element adds one entry, while businessName,
                    // executionName and extenderName each call a setter.
                    classTranslation.AddImport(GetBuffer());
                }
                else if (localName.Equals("tester"))
                {
                    // Relies on the tester start tag having created tester; GetBodyBuffer trims
                    // the blank text around the body.
                    tester.SetBody(GetBodyBuffer());
                    classTranslation.SetTester(tester);
                }
                // Called last so that the branches above can still read the buffer.
                base.EndElement(uri, localName, qName);
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public IlrClassTranslation GetClassTranslation()
            {
                return classTranslation;
            }
        }

        /// <summary>
        /// Collects the parameter types and an optional body of one constructor element, then adds
        /// the result to the current class at the closing constructor tag.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private class B2XConstructorContentHandler : IlrTranslationParser.ChainedHandler
        {

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrConstructorTranslation constructorTranslation;


            /// <summary>
            /// Set at each body start tag and read at its end tag; Init does not reset it.
            /// </summary>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            private IlrBody body;
            /// <summary>Creates a B2X constructor content handler.</summary>
            /// <param name="aParent">The parent handler.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public B2XConstructorContentHandler(IlrTranslationParser.ChainedHandler aParent)
                : base(aParent)
            {
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void StartElement(string namespaceUri, string localName, string qualifiedName, ILOG.J2CsMapping.XML.Sax.IAttributes attributes)
            {
                base.StartElement(namespaceUri, localName, qualifiedName, attributes);
                if (localName.Equals("parameter"))
                {
                    // Each parameter element adds its type attribute in document order. Unlike in
                    // the method handler, a missing type is passed on without a null check.
                    constructorTranslation.AddParameter(attributes.GetValue("type"));
                }
                else if (localName.Equals("body"))
                {
                    // A new IlrBody is created for each body element, so a body already stored on
                    // an earlier constructor is not changed.
                    body = new IlrBody();
                    body.SetLanguage(attributes.GetValue("language"));
                }
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public void Init()
            {
                // The class handler calls this at each constructor start tag, before it switches
                // handlers.
                constructorTranslation = new IlrConstructorTranslation();
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void EndElement(string uri, string localName, string qName)
            {
                // The constructor start tag was handled by the class handler, but its end tag
                // arrives here because this handler is current; this is where the result is added
                // and control returns to the class handler.
                if (localName.Equals("constructor"))
                {
                    ((IlrTranslationParser.B2XClassContentHandler)GetParent()).GetClassTranslation().AddConstructor(constructorTranslation);
                    GetReader().Handler = GetParent();
                }
                else if (localName.Equals("body"))
                {
                    // Relies on the body start tag having set body; GetBodyBuffer trims the blank
                    // text around it.
                    body.SetBody(GetBodyBuffer());
                    constructorTranslation.SetBody(body);
                }
                base.EndElement(uri, localName, qName);
            }
        }

        /// <summary>
        /// Collects the name, parameter types and body of one method element and adds the result to
        /// the current class at the closing method tag.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private class B2XMethodContentHandler : IlrTranslationParser.ChainedHandler
        {

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            internal IlrMethodTranslation methodTranslation;


            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            internal IlrBody body;
            /// <summary>Creates a B2X method content handler.</summary>
            /// <param name="aParent">The parent handler.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public B2XMethodContentHandler(IlrTranslationParser.ChainedHandler aParent)
                : base(aParent)
            {
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public void Init()
            {
                methodTranslation = new IlrMethodTranslation();
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void StartElement(string namespaceUri, string localName, string qualifiedName, ILOG.J2CsMapping.XML.Sax.IAttributes attributes)
            {
                base.StartElement(namespaceUri, localName, qualifiedName, attributes);
                if (localName.Equals("parameter"))
                {
                    // Parameters without a type attribute are skipped, so they add no entry.
                    if (attributes.GetValue("type") != null)
                    {
                        methodTranslation.AddParameter(attributes.GetValue("type"));
                    }
                }
                else if (localName.Equals("body"))
                {
                    body = new IlrBody();
                    // A body without a language attribute keeps whatever language a new IlrBody
                    // has.
                    if (attributes.GetValue("language") != null)
                    {
                        body.SetLanguage(attributes.GetValue("language"));
                    }
                }
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void EndElement(string uri, string localName, string qName)
            {
                // Adds the finished method to the parent's current class and passes the parser
                // back; the class receives the method only once the method element is closed.
                if (localName.Equals("method"))
                {
                    ((IlrTranslationParser.B2XClassContentHandler)GetParent()).GetClassTranslation().AddMethod(methodTranslation);
                    GetReader().Handler = GetParent();
                }
                else if (localName.Equals("body"))
                {
                    body.SetBody(GetBodyBuffer());
                    methodTranslation.SetBody(body);
                }
                else if (localName.Equals("name"))
                {
                    // The method name takes the element's plain text, which is not trimmed the way
                    // bodies are.
                    methodTranslation.SetName(GetBuffer());
                }
                base.EndElement(uri, localName, qName);
            }
        }

        /// <summary>
        /// Collects the name and the optional getter and setter bodies of one attribute element,
        /// and adds the result to the current class at the closing attribute tag.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private class B2XAttributeContentHandler : IlrTranslationParser.ChainedHandler
        {

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            internal IlrAttributeTranslation attributeTranslation;


            /// <summary>
            /// Shared by getter and setter, but each start tag replaces it with a new IlrBody, so
            /// the setter does not change the getter object already stored. Example: the getter
            /// start tag creates A and its end tag stores A; the setter start tag creates B and its
            /// end tag stores B.
            /// </summary>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            internal IlrBody body;
            /// <summary>Creates a B2X atttribute content handler.</summary>
            /// <param name="aParent">The parent handler.</param>
            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public B2XAttributeContentHandler(IlrTranslationParser.ChainedHandler aParent)
                : base(aParent)
            {
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public void Init()
            {
                attributeTranslation = new IlrAttributeTranslation();
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void StartElement(string namespaceUri, string localName, string qualifiedName, ILOG.J2CsMapping.XML.Sax.IAttributes attributes)
            {
                base.StartElement(namespaceUri, localName, qualifiedName, attributes);
                // Getter and setter get the same language handling; without a language attribute,
                // the new IlrBody keeps its default.
                if (localName.Equals("getter") || localName.Equals("setter"))
                {
                    body = new IlrBody();
                    if (attributes.GetValue("language") != null)
                    {
                        body.SetLanguage(attributes.GetValue("language"));
                    }
                }
            }

            [EditorBrowsableAttribute(EditorBrowsableState.Never)]
            public override void EndElement(string uri, string localName, string qName)
            {
                // The closing attribute tag adds the finished object to the parent's current class
                // and passes the parser back to the class handler.
                if (localName.Equals("attribute"))
                {
                    ((IlrTranslationParser.B2XClassContentHandler)GetParent()).GetClassTranslation().AddAttribute(attributeTranslation);
                    GetReader().Handler = GetParent();
                }
                else if (localName.Equals("getter"))
                {
                    body.SetBody(GetBodyBuffer());
                    attributeTranslation.SetGetter(body);
                }
                else if (localName.Equals("setter"))
                {
                    body.SetBody(GetBodyBuffer());
                    attributeTranslation.SetSetter(body);
                }
                else if (localName.Equals("name"))
                {
                    // The attribute name takes the untrimmed text, as method names do.
                    attributeTranslation.SetName(GetBuffer());
                }
                base.EndElement(uri, localName, qName);
            }
        }

        /// <summary>
        /// Property name passed to SetProperty to choose the schema language; the value set under
        /// it is schemaLanguage below.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private static string JAXP_SCHEMA_LANGUAGE = "http://java.sun.com/xml/jaxp/properties/schemaLanguage";

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private static string schemaLanguage = "http://www.w3.org/2001/XMLSchema";
        /// <summary>
        /// Creates a fresh SaxParser for each parse and configures its validation and error
        /// handling from the current settings.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private void InitParser()
        {
            parser = new ILOG.J2CsMapping.XML.Sax.SaxParser();
            // With validation off, no schema lookups are made and the parser keeps its default
            // features.
            if (IsValidating())
            {
                // Schema URIs are collected as strings, the older version first and then the
                // current one; either may be absent from the assembly.
                System.Collections.ArrayList schemaPath = new System.Collections.ArrayList();
                // GetResource resolves the path against this type's assembly; a null result just
                // leaves that schema out.
                System.Uri resource = ILOG.J2CsMapping.IO.IOUtility.GetResource(GetType().Assembly, IlrTranslationParser.SCHEMA_LOCATION_1);
                if (resource != null)
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(schemaPath, resource.ToString());
                }
                resource = ILOG.J2CsMapping.IO.IOUtility.GetResource(GetType().Assembly, IlrTranslationParser.SCHEMA_LOCATION);
                if (resource != null)
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(schemaPath, resource.ToString());
                }
                // If neither schema is found, validation stays off even though validating is true,
                // and no error is raised.
                if (schemaPath.Count != 0)
                {
                    // Both features and both properties are set together: schema validation with
                    // full checking, against the schema language and the one or two schema URIs
                    // found.
                    parser.SetFeature("http://apache.org/xml/features/validation/schema", true);
                    parser.SetFeature("http://apache.org/xml/features/validation/schema-full-checking", true);
                    parser.SetProperty(IlrTranslationParser.JAXP_SCHEMA_LANGUAGE, IlrTranslationParser.schemaLanguage);
                    // The collected URIs are passed as an object array, in the order they were
                    // added.
                    parser.SetProperty("http://java.sun.com/xml/jaxp/properties/schemaSource", (object[])ILOG.J2CsMapping.Collections.Collections.ToArray(schemaPath));
                }
            }
            // The error handler is applied whether or not validation is on.
            if (errorHandler != null)
            {
                parser.ErrorHandler = errorHandler;
            }
            else
            {
                // A plain DefaultHandler is used when the constructor received no error handler.
                parser.ErrorHandler = new ILOG.J2CsMapping.XML.Sax.DefaultHandler();
            }
        }
    }
}
