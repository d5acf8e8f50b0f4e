/*
 * Turns rule artifacts, given as file paths or as XML elements, into an XML ruleset document
 * (BRX), a gzipped binary container (BRC) and/or a compiled class library. Each Compile overload
 * collects artifacts, lets the extraction query and the RuleArtifactCompiling event filter them,
 * and passes the rest to CompileCore. CompileCore validates each artifact with the validator
 * registered for its namespace, then runs the requested output stages in order. The generated
 * assembly embeds the BRC stream, so the BRC stage also runs when only an assembly is requested.
 * Per-run state sits in instance fields that Compile creates and DisposeTemporaryResources clears,
 * so overlapping Compile calls on one instance would share it.
 */
namespace ILOG.Rules.Compilers
{
    using System;
    using System.Xml;
    using ILOG.Rules.Compilers.Blx;
    using ILOG.Rules.Compilers.Dtx;
    using ILOG.Rules.Compilers.Rfx;
    using ILOG.Rules.Model;
    using ILOG.Rules.Utilities;
    using ILOG.Rules.Vocabulary;
    using ILOG.Rules.Xml;
    using System.Collections.Generic;
    using System.CodeDom;
    using Microsoft.CSharp;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.IO.Compression;
    using ILOG.Rules.BusinessModel;


    /// <summary>
    /// Compiles a ruleset.
    /// </summary>
    /// <remarks>
    /// The RuleSetCompiler class implements the compiler used to turn rule projects
    /// into editable, debuggable, or executable rulesets.
    /// The compiler can be used both interactively and in batch mode.
    /// It can handle multiple rule projects at once, proceeding in several stages:
    /// 1) validation, 2) code generation, 3) compilation of the generated code.
    /// </remarks>
    public class RuleSetCompiler
    {
        /// <summary>
        /// Creates a RuleSetCompiler instance.
        /// </summary>
        public RuleSetCompiler()
            : this(null)
        {
        }

        /// <summary>
        /// Creates a RuleSetCompiler instance.
        /// </summary>
        /// <param name="loaderEnvironment">An ILoaderEnvironment object that provides information about the rule project set.</param>
        public RuleSetCompiler(ILoaderEnvironment loaderEnvironment)
        {
            // The environment may be null here, but both Compile overloads throw
            // InvalidOperationException until one is set, either here or through
            // LoaderEnvironment.
            this._loaderEnvironment = loaderEnvironment;
            // Validators and generators are keyed by the namespace URI of an artifact's root
            // element. Three namespaces are wired up by default: rule language, decision table and
            // ruleflow. RegisterValidator and RegisterRuleSetGenerator replace these entries
            // rather than adding to them.
            _validators["http://schemas.ilog.com/Rules/7.0/RuleLanguage"] = new BlxCodeValidator();
            _validators["http://schemas.ilog.com/Rules/7.0/DecisionTable"] = new DtxValidator();
            _validators["http://schemas.ilog.com/Rules/7.0/Ruleflow"] = new RfxValidator();
            // Generators use the same three keys as the validators. A namespace with a validator
            // but no generator passes validation and then fails in GenerateBrc with an
            // unsupported-namespace error.
            this._generators["http://schemas.ilog.com/Rules/7.0/RuleLanguage"] = new BlxRuleSetGenerator();
            this._generators["http://schemas.ilog.com/Rules/7.0/DecisionTable"] = new DtxRuleSetGenerator();
            this._generators["http://schemas.ilog.com/Rules/7.0/Ruleflow"] = new RfxRuleSetGenerator();
        }

        /// <summary>
        /// Gets and sets the loader environment.
        /// </summary>
        /// <value>An ILoaderEnvironment object.</value>
        public ILoaderEnvironment LoaderEnvironment
        {
            // Read by both Compile overloads at the start of each run to build a fresh
            // CompilerEnvironment and, for path inputs, to configure the document loader.
            get { return this._loaderEnvironment; }
            set { this._loaderEnvironment = value; }
        }

        /// <summary>
        /// Raised once per artifact that passes the extraction query. Handlers decide through the
        /// args' Accept flag whether the artifact is compiled. Artifacts that are turned down are
        /// still recorded in the environment's CompilerInputs.
        /// </summary>
        public event EventHandler<RuleArtifactCompilingEventArgs> RuleArtifactCompiling;

        /// <summary>
        /// Looked up by CompileCore with each artifact's NamespaceURI; a missing key stops the
        /// whole compilation with an unsupported-namespace error.
        /// </summary>
        private readonly IDictionary<string, IValidator> _validators = new Dictionary<string, IValidator>();
        /// <summary>
        /// Consulted twice in GenerateBrc: once per artifact for Prepare, then again by direct
        /// index for Generate.
        /// </summary>
        private readonly IDictionary<string, IRuleSetGenerator> _generators = new Dictionary<string, IRuleSetGenerator>();
        private ILoaderEnvironment _loaderEnvironment;
        /// <summary>
        /// Created fresh by each Compile call and nulled by DisposeTemporaryResources, so it is
        /// only valid during a run. Validators and generators receive it as shared context.
        /// </summary>
        private CompilerEnvironment _env;
        /// <summary>
        /// Filled by HandleValidationEvent while CompileCore validates; it becomes the first
        /// CompilerResults of the run.
        /// </summary>
        private IList<ErrorMessage> _validationErrors;
        /// <summary>
        /// Maps each accepted artifact element to the path it was loaded from, so validation errors
        /// can carry a file location. Only the path overload of Compile creates it; the element
        /// overload leaves it null.
        /// </summary>
        private IDictionary<XmlElement, string> _elementsFileLocator;


