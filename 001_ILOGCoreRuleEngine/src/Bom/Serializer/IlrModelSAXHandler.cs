/*
 * Builds a mutable object model from a SAX stream of object-model XML. The root handler turns
 * top-level objectModel, class, package and property tags over to nested handlers. Each nested
 * handler is activated with a parent and passes its result back through the parent's
 * ChildDeactivated. Some work is put off until the outermost document ends. That includes
 * component properties whose read or write methods were not yet declared, raw value strings
 * waiting to be parsed, and type references not yet defined. LinkClasses then settles them in
 * order: linking, then pending properties, then value formatting. Errors are recorded and thrown
 * at once; EndDocument also throws a summary when any were collected without being thrown.
 */
using ILOG.J2CsMapping.Collections;
using System;
using System.Runtime.CompilerServices;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	using ILOG.CoreRuleEngine.Bom;
	using ILOG.CoreRuleEngine.Bom.Util;
	using ILOG.CoreRuleEngine.Bom.Dynamic;
	using ILOG.CoreRuleEngine.Bom.Mutable;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using ILOG.J2CsMapping.XML.Sax;
	using ILOG.J2CsMapping.Text;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Util;
	using System.Collections;
	using System.Reflection;
	using System;
	using ILOG.J2CsMapping.Util.Logging;

    //============================================================================
    // IlrModelSAXHandler
    //============================================================================
    /// <summary>SAX handler root class for object model files.</summary>
    internal class IlrModelSAXHandler : NamespaceSAXHandler, XTokens
    {
        /// <summary>Constant used to mark unfinished properties (read method not found yet).</summary>
        internal const string READ_METHOD_NOT_FOUND = "ilog.rules.bom.io.readMethodNotFound";

        /// <summary>Constant used to mark unfinished properties (write method not found yet).</summary>
        internal const string WRITE_METHOD_NOT_FOUND = "ilog.rules.bom.io.writeMethodNotFound";

        /// <summary>
        /// Controls whether LinkClasses runs the LinkVisitor over unresolved type references. It
        /// starts true in the constructor. When it is false, pending properties are still checked
        /// and raw values are still formatted.
        /// </summary>
        private bool link;
        /// <summary>
        /// Class handler pool.
        /// The pool is use to avoid to create a new handler each time a class is find in the XML.
        /// </summary>
        private IList classHandlerPool;
        /// <summary>
        /// Package handler pool.
        /// The pool is use to avoid to create a new handler each time a package is find in the XML.
        /// </summary>
        private IList packageHandlerPool;
        /// <summary>
        /// Property handler pool.
        /// The pool is use to avoid to create a new handler each time a property is find in the XML.
        /// </summary>
        private IList propertyHandlerPool;
        /// <summary>
        /// Domain handler pool.
        /// The pool is use to avoid to create a new handler each time a domain is find in the XML.
        /// </summary>
        private IList domainHandlerPool;
        /// <summary>
        /// Static reference handler pool.
        /// The pool is use to avoid to create a new handler each time a reference is find in the XML.
        /// </summary>
        private IList staticRefHandlerPool;
        /// <summary>
        /// Value handler pool.
        /// The pool is use to avoid to create a new handler each time a value is find in the XML.
        /// </summary>
        private IList valueHandlerPool;
        /// <summary>
        /// Type parameters handler pool.
        /// The pool is use to avoid to create a new handler each time a type parameters is find in the XML.
        /// </summary>
        private IList typeParametersHandlerPool;
        /// <summary>
        /// Class reference handler pool.
        /// The pool is use to avoid to create a new handler each time a class reference is find in the XML.
        /// </summary>
        private IList classRefSaxHandlerPool;

        /// <summary>The factory used to create the object model.</summary>
        private IlrModelFactory factory;

        /// <summary>List of unfinished properties (for example missing reference).</summary>
        private IList unfinishedProperies;

        /// <summary>List of <i>raw</i> values. These values must be <i>decoded</i> before use.</summary>		
        internal IList unformatedValues;

        /// <summary>The serializer associated with the parser.</summary>
        internal IlrSerializer serializer;

        /// <summary>List of errors that the handler has found.</summary>
        internal IList errors;

        /// <summary>List of warning that the handler has found.</summary>
        internal IList warnings;

        /// <summary>List of classes that cannot be found in the new object model.</summary>
        internal ICollection missingClasses;

        /// <summary>Set of properties to apply to the classes.</summary>
        internal IlrProperties propertiesToApplyToME;

        /// <summary>
        /// Flag indicating if the current object model should be updated (in case of read) or not (only verifying).
        /// </summary>
        internal bool update;

        /// <summary>Stack of locators used in the handler associated with the file.</summary>
        internal Stack locators;

        /// <summary>Stack of sax parsers associated with the stack of documents.</summary>
        internal Stack readers;

        /// <summary>List of included files.</summary>
        internal IList includedFiles;

        /// <summary>List of top-level included files.</summary>
        internal IList topLevelIncludedFiles;

        /// <summary>
        /// Set only while Include runs, so IsReadingInclude reports true even when no outer locator
        /// has been pushed.
        /// </summary>
        internal bool including;

        /// <summary>
        /// Constructs an IlrModelSAXHandler instance.
        /// </summary>
        /// <param name="factory">The factory used to create the object model.</param>
        /// <param name="reader">The SAX parser associated with the stack of documents.</param>
        /// <param name="serializer">The serializer associated with the parser.</param>
        public IlrModelSAXHandler(IlrModelFactory factory, SaxParser reader, IlrSerializer serializer) : base((IList)null)
        {
            link = true;
            classHandlerPool = new ArrayList();
            packageHandlerPool = new ArrayList();
            propertyHandlerPool = new ArrayList();
            domainHandlerPool = new ArrayList();
            staticRefHandlerPool = new ArrayList();
            valueHandlerPool = new ArrayList();
            typeParametersHandlerPool = new ArrayList();
            classRefSaxHandlerPool = new ArrayList();
            unfinishedProperies = new ArrayList();
            unformatedValues = new ArrayList();
            errors = new ArrayList();
            warnings = new ArrayList();
            update = true;
            locators = new Stack();
            readers = new Stack();
            includedFiles = new ArrayList();
            topLevelIncludedFiles = new ArrayList();
            including = false;
            // The reader is pushed even when it is null, so GetReader can always peek. This first
            // entry is the top-level parser, and readers for included documents sit above it.
            readers.Push(reader);

            this.factory = factory;
            this.serializer = serializer;
            // Registering this object as the parser's error handler routes parser warnings and
            // errors into Warning, Error and FatalError below, which record them in the warnings
            // and errors lists.
            if (reader != null)
                reader.ErrorHandler = this;
        }

        /// <summary>
        /// Sets the flag that decides whether LinkClasses resolves missing type references; GetLink
        /// reads it back.
        /// </summary>
        public void SetLink(bool flag)
        {
            link = flag;
        }

        public bool GetLink()
        {
            return link;
        }

        /// <summary>
        /// Sets the update flag indicating if the current object model should be
        /// updated (in case of read) or not (only verifying).
        /// </summary>
        /// <param name="flag">The new flag value.</param>
        public void SetUpdate(bool flag)
        {
            update = flag;
        }

        /// <summary>
        /// Returns the update flag indicating if the current object model should be
        /// updated (in case of read) or not (only verifying).
        /// </summary>
        /// <returns>The flag value.</returns>
        public bool GetUpdate()
        {
            return update;
        }

        /// <summary>
        /// Sets the set of properties that should be applied to all classes defined in the stream.
        /// </summary>
        /// <param name="properties">The properties to apply.</param>
        public void SetPropertiesToApply(IlrProperties properties)
        {
            propertiesToApplyToME = properties;
        }

        /// <summary>
        /// Returns set of properties that should be applied to all classes defined in the stream.
        /// </summary>
        /// <returns>The set of properties.</returns>
        public IlrProperties GetPropertiesToApply()
        {
            return propertiesToApplyToME;
        }

        /// <summary>
        /// Returns the model factory associated with this handler.
        /// </summary>
        /// <returns>The model factory.</returns>
        public IlrModelFactory GetModelFactory()
        {
            return factory;
        }

        /// <summary>
        /// Returns the parser on top of the readers stack, which is the parser of the document
        /// being read now. EndDocument pops it when an included document ends.
        /// </summary>
        public override SaxParser GetReader()
        {
            return (SaxParser)readers.Peek();
        }

        /// <summary>
        /// Returns the object model created by this handler.
        /// </summary>
        /// <returns>The object model.</returns>
		public IlrMutableObjectModel GetObjectModel()
        {
            // Every call goes through the factory. No model reference is cached in this handler,
            // so all handlers share whatever model the factory holds.
            return factory.GetOrCreateModel();
        }
        /// <summary>
        /// Returns the list of missing classes in the new object model created by bound objects were
        /// found in the XML.
        /// </summary>
        /// <returns>The list of missing classes (list of <see cref="System.String"/>).</returns>
		public ICollection GetMissingClasses()
        {
            // When missingClasses was never assigned, a new empty list is returned, so callers can
            // iterate without a null check.
            if (missingClasses != null)
                return missingClasses;
            return new ArrayList();
        }

        /// <summary>
        /// Returns a string resulting from the localization of a message code using the specified arguments.
        /// </summary>
        /// <param name="message">The message code to localize.</param>
        /// <param name="arg">The arguments to use to localize the message.</param>
        /// <returns>The localized message.</returns>
		internal string GetErrorMessage(string message, object[] arg)
        {
			// The message code and its arguments go to IlrMessages.Format. All the SyntaxError
			// overloads that take arguments use this to build their text.
			string res = IlrMessages.Format(message, arg);
			return res;
        }

        /// <summary>
        /// Throws a syntax error exception.
        /// </summary>
        /// <param name="message">The localized message associated with this exception.</param>
        /// <param name="arg">Message arguments.</param>
        internal void SyntaxError(string message, object arg)
        {
            // Wraps the single argument in a one-element array. All SyntaxError overloads end in
            // the locator overload, which calls Error. As Error is written here, it records the
            // exception and throws it, so callers do not continue after a SyntaxError call.
            SyntaxError(GetErrorMessage(message, new object[] { arg }));
        }

        /// <summary>
        /// Throws a syntax error exception.
        /// </summary>
        /// <param name="message">The localized message associated with this exception.</param>
        /// <param name="args">Message arguments.</param>
        internal void SyntaxError(string message, object[] args)
        {
            // Passes the argument array straight through to localization and then into the locator
            // overload.
            SyntaxError(GetErrorMessage(message, args));
        }

        /// <summary>
        /// Throws a syntax error exception.
        /// </summary>
        /// <param name="message">The localized message associated with this exception.</param>
        internal void SyntaxError(string message)
        {
            // Uses the handler's current locator, so the error reports the position of the element
            // being parsed.
            SyntaxError(message, GetLocator());
        }

        /// <summary>
        /// Throws a syntax error exception.
        /// </summary>
        /// <param name="message">The localized message associated with this exception.</param>
        /// <param name="locator">The SAX locator used to find the location of the problem.</param>
        internal void SyntaxError(string message, Locator locator)
        {
            // Goes through Error, not a direct throw, so the exception also lands in the errors
            // list that EndDocument counts.
            Error(new SAXParseException(message, locator));
        }

        /// <summary>Logs a warning.</summary>
        /// <param name="message">The localized message catalog key.</param>
        /// <param name="arg">The message argument.</param>
        internal void Warn(string message, object arg)
        {
            // Treats message as a composite format string with arg in slot {0}. Unlike the
            // SyntaxError overloads, it does not pass the text through IlrMessages.
            string msg = string.Format(message, new object[] { arg });
            Warn(msg);
        }

        /// <summary>Logs a warning.</summary>
        /// <param name="message">The localized message associated with this warning.</param>
        internal void Warn(string message)
        {
            // Attaches the current locator so the warning carries the document position.
            Warn(message, GetLocator());
        }

        /// <summary>Logs a warning</summary>
        /// <param name="message">The localized message associated with this warning.</param>
        /// <param name="locator">The SAX locator used to find the location of the problem.</param>
        internal void Warn(string message, Locator locator)
        {
            // Warning only records the exception, so parsing goes on after a warning.
            Warning(new SAXParseException(message, locator));
        }

        /// <summary>Intercepts warnings in parsing XML.</summary>
        /// <param name="e">The parsing warning.</param>
		public override void Warning(SAXParseException e)
        {
            // Warnings are collected and never thrown. They do not change the error count that
            // EndDocument checks.
            warnings.Add(e);
        }

        /// <summary>Intercepts errors in parsing XML.</summary>
        /// <param name="e">The parsing error.</param>
		public override void Error(SAXParseException e)
        {
            // The exception is recorded first and then rethrown. The current SAX callback stops,
            // and the list still holds the entry for the summary.
            errors.Add(e);
            throw e;
        }

        /// <summary>Intercepts fatal errors in parsing XML.</summary>
        /// <param name="e">The parsing fatal error.</param>
		public override void FatalError(SAXParseException e)
        {
            // Fatal errors are treated the same as errors: recorded, then rethrown.
            errors.Add(e);
            throw e;
        }

        /// <summary>
        /// Reads another model file into the current model. It turns linking on for the duration,
        /// links the classes right away and appends fileName to the model's includedFrom list. The
        /// finally block restores the previous linking state and clears including even when reading
        /// or linking throws.
        /// </summary>
        public void Include(string fileName)
        {
            this.including = true;
            // Saves the model's linking state so the finally block can restore it.
            bool linkBkp = GetObjectModel().IsLinking();
            try
            {
                GetObjectModel().SetLinking(true);
                ReadInclude(fileName);
                LinkClasses();
                // includedFrom is a transient property on the model. The list is created and
                // stored on the first include, so later includes append to the same entry.
                IList files = (IList)((IlrTransientProperties)GetObjectModel()).GetPropertyValue("includedFrom");
                if (files == null)
                {
                    files = new ArrayList();
                    GetObjectModel().SetPropertyValue("includedFrom", files);
                }
                files.Add(fileName);
            }
            finally
            {
                GetObjectModel().SetLinking(linkBkp);
                this.including = false;
            }
        }

        /// <summary>Receives notification of the beginning of the document.</summary>
		public override void StartDocument()
        {
            // Nothing is added here; document start handling is left to the base handler.
            base.StartDocument();
        }

        /// <summary>Receives notification of the end of the document.</summary>
		public override void EndDocument()
        {
            // When an included document ends, the outer document's locator is restored and its
            // reader popped. The method then returns without linking or checking errors; that work
            // runs only when the outermost document ends.
            base.EndDocument();
            if (IsReadingInclude())
            {
                SetDocumentLocator((Locator)locators.Pop());
                readers.Pop();
                return;
            }
            else
            {
                // Add me to topLevelIncludedFiles.
                if (topLevelIncludedFiles.Count != 0)
                {
                    IList files = (IList)((IlrTransientProperties)GetModelFactory().GetOrCreateModel()).GetPropertyValue("includedFrom");
                    if (files == null)
                    {
                        files = new ArrayList(topLevelIncludedFiles);
                        GetModelFactory().GetOrCreateModel().SetPropertyValue("includedFrom", files);
                    }
                    else
                    {
                        Collections.AddAll(topLevelIncludedFiles, files);
                    }
                }
            }
            // Handle links
            LinkClasses();

            // This check runs after LinkClasses, so it also counts unresolved-type errors that
            // linking recorded without throwing. For example, two unresolved types give a count of
            // 2. All recorded errors are wrapped in one IlrSyntaxError inside the thrown
            // SAXParseException.
            if (errors.Count != 0)
            {
                string message = GetErrorMessage("bom.Handling.ErrorCount", new object[] { errors.Count });		
                throw new SAXParseException(message, null, new IlrSyntaxError(message, errors));
            }
        }

        /// <summary>
        /// Reuses the first pooled ClassSAXHandler when the pool has one; otherwise it creates a
        /// handler bound to the pool. Either way the handler is activated under parent with the
        /// tag's attributes.
        /// </summary>
        internal void ActivateClassHandler(ChainedSAXHandler parent, IAttributes attributes)
        {
            if (classHandlerPool.Count == 0)
            {
                new ClassSAXHandler(this, classHandlerPool).Activate(parent, attributes);
            }
            else
            {
                ((ClassSAXHandler)classHandlerPool[0]).Activate(parent, attributes);
            }
        }

        /// <summary>
        /// Same pooling pattern for packages. Nested package tags pass the enclosing
        /// PackageSAXHandler as parent, so names build up level by level.
        /// </summary>
        internal void ActivatePackageHandler(ChainedSAXHandler parent, IAttributes attributes)
        {
            if (packageHandlerPool.Count == 0)
            {
                new PackageSAXHandler(this, packageHandlerPool).Activate(parent, attributes);
            }
            else
            {
                ((PackageSAXHandler)packageHandlerPool[0]).Activate(parent, attributes);
            }
        }

        /// <summary>
        /// Returns the handler without activating it. Callers may first call SetEnclosingTag and
        /// then Activate. Enclosing tags are reset to "type" on deactivation.
        /// </summary>
        internal ClassRefSAXHandler GetClassRefSAXHandler()
        {
            if (classRefSaxHandlerPool.Count == 0)
            {
                return new ClassRefSAXHandler(this, classRefSaxHandlerPool);
            }
            else
            {
                return (ClassRefSAXHandler)classRefSaxHandlerPool[0];
            }
        }

        /// <summary>
        /// Returns a value handler without activating it. Callers set the expected type first,
        /// which applies when the value tag has no type attribute.
        /// </summary>
        internal ValueSAXHandler GetValueSAXHandler()
        {
            if (valueHandlerPool.Count == 0)
            {
                return new ValueSAXHandler(this, valueHandlerPool);
            }
            else
            {
                return (ValueSAXHandler)valueHandlerPool[0];
            }
        }

        /// <summary>
        /// Callers call SetExpectedType on the returned handler before Activate, so values inside
        /// the domain are typed by the member or class that owns the domain.
        /// </summary>
        internal DomainSAXHandler GetDomainSAXHandler()
        {
            if (domainHandlerPool.Count == 0)
            {
                return new DomainSAXHandler(this, domainHandlerPool);
            }
            else
            {
                return (DomainSAXHandler)domainHandlerPool[0];
            }
        }

        /// <summary>
        /// Pooled like the other getters. Callers activate it directly, because a static reference
        /// needs no setup before its name is read.
        /// </summary>
        internal StaticReferenceSAXHandler GetStaticReferenceSAXHandler()
        {
            if (staticRefHandlerPool.Count == 0)
            {
                return new StaticReferenceSAXHandler(this, staticRefHandlerPool);
            }
            else
            {
                return (StaticReferenceSAXHandler)staticRefHandlerPool[0];
            }
        }

        /// <summary>
        /// Callers must call SetProperties before Activate. PropertySAXHandler.Activate throws when
        /// no target has been set.
        /// </summary>
        internal PropertySAXHandler GetPropertySAXHandler()
        {
            if (propertyHandlerPool.Count == 0)
            {
                return new PropertySAXHandler(this, propertyHandlerPool);
            }
            else
            {
                return (PropertySAXHandler)propertyHandlerPool[0];
            }
        }

        /// <summary>
        /// Processes the starting tag for the document.
        /// </summary>
        /// <param name="uri">The uri prefix.</param>
        /// <param name="localName">The tag name.</param>
        /// <param name="qName">The localized tag name.</param>
        /// <param name="attributes">The tag attributes.</param>
		public override void StartElement(string uri, string localName, string qName, IAttributes attributes)
        {
            // Dispatches top-level tags. objectModel only makes sure the model exists. Class and
            // package tags start their handlers with this root as parent, so classes directly
            // under the root get unqualified names.
            base.StartElement(uri, localName, qName, attributes);
            if (IsObjectModel(localName))
            {
                GetObjectModel();
            }
            else if (IsClass(localName))
            {
                ActivateClassHandler(this, attributes);
            }
            else if (IsPackage(localName))
            {
                ActivatePackageHandler(this, attributes);
            }
            else if (IsProperty(localName))
            {
                PropertySAXHandler sh = GetPropertySAXHandler();
                // At root level, property tags store their values on the object model itself,
                // which acts as the IlrProperties target.
                sh.SetProperties(GetObjectModel());
                sh.Activate(this, attributes);
            }
        }

        /// <summary>
        /// Processes the ending tag for the document.
        /// </summary>
        /// <param name="uri">The uri prefix.</param>
        /// <param name="localName">The tag name.</param>
        /// <param name="qName">The localized tag name.</param>
		public override void EndElement(string uri, string localName, string qName)
        {
            // The text of an include tag is taken as the file name to read.
            if (localName.Equals("include"))
            {
                string fileName = GetBuffer();
                ReadInclude(fileName);
            }
        }

        private void ReadInclude(string fileName)
        {
        }

        /// <summary>
        /// True while a saved outer locator is on the stack, which means a nested document is being
        /// read, or while Include is running.
        /// </summary>
        public bool IsReadingInclude()
        {
            return locators.Count > 0 || this.including;
        }

        /// <summary>
        /// Returns true if the tag is an object model tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is an object model tag.</returns>
		public static bool IsObjectModel(string localName)
        {
            // Like the other tag predicates below, this accepts both the short tag name and the
            // Ilr-prefixed form. The comparison is exact and case-sensitive.
            return localName.Equals("objectModel") ||
                   localName.Equals("IlrObjectModel");
        }

        /// <summary>
        /// Returns true if the tag is a package tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is a package tag.</returns>
		public static bool IsPackage(string localName)
        {
            return localName.Equals("package") ||
                   localName.Equals("IlrPackage");
        }

        /// <summary>
        /// Returns true if the tag is a class tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is a class tag.</returns>
		public static bool IsClass(string localName)
        {
            return localName.Equals("class") ||
                   localName.Equals("IlrClass");
        }

        /// <summary>
        /// Returns true if the tag is an attribute tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is an attribute tag.</returns>
		public static bool IsAttribute(string localName)
        {
            return localName.Equals("attribute") ||
                   localName.Equals("IlrAttribute");
        }

        /// <summary>
        /// Returns true if the tag is a component property tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is a component property tag.</returns>
		public static bool IsComponentProperty(string localName)
        {
            return localName.Equals("componentProperty") ||
                   localName.Equals("IlrComponentProperty");
        }

        /// <summary>
        /// Returns true if the tag is an indexed component property tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is an indexed component property tag.</returns>
		public static bool IsIndexedComponentProperty(string localName)
        {
            return localName.Equals("indexedComponentProperty") ||
                   localName.Equals("IlrIndexedComponentProperty");
        }

        /// <summary>
        /// Returns true if the tag is a method tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is a method tag.</returns>
		public static bool IsMethod(string localName)
        {
            return localName.Equals("method") ||
                   localName.Equals("IlrMethod");
        }

        /// <summary>
        /// Returns true if the tag is a constructor tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is a constructor tag.</returns>
		public static bool IsConstructor(string localName)
        {
            return localName.Equals("constructor") ||
                localName.Equals("IlrConstructor");
        }

        /// <summary>
        /// Returns true if the tag is a parameter tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>true if the tag is a parameter tag.</returns>
		public static bool IsParameter(string localName)
        {
            return localName.Equals("parameter") ||
                   localName.Equals("IlrParameter");
        }

        /// <summary>
        /// Returns true if the specified tag indicates the end of a model element.
        /// </summary>
        /// <param name="localName">The local tag.</param>
        /// <returns>True if this is an enclosing tag.</returns>
		public override bool IsEnclosingTag(string localName)
        {
            // The root handler never closes on a tag, so it stays active for the whole document
            // and receives every tag that no nested handler takes.
            return false;
        }

        /// <summary>
        /// Returns true if the tag is a property tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>True if the tag is a property tag.</returns>
		public bool IsProperty(string localName)
        {
            // Only the short form "property" is recognized; there is no Ilr-prefixed form.
            return localName.Equals("property");
        }

        /// <summary>
        /// Returns true if the tag is a domain tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>True if this is an domain tag.</returns>
		public bool IsDomain(string localName)
        {
            return localName.Equals("domain") || localName.Equals("IlrDomainTag");
        }

        /// <summary>
        /// Returns true if the tag is a static reference tag.
        /// </summary>
        /// <param name="localName">The tag name.</param>
        /// <returns>True if this is a static reference tag.</returns>
		public bool IsStaticReference(string localName)
        {
            return localName.Equals("staticReference") || localName.Equals("IlrStaticReference");
        }

        /// <summary>
        /// Matches only "value" exactly. DomainSAXHandler and AttributeSAXHandler use this to start
        /// a ValueSAXHandler.
        /// </summary>
        internal bool IsValue(string localName) 
        {
		    return localName.Equals("value");
	    }
	
	    /// <summary>
	    /// Matches only "typeParameters". Class and method handlers use this to start a
	    /// TypeParametersSAXHandler.
	    /// </summary>
	    internal bool IsTypeParameters(string localName) 
        {
		    return localName.Equals("typeParameters");
	    }
	
	    /// <summary>
	    /// Matches only "wildCard", with that exact casing. ClassRefSAXHandler uses this to start a
	    /// WildcardSAXHandler for a type argument.
	    /// </summary>
	    internal bool IsWildcard(string localName) 
        {
		    return localName.Equals("wildCard");
	    }

        /// <summary>
        /// Adds an unfinished property to the pool.
        /// </summary>
        /// <param name="property">The unfinished property.</param>
        private void AddUnfinishedProperty(IlrComponentProperty property)
        {
            // A property can be added twice when both its read and write methods are missing. The
            // second visit in CheckUnfinishedProperties finds the markers already removed if the
            // first visit resolved them.
            unfinishedProperies.Add(property);
        }

        /// <summary>
        /// Verifies if some values were left in pseudo state.
        /// </summary>
        private void CheckUnfinishedProperties()
        {
            // Runs after all classes are read and linked. For each queued property it retries the
            // method lookup, using the name stored under the marker key. On success it sets the
            // method and removes the marker. On failure SyntaxError throws, so processing stops at
            // the first method that cannot be found.
            IIterator it = new IteratorAdapter(unfinishedProperies.GetEnumerator());
            while (it.HasNext())
            {
                IlrMutableComponentProperty prop = (IlrMutableComponentProperty)it.Next();
                // Indexed properties are tested first so that the indexed overloads of
                // GetReadMethod and GetWriteMethod are used. Those overloads search with the index
                // parameter types instead of no parameter or the single value type.
                if (prop is IlrMutableIndexedComponentProperty)
                {
                    IlrMutableIndexedComponentProperty iprop = (IlrMutableIndexedComponentProperty) prop;
                    object rmname = iprop.GetPropertyValue(READ_METHOD_NOT_FOUND);
                    if (rmname != null)
                    {
                        IlrMethod method = GetReadMethod(iprop, (string)rmname);
                        if (method != null)
                        {
                            iprop.SetReadMethod(method);
                            iprop.RemoveProperty(READ_METHOD_NOT_FOUND);
                        }
                        else
                        {
                            string message = "bom.Handling.IndexerMethodNotFound";
                            string localmessage = IlrMessages.GetMessage(message, new object[] { (string)rmname, iprop.GetName()});
                            SyntaxError(localmessage);
                        }
                    }

                    object wmname = iprop.GetPropertyValue(WRITE_METHOD_NOT_FOUND);
                    if (wmname != null)
                    {
                        IlrMethod method = GetWriteMethod(iprop, (string)wmname);
                        if (method != null)
                        {
                            iprop.SetWriteMethod(method);
                            iprop.RemoveProperty(WRITE_METHOD_NOT_FOUND);
                        }
                        else
                        {
                            string message = "bom.Handling.IndexerMethodNotFound";
                            string localmessage = IlrMessages.GetMessage(message, new object[] { (string)wmname, iprop.GetName() });
                            SyntaxError(localmessage);
                        }
                    }
                }
                else
                {
                    // Plain component properties search for a read method with no parameters and a
                    // write method taking only the property type.
                    object rmname = prop.GetPropertyValue(READ_METHOD_NOT_FOUND);
                    if (rmname != null)
                    {
                        IlrMethod method = GetReadMethod(prop, (string)rmname);
                        if (method != null)
                        {
                            prop.SetReadMethod(method);
                            prop.RemoveProperty(READ_METHOD_NOT_FOUND);
                        }
                        else
                        {
                            string message = "messages.bom.Handling.PropertyMethodNotFound";
                            string localmessage = IlrMessages.GetMessage(message, new object[] { (string)rmname, prop.GetName() });
                            SyntaxError(localmessage);
                        }
                    }

                    object wmname = prop.GetPropertyValue(WRITE_METHOD_NOT_FOUND);
                    if (wmname != null)
                    {
                        IlrMethod method = GetWriteMethod(prop, (string)wmname);
                        if (method != null)
                        {
                            prop.SetWriteMethod(method);
                            prop.RemoveProperty(WRITE_METHOD_NOT_FOUND);
                        }
                        else
                        {
                            string message = "bom.Handling.PropertyMethodNotFound";
                            string localmessage = IlrMessages.GetMessage(message, new object[] { (string)wmname, prop.GetName() });
                            SyntaxError(localmessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convert string values (i.e. raw values) into object values.
        /// </summary>
        private void FormatValues()
        {
            // Parses each queued raw value with the model's format. For example, "12" with type
            // int becomes a parsed value, while a missing value or the string "null" becomes null.
            // Values whose type is still an unresolved reference are kept for a later run. If a
            // parse fails, SyntaxError throws partway through, and unformatedValues is left as it
            // was.
            int size = unformatedValues.Count;
            // Values still waiting for their type are kept for a later run; the others are
            // formatted once only.
            IList pending = new ArrayList();
            for (int i = 0; i < size; i++)
            {
                IlrMutableActualValue value = (IlrMutableActualValue)unformatedValues[i];
                if ((value.GetValue() == null) || ("null".Equals(value.GetValue())))
                {
                    value.SetValue(null);
                }
                else
                {
                    // never format missing type
                    IlrType type = ((IlrActualValue)value).GetType();
                    if (!(type is IlrDynamicMissingReference))
                    {
                        try
                        {
                            value.SetValue(GetObjectModel().GetFormat().Parse(type, (string)value.GetValue()));
                        }
                        catch (FormatException exc)
                        {
                            SyntaxError(exc.Message);
                        }
                        catch (IlrMissingFormatException exc)
                        {
                            SyntaxError(exc.Message);
                        }
                    }
                    else
                    {
                        pending.Add(value);
                    }
                }
            }
            // Only the values still waiting for a type stay queued. Values that ValueSAXHandler
            // adds later are appended to this new list.
            unformatedValues = pending;
        }

        /// <summary>
        /// Searches the declaring class and its inherited methods for readMethodName with no
        /// parameters. It returns null when there is none, which callers treat as "declare later".
        /// </summary>
        internal static IlrMethod GetReadMethod(IlrComponentProperty property, string readMethodName)
        {
            IlrClass aClass = property.GetDeclaringClass();
            return IlrClassUtilities.GetInheritedMethod(aClass, readMethodName, null);
        }

        /// <summary>
        /// Searches for a setter taking exactly the property type. For example, a property of type
        /// int named with write method "setAge" matches setAge(int).
        /// </summary>
        internal static IlrMethod GetWriteMethod(IlrComponentProperty property, string writeMethodName)
        {
            IlrClass aClass = property.GetDeclaringClass();
            return IlrClassUtilities.GetInheritedMethod(aClass, writeMethodName, Collections.SingletonList(property.GetPropertyType()));
        }

        /// <summary>
        /// An indexed getter takes the index parameters only. For example, an index of (int) looks
        /// for name(int).
        /// </summary>
        internal static IlrMethod GetReadMethod(IlrIndexedComponentProperty property, string readMethodName)
        {
            IlrClass aClass = property.GetDeclaringClass();
            return IlrClassUtilities.GetInheritedMethod(aClass, readMethodName, property.GetIndexParameters());
        }

        /// <summary>
        /// An indexed setter takes the index parameters followed by the value type. For index (int)
        /// and type String it looks for name(int, String). The list is a new ArrayList, so adding
        /// the value type leaves the property's own index parameters unchanged.
        /// </summary>
        internal static IlrMethod GetWriteMethod(IlrIndexedComponentProperty property, string writeMethodName)
        {
            IlrClass aClass = property.GetDeclaringClass();
            IList parameters = new ArrayList(property.GetIndexParameters());
            parameters.Add(property.GetPropertyType());
            return IlrClassUtilities.GetInheritedMethod(aClass, writeMethodName, parameters);
        }

        // external api
        public IContentHandler GetDomainHandler(IlrType type)
        {
            ExternalDomainHandler dh = new ExternalDomainHandler(this, type);
            dh.Activate(this, null);
            return dh;
        }

        public IlrDomain GetDomain(IContentHandler handler)
        {
            // Raw values read inside the domain are parsed first, so the returned domain holds
            // typed values and not strings.
            FormatValues();
            return ((ExternalDomainHandler)handler).GetDomain();
        }

        /// <summary>
        /// Resolves references left open while reading, then finishes pending properties, then
        /// parses raw values. FormatValues skips values whose type is an unresolved reference, so
        /// linking first lets more values be formatted. Link failures are recorded with each
        /// reference's own locator but not thrown; EndDocument reports them.
        /// </summary>
        private void LinkClasses()
        {
            if (GetLink())
            {
                LinkVisitor lv = new LinkVisitor(GetObjectModel());
                IList missing = new ArrayList();
                IIterator it = GetObjectModel().GetMissingReferences();
                while (it.HasNext())
                {
                    IlrDynamicMissingReference dmr = (IlrDynamicMissingReference)it.Next();
                    // Only references still lacking a real type are given to the visitor.
                    if (dmr.GetRealType() == null)
                    {
                        missing.Add(dmr);
                    }
                }
                if (!lv.FixObjectModel(missing))
                {
                    IIterator it2 = new IteratorAdapter(lv.typeProblems.GetEnumerator());
                    while (it2.HasNext())
                    {
                        IlrDynamicMissingReference mr = (IlrDynamicMissingReference)it2.Next();
                        string msg = "bom.Linking.UnresolvedType";
                        string localmsg = IlrMessages.GetMessage(msg, new object[] {mr.GetFullyQualifiedName()});
                        errors.Add(new SAXParseException(localmsg, mr.GetLocator()));
                    }
                }
            }
            // Handle properties waiting for classes or methods to be defined
            CheckUnfinishedProperties();
            // Now format the values
            FormatValues();
        }

        /// <summary>
        /// Look for a <i>name</i> type variable in the model.
        /// </summary>
        /// <param name="name">The name of the looked up variable.</param>
        /// <param name="currentHandler">The current SAX handler.</param>
        /// <returns>Mutable type variable, null if not found.</returns>
		internal IlrType LookForTypeVariable(string name, ChainedSAXHandler currentHandler)
        {
            // Walks from the current handler up through its parents and returns the first type
            // variable named name. A method's own type variables are therefore found before those
            // of its enclosing class. Concrete type arguments in the same list are ignored because
            // they are not IlrTypeVariable.
            for (; currentHandler != null; currentHandler = currentHandler.GetParent())
            {
                if (currentHandler is ParametrizedHandler)
                {
                    IlrType[] typeParameters = ((ParametrizedHandler)currentHandler).GetTypeParameters();
                    if (typeParameters != null)
                    {
                        for (int i = 0; i < typeParameters.Length; i++)
                        {
                            IlrType type = typeParameters[i];
                            if ((type is IlrTypeVariable) && type.GetName().Equals(name))
                                return type;
                        }
                    }
                }
            }
            return null;
        }

        internal IlrClass LookForClass(string name, ChainedSAXHandler currentHandler)
        {
            // Walks up the enclosing class handlers and matches either the simple or the fully
            // qualified name. This lets a class refer to itself or to an enclosing class while
            // that class is still being read.
            for (; currentHandler != null; currentHandler = currentHandler.GetParent())
            {
                if (currentHandler is ClassSAXHandler)
                {
                    IlrClass klass = ((ClassSAXHandler)currentHandler).clazz;
                    if (klass != null)
                    {
                        if (name.Equals(klass.GetName()) || name.Equals(klass.GetFullyQualifiedName()))
                            return klass;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves a type name in four steps: an enclosing class, then the array dimensions, then
        /// type variables, then the model. For example, "Foo[][]" has depth 2, so 4 characters are
        /// stripped to give "Foo". Foo is resolved, and GetArrayClass is applied twice.
        /// LookForClass sees the full name with brackets, so only names without array brackets can
        /// match an enclosing class.
        /// </summary>
        internal IlrType GetIlrType(string fqn, ChainedSAXHandler currentHandler, Locator locator, IlrType[] typeParameters)
        {
            IlrClass klass = LookForClass(fqn, currentHandler);
            if (klass != null)
            {
                return klass;
            }
            int arrayDepth = IlrModelUtilities.GetArrayDepth(fqn);
            if (arrayDepth != 0)
            {
                fqn = fqn.Substring(0, fqn.Length - 2 * arrayDepth);
            }
            IlrType type = LookForTypeVariable(fqn, currentHandler);
            if (type == null)
            {
                // With type arguments the model gives a class reference for the instantiated
                // generic; without them it gives a plain type reference.
                if (typeParameters != null)
                {
                    type = GetObjectModel().GetClassReference(fqn, typeParameters);
                }
                else
                {
                    type = GetObjectModel().GetTypeReference(fqn);
                }
            }
            // A null result is returned as it is, without array wrapping.
            if (type != null)
            {
                for (int i = 0; i < arrayDepth; i++)
                {
                    type = type.GetArrayClass();
                }
            }
            return type;
        }

        /// <summary>
        /// This inner class is the SAX handler for property tags.
        /// </summary>
        internal class PropertySAXHandler : PooledSAXHandler, XTokens
        {
            /// <summary>
            /// Constructs a PropertySAXHandler instance.
            /// </summary>
            internal PropertySAXHandler(IlrModelSAXHandler outerThis, IList pool) : base(pool)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// Returns the IlrProperties this handler writes into. PropertySAXHandler.StartElement
            /// reads this on a nested handler before persisting the set under the current name.
            /// </summary>
            internal IlrProperties GetProperties()
            {
                return properties;
            }

            internal void SetProperties(IlrProperties properties)
            {
                this.properties = properties;
            }

            /// <summary>
            /// A property nested inside a property becomes a sub-property set stored under the
            /// current name. An existing IlrProperties value is reused; if there is none, a new set
            /// is created and persisted. Any other existing value is a syntax error. The name
            /// element must come before the nested property.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName, IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (outerThis.IsProperty(localName))
                {
                    subPropertyHandler = outerThis.GetPropertySAXHandler();
                    object subPropVal = properties.GetPropertyValue(name);
                    if (subPropVal == null)
                    {
                        subPropertyHandler.SetProperties(outerThis.GetModelFactory().CreateProperties());
                        properties.SetPersistentProperty(name, subPropertyHandler.GetProperties());
                    }
                    else
                    {
                        if (subPropVal is IlrProperties)
                        {
                            subPropertyHandler.SetProperties((IlrProperties)subPropVal);
                        }
                        else
                        {
                            outerThis.SyntaxError("bom.Misc.PropertyMismatch");
                        }
                    }
                    subPropertyHandler.Activate(this, attributes);
                }
            }

            public override void EndElement(string uri, string localName, string qName)
            {
                // A name element sets the key. A value element stores its text under that key,
                // unless a nested property handler filled it. For example, name "a" with value "x"
                // stores a = "x". Clearing subPropertyHandler lets a later value in the same
                // property store text again.
                if (localName.Equals("name"))
                {
                    name = GetBuffer();
                }
                else if (localName.Equals("value"))
                {
                    if (subPropertyHandler == null)
                    {
                        properties.SetPersistentProperty(name, GetBuffer());
                    }
                    else
                    {
                        subPropertyHandler = null;
                    }
                }
                base.EndElement(uri, localName, qName);
            }

            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                // The target set must be given through SetProperties before activation; otherwise
                // this throws.
                if (properties == null)
                {
                    throw new Exception("Property encountered before element completion");
                }
                base.Activate(parent, attributes);
            }

            /// <summary>
            /// Clears per-element state so that the pooled instance starts fresh the next time it
            /// is used.
            /// </summary>
            public override void Deactivate()
            {
                base.Deactivate();
                name = null;
                properties = null;
                subPropertyHandler = null;
            }

            /// <summary>
            /// The handler closes at the end of a property tag.
            /// </summary>
            public override bool IsEnclosingTag(string localName)
            {
                return outerThis.IsProperty(localName);
            }

            protected IlrModelSAXHandler outerThis;
            private string name;
            private IlrProperties properties;
            private PropertySAXHandler subPropertyHandler;
        }

        internal sealed class PackageSAXHandler : NamespaceSAXHandler, XTokens
        {
            internal PackageSAXHandler(IlrModelSAXHandler outerThis, IList pool) : base(pool)
            {
                this.outerThis = outerThis;
                packageFDN = null;
            }

            /// <summary>
            /// Returns the dotted name built so far, or null before a name element has been read.
            /// </summary>
            internal string GetPackageFQN()
            {
                return packageFDN;
            }

            internal bool IsDefault()
            {
                // A package with no name read yet counts as the default package, so its classes
                // get unqualified names.
                return packageFDN == null;
            }

            /// <summary>
            /// Classes and nested packages are started with this handler as parent, so
            /// GetOrCreateClass and nested packages can take this package's dotted name.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (IlrModelSAXHandler.IsClass(localName))
                {
                    outerThis.ActivateClassHandler(this, attributes);
                }
                else if (IsEnclosingTag(localName))
                {
                    outerThis.ActivatePackageHandler(this, attributes);
                }
            }

            /// <summary>
            /// See ChainedSAXHandler.EndElement(string, string, string).
            /// </summary>
            public override void EndElement(string uri, string localName, string qName)
            {
                // The name is qualified by a parent package. For example, parent "com" and name
                // "acme" give "com.acme". A parent with a null name adds no prefix.
                if (localName.Equals("name"))
                {
                    if (GetParent() is PackageSAXHandler)
                    {
                        string parentFQN = ((PackageSAXHandler)GetParent()).GetPackageFQN();
                        packageFDN = (parentFQN == null ? GetBuffer() : (parentFQN + "." + GetBuffer()));
                    }
                    else
                    {
                        packageFDN = GetBuffer();
                    }
                }
                base.EndElement(uri, localName, qName);
            }

            /// <summary>
            /// See ChainedSAXHandler.Activate(ChainedSAXHandler, IAttributes).
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                // Reset on activation because the instance may come from the pool after serving
                // another package.
                packageFDN = null;
                base.Activate(parent, attributes);
            }

            /// <summary>
            /// See PooledSAXHandler.Deactivate().
            /// </summary>
            public override void Deactivate()
            {
                base.Deactivate();
                packageFDN = null;
            }

            public override bool IsEnclosingTag(string localName)
            {
                return IlrModelSAXHandler.IsPackage(localName);
            }

            private IlrModelSAXHandler outerThis;
            private string packageFDN;
        }

        internal sealed class ClassSAXHandler : NamespaceSAXHandler, XTokens, ParametrizedHandler
        {
            /// <summary>
            /// Constructs a ClassSAXHandler instance.
            /// </summary>
            internal ClassSAXHandler(IlrModelSAXHandler outerThis, IList pool) : base(pool)
            {
                this.outerThis = outerThis;
                className = null;
                clazz = null;
                modifiers = null;
                attributeSAXHandler = null;
            }

            /// <summary>
            /// Null until GetOrCreateClass has run for the current class element.
            /// </summary>
            internal IlrMutableClass GetIlrMutableClass()
            {
                return clazz;
            }

            /// <summary>
            /// Gives LookForTypeVariable the class's own type parameters, so member types can refer
            /// to them by name.
            /// </summary>
            public IlrType[] GetTypeParameters()
            {
                return typeParameters;
            }

            /// <summary>
            /// One method handler is created lazily per class handler and reused for each method
            /// tag. It is not pooled.
            /// </summary>
            internal void ActiveMethodHandler(IAttributes attributes)
            {
                if (methodSAXHandler == null)
                {
                    methodSAXHandler = new MethodSAXHandler(outerThis);
                }
                methodSAXHandler.Activate(this, attributes);
            }

            /// <summary>
            /// Members are merged when this read created the class, or when the update flag allows
            /// changing classes that already exist. With update false, only new classes are filled
            /// in.
            /// </summary>
            internal bool AcceptUpdate()
            {
                return newClass || outerThis.update;
            }

            /// <summary>
            /// A skipped element is taken over by a SkippingSAXHandler, so none of its content
            /// reaches this class.
            /// </summary>
            internal bool Skip(string localName, IAttributes attributes)
            {
                if (!AcceptUpdate())
                {
                    new SkippingSAXHandler(localName).Activate(this, attributes);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Before a member tag is handled, the class is looked up or created with the name,
            /// modifiers and type parameters read so far. Those elements must therefore come before
            /// the first className, nestedClasses or member tag.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName, IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (outerThis.IsTypeParameters(localName))
                {
                    if (typeParametersSAXHandler == null)
                    {
                        typeParametersSAXHandler = new TypeParametersSAXHandler(outerThis);
                    }
                    typeParametersSAXHandler.Activate(this, attributes);
                }
                else if (localName.Equals("className"))
                {
                    GetOrCreateClass();
                    if (!Skip(localName, attributes))
                    {
                        ClassRefSAXHandler ch = outerThis.GetClassRefSAXHandler();
                        ch.SetEnclosingTag("className");
                        ch.Activate(this, attributes);
                    }
                }
                else if (localName.Equals("nestedClasses"))
                {
                    GetOrCreateClass();
                    outerThis.ActivateClassHandler(this, attributes);
                }
                else if (IlrModelSAXHandler.IsAttribute(localName))
                {
                    GetOrCreateClass();
                    if (!Skip(localName, attributes))
                    {
                        if (attributeSAXHandler == null)
                        {
                            attributeSAXHandler = new AttributeSAXHandler(outerThis);
                        }
                        attributeSAXHandler.Activate(this, attributes);
                    }
                }
                else if (IlrModelSAXHandler.IsMethod(localName))
                {
                    GetOrCreateClass();
                    if (!Skip(localName, attributes))
                    {
                        ActiveMethodHandler(attributes);
                    }
                }
                else if (IlrModelSAXHandler.IsConstructor(localName))
                {
                    GetOrCreateClass();
                    if (!Skip(localName, attributes))
                    {
                        if (constructorSAXHandler == null)
                        {
                            constructorSAXHandler = new ConstructorSAXHandler(outerThis);
                        }
                        constructorSAXHandler.Activate(this, attributes);
                    }
                }
                else if (IlrModelSAXHandler.IsComponentProperty(localName))
                {
                    GetOrCreateClass();
                    if (!Skip(localName, attributes))
                    {
                        if (propertySAXHandler == null)
                        {
                            propertySAXHandler = new ComponentPropertySAXHandler(outerThis);
                        }
                        propertySAXHandler.Activate(this, attributes);
                    }
                }
                else if (IlrModelSAXHandler.IsIndexedComponentProperty(localName))
                {
                    GetOrCreateClass();
                    if (!Skip(localName, attributes))
                    {
                        if (indexedPropertySAXHandler == null)
                        {
                            indexedPropertySAXHandler = new IndexedComponentPropertySAXHandler(outerThis);
                        }
                        indexedPropertySAXHandler.Activate(this, attributes);
                    }
                }
                else if (outerThis.IsDomain(localName))
                {
                    GetOrCreateClass();
                    if (!Skip(localName, attributes))
                    {
                        DomainSAXHandler dh = outerThis.GetDomainSAXHandler();
                        dh.SetExpectedType(GetIlrMutableClass());
                        dh.Activate(this, attributes);
                    }
                }
                else if (outerThis.IsProperty(localName))
                {
                    GetOrCreateClass();
                    if (!Skip(localName, attributes))
                    {
                        PropertySAXHandler sh = outerThis.GetPropertySAXHandler();
                        sh.SetProperties(GetIlrMutableClass());
                        sh.Activate(this, attributes);
                    }
                }
            }
			/// <summary>
			/// See ChainedSAXHandler.EndElement(string, string, string).
			/// </summary>
            public override void EndElement(string uri, string localName, string qName)
            {
                // The name is only stored here; the class is built later by GetOrCreateClass. Each
                // modifier must be a word in CLASS_MODIFIERS, or a syntax error is thrown. A
                // repeated word only gives a warning, through ToggleModifier.
                if (localName.Equals("name"))
                {
                    className = GetBuffer();
                }
                else if (localName.Equals("modifier"))
                {
                    int i = IlrModelSAXHandler.CLASS_MODIFIERS.IndexOf(GetBuffer());
                    if (i < 0)
                    {
                        outerThis.SyntaxError("bom.Handling.UnexpectedModifier", GetBuffer());
                    }
                    else
                    {
                        ToggleModifier((string)IlrModelSAXHandler.CLASS_MODIFIERS[i]);
                    }
                }
                else if (IsEnclosingTag(localName))
                {
                    // At the end of the class element, an includedFrom value is recorded while an
                    // include is being read. A custom formatter named by the class's
                    // "ilog.rules.bom.format" property is registered, and the global properties
                    // are merged. All of this happens only when AcceptUpdate allows it.
                    GetOrCreateClass(); // make sure that the class exists even in the case of empty class definition
                    if (AcceptUpdate())
                    {
                        if (outerThis.IsReadingInclude())
                        {
                            clazz.SetPropertyValue("includedFrom", GetLocator().GetPublicId());
                        }
                        // Only a string value is treated as a formatter type name; values of any
                        // other type are ignored.
                        object value = ((IlrTransientProperties)clazz).GetPropertyValue("ilog.rules.bom.format");
                        if (value is string)
                        {
                            try
                            {
                                // The formatter type is loaded through the model's native binding
                                // and created with its parameterless constructor. Load or
                                // instantiation failures of the three caught kinds only produce
                                // warnings, and the class keeps its default format. Other
                                // exceptions propagate.
                                Type customFormatterClass = outerThis.GetObjectModel().GetNativeBinding().LoadClass(outerThis.GetObjectModel().GetClassLoader(), (string)value);
                                IlFormat formatter = (IlFormat)customFormatterClass.GetConstructor(Type.EmptyTypes).Invoke(null);
                                outerThis.GetModelFactory().GetOrCreateModel().GetFormat().SetFormat(clazz, formatter);
                            }
                            catch (TypeLoadException)
                            {
                                outerThis.Warn("bom.Handling.CannotFindFormatter", value);
                            }
                            catch (TargetException)
                            {
                                outerThis.Warn("bom.Handling.CannotInstantiateFormatter", value);
                            }
                            catch (MemberAccessException)
                            {
                                outerThis.Warn("bom.Handling.CannotInstantiateFormatter", value);
                            }
                        }
                        if (outerThis.propertiesToApplyToME != null)
                        {
                            // Set the properties that the user wants to set to any class
                            clazz.AddAll(outerThis.propertiesToApplyToME);
                        }
                    }
                }
                base.EndElement(uri, localName, qName);
            }

            /// <summary>
            /// Resets per-class state, since the instance may come from the pool. The modifiers
            /// list is cleared and kept, not reallocated.
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                typeParameters = null;
                genericDefinition = false;
                className = null;
                clazz = null;
                if (modifiers != null)
                    modifiers.Clear();
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                base.Deactivate();
                clazz = null;
                className = null;
                if (modifiers != null)
                    modifiers.Clear();
                typeParameters = null;
                genericDefinition = false;
            }

            /// <summary>
            /// Collects results from child handlers. Type parameters are stored for
            /// GetOrCreateClass. A domain is set on the class. A className reference adds the
            /// model's object class first and then the named class, unless that class is already
            /// listed. A reference that does not resolve to an IlrClass is a syntax error.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is TypeParametersSAXHandler)
                {
                    TypeParametersSAXHandler tpsh = (TypeParametersSAXHandler)child;
                    typeParameters = tpsh.GetTypeParameters();
                    genericDefinition = tpsh.IsGenericDefinition();
                }
                else if (child is DomainSAXHandler)
                {
                    GetIlrMutableClass().SetDomain(((DomainSAXHandler)child).GetDomain());
                }
                else if (child is ClassRefSAXHandler)
                {
                    // Add the object class by default to superclasses
                    clazz.AddSuperclass(clazz.GetObjectModel().GetObjectClass());
                    IlrType type = ((ClassRefSAXHandler)child).GetILRType();
                    if (type is IlrClass)
                    {
                        IList superClasses = clazz.GetSuperclasses();
                        if ((superClasses == null) || (!superClasses.Contains(type)))
                            clazz.AddSuperclass((IlrClass)type);
                    }
                    else
                    {
                        outerThis.SyntaxError("bom.Handling.InvalidSuperClass", GetBuffer());
                    }
                }
                base.ChildDeactivated(child);
            }

            public override bool IsEnclosingTag(string localName)
            {
                return IlrModelSAXHandler.IsClass(localName);
            }

            /// <summary>
            /// Builds the class's full name from the parent handler. For example, className "C"
            /// under class "a.B" gives "a.B.C", under package "a" gives "a.C", and under the
            /// default package or the root gives "C". An existing class is reused, but it must be
            /// an IlrMutableClass. Otherwise a class is created and newClass is set, which makes
            /// AcceptUpdate true.
            /// </summary>
            private void GetOrCreateClass()
            {
                if (clazz == null)
                {
                    newClass = false;
                    string fqn; if (GetParent() is ClassSAXHandler)
                    {
                        fqn = ((ClassSAXHandler)GetParent()).GetIlrMutableClass().GetFullyQualifiedName() + "." + className;
                    }
                    else if (GetParent() is PackageSAXHandler)
                    {
                        PackageSAXHandler sh = (PackageSAXHandler)GetParent();
                        if (sh.IsDefault())
                        {
                            fqn = className;
                        }
                        else
                        {
                            fqn = sh.GetPackageFQN() + "." + className;
                        }
                    }
                    else
                    {
                        fqn = className;
                    }
                    IlrType t;
                    // With type parameters the lookup searches for that generic class or
                    // instantiation; without them it is a plain type lookup.
                    if (typeParameters == null)
                    {
                        t = outerThis.GetObjectModel().GetType(fqn);
                    }
                    else
                    {
                        t = outerThis.GetObjectModel().GetClass(fqn, typeParameters);

                    }
                    if (t != null)
                    {
                        if (t is IlrMutableClass)
                        {
                            clazz = (IlrMutableClass)t;
                        }
                        else
                        {
                            outerThis.SyntaxError("bom.Handling.InvalidMetaClass", t.GetFullyQualifiedName());
                        }
                    }
                    else
                    {
                        CreateClass(fqn, typeParameters, genericDefinition);
                        newClass = true;
                    }
                    // Modifiers are applied once, when the class is first obtained. When the class
                    // is ignored, only a warning names it.
                    if (AcceptUpdate())
                    {
                        ApplyModifiers();
                    }
                    else
                    {
                        outerThis.Warn("bom.Handling.IgnoredClass", clazz.GetFullyQualifiedName());
                    }
                }
            }

            /// <summary>
            /// A class marked "native" is first mapped to a native type. If mapping gives null, the
            /// serializer is told, and the code goes on to create a dynamic class as long as clazz
            /// is still null. A nested class is created from its simple name under the enclosing
            /// class.
            /// </summary>
            private void CreateClass(string fqn, IlrType[] typeParameters, bool genericDefinition)
            {
                if (modifiers != null &&
                    modifiers.Contains("native"))
                {
                    if (typeParameters != null)
                    {
                        clazz = (IlrMutableClass)outerThis.GetModelFactory().GetOrCreateModel().MapNativeClass(fqn, typeParameters);
                    }
                    else
                    {
                        clazz = (IlrMutableClass)outerThis.GetModelFactory().GetOrCreateModel().MapNativeClass(fqn);
                    }
                    if (clazz == null)
                    {
                        outerThis.serializer.NativeClassNotFound(fqn);
                    }
                }
                if (clazz == null)
                {
                    if (GetParent() is ClassSAXHandler)
                    {
                        clazz = outerThis.GetModelFactory().CreateNestedClass(((ClassSAXHandler)GetParent()).GetIlrMutableClass(),
                                                                              className);
                    }
                    else
                    {
                        if (typeParameters != null)
                        {
                            // For a generic definition, the parsed type variables are copied into
                            // an IlrMutableTypeVariable array. The copy needs each element to be
                            // of that type, which holds when TypeParametersSAXHandler read only
                            // typeVariable tags. Concrete arguments instead ask the model for the
                            // instantiated class.
                            if (genericDefinition)
                            {
                                IlrMutableTypeVariable[] mtypeParamerters = new IlrMutableTypeVariable[typeParameters.Length];
                                System.Array.Copy(typeParameters, 0, mtypeParamerters, 0, typeParameters.Length);
                                clazz = outerThis.GetModelFactory().CreateGenericDefinition(fqn, mtypeParamerters);
                            }
                            else
                            {
                                clazz = (IlrMutableClass)outerThis.GetObjectModel().GetClass(fqn, typeParameters);
                            }
                        }
                        else
                        {
                            clazz = outerThis.GetModelFactory().CreateClass(fqn);
                        }
                    }
                }
            }

            /// <summary>
            /// Records a modifier word once. A repeat gives a warning and is not added again.
            /// </summary>
            private void ToggleModifier(string tag)
            {
                if (modifiers == null)
                {
                    modifiers = new ArrayList();
                    modifiers.Add(tag);
                }
                else if (modifiers.Contains(tag))
                {
                    outerThis.Warn("bom.Handling.RepeatedModifier", tag);
                }
                else
                {
                    modifiers.Add(tag);
                }
            }

            /// <summary>
            /// Walks the list from last to first, so the earliest modifier in the document is
            /// applied last. For example, reading public then private applies SetPrivate and then
            /// SetPublic. "native" is not handled here; only CreateClass reads it.
            /// </summary>
            private void ApplyModifiers()
            {
                if (modifiers != null)
                {
                    for (int i = modifiers.Count - 1; i >= 0; i--)
                    {
                        string mod = (string)modifiers[i];
                        if ("static".Equals(mod))
                            clazz.SetStatic(true);
                        else if ("public".Equals(mod))
                            clazz.SetPublic();
                        else if ("private".Equals(mod))
                            clazz.SetPrivate();
                        else if ("protected".Equals(mod))
                            clazz.SetProtected();
                        else if ("final".Equals(mod))
                            clazz.SetSealed(true);
                        else if ("abstract".Equals(mod))
                            clazz.SetAbstract(true);
                        else if ("interface".Equals(mod))
                            clazz.SetInterface(true);
                    }
                }
            }

            private IlrModelSAXHandler outerThis;
            private string className;
            /// <summary>
            /// Public because LookForClass reads it directly when resolving names against enclosing
            /// classes.
            /// </summary>
            public IlrMutableClass clazz;
            /// <summary>
            /// True only when this handler created the class during the current element, as opposed
            /// to finding it in the model.
            /// </summary>
            private bool newClass;
            private ArrayList modifiers;
            private AttributeSAXHandler attributeSAXHandler;
            private MethodSAXHandler methodSAXHandler;
            private ConstructorSAXHandler constructorSAXHandler;
            private ComponentPropertySAXHandler propertySAXHandler;
            private IndexedComponentPropertySAXHandler indexedPropertySAXHandler;
            private TypeParametersSAXHandler typeParametersSAXHandler;
            private IlrType[] typeParameters;
            private bool genericDefinition;

        }

        internal class ClassRefSAXHandler : PooledSAXHandler, TypeHandler, XTokens
        {
            /// <summary>
            /// The default enclosing tag is "type". Users that close on another tag, such as
            /// className, returnType or an exception className, set it before Activate.
            /// </summary>
            internal ClassRefSAXHandler(IlrModelSAXHandler outerThis, IList pool) : base(pool)
            {
                this.outerThis = outerThis;
                enclosingTag = "type";
            }

            internal void SetEnclosingTag(string enclosingTag)
            {
                this.enclosingTag = enclosingTag;
            }

            /// <summary>
            /// The handler closes on either the configured tag or "type". That is why a nested
            /// "type" element inside a reference is treated as a type argument and not as content.
            /// </summary>
            public override bool IsEnclosingTag(string localName)
            {
                return enclosingTag.Equals(localName) || "type".Equals(localName);
            }

            /// <summary>
            /// Nested type tags are type arguments. Each gets its own reference handler, and its
            /// result arrives in ChildDeactivated. Wildcard tags are handled the same way through
            /// WildcardSAXHandler.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (IsEnclosingTag(localName)) 
                {
                    outerThis.GetClassRefSAXHandler().Activate(this, attributes);
                }
                else if (outerThis.IsWildcard(localName))
                {
                    WildcardSAXHandler wh = new WildcardSAXHandler(outerThis);
                    wh.Activate(this, attributes);
                }
            }
			/// <summary>
			/// See ChainedSAXHandler.EndElement(string, string, string).
			/// </summary>
            public override void EndElement(string uri, string localName, string qName)
            {
                // When there is no name attribute, the element text is used as the name. So both
                // <type name="x"/> and <type>x</type> give "x". The null check keeps an attribute
                // name from being overwritten.
                if (IsEnclosingTag(localName) && (name == null))
                {
                    name = GetBuffer();
                }
                base.EndElement(uri, localName, qName);
            }

            /// <summary>
            /// Reads the name attribute, which is null when absent. The text form is then used in
            /// EndElement.
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                base.Activate(parent, attributes);
                name = attributes.GetValue("name");
            }

            /// <summary>
            /// Class references and wildcards both implement TypeHandler. Arguments are appended in
            /// document order, and that order is the order of the generic parameters.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is TypeHandler)
                {
                    if (parameters == null)
                        parameters = new ArrayList();
                    parameters.Add(((TypeHandler)child).GetILRType());
                }
            }

            /// <summary>
            /// Resolves the name through GetIlrType, passing any collected type arguments. When
            /// arguments exist and the type is not a missing reference, it must be a generic class
            /// whose BindGenericParameters accepts them; otherwise SyntaxError throws. For example,
            /// a one-parameter class with one argument binds; a non-generic class with an argument
            /// gives an error.
            /// </summary>
            public IlrType GetILRType()
            {
                IlrType type = null;
                if (parameters != null)
                {
                    IlrType[] typeParameters = new IlrType[0];
                    typeParameters = (IlrType[])parameters.ToArray(typeParameters.GetType().GetElementType());
                    type = outerThis.GetIlrType(name, this, GetLocator(), typeParameters);
                }
                else
                {
                    type = outerThis.GetIlrType(name, this, GetLocator(), null);
                }

                if ((type != null) && (parameters != null) && !type.IsMissingReference())
                {
                    if (type.IsClass())
                    {
                        IlrClass klass = (IlrClass)type;
                        IlrClass_Constants.IlrGenericClassInfo genericInfo = klass.GetGenericInfo();
                        if (genericInfo != null)
                        {
                            IlrType[] typeParameters = new IlrType[0];
                            typeParameters = (IlrType[])parameters.ToArray(typeParameters.GetType().GetElementType());

                            IlrType bounded = genericInfo.BindGenericParameters(typeParameters);
                            if (bounded == null)
                            {
                                outerThis.SyntaxError("bom.Handling.WrongGenericParameters", new object[] {type.GetFullyQualifiedName(), typeParameters});
                                return null;
                            }
                        }
                        else
                        {
                            outerThis.SyntaxError("bom.Handling.CannotBindNonGenericType", new object[] { type.GetFullyQualifiedName() });
                            return null;
                        }
                    }
                    else
                    {
                        outerThis.SyntaxError("bom.Handling.CannotBindNonClass", new object[] { type.GetFullyQualifiedName() });
                        return null;
                    }
                }
                return type;
            }

            /// <summary>
            /// Restores the default enclosing tag and clears the collected arguments before the
            /// instance goes back to the pool.
            /// </summary>
            public override void Deactivate()
            {
                base.Deactivate();
                enclosingTag = "type";
                name = null;
                parameters = null;
                upperBounds = null;
            }

            protected IlrModelSAXHandler outerThis;
            internal string enclosingTag;
            internal string name;
            internal ArrayList parameters;
            internal IList upperBounds;
        }

        /// <summary>
        /// Reads the single type inside an upperBound or lowerBound element, through a
        /// ClassRefSAXHandler child.
        /// </summary>
        internal class BoundSAXHandler : ChainedSAXHandler, XTokens
        {
            internal BoundSAXHandler(IlrModelSAXHandler outerThis)
            {
                this.outerThis = outerThis;
                enclosingTag = "upperBound";
            }

            internal IlrType GetBound()
            {
                return bound;
            }

            internal void SetEnclosingTag(string enclosingTag)
            {
                this.enclosingTag = enclosingTag;
            }

            /// <summary>
            /// Closes on whichever bound tag the owner set with SetEnclosingTag before activating
            /// it.
            /// </summary>
            public override bool IsEnclosingTag(string localName)
            {
                return enclosingTag.Equals(localName);
            }

            public override void StartElement(string uri, string localName, string qName, IAttributes attributes)
            {
                // A type tag starts a reference handler under this handler. Its result becomes the
                // bound when that child deactivates.
                if ("type".Equals(localName))
                {
                    outerThis.GetClassRefSAXHandler().Activate(this, attributes);
                }
                base.StartElement(uri, localName, qName, attributes);
            }

            public override void EndElement(string uri, string localName, string qName)
            {
                base.EndElement(uri, localName, qName);
            }

            /// <summary>
            /// Every child is assumed to be a ClassRefSAXHandler. If a bound element held several
            /// types, the last one would win.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                bound = ((ClassRefSAXHandler)child).GetILRType();
            }

            /// <summary>
            /// Cleared on activation because the same instance is reused for each bound of its
            /// owner.
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                bound = null;
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                base.Deactivate();
                bound = null;
            }

            protected IlrModelSAXHandler outerThis;
            private IlrType bound;
            internal string enclosingTag;
        }

        internal class WildcardSAXHandler : ChainedSAXHandler, TypeHandler, XTokens
        {
            internal WildcardSAXHandler(IlrModelSAXHandler outerThis)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// One bound handler is created lazily and reused for every upper and lower bound of
            /// this wildcard.
            /// </summary>
            internal BoundSAXHandler GetBoundSAXHandler()
            {
                if (boundSAXHandler == null)
                {
                    boundSAXHandler = new BoundSAXHandler(outerThis);
                }
                return boundSAXHandler;
            }

            public override void StartElement(string uri, string localName, string qName, IAttributes attributes)
            {
                // The flags record which kind of bound is being read, so ChildDeactivated can put
                // the result in the right list.
                if ("upperBound".Equals(localName))
                {
                    isReadingUpperBound = true;
                    GetBoundSAXHandler().SetEnclosingTag(localName);
                    GetBoundSAXHandler().Activate(this, attributes);
                }
                else if ("lowerBound".Equals(localName))
                {
                    isReadingLowerBound = true;
                    GetBoundSAXHandler().SetEnclosingTag(localName);
                    GetBoundSAXHandler().Activate(this, attributes);
                }
                else if ("type".Equals(localName))
                {
                    outerThis.GetClassRefSAXHandler().Activate(this, attributes);
                }
                base.StartElement(uri, localName, qName, attributes);
            }

            public override void EndElement(string uri, string localName, string qName)
             {
                // Both flags are cleared on every end tag this handler receives.
                isReadingUpperBound = isReadingLowerBound = false;
                base.EndElement(uri, localName, qName);
            }

            /// <summary>
            /// Lower bounds are checked first. A child that finishes while neither flag is set adds
            /// nothing.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (isReadingLowerBound)
                {
                    if (lowerBounds == null)
                    {
                        lowerBounds = new ArrayList();
                    }
                    lowerBounds.Add(((BoundSAXHandler)child).GetBound());
                }
                else if (isReadingUpperBound)
                {
                    if (upperBounds == null)
                    {
                        upperBounds = new ArrayList();
                    }
                    upperBounds.Add(((BoundSAXHandler)child).GetBound());
                }
            }

            public override bool IsEnclosingTag(string localName)
            {
                return outerThis.IsWildcard(localName);
            }

            /// <summary>
            /// Each call creates a new wildcard type and copies the collected bounds into typed
            /// arrays. A wildcard with no bounds tags comes back unbounded.
            /// </summary>
            public IlrType GetILRType()
            {
                IlrWildcardType _wildcardType = outerThis.GetModelFactory().CreateWildcardType();
                if (upperBounds != null)
                {
                    IlrType[] bounds = new IlrType[0];
                    // ArrayList.ToArray(Type) builds an array of the given element type. Here that
                    // type is IlrType, taken from the empty array's type.
                    bounds = (IlrType[])upperBounds.ToArray(bounds.GetType().GetElementType());
                    _wildcardType.SetUpperBounds(bounds);
                }
                if (lowerBounds != null)
                {
                    IlrType[] bounds = new IlrType[0];
                    bounds = (IlrType[])lowerBounds.ToArray(bounds.GetType().GetElementType());
                    _wildcardType.SetLowerBounds(bounds);
                }
                return _wildcardType;
            }

            protected IlrModelSAXHandler outerThis;
            internal ArrayList upperBounds;
            internal ArrayList lowerBounds;
            private bool isReadingUpperBound = false;
            private bool isReadingLowerBound = false;
            internal BoundSAXHandler boundSAXHandler = null;
        }

        internal class TypeParametersSAXHandler : ChainedSAXHandler, XTokens
        {
            internal TypeParametersSAXHandler(IlrModelSAXHandler outerThis)
            {
                this.outerThis = outerThis;
            }

            internal BoundSAXHandler GetBoundSAXHandler()
            {
                if (boundSAXHandler == null)
                {
                    boundSAXHandler = new BoundSAXHandler(outerThis);
                }
                return boundSAXHandler;
            }

            /// <summary>
            /// Type parameters count as a generic definition until a concrete type argument
            /// arrives.
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                if (typeParameters == null)
                {
                    typeParameters = new ArrayList();
                }
                else
                {
                    typeParameters.Clear();
                }
                genericDefinition = true;
                upperBounds = null;
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                base.Deactivate();
                // Clears the list. GetTypeParameters returns a copy, so arrays already handed to a
                // class or method handler are not affected.
                typeParameters.Clear();
                genericDefinition = true;
                upperBounds = null;
            }

            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                // typeVariable declares a named variable. type adds a concrete argument through a
                // reference handler. upperBound reads a bound for the most recent variable. Any
                // other tag name is printed to the console.
                if (localName.Equals("typeVariable"))
                {
                    string name = attributes.GetValue("name");
                    IlrTypeVariable mtv = outerThis.GetModelFactory().CreateTypeVariable(name);
                    typeParameters.Add(mtv);
                }
                else if (localName.Equals("type"))
                {
                    ((ClassRefSAXHandler)outerThis.GetClassRefSAXHandler()).Activate(this, attributes);
                }
                else if (localName.Equals("upperBound"))
                {
                    GetBoundSAXHandler().SetEnclosingTag(localName);
                    GetBoundSAXHandler().Activate(this, attributes);
                }
                else
                {
                    Console.Out.WriteLine("localName " + localName);
                }
            }

            public override void EndElement(string uri, string localName, string qName) 
            {
				// When bounds have been collected, they are set on the last type parameter when an
				// end tag is seen. For example, T followed by an upperBound holding Number gives T
				// the bounds [Number]. The cast requires that last entry to be a mutable type
				// variable.
				if (upperBounds != null) 
				{
					IlrType[] bounds = new IlrType[0];
					bounds = (IlrType[])upperBounds.ToArray(bounds.GetType().GetElementType());
					((IlrMutableTypeVariable)typeParameters[typeParameters.Count - 1]).SetBounds(bounds);
                }
                base.EndElement(uri, localName, qName);
            }

            public override bool IsEnclosingTag(string localName)
            {
                return outerThis.IsTypeParameters(localName);
            }

            /// <summary>
            /// An empty list is a syntax error. Otherwise a new array is returned, in document
            /// order.
            /// </summary>
            internal IlrType[] GetTypeParameters()
            {
                if (typeParameters.Count == 0)
                {
                    outerThis.SyntaxError("No type parameters");
                }
                IlrType[] result = new IlrType[typeParameters.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = (IlrType)typeParameters[i];
                }
                return result;
            }

            internal bool IsGenericDefinition()
            {
                return genericDefinition;
            }

            /// <summary>
            /// A finished bound is added to the pending upper bounds. A finished type reference is
            /// a concrete argument: it makes the list an instantiation rather than a definition and
            /// drops pending bounds.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                base.ChildDeactivated(child);
                if (child is BoundSAXHandler)
                {
                    if (upperBounds == null)
                    {
                        upperBounds = new ArrayList();
                    }
                    upperBounds.Add(((BoundSAXHandler)child).GetBound());
                }
                else if (child is ClassRefSAXHandler)
                {
                    IlrType type = ((ClassRefSAXHandler)child).GetILRType();
                    typeParameters.Add(type);
                    genericDefinition = false;
                    upperBounds = null;
                }
            }

            protected IlrModelSAXHandler outerThis;
            internal IList typeParameters;
            internal bool genericDefinition = true;
            internal BoundSAXHandler boundSAXHandler = null;
            internal ArrayList upperBounds = null;
        }

        /// <summary>
        /// Shared logic for attribute, property, indexed property, method and constructor tags. The
        /// parent must be a ClassSAXHandler. Subclasses supply GetOrCreateMember and ApplyModifier;
        /// this class handles name, modifiers, domain and property children.
        /// </summary>
        internal abstract class MemberSAXHandler : ChainedSAXHandler, XTokens
        {
            internal MemberSAXHandler(IlrModelSAXHandler outerThis)
            {
                this.outerThis = outerThis;
                memberName = null;
                modifiers = null;
            }

            /// <summary>
            /// Domain and property children need the member to exist, so they force its creation.
            /// The name, the type and, for members with parameters, the parameters must come before
            /// them.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (outerThis.IsDomain(localName))
                {
                    DomainSAXHandler dh = outerThis.GetDomainSAXHandler();
                    dh.SetExpectedType(GetOrCreateMember().GetMemberType());
                    dh.Activate(this, attributes);
                }
                else if (outerThis.IsProperty(localName))
                {
                    PropertySAXHandler sh = outerThis.GetPropertySAXHandler();
                    sh.SetProperties(GetOrCreateMember());
                    sh.Activate(this, attributes);
                }
            }
			/// <summary>
			/// See ChainedSAXHandler.EndElement(string, string, string).
			/// </summary>
            public override void EndElement(string uri, string localName, string qName)
            {
                // At the member's closing tag the member is created if no child forced it earlier.
                // The global properties, when set, are then merged into it.
                if (localName.Equals("name"))
                {
                    memberName = GetBuffer();
                }
                else if (IsEnclosingTag(localName))
                {
                    if (outerThis.propertiesToApplyToME == null)
                    {
                        GetOrCreateMember();
                    }
                    else
                    {
                        GetOrCreateMember().AddAll(outerThis.propertiesToApplyToME);
                    }
                }
                base.EndElement(uri, localName, qName);
            }

            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                if (modifiers != null)
                    modifiers.Clear();
                memberName = null;
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                base.Deactivate();
                memberName = null;
                if (modifiers != null)
                    modifiers.Clear();
            }

            /// <summary>
            /// The domain a child handler built is set on the member, which is created now if
            /// needed.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is DomainSAXHandler)
                {
                    GetOrCreateMember().SetDomain(((DomainSAXHandler)child).GetDomain());
                }
                base.ChildDeactivated(child);
            }

            /// <summary>
            /// Records a modifier once. A repeat only gives a warning.
            /// </summary>
            internal void ToggleModifier(string tag)
            {
                if (modifiers == null)
                {
                    modifiers = new ArrayList();
                    modifiers.Add(tag);
                }
                else
                {
                    if (modifiers.Contains(tag))
                    {
                        outerThis.Warn("bom.Handling.RepeatedModifier", tag);
                    }
                    else
                    {
                        modifiers.Add(tag);
                    }
                }
            }

            /// <summary>
            /// Handles the five modifiers common to all members and returns false for any other
            /// word. Subclasses then check their own words or report an error.
            /// </summary>
            internal bool HandleModifier()
            {
                if ("public".Equals(GetBuffer()))
                {
                    ToggleModifier("public");
                    return true;
                }
                else if ("protected".Equals(GetBuffer()))
                {
                    ToggleModifier("protected");
                    return true;
                }
                else if ("private".Equals(GetBuffer()))
                {
                    ToggleModifier("private");
                    return true;
                }
                else if ("static".Equals(GetBuffer()))
                {
                    ToggleModifier("static");
                    return true;
                }
                else if ("final".Equals(GetBuffer()))
                {
                    ToggleModifier("final");
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Applies modifiers from last to first. Words not in the common set go to the
            /// subclass's ApplyModifier. For methods each GetOrCreateMember call re-enters
            /// FinishMethod, and the finishDone flag makes that a no-op.
            /// </summary>
            internal virtual void ApplyModifiers()
            {
                if (modifiers != null)
                {
                    for (int i = modifiers.Count - 1; i >= 0; i--)
                    {
                        string mod = (string)modifiers[i];
                        if ("static".Equals(mod))
                            GetOrCreateMember().SetStatic(true);
                        else if ("public".Equals(mod))
                            GetOrCreateMember().SetPublic();
                        else if ("private".Equals(mod))
                            GetOrCreateMember().SetPrivate();
                        else if ("protected".Equals(mod))
                            GetOrCreateMember().SetProtected();
                        else if ("final".Equals(mod))
                            GetOrCreateMember().SetFinal(true);
                        else 
                            ApplyModifier(mod);
                    }
                }
            }

            /// <summary>
            /// An existing member keeps its type. The same object or the same fully qualified name
            /// is accepted. For example, an existing int attribute redeclared as long gives a
            /// syntax error.
            /// </summary>
            internal void CheckType(IlrMember previousMember)
            {
                if (type != previousMember.GetMemberType())
                {
                    if (!type.GetFullyQualifiedName().Equals(previousMember.GetMemberType().GetFullyQualifiedName()))
                    {
                        outerThis.SyntaxError("bom.Handling.CannotChangeMemberType", new object[] { memberName, type.GetFullyQualifiedName() });
                    }
                }
            }

            /// <summary>
            /// Casts the parent to a class handler, so member handlers must be activated directly
            /// under a class.
            /// </summary>
            internal ClassSAXHandler GetCurrentClassHandler()
            {
                return (ClassSAXHandler)GetParent();
            }

            internal IlrMutableClass GetCurrentClass()
            {
                return GetCurrentClassHandler().GetIlrMutableClass();
            }

            internal abstract IlrMutableMember GetOrCreateMember();
            internal abstract void ApplyModifier(string str);

            protected IlrModelSAXHandler outerThis;
            protected internal string memberName;
            protected internal IList modifiers;
            protected internal IlrType type;
        }

        internal sealed class AttributeSAXHandler : MemberSAXHandler
        {
            internal AttributeSAXHandler(IlrModelSAXHandler outerThis) : base(outerThis)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// type reads the attribute type. value reads an initial value typed by the attribute
            /// type, so the type must come first. A static reference is another kind of initial
            /// value.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (localName.Equals("type"))
                {
                    ClassRefSAXHandler ch = outerThis.GetClassRefSAXHandler();
                    ch.SetEnclosingTag("type");
                    ch.Activate(this, attributes);
                }
                else if (outerThis.IsValue(localName))
                {
                    ValueSAXHandler vh = outerThis.GetValueSAXHandler();
                    if (type == null)
                    {
                        outerThis.SyntaxError("bom.Handling.UnknownAttributeType", memberName);
                    }
                    vh.SetExpectedType(type);
                    vh.Activate(this, attributes);
                }
                else if (outerThis.IsStaticReference(localName))
                {
                    outerThis.GetStaticReferenceSAXHandler().Activate(this, attributes);
                }
            }

            /// <summary>
            /// Besides the common words, attributes accept transient, restriction, readonly and
            /// writeonly. Other words are ignored here, without an error.
            /// </summary>
            public override void EndElement(string uri, string localName, string qName)
            {
                if (localName.Equals("modifier"))
                {
                    bool found = HandleModifier();
                    if (!found)
                    {
                        if ("transient".Equals(GetBuffer()))
                        {
                            ToggleModifier("transient");
                        }
                        else if ("restriction".Equals(GetBuffer()))
                        {
                            ToggleModifier("restriction");
                        }
                        else if ("readonly".Equals(GetBuffer()))
                        {
                            ToggleModifier("readonly");
                        }
                        else if ("writeonly".Equals(GetBuffer()))
                        {
                            ToggleModifier("writeonly");
                        }
                    }
                }
                base.EndElement(uri, localName, qName);
            }

            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                attribute = null;
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                base.Deactivate();
                attribute = null;
            }

            /// <summary>
            /// The base handles domains first. A value or static reference then becomes the initial
            /// value, which creates the attribute now if needed.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                base.ChildDeactivated(child);
                if (child is ClassRefSAXHandler)
                {
                    type = ((ClassRefSAXHandler)child).GetILRType();
                }
                else if (child is ValueSAXHandler)
                {
                    GetOrCreateAttribute().SetInitialValue(((ValueSAXHandler)child).GetValue());
                }
                else if (child is StaticReferenceSAXHandler)
                {
                    GetOrCreateAttribute().SetInitialValue(((StaticReferenceSAXHandler)child).GetStaticReference());
                }
            }

            internal override IlrMutableMember GetOrCreateMember()
            {
                return GetOrCreateAttribute();
            }

            /// <summary>
            /// An attribute already in the class is type-checked and reused, without applying
            /// modifiers. A new attribute needs a name and a type. The restriction modifier selects
            /// PseudoRestrictedAttribute, which registers itself with the class through
            /// SetDeclaringClass; otherwise the factory creates it.
            /// </summary>
            internal IlrMutableAttribute GetOrCreateAttribute()
            {
                if (attribute == null)
                {
                    if (memberName == null)
                    {
                        outerThis.SyntaxError("bom.Handling.UnknownAttribute");
                    }
                    IlrAttribute att = GetCurrentClass().GetAttribute(memberName);
                    if (att == null)
                    {
                        if (modifiers != null && modifiers.Contains("restriction"))
                        {
                            attribute = new PseudoRestrictedAttribute(outerThis.GetModelFactory().GetOrCreateModel(), memberName, GetCurrentClass());
                        }
                        else
                        {
                            attribute = outerThis.GetModelFactory().CreateAttribute(GetCurrentClass(), memberName);
                        }
                        if (type == null)
                        {
                            outerThis.SyntaxError("bom.Handling.UnknownAttributeTypeAtCreation", memberName);
                        }
                        attribute.SetAttributeType(type);
                        ApplyModifiers();
                    }
                    else
                    {
                        CheckType(att);
                        attribute = (IlrMutableAttribute)att;
                    }
                }
                return attribute;
            }

            /// <summary>
            /// Only called through ApplyModifiers after attribute is assigned. "restriction" needs
            /// no step here because it already chose the attribute class.
            /// </summary>
            internal override void ApplyModifier(string modifier)
            {
                if ("transient".Equals(modifier))
                {
                    attribute.SetTransient(true);
                }
                else if ("readonly".Equals(modifier))
                {
                    attribute.SetReadonly(true);
                }
                else if ("writeonly".Equals(modifier))
                {
                    attribute.SetWriteonly(true);
                }
            }

            public override bool IsEnclosingTag(string localName)
            {
                return IlrModelSAXHandler.IsAttribute(localName);
            }

            private IlrMutableAttribute attribute;
        }

        internal sealed class ComponentPropertySAXHandler : MemberSAXHandler
        {
            internal ComponentPropertySAXHandler(IlrModelSAXHandler outerThis) : base(outerThis)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// A type tag reads the property type. It must come before anything that creates the
            /// property.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (localName.Equals("type"))
                {
                    outerThis.GetClassRefSAXHandler().Activate(this, attributes);
                }
            }

            public override void EndElement(string uri, string localName, string qName)
            {
                // Only the common modifiers are allowed on component properties; any other word is
                // a syntax error.
                if (localName.Equals("modifier"))
                {
                    bool found = HandleModifier();
                    if (!found)
                    {
                        outerThis.SyntaxError("bom.Handling.UnexpectedModifier", GetBuffer());
                    }
                }
                else if (localName.Equals("readMethod"))
                {
                    // The read method is searched for in the current class now. If it is declared
                    // later in the document, the name is kept under READ_METHOD_NOT_FOUND, and the
                    // property is queued for CheckUnfinishedProperties at link time.
                    string methodName = GetBuffer();
                    IlrMethod method = GetReadMethod((IlrComponentProperty)GetOrCreateProperty(), methodName);
                    if (method == null)
                    {
                        GetOrCreateProperty().SetPropertyValue(READ_METHOD_NOT_FOUND, methodName);
                        outerThis.AddUnfinishedProperty(property);
                    }
                    else
                    {
                        GetOrCreateProperty().SetReadMethod(method);
                    }
                }
                else if (localName.Equals("writeMethod"))
                {
                    // Same deferral for the write method, which must take a single argument of the
                    // property type.
                    string methodName = GetBuffer();
                    IlrMethod method = GetWriteMethod((IlrComponentProperty)GetOrCreateProperty(), methodName);
                    if (method == null)
                    {
                        GetOrCreateProperty().SetPropertyValue(WRITE_METHOD_NOT_FOUND, methodName);
                        outerThis.AddUnfinishedProperty(property);
                    }
                    else
                    {
                        GetOrCreateProperty().SetWriteMethod(method);
                    }
                }
                base.EndElement(uri, localName, qName);
            }

            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                property = null;
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                base.Deactivate();
                property = null;
            }

            /// <summary>
            /// The type read by a reference child is kept until the property is created.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is ClassRefSAXHandler)
                {
                    type = ((ClassRefSAXHandler)child).GetILRType();
                }
            }

            internal override IlrMutableMember GetOrCreateMember()
            {
                return GetOrCreateProperty();
            }

            /// <summary>
            /// An existing property with this name is type-checked and reused. A new one needs a
            /// name and a type, and gets its modifiers when it is created.
            /// </summary>
            internal IlrMutableComponentProperty GetOrCreateProperty()
            {
                if (property == null)
                {
                    IlrComponentProperty prop = GetCurrentClass().GetComponentProperty(memberName);
                    if (prop == null)
                    {
                        if (memberName == null)
                        {
                            outerThis.SyntaxError("bom.Handling.UnknownComponentProperty");
                        }
                        property = outerThis.GetModelFactory().CreateComponentProperty(GetCurrentClass(), memberName);
                        if (type == null)
                        {
                            outerThis.SyntaxError("bom.Handling.UnknownTypeForComponentProperty", memberName);
                        }
                        property.SetPropertyType(type);
                        ApplyModifiers();
                    }
                    else
                    {
                        CheckType(prop);
                        property = (IlrMutableComponentProperty)prop;
                    }
                }
                return property;
            }

            public override bool IsEnclosingTag(string localName)
            {
                return IlrModelSAXHandler.IsComponentProperty(localName);
            }

            /// <summary>
            /// Component properties have no modifiers beyond the common ones, which HandleModifier
            /// already limits them to.
            /// </summary>
            internal override void ApplyModifier(string modifier)
            {
            }

            private IlrMutableComponentProperty property;
        }

        internal abstract class MemberWithParameterSAXHandler : MemberSAXHandler
        {
            internal MemberWithParameterSAXHandler(IlrModelSAXHandler outerThis) : base(outerThis)
            {
                this.outerThis = outerThis;
                varargs = false;
            }

            /// <summary>
            /// One parameter handler is created lazily per member handler and reused for each
            /// parameter tag.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (IlrModelSAXHandler.IsParameter(localName))
                {
                    if (parameterSAXHandler == null)
                    {
                        parameterSAXHandler = new ParameterSAXHandler(outerThis);
                    }
                    parameterSAXHandler.Activate(this, attributes);
                }
            }

            /// <summary>
            /// Parameters are added in document order. After a varargs parameter, or after
            /// ApplyParameters has run, any further parameter is a syntax error. For example, a
            /// varargs last parameter followed by another one fails.
            /// </summary>
            public void AddParameter(IlrParameter parameter)
            {
                if (stopReadingParameters)
                {
                    outerThis.SyntaxError("bom.Handling.TooLateParameter");
                }
                if (parameters == null)
                    parameters = new ArrayList();
                parameters.Add(parameter);
                if (varargs)
                {
                    stopReadingParameters = true;
                }
            }

            public void SetVarargs(bool varargs)
            {
                this.varargs = varargs;
            }

            /// <summary>
            /// Resets parameter state for the next member, because the handler is reused.
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                parameters = null;
                stopReadingParameters = false;
                varargs = false;
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                base.Deactivate();
                parameters = null;
                stopReadingParameters = false;
                varargs = false;
            }

            /// <summary>
            /// Returns the parameter types in order, or the shared empty array when none were read.
            /// Method, constructor and indexed-property lookups use it to match overloads.
            /// </summary>
            internal IlrType[] GetParameterTypes()
            {
                if (parameters == null)
                    return NOPARAMETER;
                int size = parameters.Count;
                IlrType[] types = new IlrType[size];
                for (int i = 0; i < parameters.Count; i++)
                {
                    IlrMutableParameter p = (IlrMutableParameter)parameters[i];
                    types[i] = p.GetParameterType();
                }
                return types;
            }

            /// <summary>
            /// Binds the collected parameters to the member and closes the list. Parameters must
            /// therefore come before anything that creates the member.
            /// </summary>
            internal void ApplyParameters()
            {
                if (parameters != null)
                {
                    IlrMutableMemberWithParameter m = (IlrMutableMemberWithParameter)GetOrCreateMember();
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        ((IlrMutableParameter)parameters[i]).SetDeclaringMember(m);
                    }
                    m.SetParameters(parameters);
                }
                stopReadingParameters = true;
            }

            private IlrModelSAXHandler.ParameterSAXHandler parameterSAXHandler;
            private IList parameters;
            private bool stopReadingParameters;
            protected internal bool varargs;
        }

        internal sealed class IndexedComponentPropertySAXHandler : MemberWithParameterSAXHandler
        {
            internal IndexedComponentPropertySAXHandler(IlrModelSAXHandler outerThis) : base(outerThis)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// A type tag reads the indexed property's value type.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (localName.Equals("type"))
                {
                    outerThis.GetClassRefSAXHandler().Activate(this, attributes);
                }
            }

            public override void EndElement(string uri, string localName, string qName)
            {
                // Only the common modifiers are allowed; anything else is a syntax error.
                if (localName.Equals("modifier"))
                {
                    bool found = HandleModifier();
                    if (!found)
                    {
                        outerThis.SyntaxError("bom.Handling.UnexpectedModifier", GetBuffer());
                    }
                }
                else if (localName.Equals("readMethod"))
                {
                    // The indexed read method is searched for with the index parameter types. If
                    // it is missing now, it is deferred through READ_METHOD_NOT_FOUND to link
                    // time.
                    string methodName = GetBuffer();
                    IlrMethod method = GetReadMethod((IlrIndexedComponentProperty)GetOrCreateProperty(), methodName);
                    if (method == null)
                    {
                        GetOrCreateProperty().SetPropertyValue(READ_METHOD_NOT_FOUND, methodName);
                        outerThis.AddUnfinishedProperty(property);
                    }
                    else
                    {
                        GetOrCreateProperty().SetReadMethod(method);
                    }
                }
                else if (localName.Equals("writeMethod"))
                {
                    // The indexed write method is searched for with the index types plus the value
                    // type. If it is missing now, it is deferred in the same way.
                    string methodName = GetBuffer();
                    IlrMethod method = GetWriteMethod((IlrIndexedComponentProperty)GetOrCreateProperty(), methodName);
                    if (method == null)
                    {
                        GetOrCreateProperty().SetPropertyValue(WRITE_METHOD_NOT_FOUND, methodName);
                        outerThis.AddUnfinishedProperty(property);
                    }
                    else
                    {
                        GetOrCreateProperty().SetWriteMethod(method);
                    }
                }
                base.EndElement(uri, localName, qName);
            }

            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                property = null;
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                base.Deactivate();
                property = null;
            }

            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is ClassRefSAXHandler)
                {
                    type = ((ClassRefSAXHandler)child).GetILRType();
                }
            }

            internal override IlrMutableMember GetOrCreateMember()
            {
                return GetOrCreateProperty();
            }

            /// <summary>
            /// The lookup matches both the name and the index parameter types, so parameter tags
            /// must come before anything that creates the property. Parameters are applied to both
            /// new and reused properties.
            /// </summary>
            internal IlrMutableIndexedComponentProperty GetOrCreateProperty()
            {
                if (property == null)
                {
                    if (memberName == null)
                    {
                        outerThis.SyntaxError("bom.Handling.UnknownComponentProperty");
                    }
                    IlrIndexedComponentProperty prop = ((IlrClass)GetCurrentClass()).GetIndexedComponentProperty(memberName, GetParameterTypes());
                    if (prop == null)
                    {
                        prop = ((IlrClass)GetCurrentClass()).GetIndexedComponentProperty(memberName, GetParameterTypes());
                    }
                    if (prop == null)
                    {
                        property = outerThis.GetModelFactory().CreateIndexedComponentProperty(GetCurrentClass(), memberName);
                        if (type == null)
                        {
                            outerThis.SyntaxError("bom.Handling.UnknownIndexerTypeAtCreation", memberName);
                        }
                        property.SetPropertyType(type);
                        ApplyModifiers();
                    }
                    else
                    {
                        CheckType(prop);
                        property = (IlrMutableIndexedComponentProperty)prop;
                    }
                    ApplyParameters();
                }
                return property;
            }

            public override bool IsEnclosingTag(string localName)
            {
                return IlrModelSAXHandler.IsIndexedComponentProperty(localName);
            }

            internal override void ApplyModifier(string modifier)
            {
            }

            private IlrMutableIndexedComponentProperty property;
        }

        internal class MethodSAXHandler : MemberWithParameterSAXHandler, ParametrizedHandler
        {
            internal MethodSAXHandler(IlrModelSAXHandler outerThis) : base(outerThis)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// Gives LookForTypeVariable the method's own type parameters, which are searched
            /// before the enclosing class's.
            /// </summary>
            public IlrType[] GetTypeParameters()
            {
                return typeParameters;
            }

            /// <summary>
            /// typeParameters reads generic parameters. Inside exceptions, each className is a
            /// thrown type. returnType reads the result type. The reference handler is told which
            /// tag closes it.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (outerThis.IsTypeParameters(localName))
                {
                    if (typeParametersSAXHandler == null)
                    {
                        typeParametersSAXHandler = new TypeParametersSAXHandler(outerThis);
                    }
                    typeParametersSAXHandler.Activate(this, attributes);
                }
                else if (localName.Equals("exceptions"))
                {
                    readingExceptions = true;
                }
                else if (localName.Equals("returnType") || (readingExceptions && localName.Equals("className")))
                {
                    ClassRefSAXHandler ch = outerThis.GetClassRefSAXHandler();
                    ch.SetEnclosingTag(localName);
                    ch.Activate(this, attributes);
                }
            }

            public override void EndElement(string uri, string localName, string qName)
            {	
                // Besides the common words, methods accept synchronized, abstract and operator.
                // Any other word is a syntax error.
                if (localName.Equals("modifier"))
                {
                    bool found = HandleModifier();
                    if (!found)
                    {
                        if ("synchronized".Equals(GetBuffer()))
                        {
                            ToggleModifier("synchronized");
                        }
                        else if ("abstract".Equals(GetBuffer()))
                        {
                            ToggleModifier("abstract");
                        }
                        else if ("operator".Equals(GetBuffer()))
                        {
                            ToggleModifier("operator");
                        }
                        else
                        {
                            outerThis.SyntaxError("bom.Handling.UnexpectedModifier", GetBuffer());
                        }
                    }
                }
                else if (localName.Equals("exceptions"))
                {
                    readingExceptions = false;
                }
                base.EndElement(uri, localName, qName);
            }

            /// <summary>
            /// Resets all per-method state, including finishDone, so FinishMethod runs once for the
            /// next method.
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                method = null;
                type = null;
                typeParameters = null;
                genericDefinition = false;                
                readingExceptions = false;
                finishDone = false;
                base.Activate(parent, attributes);
            }

            public override void Deactivate()
            {
                // FinishMethod runs before base deactivation. Normally the closing tag has already
                // finished the method through GetOrCreateMember, and finishDone makes this call do
                // nothing.
                FinishMethod();
                base.Deactivate();
                method = null;
                type = null;
                typeParameters = null;
                genericDefinition = false;
                readingExceptions = false;
                finishDone = false;
            }

            /// <summary>
            /// Inside exceptions, each resolved class is added as a thrown exception, and anything
            /// other than a class is an error. Outside exceptions, the reference is the return
            /// type. Type parameters and the definition flag come from the type parameters child.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is ClassRefSAXHandler)
                {
                    if (readingExceptions)
                    {
                        IlrType type = ((ClassRefSAXHandler)child).GetILRType();
                        if (type is IlrClass)
                        {
                            GetOrCreateMethod().AddException((IlrClass)type);
                        }
                        else
                        {
                            outerThis.SyntaxError("bom.Handling.InvalidExceptionClass");
                        }
                    }
                    else
                    {
                        type = ((ClassRefSAXHandler)child).GetILRType();
                    }
                }
                else if (child is TypeParametersSAXHandler)
                {
                    TypeParametersSAXHandler tpsh = (TypeParametersSAXHandler)child;
                    typeParameters = tpsh.GetTypeParameters();
                    genericDefinition = tpsh.IsGenericDefinition();
                }
                base.ChildDeactivated(child);
            }

            /// <summary>
            /// Finishing on first request means domain or property children fix the method with
            /// only the parameters read so far.
            /// </summary>
            internal override IlrMutableMember GetOrCreateMember()
            {
                GetOrCreateMethod();
                FinishMethod();
                return method;
            }

            public override bool IsEnclosingTag(string localName)
            {
                return IlrModelSAXHandler.IsMethod(localName);
            }

            /// <summary>
            /// Creates a new method in the current class the first time it is called. FinishMethod
            /// may later replace it with a method that already exists.
            /// </summary>
            public virtual IlrMutableMethod GetOrCreateMethod()
            {
                if (method == null)
                {
                    if (memberName == null)
                    {
                        outerThis.SyntaxError("bom.Handling.UnknownMethod");
                    }
                    method = outerThis.GetModelFactory().CreateMethod(GetCurrentClass(), memberName);
                }
                return method;
            }

            /// <summary>
            /// Runs once per method element. Without type parameters, it looks for an existing
            /// method with the same name and parameter types. If there is none, or it is the method
            /// just created, that new method gets its return type and modifiers. Otherwise the
            /// return type is checked, the new method is detached with SetDeclaringClass(null), and
            /// the existing one is used. Parameters are applied in both cases.
            /// </summary>
            internal virtual void FinishMethod()
            {
                if (!finishDone)
                {
                    finishDone = true;
                    if (typeParameters == null)
                    {
                        IlrMethod m = ((IlrClass)GetCurrentClass()).GetMethod(memberName, GetParameterTypes());
                        if (m == null)
                        {
                            m = ((IlrClass)GetCurrentClass()).GetMethod(memberName, GetParameterTypes());
                        }
                        if ((m == null) || (m == (IlrMethod) method))
                        {
                            if (type == null)
                            {
                                outerThis.SyntaxError("bom.Handling.UnknownReturnTypeAtCreation", memberName);
                            }
                            method.SetReturnType(type);
                            ApplyModifiers();
                        }
                        else
                        {
                            CheckType(m);
                            method.SetDeclaringClass(null);
                            method = (IlrMutableMethod)m;
                        }
                        ApplyParameters();
                    }
                    else
                    {
                        // For a generic definition, candidates are methods with the same name and
                        // the same number of type parameters. The last match is bound to the
                        // parsed type variables. If nothing matches, the new method receives the
                        // type variables, return type and modifiers.
                        if (genericDefinition)
                        {
                            IlrMutableTypeVariable[] mtypeParamerters = new IlrMutableTypeVariable[typeParameters.Length];
                            System.Array.Copy(typeParameters, 0, mtypeParamerters, 0, typeParameters.Length);
                            IlrMethod m = null;
                            IList methods = ((IlrClass)GetCurrentClass()).GetMethods(memberName);
                            int msize = IlrCollections.GetSize(methods);
                            for (int i = 0; i < msize; i++)
                            {
                                IlrMethod m2 = (IlrMethod)methods[i];
                                if ((m2.GetGenericInfo() != null) && (m2.GetGenericInfo().GetTypeParameters().Length == typeParameters.Length))
                                {
                                    m = (IlrMutableMethod)m2.GetGenericInfo().BindGenericParameters(typeParameters);
                                }
                            }
                            if ((m == null) || (m == (IlrMethod) method)) {
							    if (type == null) {
								    outerThis.SyntaxError("bom.Handling.UnknownReturnTypeAtCreation", memberName);
							    }
							    method.SetTypeParameters(mtypeParamerters);
							    method.SetReturnType(type);
							    ApplyModifiers();
						    } else 
                            {
                                CheckType((IlrMethod)m);
							    method.SetDeclaringClass((IlrMutableClass) null);
							    method = (IlrMutableMethod) m;
							    method.SetTypeParameters(mtypeParamerters);
						    }
						    ApplyParameters();
                        } else 
                        {
						    IList methods = ((IlrClass)GetCurrentClass()).GetMethods(memberName);
						    int msize = IlrCollections.GetSize(methods);
						    for (int i = 0; i < msize; i++) 
                            {
							    IlrMethod m = (IlrMethod) methods[i];
							    IlrMethod_Constants.IlrGenericMethodInfo info = m.GetGenericInfo();
							    if (info != null && info.GetTypeParameters().Length == typeParameters.Length) {
								    this.method = (IlrMutableMethod) info.BindGenericParameters(typeParameters);
							    }
						    }
						    if (method == null) {
							    outerThis.SyntaxError("Cannot instantiatee generic method {0}", memberName);
						    }
					    }
                    }
                }
            }

            /// <summary>
            /// After the common and specific modifiers, the varargs flag from a parameter's
            /// attribute is set on the method.
            /// </summary>
            internal override void ApplyModifiers()
            {
                base.ApplyModifiers();
                if (varargs)
                {
                    method.SetVarArgs(varargs);
                }
            }

            /// <summary>
            /// Called from ApplyModifiers after method is set, for words the common handler does
            /// not know.
            /// </summary>
            internal override void ApplyModifier(string modifier)
            {
                if ("synchronized".Equals(modifier))
                {
                    method.SetSynchronized(true);
                }
                else if ("abstract".Equals(modifier))
                {
                    method.SetAbstract(true);
                }
                else if ("operator".Equals(modifier))
                {
                    method.SetOperator(true);
                }
            }
            
            protected internal IlrMutableMethod method;
            protected internal bool readingExceptions;
            protected internal bool finishDone;
            private TypeParametersSAXHandler typeParametersSAXHandler;
            protected internal IlrType[] typeParameters;
            protected internal bool genericDefinition;

        }

        internal sealed class ConstructorSAXHandler : MethodSAXHandler
        {
            internal ConstructorSAXHandler(IlrModelSAXHandler outerThis) : base(outerThis)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// When memberName is null, a constructor is created, since constructors need no name.
            /// </summary>
            public override IlrMutableMethod GetOrCreateMethod()
            {
                if (method == null)
                {
                    // A name starting with '~' is the class's destructor.
                    if (memberName != null && memberName.StartsWith("~"))
                        method = outerThis.GetModelFactory().CreateDestructor(GetCurrentClass());
                    else
                        method = outerThis.GetModelFactory().CreateConstructor(GetCurrentClass());
                }
                return method;
            }

            public override bool IsEnclosingTag(string localName)
            {
                return IlrModelSAXHandler.IsConstructor(localName);
            }

            /// <summary>
            /// A destructor only takes modifiers. A constructor is matched by parameter types
            /// alone. An existing match replaces the newly created one, which is detached. Unlike
            /// methods, modifiers and parameters are applied to the existing constructor too, and
            /// there is no return type to check.
            /// </summary>
            internal override void FinishMethod()
            {
                if (!finishDone)
                {
                    finishDone = true;
                    if (GetOrCreateMethod() is IlrDestructor)
                    {
                        ApplyModifiers();
                        return;
                    }
                    IlrConstructor c = ((IlrClass)GetCurrentClass()).GetConstructor(GetParameterTypes());
                    if (c == null)
                    {
                        c = ((IlrClass)GetCurrentClass()).GetConstructor(GetParameterTypes());
                    }
                    if ((c != null) && (c != (IlrConstructor)method))
                    {
                        method.SetDeclaringClass(null);
                        method = (IlrMutableConstructor)c;
                    }
                    if (typeParameters != null)
                    {
                        IlrMutableTypeVariable[] mtypeParamerters = new IlrMutableTypeVariable[typeParameters.Length];
                        System.Array.Copy(typeParameters, 0, mtypeParamerters, 0, typeParameters.Length);
                        method.SetTypeParameters(mtypeParamerters);
                    }
                    ApplyModifiers();
                    ApplyParameters();
                }
            }
        }

        internal sealed class ParameterSAXHandler : ChainedSAXHandler, XTokens
        {
            internal ParameterSAXHandler(IlrModelSAXHandler outerThis)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// A type tag reads the parameter type. Domain and property children act on the
            /// parameter object, so the name and type must be read before them.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (localName.Equals("type"))
                {
                    ClassRefSAXHandler ch = outerThis.GetClassRefSAXHandler();
                    ch.SetEnclosingTag("type");
                    ch.Activate(this, attributes);
                }
                else if (outerThis.IsDomain(localName))
                {
                    DomainSAXHandler dh = outerThis.GetDomainSAXHandler();
                    dh.SetExpectedType(parameter.GetParameterType());
                    dh.Activate(this, attributes);
                }
                else if (outerThis.IsProperty(localName))
                {
                    PropertySAXHandler sh = outerThis.GetPropertySAXHandler();
                    sh.SetProperties(parameter);
                    sh.Activate(this, attributes);
                }
            }

            /// <summary>
            /// Every end tag tries to build the parameter, so it is created as soon as both name
            /// and type are known, whichever comes first.
            /// </summary>
            public override void EndElement(string uri, string localName, string qName)
            {
                if (localName.Equals("name"))
                {
                    name = GetBuffer();
                }
                CreateParameterASAP();
                base.EndElement(uri, localName, qName);
            }

            /// <summary>
            /// Creates the parameter once and adds it to the parent, which must be a member handler
            /// with parameters. Clearing name and type stops the same parameter from being added
            /// again. For example, name x followed by type int creates x when the type child
            /// finishes.
            /// </summary>
            private void CreateParameterASAP()
            {
                if (type != null && name != null)
                {
                    parameter = outerThis.GetModelFactory().CreateParameter(name, type);
                    ((MemberWithParameterSAXHandler)GetParent()).AddParameter(parameter);
                    type = null;
                    name = null;
                }
            }

            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                name = null;
                parameter = null;
                type = null;
                base.Activate(parent, attributes);
                // varargs="true" marks the parent before the parameter is added, so AddParameter
                // closes the list right after it. Any other value is ignored.
                int index = attributes.GetIndex("varargs");
                if (index != -1)
                {
                    string value = attributes.GetValue(index);
                    if ("true".Equals(value))
                    {
                        ((MemberWithParameterSAXHandler)parent).SetVarargs(true);
                    }
                }
            }

            public override void Deactivate()
            {
                base.Deactivate();
                name = null;
                parameter = null;
                type = null;
            }

            /// <summary>
            /// A domain goes onto the parameter already created. A type reference is stored, and
            /// creation is then attempted.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is DomainSAXHandler)
                {
                    parameter.SetParameterDomain(((DomainSAXHandler)child).GetDomain());
                }
                if (child is ClassRefSAXHandler)
                {
                    type = ((ClassRefSAXHandler)child).GetILRType();
                }
                CreateParameterASAP();
                base.ChildDeactivated(child);
            }

            public override bool IsEnclosingTag(string localName)
            {
                return IlrModelSAXHandler.IsParameter(localName);
            }

            private IlrModelSAXHandler outerThis;
            internal string name;
            internal IlrType type;
            internal IlrMutableParameter parameter;
        }

        /// <summary>
        /// Wraps a single domain read outside a model document. It never closes on a tag, and it
        /// keeps the domain when its child domain handler finishes.
        /// </summary>
        internal class ExternalDomainHandler : ChainedSAXHandler
        {
            public ExternalDomainHandler(IlrModelSAXHandler outerThis, IlrType expectedType)
            {
                this.outerThis = outerThis;
                this.type = expectedType;
            }

            /// <summary>
            /// Always false; this handler is driven only through GetDomainHandler and GetDomain.
            /// </summary>
            public override bool IsEnclosingTag(string localName)
            {
                return false;
            }

            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (outerThis.IsDomain(localName))
                {
                    DomainSAXHandler dh = outerThis.GetDomainSAXHandler();
                    dh.SetExpectedType(type);
                    dh.Activate(this, attributes);
                }
            }

            internal IlrDomain GetDomain()
            {
                return domain;
            }

            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is DomainSAXHandler)
                {
                    domain = ((DomainSAXHandler)child).GetDomain();
                }
                base.ChildDeactivated(child);
            }

            protected IlrModelSAXHandler outerThis;
            internal IlrType type;
            internal IlrDomain domain;
        }

        /// <summary>
        /// Builds one domain per element. A pattern attribute gives a pattern domain. A min
        /// attribute gives a collection domain. Bound tags give a bounded domain. Nested domains
        /// give an intersection. Values and static references with none of these give an enumerated
        /// domain, built when the handler deactivates.
        /// </summary>
        internal class DomainSAXHandler : PooledSAXHandler, XTokens
        {
            internal DomainSAXHandler(IlrModelSAXHandler outerThis, IList pool) : base(pool)
            {
                this.outerThis = outerThis;
                value = null;
                valueType = null;
            }

            internal IlrDomain GetDomain()
            {
                return domain;
            }

            /// <summary>
            /// Creates a bounded domain the first time a bound tag ends. If another kind of domain
            /// already exists, that is an error.
            /// </summary>
            internal IlrMutableBoundedDomain GetBoundedDomain()
            {
                if (domain == null)
                {
                    domain = outerThis.GetModelFactory().CreateBoundedDomain();
                }
                else
                {
                    if (!(domain is IlrMutableBoundedDomain))
                    {
                        outerThis.SyntaxError("bom.Handling.WrongDomain");
                    }
                }
                return (IlrMutableBoundedDomain)domain;
            }

            public void SetExpectedType(IlrType type)
            {
                this.expectedType = type;
            }

            /// <summary>
            /// Static references and values are read by child handlers. A nested domain starts an
            /// intersection when no domain exists yet; a domain that is neither an intersection nor
            /// a collection is an error.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (outerThis.IsStaticReference(localName))
                {
                    value = null;
                    outerThis.GetStaticReferenceSAXHandler().Activate(this, attributes);
                }
                else if (outerThis.IsValue(localName))
                {
                    value = null;
                    ValueSAXHandler vh = outerThis.GetValueSAXHandler();
                    vh.SetExpectedType(expectedType);
                    vh.Activate(this, attributes);
                }
                else if (outerThis.IsDomain(localName))
                {
                    if (domain == null)
                    {
                        domain = outerThis.GetModelFactory().CreateDomainIntersection();
                    }
                    if (domain != null && !(domain is IlrDomainIntersection) && !(domain is IlrCollectionDomain))
                    {
                        outerThis.SyntaxError("bom.Handling.UnexpectedDomain");
                    }
                    DomainSAXHandler dh = outerThis.GetDomainSAXHandler();
                    dh.SetExpectedType(expectedType);
                    dh.Activate(this, attributes);
                }
                else if (localName.Equals("value"))
                {
                    int index = attributes.GetIndex("type");
                    if (index != -1)
                    {
                        valueType = outerThis.GetIlrType(attributes.GetValue(index), this, GetLocator(), null);
                    }
                    else
                    {
                        valueType = expectedType;
                    }
                }
            }

            /// <summary>
            /// Each bound uses value, the latest value or static reference read, so the bound
            /// element must contain one. For example, minInclusive 0 and maxExclusive 10 give the
            /// range [0, 10).
            /// </summary>
            public override void EndElement(string uri, string localName, string qName)
            {
                if (localName.Equals("minInclusive"))
                {
                    GetBoundedDomain().SetLowerBoundIncluded(true);
                    GetBoundedDomain().SetLowerBound(value);
                }
                else if (localName.Equals("minExclusive"))
                {
                    GetBoundedDomain().SetLowerBoundIncluded(false);
                    GetBoundedDomain().SetLowerBound(value);
                }
                else if (localName.Equals("maxInclusive"))
                {
                    GetBoundedDomain().SetHigherBoundIncluded(true);
                    GetBoundedDomain().SetHigherBound(value);
                }
                else if (localName.Equals("maxExclusive"))
                {
                    GetBoundedDomain().SetHigherBoundIncluded(false);
                    GetBoundedDomain().SetHigherBound(value);
                }			

                base.EndElement(uri, localName, qName);
            }

            /// <summary>
            /// A pattern attribute takes precedence. Otherwise min starts a collection domain, with
            /// max defaulting to Int32.MaxValue, and "*" also means no limit. For example, min="1"
            /// max="*" gives (1, Int32.MaxValue). A non-numeric min or max makes Int32.Parse throw
            /// FormatException.
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                base.Activate(parent, attributes);
                int index = attributes.GetIndex("pattern");
                if (index != -1)
                {
                    string pattern = attributes.GetValue(index);
                    IlrMutablePatternDomain pd = outerThis.GetModelFactory().CreatePatternDomain();
                    pd.SetPattern(pattern);
                    domain = pd;
                }
                else
                {
                    index = attributes.GetIndex("min");
                    if (index != -1)
                    {
                        string min = attributes.GetValue(index);
                        int imin = System.Int32.Parse(min);
                        int imax = System.Int32.MaxValue;
                        int index2 = attributes.GetIndex("max");
                        if (index2 != -1)
                        {
                            string max = attributes.GetValue(index2);
                            if (!max.Equals("*"))
                            {
                                imax = System.Int32.Parse(max);
                            }
                        }
                        IlrMutableCollectionDomain cd = outerThis.GetModelFactory().CreateCollectionDomain(imin, imax);
                        int index3 = attributes.GetIndex("type");
                        if (index3 != -1)
                        {
                            string collectionElementType = attributes.GetValue(index3);
                            // An optional type attribute sets the collection's element type,
                            // resolved like any other type name.
                            IlrType type = outerThis.GetIlrType(collectionElementType, this, GetLocator(), null);
                            cd.SetElementType(type);
                        }
                        domain = cd;
                    }
                }
            }

            /// <summary>
            /// When no other kind was chosen, the collected values become an enumerated domain,
            /// empty if there were none. The domain is completed before base.Deactivate and cleared
            /// after it, so it is still there while base deactivation runs.
            /// </summary>
            public override void Deactivate()
            {
                if (domain == null)
                {
                    if (content != null)
                    {
                        domain = outerThis.GetModelFactory().CreateEnumeratedDomain((IList) content);
                    }
                    else
                    {
                        domain = outerThis.GetModelFactory().CreateEnumeratedDomain(new ArrayList());
                    }
                }
                base.Deactivate();
                domain = null;
                content = null;
                valueType = null;
                expectedType = null;
            }

            /// <summary>
            /// Values and static references are appended to content in document order and are also
            /// kept in value for the bound tags. A nested domain is added to an intersection or set
            /// as a collection's element domain; any other domain kind throws.
            /// </summary>
            public override void ChildDeactivated(ChainedSAXHandler child)
            {
                if (child is StaticReferenceSAXHandler)
                {
                    if (content == null)
                    {
                        content = new ArrayList();
                    }
                    this.value = ((StaticReferenceSAXHandler)child).GetStaticReference();
                    content.Add(value);
                }
                else if (child is ValueSAXHandler)
                {
                    if (content == null)
                    {
                        content = new ArrayList();
                    }
                    this.value = ((ValueSAXHandler)child).GetValue();
                    content.Add(this.value);
                }
                else if (child is DomainSAXHandler)
                {
                    if (GetDomain() is IlrMutableDomainIntersection)
                    {
                        ((IlrMutableDomainIntersection)GetDomain()).AddDomain(((DomainSAXHandler)child).GetDomain());
                    }
                    else if (GetDomain() is IlrMutableCollectionDomain)
                    {
                        ((IlrMutableCollectionDomain)GetDomain()).SetElementDomain(((DomainSAXHandler)child).GetDomain());
                    }
                    else
                    {
                        throw new Exception("Wrong domain definition");
                    }
                }
                base.ChildDeactivated(child);
            }

            public override bool IsEnclosingTag(string localName)
            {
                return outerThis.IsDomain(localName);
            }

            protected IlrModelSAXHandler outerThis;
            internal IlrDomain domain;
            internal IList content;
            internal IlrAbstractValue value;
            internal IlrType valueType;
            internal IlrType expectedType;
        }

        internal sealed class StaticReferenceSAXHandler : PooledSAXHandler, XTokens
        {
            internal StaticReferenceSAXHandler(IlrModelSAXHandler outerThis, IList pool) : base(pool)
            {
                this.outerThis = outerThis;
            }

            /// <summary>
            /// Null until the name element has been read.
            /// </summary>
            public IlrStaticReference GetStaticReference()
            {
                return reference;
            }

            /// <summary>
            /// Property children are stored on the reference, so its name must come first.
            /// Otherwise PropertySAXHandler.Activate throws because its target is null.
            /// </summary>
            public override void StartElement(string uri, string localName, string qName,IAttributes attributes)
            {
                base.StartElement(uri, localName, qName, attributes);
                if (outerThis.IsProperty(localName))
                {
                    PropertySAXHandler sh = outerThis.GetPropertySAXHandler();
                    sh.SetProperties(reference);
                    sh.Activate(this, attributes);
                }
            }

            public override void EndElement(string uri, string localName, string qName)
            {
                if (localName.Equals("name"))
                {
                    // The static reference is created from the name text when the name element
                    // ends.
                    reference = outerThis.GetModelFactory().CreateStaticReference(GetBuffer());
                }
                base.EndElement(uri, localName, qName);
            }

            public override bool IsEnclosingTag(string localName)
            {
                return outerThis.IsStaticReference(localName);
            }

            private IlrModelSAXHandler outerThis;
            internal IlrStaticReference reference;
        }

        internal sealed class ValueSAXHandler : PooledSAXHandler, XTokens
        {
            internal ValueSAXHandler(IlrModelSAXHandler outerThis, IList pool) : base(pool)
            {
                this.outerThis = outerThis;
            }

            public void SetExpectedType(IlrType type)
            {
                this.expectedType = type;
            }

            /// <summary>
            /// Builds an actual value holding the raw text and the resolved type, and queues it in
            /// unformatedValues. For example, a value of type int with text 12 is kept as "12" and
            /// parsed by FormatValues at link time.
            /// </summary>
            public override void EndElement(string uri, string localName, string qName)
            {
                if (IsEnclosingTag(localName))
                {
                    this.value = outerThis.GetModelFactory().CreateActualValue();
                    value.SetValue(GetBuffer());
                    value.SetType(valueType);
                	outerThis.unformatedValues.Add(this.value);
                }
                base.EndElement(uri, localName, qName);

            }

            /// <summary>
            /// A type attribute on the value overrides the expected type that the owner set before
            /// activating this handler.
            /// </summary>
            public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
            {
                base.Activate(parent, attributes);
                int index = attributes.GetIndex("type");
                if (index != -1)
                {
                    valueType = outerThis.GetIlrType(attributes.GetValue(index), this, GetLocator(), null);
                }
                else
                {
                    valueType = expectedType;
                }
            }

            /// <summary>
            /// Clears the value and both types before the instance returns to the pool.
            /// </summary>
            public override void Deactivate()
            {
                base.Deactivate();
                value = null;
                valueType = null;
                expectedType = null;
            }

            internal IlrActualValue GetValue()
            {
                return value;
            }

            public override bool IsEnclosingTag(string localName)
            {
                return outerThis.IsValue(localName);
            }

            private IlrModelSAXHandler outerThis;
            internal IlrMutableActualValue value;
            internal IlrType valueType;
            internal IlrType expectedType;
        }

        /// <summary>
        /// Holds a single string in its value field.
        /// </summary>
        internal class PseudoValue
        {
            internal PseudoValue(string value)
            {
                this.value = value;
            }

            internal string value;
        }

        /// <summary>
        /// Placeholder attribute used when an attribute carries the restriction modifier. It
        /// reports IsRestriction true, and maps readonly onto final. Most other setters do nothing,
        /// and most other getters return false or null.
        /// </summary>
        internal class PseudoRestrictedAttribute : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicMember, IlrMutableAttribute 
        {
            internal PseudoRestrictedAttribute(IlrObjectModel objectModel, string name,IlrMutableClass declaringClass) : base(objectModel,name)
            {
                SetDeclaringClass(declaringClass);
            }

            /// <summary>
            /// Moves the attribute between classes. It is removed from the old class and added to
            /// the new one, so setting null just detaches it.
            /// </summary>
            public override void SetDeclaringClass(IlrMutableClass aClass)
            {
                if (parentClass != null)
                {
                    parentClass.RemoveAttribute(this);
                }
                parentClass = aClass;
                if (parentClass != null)
                {
                    parentClass.AddAttribute(this);
                }
            }

            public override bool IsStatic()
            {
                return false;
            }

            public override bool IsDynamic()
            {
                return false;
            }

            /// <summary>
            /// Readonly is stored as the final flag, and IsReadonly reads it back from IsFinal.
            /// </summary>
            public void SetReadonly(bool set)
            {
                SetFinal(set);
            }

            public void SetAbstract(bool set)
            {
            }

            public bool IsAbstract()
            {
                return false;
            }

            public IlrAttribute GetOriginAttribute()
            {
                return null;
            }

            public void SetWriteonly(bool set)
            {
            }

            public bool IsReadonly()
            {
                return IsFinal();
            }

            public bool IsWriteonly()
            {
                return false;
            }

            public void SetInverse(string inverse)
            {
            }

            public void SetTransient(bool flag)
            {
            }

            public override void SetStatic(bool staticFlag)
            {
            }

            public void SetAttributeType(IlrType type)
            {
                SetMemberType(type);
            }

            public void SetInitialValue(IlrAbstractValue initialValue)
            {
                this.initialValue = initialValue;
            }

            public IlrType GetAttributeType()
            {
                return GetMemberType();
            }

            public override IlrDomain GetDomain()
            {
                return GetLocalDomain();
            }

            public object GetInitialValue()
            {
                return initialValue;
            }

            public string GetInverse()
            {
                return null;
            }

            public FieldInfo GetJavaField()
            {
                return null;
            }

            public FieldInfo GetNativeField()
            {
                return null;
            }

            public bool IsRestriction()
            {
                return true;
            }

            public bool IsTransient()
            {
                return false;
            }

            public bool Visit(IlrObjectModel_Constants.Visitor visitor)
            {
                return false;
            }

            private IlrAbstractValue initialValue;
        }

        /// <summary>
        /// Implemented by class and method handlers so LookForTypeVariable can find type variables
        /// in any ancestor handler.
        /// </summary>
        internal interface ParametrizedHandler
        {
            IlrType[] GetTypeParameters();
        }

        /// <summary>
        /// Implemented by class references and wildcards, so a reference can collect either kind as
        /// a type argument.
        /// </summary>
        internal interface TypeHandler
        {
            IlrType GetILRType();
        }

        /// <summary>
        /// Shared empty array returned by GetParameterTypes for members that have no parameters.
        /// </summary>
        private static readonly IlrType[] NOPARAMETER = new IlrType[0];
        /// <summary>
        /// Words accepted in a class modifier element. "native" is recorded but read only by
        /// CreateClass, not by ApplyModifiers.
        /// </summary>
        private static IList CLASS_MODIFIERS;
        static IlrModelSAXHandler()
        {
            CLASS_MODIFIERS = new ArrayList();
            CLASS_MODIFIERS.Add("static");
            CLASS_MODIFIERS.Add("public");
            CLASS_MODIFIERS.Add("private");
            CLASS_MODIFIERS.Add("protected");
            CLASS_MODIFIERS.Add("final");
            CLASS_MODIFIERS.Add("abstract");
            CLASS_MODIFIERS.Add("interface");
            CLASS_MODIFIERS.Add("native");
        }
    }
}
