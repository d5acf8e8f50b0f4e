/*
 * Keeps one rule-language parser for each rule project whose business model exists, by listening
 * to the business model provider's lifecycle events. Initialize subscribes the handlers. When a
 * model is created, the handler finds the project's hierarchy in the solution from its GUID, reads
 * the project object, wraps it in a RuleProjectParser, adds it to the shared collection and raises
 * RuleParserCreated. On disposal, RuleParserDisposing is raised first and the parser is then
 * removed. Callers fetch parsers by project GUID, and Close detaches the handlers that Initialize
 * added.
 */
using System;
using System.Collections.Generic;
using ILOG.Rules.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject.RuleParserService
{
    public class RuleProjectParserManager : IRuleParserProviderService
    {
        /// <summary>
        /// Create passes this item id and property id to GetProperty to read the project object
        /// from the root of a project hierarchy.
        /// </summary>
        private const uint RootItemId = 0xFFFFFFFE;
        private const int ProjectObjectPropertyId = -1200;

        private Package package;
        /// <summary>
        /// Keyed by project GUID and built with a back reference to this manager; in this class it
        /// is filled and emptied by the model event handlers.
        /// </summary>
        private RuleProjectParserCollection parsers;


        #region Constructor

        public RuleProjectParserManager(Package package)
        {
            this.package = package;
            this.parsers = new RuleProjectParserCollection(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The service must resolve to an IBusinessModelProviderService: another type makes the
        /// cast throw, and a null result makes the subscriptions throw.
        /// </summary>
        internal void Initialize()
        {
            IBusinessModelProviderService modelProvider = (IBusinessModelProviderService)GetService(Guids.BusinessModelProviderService);
            modelProvider.ModelCreated += new EventHandler<VsProjectEventArgs>(HandleModelCreated);
            modelProvider.ModelDisposing += new EventHandler<VsProjectEventArgs>(HandleModelDisposing);
        }

        internal void Close()
        {
            IBusinessModelProviderService modelProvider = (IBusinessModelProviderService)GetService(Guids.BusinessModelProviderService);
            // Removing freshly built delegates works because delegates compare equal by target and
            // method, so these lines detach the handlers that Initialize added.
            modelProvider.ModelCreated -= new EventHandler<VsProjectEventArgs>(HandleModelCreated);
            modelProvider.ModelDisposing -= new EventHandler<VsProjectEventArgs>(HandleModelDisposing);
        }

        internal ServiceProvider ServiceProvider
        {
            get { return package.ServiceProvider; }
        }

        internal object GetService(Guid guid)
        {
            return package.ServiceProvider.GetService(guid);
        }

        public RuleProjectParser this[Guid ruleProjectGuid]
        {
            get { return Parsers[ruleProjectGuid]; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the list of all opened rule project Rule Language parsers.
        /// </summary>
        public RuleProjectParserCollection Parsers
        {
            get { return parsers; }
        }

        #endregion

        #region Private Methods

        private void HandleModelCreated(object sender, VsProjectEventArgs e)
        {
            IVsSolution solution = package.ServiceProvider.GetSolution();
            IVsHierarchy projectHierarchy = VsipUtilities.GetHierarchyFromGuid(e.ProjectGuid, solution);
            // Create returns null when the hierarchy is null or its project object is not a
            // Project.
            RuleProjectParser parser = Create(projectHierarchy);
            this.Parsers.Add(parser);

            OnRuleParserCreated(e);
        }

        private void HandleModelDisposing(object sender, VsProjectEventArgs e)
        {
            // Raised before removal, so subscribers can still look up the parser by e.ProjectGuid
            // while handling the event.
            OnRuleParserDisposing(e);
            this.Parsers.Remove(Parsers[e.ProjectGuid]);
        }
        private RuleProjectParser Create(IVsHierarchy projHier)
        {
            if (projHier != null)
            {
                object project;
                projHier.GetProperty(RootItemId, ProjectObjectPropertyId, out project);
                Project ruleProject = project as Project;
                if (null != ruleProject)
                    return new RuleProjectParser(ruleProject);
            }
            return null;
        }

        #endregion

        public event EventHandler<VsProjectEventArgs> RuleParserCreated;

        public event EventHandler<VsProjectEventArgs> RuleParserDisposing;

        /// <summary>
        /// Called when a new instance RuleParserService is created.
        /// </summary>
        protected virtual void OnRuleParserCreated(VsProjectEventArgs e)
        {
            // Checked because invoking an event that has no subscribers would throw a
            // NullReferenceException.
            if (RuleParserCreated != null)
                RuleParserCreated(this, e);
        }

        /// <summary>
        /// Called when an instance of RuleParserService is being disposed.
        /// </summary>
        protected virtual void OnRuleParserDisposing(VsProjectEventArgs e)
        {
            if (RuleParserDisposing != null)
                RuleParserDisposing(this, e);
        }

        #region IRuleParserProviderService Members

        /// <summary>
        /// Returns the same parser as the indexer, exposed through the provider interface.
        /// </summary>
        public IRuleParserProvider GetRuleParserProvider(Guid projectGuid)
        {
            return Parsers[projectGuid];
        }

        #endregion
    }
}