        /// <summary>
        /// The element currently being validated. HandleValidationEvent needs it because validation
        /// events don't say which input raised them.
        /// </summary>
        private XmlElement _currentElement;

        /// <summary>
        /// Registers a validation object for the specified namespace URI.
        /// </summary>
        /// <param name="namespaceURI">The namespace to be registered.</param>
        /// <param name="validator">The IValidator instance.</param>
        public void RegisterValidator(string namespaceURI, IValidator validator)
        {
            // Uses the indexer, so registering an already-known namespace replaces its validator.
            this._validators[namespaceURI] = validator;
        }

        /// <summary>
        /// Registers a RuleSetGenerator for the specified namespace URI.
        /// </summary>
        /// <param name="namespaceURI">The namespace to be registered.</param>
        /// <param name="generator">The IRuleSetGenerator instance</param>
        public void RegisterRuleSetGenerator(string namespaceURI, IRuleSetGenerator generator)
        {
            // Same replace-on-duplicate behaviour as RegisterValidator.
            this._generators[namespaceURI] = generator;
        }

        /// <summary>
        /// Unregisters the specified namespace URI validator.
        /// </summary>
        /// <param name="namespaceURI">The namespace to be unregistered</param>
        public void UnregisterValidator(string namespaceURI)
        {
            // Removing a key that isn't present is a no-op. Artifacts in that namespace will then
            // fail validation as unsupported.
            this._validators.Remove(namespaceURI);
        }

        /// <summary>
        /// Unregisters the specified namespace URI rule set generator.
        /// </summary>
        /// <param name="namespaceURI">The namespace to be unregistered</param>
        public void UnregisterRuleSetGenerator(string namespaceURI)
        {
            this._generators.Remove(namespaceURI);
        }

        /// <summary>
        /// Compiles the specified output, following the options, from the artifacts located at the file inputs.
        /// </summary>
        /// <param name="options">A set of compiler options.</param>
        /// <param name="inputs">The path enumeration to the XML artifacts.</param>
        /// <returns>An CompilerResults instance containing the result of the compilation.</returns>
        public CompilerResults Compile(CompilerParameters options, IEnumerable<string> inputs)
        {
            // Checked before anything else, so a missing environment throws rather than being
            // reported in CompilerResults.
            if (_loaderEnvironment == null)
            {
                throw new InvalidOperationException("The compiler does not have an environment.");
            }
            // Option errors end the run before any input is read. _env is not created on this
            // path, so nothing needs clearing.
            CompilerResults optionsResult = ValidateOptions(options);
            if (optionsResult.Failed(options))
            {
                return optionsResult;
            }
            // A new environment for each call discards artifacts, parameters and builders from any
            // earlier run.
            _env = new CompilerEnvironment(_loaderEnvironment);
            DocumentLoader loader = DocumentLoader.CreateDefaultLoader();
            loader.Environment = _loaderEnvironment;
            _elementsFileLocator = new Dictionary<XmlElement, string>();
            IList<XmlElement> documents = new List<XmlElement>();
            // Each path is loaded in turn. A load failure is recorded and the loop carries on, so
            // errors from all inputs are gathered before deciding to stop.
            foreach (string inputPath in inputs)
            {
                DocumentLoaderResult result = loader.Load(inputPath);
                if (!result.Succeeded)
                {
                    optionsResult.Combine(new CompilerResults(result.Errors));
                }
                else
                {
                    // A loaded document may hold several rule artifacts; each one is handled
                    // separately.
                    var ruleArtifacts = ILOG.Rules.Xml.XmlRuleUtilities.SelectRuleArtifacts(result.Document);
                    foreach (XmlElement artifact in ruleArtifacts)
                    {
                        RuleProperties properties = _env.RuleModel.PropertiesBuilder.CreateProperties(artifact);
                        RuleArtifactType type = _env.RuleModel.ModelDefinition.GetArtifactType(artifact.NamespaceURI);
                        ILOG.Rules.Model.RuleArtifact artifactInfo = new ILOG.Rules.Model.RuleArtifact(type, properties);
                        // Only this overload records the source path, since the element overload
                        // has no file to point to.
                        artifactInfo.SourcePath = inputPath;
                        // Every artifact found is added to CompilerInputs, even one that is later
                        // filtered out; only accepted ones also go into Artifacts and the compile
                        // list.
                        _env.CompilerInputs.Add(artifactInfo);
                        // A null query accepts everything. Otherwise the query is tested against
                        // the properties built from the artifact, before the event is raised.
                        if (options.ExtractionQuery == null || options.ExtractionQuery.Validate(properties))
                        {
                            if (AcceptRuleArtifact(artifactInfo))
                            {
                                // Stores the path lookup used later by HandleValidationEvent,
                                // keyed on the same element instance that CompileCore will
                                // validate.
                                _elementsFileLocator[artifact] = inputPath;
                                documents.Add(artifact);
                                _env.Artifacts.Add(artifactInfo);
                            }
                        }
                    }
                }
            }
            // Load errors are checked only after all inputs are read. On failure, the state built
            // so far is cleared here because CompileCore, which would otherwise clear it in its
            // finally block, is never reached.
            if (optionsResult.Failed(options))
            {
                DisposeTemporaryResources();
                return optionsResult;
            }

            // Option and load messages (which may include non-failing ones) are merged with the
            // compile result, so callers see everything in one CompilerResults.
            optionsResult.Combine(CompileCore(options, documents));
            return optionsResult;
        }

