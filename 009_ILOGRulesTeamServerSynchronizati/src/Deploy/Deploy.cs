/*
 * Compiles rule artifacts read from a team server into a BRC and writes it to the caller's output
 * stream. DoWork calls Initialize, which opens a transaction on the artifact manager, loads every
 * descriptor and artifact into a rule model and stops at a duplicate. It then calls Compile, which
 * sets up the business model and compiler options and runs the compiler. During compilation a
 * compiler callback lets RuleElementDeploying subscribers veto each artifact and records the
 * accepted Guids; after the BRC is copied, those Guids drive the RuleElementDeployed event. Errors
 * go both into DeploymentResults and to the Notification, and the transaction is ended on every
 * path, including when an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using ILOG.Rules.BusinessModel;
using ILOG.Rules.Compilers;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;
using ILOG.Rules.Query;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization.Deploy
{
    /// <summary>
    /// Reads rule artifacts through the rule artifact manager of a team server driver.
    /// Compiles the artifacts and writes the resulting BRC to a stream provided by this deployer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Deploy
    {
        /// <summary>
        /// Private backing delegates for the public events; the explicit accessors below combine
        /// into them so the class can test them for null and invoke them.
        /// </summary>
        private event RuleElementDeployingEventHandler RuleElementDeployingEvent;
        private event RuleElementDeployedEventHandler RuleElementDeployedEvent;

        private BomModel _businessModel;
        private readonly bool _embedRuleProperties;
        /// <summary>
        /// Guids accepted by Compiler_RuleArtifactCompiling, in acceptance order; the list keeps
        /// repeats, so a Guid accepted twice raises RuleElementDeployed twice.
        /// </summary>
        private readonly List<Guid> _deployedArtifactGuids;
        /// <summary>
        /// Keyed by artifact Uuid; Dictionary.Add throws on a repeated Uuid, and that exception is
        /// logged and rethrown by Initialize's catch.
        /// </summary>
        private readonly Dictionary<Guid, RuleArtifact> _inputArtifacts;
        private readonly Stream _filter;
        private readonly IRuleArtifactManager _manager;
        private readonly Notification _notification;
        private readonly Stream _output;
        private DeploymentResults _results;
        private RuleModel _ruleModel;

        /// <summary>A rule artifact may be deployed multiple times through several ruleset
        /// archive. We cope with it by listening the event raised by the compiler when
        /// it compiles the artifacts.</summary>
        public event RuleElementDeployingEventHandler RuleElementDeploying
        {
            // Delegate.Combine and Delegate.Remove rebuild the backing multicast delegate, and the
            // result is stored back in the private field.
            add { this.RuleElementDeployingEvent = (RuleElementDeployingEventHandler)Delegate.Combine(this.RuleElementDeployingEvent, value); }
            remove
            {
                this.RuleElementDeployingEvent = (RuleElementDeployingEventHandler)Delegate.Remove(RuleElementDeployingEvent, value);
            }
        }

        /// <summary>A rule artifact may be deployed multiple times through several ruleset
        /// archive. We cope with it by listening the event raised by the compiler when
        /// it compiles the artifacts.</summary>
        public event RuleElementDeployedEventHandler RuleElementDeployed
        {
            add { this.RuleElementDeployedEvent = (RuleElementDeployedEventHandler)Delegate.Combine(this.RuleElementDeployedEvent, value); }
            remove
            {
                RuleElementDeployedEvent = (RuleElementDeployedEventHandler)Delegate.Remove(RuleElementDeployedEvent, value);
            }
        }

        /// <summary>
        /// Constructor to deploy and update an existing BRC.
        /// </summary>
        /// <param name="output">The stream where the BRC will be written (must be writable)</param>
        /// <param name="driver">The facility to process from</param>
        /// <param name="filter">The stream containing rule artifact descriptors used for partial deployment</param>
        /// <param name="embedRuleProperties">true if the rule properties must be embedded in the BRC</param>
        /// <param name="notification">The object notified of warning, errors and progress</param>
        public Deploy(Stream output, ITeamServerDriver driver, Stream filter, bool embedRuleProperties, Notification notification)
        {
            _embedRuleProperties = embedRuleProperties;
            _deployedArtifactGuids = new List<Guid>();
            _inputArtifacts = new Dictionary<Guid, RuleArtifact>();
            _filter = filter;
            TeamServerDriverFactory factory = driver.Factory;
            // The artifact manager is built by the driver's own factory, using that factory's
            // default new-artifact policy for an empty name.
            _manager = factory.GetRuleArtifactManager(driver, factory.GetDefaultNewArtifactPolicy(string.Empty));
            _notification = notification;
            _output = output;
        }

        /// <summary>
        /// Launch the request work to compile the rule artifact and deploy
        /// the resulted BRC in the stream provided for it.
        /// </summary>
        /// <returns>A DeploymentResults describing any errors</returns>
        public DeploymentResults DoWork()
        {
            // The finally block ends the manager transaction even when Initialize rethrows or
            // Compile throws, so the transaction opened in Initialize is always closed.
            try
            {
                // Compile runs only when Initialize returns true, that is, when there was at least
                // one descriptor and no duplicate artifact.
                if (Initialize()) Compile();
            }
            finally
            {
                this._manager.EndTransaction(this._notification, false, null);
            }
            // When there were no descriptors, the results created in Initialize are returned
            // empty.
            return this._results;
        }

        private bool Initialize()
        {
            // A fresh result object is created for each run, before anything can fail.
            _results = new DeploymentResults();
            try
            {
                this._manager.BeginTransaction(this._notification);
                var ruleDescriptors = this._manager.GetRuleArtifactDescriptors(this._notification, null).ToList();
                // With no descriptors the method returns false, so nothing is compiled and no
                // error is recorded.
                if (ruleDescriptors.Count == 0)
                {
                    return false;
                }
                // The user schemas are initialized before the artifacts are fetched and before the
                // rule model is built from those schemas.
                this._manager.InitializeUserSchemas(this._notification, this._manager.UserSchemas);
                var ruleArtifacts = this._manager.GetRuleArtifacts(this._notification, ruleDescriptors);
                _ruleModel = RuleArtifactDocument.GetRuleModel(_manager.UserSchemas, this._manager.RuleSetParameters);
                foreach (RuleArtifact ruleArtifact in ruleArtifacts)
                {
                    RuleArtifactDescriptor ruleArtifactDescriptor = ruleArtifact.Descriptor;
                    var duplicate = _ruleModel.FindRuleArtifact(ruleArtifactDescriptor.FullName);
                    // An artifact counts as a duplicate only when one with the same full name and
                    // the same Guid is already in the rule model; the first duplicate records an
                    // error and stops the whole load.
                    if (duplicate != null && duplicate.Guid == ruleArtifactDescriptor.Uuid)
                    {
                        var msg = string.Format(TeamServerSynchronizationResources.GetString("Deploy.DuplicatedArtifact"), ruleArtifactDescriptor.FullName);
                        this._notification.Message(Notification.MessageLevel.Error, msg);
                        var error = new DeploymentError() { FileName = ruleArtifactDescriptor.ContainerDescriptor.FullName, ErrorText = msg };
                        if (!_results.Errors.Contains(error))
                        {
                            _results.Errors.AddInternal(error);
                        }
                        return false;
                    }
                    this._ruleModel.AddRuleArtifact(ruleArtifact.RuleModelArtifact);
                    this._inputArtifacts.Add(ruleArtifact.Uuid, ruleArtifact);
                    // Progress advances by one step for each artifact added.
                    this._notification.Progressing(1, null);
                }
            }
            catch (Exception exception)
            {
                const string Formatter = "Deploy.InitalizationError";
                this._notification.Message(Notification.MessageLevel.Error, string.Format(TeamServerSynchronizationResources.GetString(Formatter), exception.Message));
                // The error is logged and the exception is rethrown unchanged; DoWork's finally
                // still ends the transaction.
                throw;
            }
            _businessModel = _manager.BusinessObjectModel;
            // The merge happens after the loop, so the runtime model reflects every artifact added
            // to the rule model.
            _businessModel.MergeModel(RuntimeModel.GetModel(_manager.BusinessObjectModel, this._ruleModel));
            return true;
        }

        private void Compile()
        {
            RuleArtifactCollection ruleArtifacts = _ruleModel.AllArtifacts;
            // The locale comes from the first artifact's Locale property in the given namespace;
            // en-US is used only when the model holds no artifacts.
            CultureInfo locale = ruleArtifacts.Count == 0 ? CultureInfo.GetCultureInfo("en-US") : (CultureInfo)ruleArtifacts[0].Properties["Locale", "http://schemas.ilog.com/Rules/1.1/Properties"];
            // A localizable business model simply takes the locale as its language; otherwise the
            // boot vocabulary for that locale is imported into it.
            if (_businessModel.Localizable)
            {
                _businessModel.Language = locale;
            }
            else
            {
                BomUtilities.ImportBootVocabulary(_businessModel, locale);
            }
            var compiler = new RuleSetCompiler { LoaderEnvironment = new LoaderEnvironment(this._businessModel, this._ruleModel, locale) };
            var parameters = new CompilerParameters
            {
                GenerateInMemory = true,
                EmbedArtifactProperties = this._embedRuleProperties,
                TreatWarningsAsErrors = false,
                IncludeDebugInformation = false,
                OutputTypes = CompilerOutputTypes.Brc,
            };
            var userSchemas = this._manager.UserSchemas;
            if (!string.IsNullOrEmpty(userSchemas))
            {
                // Every xs:schema element found anywhere in the user schema XML becomes one
                // RuleModelExtension; for example, two schema elements give an array of two
                // extensions.
                var userSchemasRoot = XElement.Parse(userSchemas);
                XNamespace ns = "http://www.w3.org/2001/XMLSchema";
                var schemas = userSchemasRoot.Descendants(ns + "schema");
                var extensions = schemas.Select(sc => RuleModelExtension.FromXml(sc.ToString()));
                parameters.RuleModelExtensions = extensions.ToArray();
            }
            // A filter stream turns into an extraction query, so only the artifacts it selects are
            // compiled for a partial deployment.
            if (this._filter != null) parameters.ExtractionQuery = RuleQuery.Create(this._ruleModel, this._filter);
            // The handler is attached before Compile is called, so it sees each artifact the
            // compiler is about to compile.
            compiler.RuleArtifactCompiling += Compiler_RuleArtifactCompiling;

            // The source is every loaded artifact; the filter and the Deploying handlers decide
            // which of them end up in the BRC.
            var rules = from x in _inputArtifacts.Values
                        select x.Content;

            CompilerResults results = compiler.Compile(parameters, rules);
            var ok = true;
            // Every error is reported, including those after a blocking one; ok becomes false as
            // soon as any ReportError call returns true.
            foreach (ILOG.Rules.Utilities.ErrorMessage error in results.Errors)
            {
                ok = ReportError(error) ? false : ok;
            }
            if (ok)
            {
                try
                {
                    // The BRC is copied before any Deployed event is raised, so when copying
                    // throws, no Deployed event fires.
                    this.CopyResult(results.CompiledBrc);
                    if (this.RuleElementDeployedEvent != null)
                    {
                        foreach (var ruleArtifactGuid in this._deployedArtifactGuids)
                        {
                            var ruleArtifact = this._inputArtifacts[ruleArtifactGuid];
                            var eventArgs = new RuleElementDeployedEventArgs(ruleArtifact.RuleModelArtifact.Properties);
                            this.OnRuleElementDeployed(eventArgs);
                        }
                    }
                }
                catch (Exception e)
                {
                    const string Formatter = "Deploy.CompilationError";
                    var text = string.Format(TeamServerSynchronizationResources.GetString(Formatter), e.Message);
                    this._notification.Message(Notification.MessageLevel.Error, text);
                    if (this._results != null)
                    {
                        var error = new DeploymentError { ErrorText = text };
                        if (!_results.Errors.Contains(error))
                        {
                            _results.Errors.AddInternal(error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="RuleElementDeploying"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RuleElementDeployingEventArgs"/> that contains the event data.</param>
        protected virtual void OnRuleElementDeploying(RuleElementDeployingEventArgs e)
        {
            if (RuleElementDeployingEvent != null)
            {
                RuleElementDeployingEvent(this, e);
            }
        }
        /// <summary>
        /// Raises the <see cref="RuleElementDeployed"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RuleElementDeployedEventArgs"/> that contains the event data.</param>
        protected virtual void OnRuleElementDeployed(RuleElementDeployedEventArgs e)
        {
            if (RuleElementDeployedEvent != null)
            {
                RuleElementDeployedEvent(this, e);
            }
        }

        // Handle the event raised by the compiler when it is going to compile
        // an artifact according to our filter and ruleset parameters
        private void Compiler_RuleArtifactCompiling(object sender, RuleArtifactCompilingEventArgs e)
        {
            // With subscribers, the artifact is accepted according to CanDeploy as it stands after
            // every handler has run; without subscribers, every artifact is accepted.
            if (RuleElementDeployingEvent != null)
            {
                var properties = e.RuleArtifact.Properties;
                var ruleEvent = new RuleElementDeployingEventArgs(properties);
                OnRuleElementDeploying(ruleEvent);
                e.Accept = ruleEvent.CanDeploy;
            }
            else
            {
                e.Accept = true; // We accept all artifacts by default
            }
            if (e.Accept)
            {
                var guid = e.RuleArtifact.Guid;
                // Only accepted artifacts are recorded; this list later drives
                // RuleElementDeployed.
                _deployedArtifactGuids.Add(guid);
            }
        }

        /// <summary>
        /// Format and redirect the error message to the deployment specific logger.
        /// </summary>
        /// <returns>True if the error must block the deployment</returns>
        private bool ReportError(ILOG.Rules.Utilities.ErrorMessage msg)
        {
            RuleArtifact artifact;
            var blocking = false;
            Guid guid;
            try
            {
                // The Guid constructor throws when Origin is null or not a Guid, and the lookup
                // throws for a Guid that is not among the loaded artifacts; both cases leave
                // artifact null.
                guid = new Guid(msg.Origin);
                // An artifact is used only when Origin is exactly in lower-case hyphenated "D"
                // form; an upper-case or braced Origin parses, fails the ordinal compare and gives
                // null.
                artifact = string.CompareOrdinal(guid.ToString("D", CultureInfo.InvariantCulture), msg.Origin) == 0 ? _inputArtifacts[guid] : null;
            }
            catch
            {
                artifact = null;
            }
            // With no matching artifact, the file and artifact names are empty strings.
            var filename = artifact == null ? "" : artifact.ContainerDescriptor.FullName;
            var artifactname = artifact == null ? "" : artifact.FullName;
            const string Formatter = "Deploy.CompilationErrorInArtifact";
            if (this._results != null)
            {
                // The artifact name is added to the stored message only when it is known;
                // otherwise the compiler's text is stored as it is.
                var reportedMessage = !string.IsNullOrEmpty(artifactname) ? string.Format(TeamServerSynchronizationResources.GetString(Formatter), msg.MessageText, artifactname) : msg.MessageText;
                var error = new DeploymentError { FileName = filename, ErrorText = reportedMessage };
                if (!this._results.Errors.Contains(error))
                {
                    this._results.Errors.AddInternal(error);
                }
            }
            // The logged text always passes the message, the artifact name and the file name to
            // the format string, even when the names are empty.
            var text = string.Format(TeamServerSynchronizationResources.GetString(Formatter), msg.MessageText, artifactname, filename);
            var severity = msg.Severity;
            // Fatal and SemanticError are the only severities that block deployment; warnings are
            // logged as Warning, and every other severity is logged as Information.
            switch (severity)
            {
                case ILOG.Rules.Utilities.ErrorMessageSeverity.Fatal:
                    this._notification.Message(Notification.MessageLevel.Error, text);
                    blocking = true;
                    break;
                case ILOG.Rules.Utilities.ErrorMessageSeverity.SemanticError:
                    this._notification.Message(Notification.MessageLevel.Error, text);
                    blocking = true;
                    break;
                case ILOG.Rules.Utilities.ErrorMessageSeverity.SemanticInfo:
                    this._notification.Message(Notification.MessageLevel.Information, text);
                    break;
                case ILOG.Rules.Utilities.ErrorMessageSeverity.SemanticVerbose:
                    this._notification.Message(Notification.MessageLevel.Information, text);
                    break;
                case ILOG.Rules.Utilities.ErrorMessageSeverity.SemanticWarning:
                    this._notification.Message(Notification.MessageLevel.Warning, text);
                    break;
                default:
                    this._notification.Message(Notification.MessageLevel.Information, text);
                    break;
            }
            return blocking;
        }

        /// <summary>
        /// Copies the compiled BRC from its current position in 8 KB chunks; the loop ends at the
        /// first read that returns fewer than 8192 bytes, so a 20000-byte stream is copied as 8192,
        /// 8192 and 3616 bytes.
        /// </summary>
        private void CopyResult(Stream brc)
        {
            var buffer = new byte[8 * 1024];
            int count;
            do
            {
                count = brc.Read(buffer, 0, 8 * 1024);
                if (count != 0) this._output.Write(buffer, 0, count);
            }
            while (count == (8 * 1024));
        }
    }
}
