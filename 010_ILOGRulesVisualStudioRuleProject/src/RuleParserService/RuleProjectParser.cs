/*
 * Supplies rule parsers for one project and keeps them in a RuleParserProvider cache, looked up by
 * culture and definition. The cache is invalidated when the project's models change. Open
 * subscribes to business-model, schema-library and rule-set-parameter events from providers found
 * by project guid; Close removes the same subscriptions. Each handler snapshots the affected
 * parsers before clearing or updating them, then raises RuleParserChanged with those old parsers
 * and a reason. GetRuleParser returns a cached parser or builds a new one from the current or
 * localized business model together with the rule model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.VisualStudio.Services;
using ILOG.Rules.VisualStudio.Hierarchy;
using System.Linq;

namespace ILOG.Rules.VisualStudio.RuleProject.RuleParserService
{
    public class RuleProjectParser : IRuleParserProvider
    {
        #region Private members
        private static readonly BomModel EmptyBomModel = new BomModel();
        private static readonly RuleModel EmptyRuleModel = new RuleModel();
        private Project _project;
        /// <summary>
        /// Parser cache shared by every lookup and invalidated by the change handlers.
        /// </summary>
        private readonly RuleParserProvider _parserProvider = new RuleParserProvider();
        #endregion

        #region Constructor
        public RuleProjectParser( Project project )
        {
            _project = project;
        }

        internal void Open()
        {
            // If no provider is found (no service, or an empty project guid), no handler is
            // attached.
            IBusinessModelProvider provider = BusinessModelProvider;
            if ( provider != null )
                provider.ModelChanged += new EventHandler<BusinessModelChangedEventArgs>( HandleModelChanged );
            IRuleModelProvider modelProvider = RuleModelProvider;
            if ( modelProvider != null )
            {
                modelProvider.SchemaLibraryChanged += new EventHandler<EventArgs>( HandleSchemaLibraryChanged );
                modelProvider.RuleSetParametersChanged += new EventHandler<EventArgs>( HandleRuleSetParametersChanged );
            }
        }

        internal void Close()
        {
            IBusinessModelProvider provider = BusinessModelProvider;
            if ( provider != null )
                provider.ModelChanged -= new EventHandler<BusinessModelChangedEventArgs>( HandleModelChanged );
            IRuleModelProvider modelProvider = RuleModelProvider;
            if ( modelProvider != null )
            {
                modelProvider.SchemaLibraryChanged -= new EventHandler<EventArgs>( HandleSchemaLibraryChanged );
                modelProvider.RuleSetParametersChanged -= new EventHandler<EventArgs>( HandleRuleSetParametersChanged );
            }
        }
        #endregion

        #region IRuleParserProvider members
        public CultureInfo CurrentCulture
        {
            get { return _project.CurrentCulture; }
        }

        /// <summary>
        /// Returns the current Business Model
        /// </summary>
        public BomModel BusinessObjectModel
        {
            get { return _project.BusinessObjectModel; }
        }

        /// <summary>
        /// Returns the current Rule Model
        /// </summary>
        public RuleModel RuleModel
        {
            get { return _project.RuleModel; }
        }

        public Project Project
        {
            get { return _project; }
        }

        public Guid ProjectGuid
        {
            get { return _project.ProjectGuid; }
        }

        /// <summary>
        /// Handles the business model changes
        /// </summary>
        void HandleModelChanged( object sender, BusinessModelChangedEventArgs e )
        {
            // The snapshot is taken before any Clear, so listeners receive the parsers that were
            // in use.
            RuleParser[] oldParser = _parserProvider.ToArray();
            switch ( e.Reason )
            {
                // A rename drops every cached parser and reports BusinessModelRenamed.
                case BusinessModelChangedReason.Renamed:
                    _parserProvider.Clear();
                    OnRuleParserChanged( new RuleParserChangedEventArgs( RuleParserChangedReason.BusinessModelRenamed, oldParser, e ) );
                    break;
                // The cache is not cleared here. A preceding ReloadModel, handled in the default
                // branch, already cleared it, so this snapshot holds only parsers created since
                // that clear.
                case BusinessModelChangedReason.RelaodModelFinish:
                    OnRuleParserChanged( new RuleParserChangedEventArgs( RuleParserChangedReason.BusinessModelChange, oldParser, e ) );
                    break;
                default:
                    _parserProvider.Clear();
                    // ReloadModel clears the cache silently; notification waits for
                    // RelaodModelFinish.
                    if ( e.Reason != BusinessModelChangedReason.ReloadModel )
                        OnRuleParserChanged( new RuleParserChangedEventArgs( RuleParserChangedReason.AllParsersChanged, oldParser, e ) );
                    break;
            }
        }

        /// <summary>
        /// Handles the RuleModel parameter changes
        /// </summary>
        void HandleRuleSetParametersChanged( object sender, EventArgs e )
        {
            // The current parameters are copied into a list to build a new variable provider.
            // Cached parsers are kept and only their variable provider is replaced.
            IList<RuleSetParameter> parameters = new List<RuleSetParameter>();
            foreach ( RuleSetParameter p in RuleModel.Parameters )
                parameters.Add( p );
            RuleParser[] oldParser = _parserProvider.ToArray();
            _parserProvider.UpdateVariableProvider( new RuleSetParameterVariableProvider( parameters ) );
            OnRuleParserChanged( new RuleParserChangedEventArgs( RuleParserChangedReason.SpecialVariablesChange, oldParser ) );
        }

        /// <summary>
        /// Handles the schema changes
        /// </summary>
        void HandleSchemaLibraryChanged( object sender, EventArgs e )
        {
            // Only parsers for this one definition are snapshot and cleared; parsers for other
            // definitions stay cached.
            const string schemaId = "ILOG/Rules/Rf/Balselect/select";
            RuleParser[] oldParser = _parserProvider.Parsers( schemaId ).ToArray();
			_parserProvider.Clear( schemaId );
            OnRuleParserChanged( new RuleParserChangedEventArgs( RuleParserChangedReason.SchemaChange, oldParser ) );
        }

        public object GetService( Guid guid )
        {
            return _project.ProjectHierarchy.ServiceProvider.GetService( guid );
        }

        public IBusinessModelProvider BusinessModelProvider
        {
            get
            {
                IBusinessModelProviderService businessModelProviderService = (IBusinessModelProviderService)GetService( Guids.BusinessModelProviderService );
                // An empty project guid yields null, just like a missing service.
                if ( businessModelProviderService != null && ProjectGuid != Guid.Empty )
                    return businessModelProviderService.GetModelProvider( ProjectGuid );

                return null;
            }
        }

        public IRuleModelProvider RuleModelProvider
        {
            get
            {
                IRuleModelProviderService ruleModelProviderService = (IRuleModelProviderService)GetService( Guids.RuleModelProviderService );
                if ( ruleModelProviderService != null && ProjectGuid != Guid.Empty )
                    return ruleModelProviderService.GetModelProvider( ProjectGuid );

                return null;
            }
        }

        public event EventHandler<RuleParserChangedEventArgs> RuleParserChanged;

        public IEnumerable<RuleParser> RuleParsers
        {
            get { return _parserProvider; }
        }

        public RuleParser RuleParser
        {
            get
            {
                // The default parser uses the project's current culture and this fixed definition.
                return GetRuleParser( CurrentCulture, "ILOG/Rules/Brl/Bal60/bal" );
            }
        }

        public RuleParser GetRuleParser( CultureInfo culture, string definition )
        {
            RuleParser par;
            if ( !_parserProvider.TryGetParser( culture, definition, out par ) )
            {
                // Cultures are compared by LCID; e.g. 1033 against a current 1033 uses the
                // project's own model, and any other value asks the provider for a localized
                // model.
                BomModel localizedBom = ( culture.LCID == CurrentCulture.LCID ) ?
                                    this.BusinessObjectModel : this.BusinessModelProvider.GetLocalizedModel( culture );
                // Cache misses are built here; later calls for the same culture and definition try
                // TryGetParser first.
                par = _parserProvider.GetParser( localizedBom, this.RuleModel, culture, definition );
            }
            return par;
        }
        #endregion

        #region Miscellaneous

        protected virtual void OnRuleParserChanged( RuleParserChangedEventArgs e )
        {
            // With no subscribers, raising the event does nothing.
            if ( RuleParserChanged != null )
            {
                RuleParserChanged( this, e );
            }
        }
        #endregion
    }
}