        /// <summary>
        /// Compiles the specified output, following the options, from the artifacts located at the file inputs.
        /// </summary>
        /// <param name="options">A set of compiler options.</param>
        /// <param name="inputs">An enumerable of XmlElement.</param>
        /// <returns>An CompilerResults instance containing the result of the compilation.</returns>
        public CompilerResults Compile(CompilerParameters options, IEnumerable<XmlElement> inputs)
        {
            // Same entry checks as the path overload. From here on the flow matches it, except
            // that no file locator is built and no SourcePath is set.
            if (_loaderEnvironment == null)
            {
                throw new InvalidOperationException("The compiler does not have an environment.");
            }
            CompilerResults optionsResult = ValidateOptions(options);
            if (optionsResult.Failed(options))
            {
                return optionsResult;
            }
            _env = new CompilerEnvironment(_loaderEnvironment);

            var documents = new List<XmlElement>();

            // Each input element is searched for rule artifacts, just as a loaded document is in
            // the path overload.
            foreach (XmlElement input in inputs)
            {
                var ruleArtifacts = ILOG.Rules.Xml.XmlRuleUtilities.SelectRuleArtifacts(input);
                foreach (XmlElement artifact in ruleArtifacts)
                {
                    RuleProperties properties = _env.RuleModel.PropertiesBuilder.CreateProperties(artifact);
                    RuleArtifactType type = _env.RuleModel.ModelDefinition.GetArtifactType(artifact.NamespaceURI);
                    ILOG.Rules.Model.RuleArtifact artifactInfo = new ILOG.Rules.Model.RuleArtifact(type, properties);
                    // As in the path overload, every artifact goes into CompilerInputs whether or
                    // not it is accepted.
                    _env.CompilerInputs.Add(artifactInfo);
                    if (options.ExtractionQuery == null || options.ExtractionQuery.Validate(properties))
                    {
                        if (AcceptRuleArtifact(artifactInfo))
                        {
                            documents.Add(artifact);
                            _env.Artifacts.Add(artifactInfo);
                        }
                    }
                }
            }
            // Unlike the path overload, earlier option messages are not merged in; only
            // CompileCore's result is returned.
            return CompileCore(options, documents);

        }

        /// <summary>
        /// Runs validation, then the BRX, BRC and assembly stages, each only if options.OutputTypes
        /// asks for it. Results are merged after each stage, and the run stops as soon as Failed
        /// reports failure. Any exception becomes a single internal-error result. The finally block
        /// clears per-run state on every path, so _env is null once Compile returns.
        /// </summary>
        private CompilerResults CompileCore(CompilerParameters options, IEnumerable<XmlElement> inputs)
        {
            try
            {
                // A new list per run, so errors from a previous compilation never leak into this
                // one.
                _validationErrors = new List<ErrorMessage>();
                foreach (var input in inputs)
                {
                    // Set before Validate so that HandleValidationEvent can map errors raised
                    // during this call back to the element's source file.
                    _currentElement = input;
                    IValidator validator;
                    // An unknown namespace returns at once with only that error, and any
                    // validation errors already gathered from earlier inputs are dropped.
                    if (!_validators.TryGetValue(input.NamespaceURI, out validator))
                    {
                        return new CompilerResults(CreateError("RuleSetCompiler.UnsupportedNamespace", input.NamespaceURI));
                    }
                    // The handler is attached only while this element is validated. The removal on
                    // the next line works because a new delegate with the same target and method
                    // compares equal to the one added.
                    validator.ValidationEvent += new EventHandler<ValidationEventArgs>(HandleValidationEvent);
                    validator.Validate(_env, input);
                    validator.ValidationEvent -= new EventHandler<ValidationEventArgs>(HandleValidationEvent);
                }
                // All inputs are validated before the check, so one run reports errors from every
                // artifact rather than stopping at the first.
                CompilerResults validationResult = new CompilerResults(_validationErrors.ToArray());
                if (validationResult.Failed(options))
                {
                    return validationResult;
                }
                // OutputTypes is a flag set; the BRX stage runs independently of the other
                // outputs.
                if ((options.OutputTypes & CompilerOutputTypes.Brx) != 0)
                {
                    validationResult.Combine(GenerateBrx(options, inputs));
                    if (validationResult.Failed(options))
                    {
                        return validationResult;
                    }
                }
                // The BRC stage runs for either flag because GenerateClassLibrary embeds the BRC
                // stream. For example, OutputTypes of Assembly alone still produces a .brc file in
                // the output directory when not generating in memory.
                if ((options.OutputTypes & CompilerOutputTypes.Brc) != 0 || (options.OutputTypes & CompilerOutputTypes.Assembly) != 0)
                {
                    validationResult.Combine(GenerateBrc(options, inputs));
                    if (validationResult.Failed(options))
                    {
                        return validationResult;
                    }
                }
                if ((options.OutputTypes & CompilerOutputTypes.Assembly) != 0)
                {
                    // Passes the in-memory BRC stream merged into validationResult by the BRC
                    // stage. When not generating in memory, this is unused and the BRC file path
                    // is rebuilt from the options instead.
                    validationResult.Combine(GenerateClassLibrary(options, inputs, validationResult.CompiledBrc));
                }
                return validationResult;
            }

            catch (Exception exc)
            {
                // The message and stack trace are joined into one error, so internal failures come
                // back as results instead of escaping Compile.
                return new CompilerResults(CreateError("RuleSetCompiler.InternalError", exc.Message + "\n" + exc.StackTrace));
            }
            finally
            {
                // Runs after every return above, including early failures and exceptions.
                DisposeTemporaryResources();
            }
        }

