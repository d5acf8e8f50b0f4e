using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ILOG.Rules.Utilities;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Xml.XPath;
namespace ILOG.Rules.Xml {
    /// <summary>
    /// Loads rule documents by validating them against the schemas of every registered migration
    /// tool, then repeatedly applies the tool registered for the root element's namespace until no
    /// tool matches or a step does not complete; it can also rewrite a batch of files in place.
    /// </summary>
    public class DocumentLoader {
        /// <summary>
        /// Keyed by namespace URI; a tool is stored once per supported namespace, and a later
        /// registration for the same namespace replaces the earlier one.
        /// </summary>
        private readonly Dictionary<String, MigrationTool> _tools = new Dictionary<string, MigrationTool>();
        private ILoaderEnvironment _env;
        /// <summary>
        /// Accumulates the schemas of all required, supported and target namespaces of registered
        /// tools; every loaded file is validated against the whole set.
        /// </summary>
        private readonly XmlSchemaSet _schemas;
        [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        public event EventHandler<FileMigratingEvent> FileMigrating;
        [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        public event EventHandler<FileMigratedEvent> FileMigrated;
        public DocumentLoader()
            : base() {
            this._schemas = new XmlSchemaSet();
            this._schemas.XmlResolver = new XmlResourceResolver();
        }
        public ILoaderEnvironment Environment {
            get {
                return this._env;
            }
            set {
                this._env = value;
            }
        }
        protected virtual void OnFileMigrating(FileMigratingEvent evt) {
            if (this.FileMigrating != null) {
                this.FileMigrating(this, evt);
            }
        }
        protected virtual void OnFileMigrated(FileMigratedEvent evt) {
            if (this.FileMigrated != null) {
                this.FileMigrated(this, evt);
            }
        }
        /// <summary>
        /// The three fixed namespaces are accepted even when no tool is registered for them, in
        /// which case Migrate runs no step and returns the document unchanged.
        /// </summary>
        public bool CanLoad(String namespaceURI) {
            return (namespaceURI == "http://schemas.ilog.com/Rules/7.0/RuleLanguage" || namespaceURI == "http://schemas.ilog.com/Rules/7.0/DecisionTable" || namespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow" || _tools.ContainsKey(namespaceURI));
        }
        public static DocumentLoader CreateDefaultLoader() {
            DocumentLoader result = new DocumentLoader();
            result.Register(new BlxMigrationTool());
            result.Register(new RfxMigrationTool());
            result.Register(new DtxMigrationTool());
            return result;
        }
        /// <summary>
        /// The Contains checks keep a schema from being added twice when several tools share a
        /// namespace; only supported namespaces become lookup keys in the tool map.
        /// </summary>
        public void Register(MigrationTool tool) {
            foreach (String ns in tool.RequiredNamespaces) {
                if (!this._schemas.Contains(ns)) {
                    this._schemas.Add(XmlRuleUtilities.GetSchema(ns));
                }
            }
            foreach (String ns in tool.SupportedNamespaces) {
                this._tools[ns] = tool;
                if (!this._schemas.Contains(ns)) {
                    this._schemas.Add(XmlRuleUtilities.GetSchema(ns));
                }
            }
            if (!this._schemas.Contains(tool.TargetNamespace)) {
                this._schemas.Add(XmlRuleUtilities.GetSchema(tool.TargetNamespace));
            }
        }
        /// <summary>
        /// On a load or validation failure the result carries no document, only the collected
        /// errors, and is not completed.
        /// </summary>
        public DocumentLoaderResult Load(string file) {
            XmlDocument document;
            ErrorMessage[] errors;
            if (this.TryLoadXmlDocument(file, out document, out errors)) {
                return this.Migrate(document);
            } else {
                return new DocumentLoaderResult(null, errors, false);
            }
        }
        /// <summary>
        /// Each file raises FileMigrating first, and a cancelled file gets no FileMigrated event;
        /// any exception from loading or saving becomes a fatal result for that file, so the loop
        /// goes on to the next one.
        /// </summary>
        public void Migrate(string[] files) {
            foreach (String file in files) {
                FileMigratingEvent evt_1 = new FileMigratingEvent(file);
                this.OnFileMigrating(evt_1);
                if (!evt_1.Cancel) {
                    DocumentLoaderResult loadResult;
                    try {
                        loadResult = this.Load(file);
                        // The file is overwritten only when loading completed and a migration step
                        // actually ran, so files already in a final namespace stay untouched.
                        if (loadResult.Completed && loadResult.MigrationPerformed) {
                            XmlWriterSettings outputSettings = new XmlWriterSettings();
                            // The writer owns the stream it opens on the file path, so closing it
                            // releases the file.
                            outputSettings.CloseOutput = true;
                            outputSettings.Indent = true;
                            using (XmlWriter vw = XmlWriter.Create(file, outputSettings)) {
                                loadResult.Document.Save(vw);
                            }
                        }
                    } catch (Exception ex) {
                        ErrorMessage em = new ErrorMessage();
                        em.Severity = ErrorMessageSeverity.Fatal;
                        em.Exception = ex;
                        // Only the file name, not the full path, goes into the message.
                        em.MessageText = ShellResources.GetString("DocumentLoader.InternalError", Path.GetFileName(file));
                        loadResult = new DocumentLoaderResult(null, new ErrorMessage[] {
                            em
                        }, false);
                    }
                    this.OnFileMigrated(new FileMigratedEvent(file, loadResult));
                }
            }
        }
        /// <summary>
        /// Migration chains tools: after each step the new root namespace is looked up again, so a
        /// document migrated from namespace A to B is migrated once more if a tool is registered
        /// for B, and stops when none is.
        /// </summary>
        public DocumentLoaderResult Migrate(XmlDocument input) {
            if (!this.CanLoad(input.DocumentElement.NamespaceURI)) {
                ErrorMessage em = new ErrorMessage();
                em.MessageText = ShellResources.GetString("DocumentLoader.UnsupportedNamespace", input.DocumentElement.NamespaceURI);
                em.Severity = ErrorMessageSeverity.Fatal;
                return new DocumentLoaderResult(null, new ErrorMessage[] { em }, false);
            } else {
                // Starts out holding the unmodified input, so a document with no matching tool is
                // returned as is.
                DocumentLoaderResult result = new DocumentLoaderResult(input, null, false);
                MigrationTool tool;
                bool completed = true;
                try {
                    while (completed && this._tools.TryGetValue(input.DocumentElement.NamespaceURI, out tool)) {
                        result.Combine(tool.Migrate(this.Environment, input));
                        // The next lookup must use the document produced by this step, whose root
                        // namespace may have changed.
                        input = result.Document;
                        completed = result.Completed;
                    }
                } catch (Exception ex) {
                    ErrorMessage em = new ErrorMessage();
                    em.Severity = ErrorMessageSeverity.Fatal;
                    em.Exception = ex;
                    // The namespace reported is that of the document current when the step failed,
                    // which may differ from the original input.
                    em.MessageText = ShellResources.GetString("DocumentLoader.InternalError", input.DocumentElement.NamespaceURI);
                    result = new DocumentLoaderResult(null, new ErrorMessage[] {
                        em
                    }, false);
                }
                return result;
            }
        }
        /// <summary>
        /// Reads only up to the first element and returns its namespace without loading the whole
        /// file; returns an empty string when no element is found, and a missing or malformed file
        /// throws.
        /// </summary>
        public static String ReadDocumentNamespaceURI(String file) {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.CloseInput = true;
            using (XmlReader reader = XmlReader.Create(File.OpenRead(file), readerSettings)) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        return reader.NamespaceURI;
                    }
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// The tool matched by file extension, if any, creates the document instance and validates
        /// it further. The load counts as successful only when errors end up null: no schema errors
        /// and either no tool or a tool validation that returns null.
        /// </summary>
        private bool TryLoadXmlDocument(string filename, out XmlDocument document, out ErrorMessage[] errors) {
            MigrationTool tool = this.GetMigrationToolFromFileExtension(Path.GetExtension(filename));
            if (tool == null) {
                document = new XmlDocument();
            } else {
                document = tool.CreateDocument(this.Environment);
            }
            try {
                XmlValidator validator = new XmlValidator(XmlSchemaValidationFlags.ProcessIdentityConstraints);
                using (XmlReader reader = validator.CreateReader(File.OpenRead(filename), this._schemas, true)) {
                    // Schema validation against the full schema set happens while the document is
                    // read, and the validator collects the errors rather than throwing them.
                    document.Load(reader);
                }
                errors = validator.GetErrors();
                if (errors.Length == 0) {
                    errors = tool == null ? null : tool.ValidateDocument(document);
                }
            } catch (Exception ex) {
                // Any failure to open, parse or validate becomes a single fatal error carrying the
                // exception message.
                errors = new ErrorMessage[] {
                    new ErrorMessage() {
                        Severity = ErrorMessageSeverity.Fatal, Exception = ex, MessageText = ex.Message
                    }
                };
            }
            return errors == null;
        }
        /// <summary>
        /// Returns the first tool whose extension list contains the given extension by exact,
        /// case-sensitive comparison, including the leading dot that Path.GetExtension keeps;
        /// returns null when nothing matches.
        /// </summary>
        private MigrationTool GetMigrationToolFromFileExtension(String ext) {
            foreach (MigrationTool tool in this._tools.Values) {
                String[] exts = tool.SupportedFileExtensions;
                if (exts != null) {
                    foreach (String ex in exts) {
                        if (ex.Equals(ext)) {
                            return tool;
                        }
                    }
                }
            }
            return null;
        }
    }
}