        // The BRX container is an XML document - composed of a rule set container
        // containing the rule artifacts.
        private CompilerResults GenerateBrx(CompilerParameters options, IEnumerable<XmlElement> inputs)
        {
            // In memory, the artifacts are copied into a new XmlDocument. Otherwise they are
            // streamed to <OutputBaseName>.brx in the output directory. Both branches produce the
            // same layout.
            if (options.GenerateInMemory)
            {
                var document = new XmlDocument();
                document.LoadXml("<RuleSet xmlns=\"http://schemas.ilog.com/Rules/3.0/RuleSet\"/>");
                // Rule-language artifacts sit inside this Rules container. Decision tables and
                // ruleflows are appended directly under the RuleSet root. The container is created
                // even when there are no rules.
                XmlElement ruleContainer = (XmlElement) document.DocumentElement.AppendChild(document.CreateElement("Rules", "http://schemas.ilog.com/Rules/7.0/RuleLanguage"));
                foreach (var artifact in inputs.Where(p => p.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/RuleLanguage"))
                {
                    // ImportNode with deep set to true copies the whole artifact subtree into the
                    // new document. Elements owned by another document can't be appended directly.
                    ruleContainer.AppendChild(document.ImportNode(artifact, true));
                    OnArtifactCompiledToBrx(artifact);
                }
                // Order in the output is all rules, then all decision tables, then all ruleflows,
                // whatever the input order.
                foreach (var artifact in inputs.Where(p => p.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/DecisionTable"))
                {
                    document.DocumentElement.AppendChild(document.ImportNode(artifact, true));
                    OnArtifactCompiledToBrx(artifact);
                }
                foreach (var artifact in inputs.Where(p => p.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow"))
                {
                    document.DocumentElement.AppendChild(document.ImportNode(artifact, true));
                    OnArtifactCompiledToBrx(artifact);
                }

                // Only CompiledBrx is set; no path is returned for in-memory output.
                return new CompilerResults { CompiledBrx = document };
            }
            else
            {
                var settings = new XmlWriterSettings();
                settings.CloseOutput = true;
                settings.Indent = true;
                string path = GetBrxPath(options);
                // XmlWriter.Create with a path creates or overwrites the file. Disposing the
                // writer at the end of the using block closes it, including on the early return
                // inside.
                using (var output = XmlWriter.Create(path, settings))
                {
                    output.WriteStartElement("RuleSet", "http://schemas.ilog.com/Rules/3.0/RuleSet");
                    output.WriteStartElement("Rules", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
                    foreach (var artifact in inputs.Where(p => p.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/RuleLanguage"))
                    {
                        artifact.WriteTo(output);
                        OnArtifactCompiledToBrx(artifact);
                    }
                    // Closes the Rules container so that decision tables and ruleflows below are
                    // written as siblings of it, matching the in-memory layout.
                    output.WriteEndElement();
                    foreach (var artifact in inputs.Where(p => p.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/DecisionTable"))
                    {
                        artifact.WriteTo(output);
                        OnArtifactCompiledToBrx(artifact);
                    }
                    foreach (var artifact in inputs.Where(p => p.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow"))
                    {
                        artifact.WriteTo(output);
                        OnArtifactCompiledToBrx(artifact);
                    }
                    // Closes the RuleSet root element.
                    output.WriteEndElement();
                    return new CompilerResults { PathToBrx = path };
                }

            }
        }

        /// <summary>
        /// Extension point called once per artifact as it is added to the BRX output, in the output
        /// order above. It does nothing by default.
        /// </summary>
        protected virtual void OnArtifactCompiledToBrx(XmlElement artifact)
        {
        }

        // The BRC container is a concatenation of:
        //  - a signature and a version,
        //  - the compression type used for the ruleset,
        //  - the file resources,
        //  - the ruleset input, output and input/output parameters,
        //  - the artifact properties,
        //  - and then the encoded ruleset.
        // That whole stuff is being delivered gzipped
        private CompilerResults GenerateBrc(CompilerParameters options, IEnumerable<XmlElement> inputs)
        {
            // The encoder is stored in the shared environment before any generator runs, so
            // generators working through _env can reach it. Its WriteTo writes the encoded ruleset
            // at the end of the container.
            var rulesetBuilder = new BinaryRuleSetEncoder(_env.BusinessObjectModel);
            this._env.RuleSetBuilder = rulesetBuilder;
            // Every artifact is prepared before any is generated. A namespace without a generator
            // stops the stage here, before anything is written.
            foreach (var input in inputs)
            {
                IRuleSetGenerator generator;
                if (!_generators.TryGetValue(input.NamespaceURI, out generator))
                {
                    return new CompilerResults(CreateError("RuleSetCompiler.UnsupportedNamespace"));
                }
                generator.Prepare(_env, input);
            }
            // Every namespace was already found in the Prepare loop, so the direct indexer lookups
            // here cannot miss. Non-ruleflow artifacts are generated first and ruleflows last.
            foreach (var input in inputs.Where(p => p.NamespaceURI != "http://schemas.ilog.com/Rules/7.0/Ruleflow"))
            {
                this._generators[input.NamespaceURI].Generate(_env, input);
                OnArtifactCompiledToBrc(input);
            }
            foreach (var input in inputs.Where(p => p.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow"))
            {
                this._generators[input.NamespaceURI].Generate(_env, input);
                OnArtifactCompiledToBrc(input);
            }

            // path stays null in memory, so only one of PathToBrc or CompiledBrc is set in the
            // result.
            string path = null;
            Stream stream;
            if (options.GenerateInMemory)
            {
                stream = new MemoryStream();
            }
            else
            {
                path = GetBrcPath(options);
                stream = File.Create(path);
            }
            // Disposing the BinaryWriter closes the GZipStream, which flushes the compressed data
            // and closes the underlying file or memory stream. All header fields below are written
            // uncompressed into the gzip stream in this order.
            using (var output = new BinaryWriter(new GZipStream(stream, CompressionMode.Compress)))
            {
                // Signature
                output.Write((byte)'B');
                // With the previous and next writes, these three single bytes form the container
                // signature.
                output.Write((byte)'R');
                output.Write((byte)'C');
                // Version major
                const byte BRC_MAJOR_VERSION = 3;
                // Byte composed of version major (4 most significant bits) plus version
                // minor (4 least significant bits).
                byte version = (byte)((BRC_MAJOR_VERSION << 4) | 0x01);
                // With major 3 and minor 1 this is (3 << 4) | 1 = 0x31, or 49. BinaryWriter.Write
                // on the empty string that follows writes just a zero length-prefix byte.
                output.Write(version);
                // Compression type, uncompressed for now.
                output.Write("");
                // File resources (new BRC version)
                if (!options.EmbedArtifactProperties || options.RuleModelExtensions == null
                    || options.RuleModelExtensions.Length == 0)
                {
                    // Extension resources go into the container only when artifact properties are
                    // embedded and at least one extension is given. In every other case a count of
                    // 0 is written as a 4-byte int.
                    output.Write(0); // file resource count
                }
                else
                {
                    // Count first, then one length-prefixed string per extension, in option order.
                    output.Write(options.RuleModelExtensions.Length);
                    foreach (var ext in options.RuleModelExtensions)
                    {
                        // write in characters
                        string data = ext.Data;
                        // For File extensions, Data is a path and the file's whole text is
                        // written. For other types, Data itself is written.
                        if (ext.ExtensionType == RuleModelExtensionType.File)
                        {
                            using (var input = File.OpenText(ext.Data))
                            {
                                data = input.ReadToEnd();
                            }
                        }
                        output.Write(data);
                    }
                }

                // Input parameter count (new BRC version)
                var inputParameters = _env.RuleModel.Parameters.Where(p => p.Mode == RuleSetParameterModes.In);
                // Each parameter group is written as an int count followed by name/type string
                // pairs. The same Where query is run once for Count and once more for the loop, so
                // both see the same model.
                output.Write(inputParameters.Count());
                foreach (var ruleSetParameter in inputParameters)
                {
                    output.Write(IrlUtilities.EncodeRuleSetParameterName(ruleSetParameter.Name)); // name, as the rules name it
                    output.Write(GetNativeType(ruleSetParameter.Type)); // type
                }
                // Output parameter count (new BRC version)
                var outputParameters = _env.RuleModel.Parameters.Where(p => p.Mode == RuleSetParameterModes.Out);
                // Output parameters use the same count-then-pairs layout as input parameters.
                output.Write(outputParameters.Count());
                foreach (var ruleSetParameter in outputParameters)
                {
                    output.Write(IrlUtilities.EncodeRuleSetParameterName(ruleSetParameter.Name)); // name, as the rules name it
                    output.Write(GetNativeType(ruleSetParameter.Type)); // type
                }
                // InOut parameter count (new BRC version)
                var inOutParameters = _env.RuleModel.Parameters.Where(p => p.Mode == RuleSetParameterModes.InOut);
                // In/out parameters come last, again as a count followed by name and type pairs.
                output.Write(inOutParameters.Count());
                foreach (var ruleSetParameter in inOutParameters)
                {
                    output.Write(IrlUtilities.EncodeRuleSetParameterName(ruleSetParameter.Name)); // name, as the rules name it
                    output.Write(GetNativeType(ruleSetParameter.Type)); // type
                }

                // The count covers all inputs. The two loops below write one properties string per
                // input, first non-ruleflow artifacts and then ruleflows, the same order used for
                // Generate above.
                output.Write(inputs.Count());
                foreach (var input in inputs.Where(p => p.NamespaceURI != "http://schemas.ilog.com/Rules/7.0/Ruleflow"))
                {
                    output.Write(ArtifactPropertiesToString(options, input));
                }

                foreach (var input in inputs.Where(p => p.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow"))
                {
                    output.Write(ArtifactPropertiesToString(options, input));
                }

                // With no artifacts, two zero ints are written in place of the encoded ruleset.
                if (inputs.Any())
                {
                    rulesetBuilder.WriteTo(output);
                }
                else
                {
                    output.Write((int)0);
                    output.Write((int)0);
                }
            }
            // Once the using block has closed the memory stream, ToArray still returns its bytes.
            // Copying them into a new, open MemoryStream gives callers a readable stream
            // positioned at 0.
            CompilerResults results = new CompilerResults();
            if (options.GenerateInMemory)
            {
                results.CompiledBrc = new MemoryStream(((MemoryStream)stream).ToArray());
            }
            else
            {
                results.PathToBrc = path;
            }
            return results;
        }

        /// <summary>
        /// Looks up the referenced type in the business object model and returns its translation
        /// when it has a non-empty one; otherwise the name is written unchanged. The map indexer
        /// returns null for names it doesn't hold, and the ?? then falls back to the original name.
        /// </summary>
        private string GetNativeType(string typeName)
        {
            // A type name (a C# alias read as its .NET name) is replaced by its translation when one
            // exists; otherwise the name is written unchanged.
            BomType type = BusinessModel.BomUtilities.FindReferencedType(_env.BusinessObjectModel,
                (string)ILOG.CoreRuleEngine.Bom.Util.IlrModelUtilities.DOTNET_SHORTNAME2FQN_MAP[typeName] ?? typeName);
            // A type that isn't found, or a translation that is null or empty, both fall through
            // to returning the original typeName.
            string result = type == null ? null : type.GetTranslation();
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }
            return typeName;
        }

        /// <summary>
        /// Extension point called once per artifact right after its generator runs, non-ruleflow
        /// artifacts first. It does nothing by default.
        /// </summary>
        protected virtual void OnArtifactCompiledToBrc(XmlElement artifact)
        {

        }

        // The DLL file contains:
        //  - the BRC stream converted to an embedded resource.
        //  - the RuleSet class whose constructor just load the embedded BRC
        //    container.
        //  - the assembly info section with the options AssemblyInfos property.
        private CompilerResults GenerateClassLibrary(CompilerParameters options, IEnumerable<XmlElement> inputs, Stream compiledBrc)
        {
            // Compiles two C# sources in one pass: the ruleset class built from an embedded
            // template, and an assembly-attribute file. The BRC container is embedded as a
            // resource, and any file-based extension schemas are embedded too.
            var provider = new CSharpCodeProvider();
            var parameters = new System.CodeDom.Compiler.CompilerParameters();
            // Reference the Rules DLL
            parameters.ReferencedAssemblies.Add(RulesDllPath);
            parameters.ReferencedAssemblies.Add(RuleEngineDllPath);
            parameters.ReferencedAssemblies.Add("System.Xml.dll");
            // Output assembly, none in memory
            parameters.OutputAssembly = options.GenerateInMemory ? null : GetDllPath(options);
            parameters.GenerateInMemory = options.GenerateInMemory;
            parameters.IncludeDebugInformation = options.IncludeDebugInformation;
            // Embed the BRC container. In memory it was never written, so its bytes go to a
            // temporary file of the name the ruleset class loads.
            string brcPath = options.GenerateInMemory ? Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), Path.GetFileName(options.OutputBaseName + ".brc")) : GetBrcPath(options);
            if (options.GenerateInMemory)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(brcPath));
                // The stream passed in is the copy made in GenerateBrc; ToArray takes all of its
                // bytes regardless of position.
                File.WriteAllBytes(brcPath, ((MemoryStream)compiledBrc).ToArray());
            }
            parameters.EmbeddedResources.Add(brcPath);
            if (options.EmbeddedResources != null && options.EmbeddedResources.Any())
            {
                parameters.EmbeddedResources.AddRange(options.EmbeddedResources);
            }
            if (options.RuleModelExtensions != null && options.RuleModelExtensions.Any())
            {
                // File extensions are embedded under their file names, which is how
                // GetRuleSetConstructorCode reads them back. Non-file extensions are not embedded.
                var paths = options.RuleModelExtensions.Where(p => p.ExtensionType == RuleModelExtensionType.File).Select(p => p.Data);
                parameters.EmbeddedResources.AddRange(paths.ToArray());
            }
            string code = GetRuleSetSourceCode(options);
            // The assembly info source code
            string info = GetAssemblyInfoSourceCode(options);
            // Both source strings are compiled into one assembly, against the rules libraries
            // located by RulesDllPath and RuleEngineDllPath plus System.Xml.
            System.CodeDom.Compiler.CompilerResults results = provider.CompileAssemblyFromSource(parameters, new string[] { code, info });
            results.TempFiles.Delete();
            if (options.GenerateInMemory)
            {
                // The temporary folder is removed only after compiling, since the compiler reads
                // the embedded file from disk.
                Directory.Delete(Path.GetDirectoryName(brcPath), true);
            }
            // Any entry counts here, warnings included. Each one becomes an ErrorMessage with its
            // severity kept, and in that case no assembly is returned.
            if (results.Errors.Count > 0)
            {
                var messages = new ErrorMessage[results.Errors.Count];
                for (int index = 0; index < results.Errors.Count; index++)
                {
                    var resultError = results.Errors[index];
                    var message = new ErrorMessage();
                    message.MessageText = resultError.ErrorText;
                    message.Severity = resultError.IsWarning ? ErrorMessageSeverity.Warning : ErrorMessageSeverity.Error;
                    messages[index] = message;
                }
                return new CompilerResults(messages);
            }
            return new CompilerResults { CompiledAssembly = results.CompiledAssembly, PathToAssembly = parameters.OutputAssembly };
        }

        /// <summary>
        /// Returns one XML string per artifact for the BRC container. With EmbedArtifactProperties,
        /// the artifact's Properties child is serialized as is. Otherwise a minimal Properties
        /// element is built with only the uuid, package and name.
        /// </summary>
        private static string ArtifactPropertiesToString(CompilerParameters options, XmlElement artifact)
        {
            var s = new StringBuilder();
            if (options.EmbedArtifactProperties)
            {
                var props = artifact.Element("Properties");
                using (var tw = new XmlTextWriter(new StringWriter(s)))
                {
                    props.WriteTo(tw);
                }
            }
            else
            {
                var id = ILOG.Rules.Xml.XmlRuleUtilities.GetRuleArtifactGuid(artifact);
                // SecurityElement.Escape replaces &, <, >, " and ' with entities, so a name such
                // as "A&B" is written as "A&amp;B" and the string stays well-formed XML.
                var package = System.Security.SecurityElement.Escape(ILOG.Rules.Xml.XmlRuleUtilities.GetRuleArtifactPackage(artifact));
                var name = System.Security.SecurityElement.Escape(ILOG.Rules.Xml.XmlRuleUtilities.GetRuleArtifactName(artifact));
                var propertiesNamespaceURI = "http://schemas.ilog.com/Rules/1.1/Properties";
                // The outer element takes the artifact's own namespace, while Uuid, Package and
                // Name use the separate properties namespace.
                s.Append("<Properties xmlns=\"" + artifact.NamespaceURI + "\">");
                s.Append("<Uuid xmlns=\"" + propertiesNamespaceURI + "\">" + id.ToString() + "</Uuid>");
                s.Append("<Package xmlns=\"" + propertiesNamespaceURI + "\">" + package + "</Package>");
                s.Append("<Name xmlns=\"" + propertiesNamespaceURI + "\">" + name + "</Name>");
                s.Append("</Properties>");
            }
            return s.ToString();
        }
        /// <summary>
        /// Picks one of two template resources depending on whether a namespace is set, then fills
        /// the template with the namespace (when present), the class name and the constructor body.
        /// ValidateOptions has already checked both names as identifiers.
        /// </summary>
        private string GetRuleSetSourceCode(CompilerParameters options)
        {
            string ruleSetNamespace = options.RuleSetNamespace;
            string ruleSetClassName = options.RuleSetClassName;
            Type type = typeof(RuleSetCompiler);
            if (string.IsNullOrEmpty(ruleSetNamespace))
            {
                // The resource name is scoped to the namespace of the RuleSetCompiler type, so the
                // template must be embedded next to this class.
                var input = type.Assembly.GetManifestResourceStream(type, "RuleSetCodeTemplate");
                var code = new StreamReader(input).ReadToEnd();
                string constructor = GetRuleSetConstructorCode(options);
                return StringExtensions.FormatString(code, ruleSetClassName, constructor);
            }
            else
            {
                var input = type.Assembly.GetManifestResourceStream(type, "RuleSetCodeTemplateNS");
                var code = new StreamReader(input).ReadToEnd();
                string constructor = GetRuleSetConstructorCode(options);
                return StringExtensions.FormatString(code, ruleSetNamespace, ruleSetClassName, constructor);
            }
        }

        /// <summary>
        /// Builds the constructor body of the generated ruleset class. It declares In, then Out,
        /// then InOut parameters, loads any file-based extension schemas from the assembly's
        /// resources, and finally loads the embedded BRC by its file name.
        /// </summary>
        private string GetRuleSetConstructorCode(CompilerParameters options)
        {
            var code = new StringBuilder();
            foreach (var p in _env.RuleModel.Parameters.Where(x => x.Mode == RuleSetParameterModes.In))
            {
                // Name (as the rules name it) and type are pasted straight into C# string literals.
                // A quote or backslash in the type would break the generated source.
                code.AppendLine("DeclareParameter(\"" + IrlUtilities.EncodeRuleSetParameterName(p.Name) + "\", \"" + p.Type + "\", ParameterModifiers.In);");
            }
            foreach (var p in _env.RuleModel.Parameters.Where(x => x.Mode == RuleSetParameterModes.Out))
            {
                code.AppendLine("DeclareParameter(\"" + IrlUtilities.EncodeRuleSetParameterName(p.Name) + "\", \"" + p.Type + "\", ParameterModifiers.Out);");
            }
            foreach (var p in _env.RuleModel.Parameters.Where(x => x.Mode == RuleSetParameterModes.InOut))
            {
                code.AppendLine("DeclareParameter(\"" + IrlUtilities.EncodeRuleSetParameterName(p.Name) + "\", \"" + p.Type + "\", ParameterModifiers.In | ParameterModifiers.Out);");
            }
            if (options.RuleModelExtensions != null && options.RuleModelExtensions.Any())
            {
                var fileExtensions = options.RuleModelExtensions.Where(p => p.ExtensionType == RuleModelExtensionType.File).Select(p => p.Data);
                // One XmlSchema.Read line is emitted per File extension. If every extension is of
                // another type, the array is empty but LoadSchemas is still called.
                code.AppendLine("XmlSchema[] extensionSchemas = new XmlSchema[] {");
                foreach (var fileExtension in fileExtensions)
                {
                    string name = Path.GetFileName(fileExtension);
                    code.AppendLine("XmlSchema.Read(GetType().Assembly.GetManifestResourceStream(\"" + name + "\"), null),");
                }
                code.AppendLine("};");
                code.AppendLine("LoadSchemas(extensionSchemas);");
            }
            // Must match the resource file name used in GenerateClassLibrary, where both derive
            // from OutputBaseName the same way.
            string brc = Path.GetFileName(options.OutputBaseName + ".brc");
            code.AppendLine("LoadBinaryRuleSet(GetType().Assembly.GetManifestResourceStream(\"" + brc + "\"));");
            return code.ToString();
        }

        /// <summary>
        /// Each manifest entry becomes one assembly attribute: the key is the attribute name and
        /// the value is pasted in unchanged as its argument list. For example, key AssemblyTitle
        /// with value "\"Rules\"" yields [assembly: AssemblyTitle("Rules")].
        /// </summary>
        private string GetAssemblyInfoSourceCode(CompilerParameters options)
        {
            var code = new StringBuilder();
            code.AppendLine("using System.Reflection;");
            code.AppendLine("using System.Runtime.CompilerServices;");
            foreach (var item in options.OutputAssemblyManifest)
            {
                code.AppendLine("[assembly: " + item.Key + "(" + item.Value + ")]");
            }
            return code.ToString();
        }

        /// <summary>
        /// Raises RuleArtifactCompiling and returns the Accept flag as handlers leave it. With no
        /// subscribers, the flag keeps whatever value the args object starts with.
        /// </summary>
        private bool AcceptRuleArtifact(ILOG.Rules.Model.RuleArtifact artifact)
        {
            RuleArtifactCompilingEventArgs e = new RuleArtifactCompilingEventArgs(artifact);
            if (this.RuleArtifactCompiling != null)
            {
                this.RuleArtifactCompiling(this, e);
            }
            return e.Accept;
        }

        /// <summary>
        /// Drops every per-run reference so a later Compile starts clean. The registered validators
        /// and generators are kept.
        /// </summary>
        private void DisposeTemporaryResources()
        {
            this._env = null;
            this._validationErrors = null;
            this._elementsFileLocator = null;
            this._currentElement = null;
        }

        /// <summary>
        /// Search order: the public assemblies directory, then a "Public Assemblies" folder beside
        /// the entry assembly, then the entry assembly's own folder. The last fallback is the
        /// location of the already loaded assembly that defines RuleEngineBase.
        /// </summary>
        private static string RuleEngineDllPath
        {
            get
            {
                string path = Path.Combine(RulesEnvironment.PublicAssembliesDirectory, "ILOG.Rules.RuleEngine.dll");
                if (File.Exists(path))
                {
                    return path;
                }
                // GetEntryAssembly can return null, for example when called from unmanaged code,
                // in which case both folder probes are skipped.
                string entryPath = Assembly.GetEntryAssembly() != null ? Assembly.GetEntryAssembly().Location : null;
                if (!string.IsNullOrEmpty(entryPath))
                {
                    path = Path.Combine(Path.GetDirectoryName(entryPath), @"Public Assemblies\ILOG.Rules.RuleEngine.dll");
                    if (File.Exists(path))
                    {
                        return path;
                    }
                    path = Path.Combine(Path.GetDirectoryName(entryPath), "ILOG.Rules.RuleEngine.dll");
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
                return typeof(RuleEngineBase).Assembly.Location;
            }
        }

        /// <summary>
        /// Same search order as RuleEngineDllPath, with the fallback being the assembly that
        /// defines the Rule type.
        /// </summary>
        private static string RulesDllPath
        {
            get
            {
                string path = Path.Combine(RulesEnvironment.PublicAssembliesDirectory, "ILOG.Rules.dll");
                if (File.Exists(path))
                {
                    return path;
                }
                string entryPath = Assembly.GetEntryAssembly() != null ? Assembly.GetEntryAssembly().Location : null;
                if (!string.IsNullOrEmpty(entryPath))
                {
                    path = Path.Combine(Path.GetDirectoryName(entryPath), @"Public Assemblies\ILOG.Rules.dll");
                    if (File.Exists(path))
                    {
                        return path;
                    }
                    path = Path.Combine(Path.GetDirectoryName(entryPath), "ILOG.Rules.dll");
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
                return typeof(ILOG.Rules.Rule).Assembly.Location;
            }
        }

        /// <summary>
        /// Collects every validation error, whatever its severity. When the path locator exists,
        /// the error's Url is set to the source file of the element being validated.
        /// </summary>
        private void HandleValidationEvent(object sender, ValidationEventArgs e)
        {
            _validationErrors.Add(e.Error);
            if (_elementsFileLocator != null)
            {
                e.Error.Url = _elementsFileLocator[_currentElement];
            }
        }

        /// <summary>
        /// Returns the first problem found as a single error, or an empty result. Directory and
        /// base name are required only when writing files. The class name must be an identifier
        /// only for assembly output, and a namespace, if given, must be a qualified identifier.
        /// </summary>
        private static CompilerResults ValidateOptions(CompilerParameters options)
        {
            if (string.IsNullOrEmpty(options.OutputDirectory) && !options.GenerateInMemory)
            {
                return new CompilerResults(CreateError("RuleSetCompiler.InvalidOutputDirectory"));
            }
            if (string.IsNullOrEmpty(options.OutputBaseName) && !options.GenerateInMemory)
            {
                return new CompilerResults(CreateError("RuleSetCompiler.InvalidOutputBaseName"));
            }
            if ((options.OutputTypes & CompilerOutputTypes.Assembly) != 0)
            {
                if (string.IsNullOrEmpty(options.RuleSetClassName))
                {
                    return new CompilerResults(CreateError("RuleSetCompiler.MissingRulesetName"));
                }
                if (!CompilerHelpers.IsIdentifier(options.RuleSetClassName))
                {
                    return new CompilerResults(CreateError("RuleSetCompiler.RulesetName.InvalidIdentifier"));
                }
                if (!string.IsNullOrEmpty(options.RuleSetNamespace) && !CompilerHelpers.IsQualifiedIdentifier(options.RuleSetNamespace))
                {
                    return new CompilerResults(CreateError("RuleSetCompiler.RulesetNamespace.InvalidIdentifier"));
                }
            }
            return new CompilerResults();
        }

        /// <summary>
        /// The message text is looked up in the shell resources by key and formatted with vals. The
        /// source is always "RuleSetCompiler" and the severity Error.
        /// </summary>
        private static ErrorMessage CreateError(string key, params object[] vals)
        {
            return new ErrorMessage(ErrorMessageSeverity.Error, "RuleSetCompiler", ShellResources.GetString(key, vals));
        }

        private static string GetBrxPath(CompilerParameters options)
        {
            // For example, directory "bin" and base name "Loans" give "bin\Loans.brx" on Windows,
            // following Path.Combine.
            return Path.Combine(options.OutputDirectory, options.OutputBaseName + ".brx");
        }

        private static string GetBrcPath(CompilerParameters options)
        {
            // Also used by GenerateClassLibrary to find the file to embed when not generating in
            // memory.
            return Path.Combine(options.OutputDirectory, options.OutputBaseName + ".brc");
        }

        private static string GetDllPath(CompilerParameters options)
        {
            // Used as the output assembly path only when not generating in memory.
            return Path.Combine(options.OutputDirectory, options.OutputBaseName + ".dll");
        }

    }
}
