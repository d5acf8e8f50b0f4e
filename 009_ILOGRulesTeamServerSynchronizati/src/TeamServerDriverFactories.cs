/*
 * Defines the common base for factories that describe a team server: its display texts, parameter
 * validation, drivers, artifact managers, new-artifact policies and UI controls. Two factories are
 * equal when their Name strings compare equal, and the hash uses the lowercased name. Each factory
 * owns one ConnectionParameters instance, created with the factory. The control getters call
 * subclass creators and attach this factory to the result. The document-oriented subclass seals
 * policy creation so every default policy it returns carries the factory's repository rule model.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using ILOG.Rules.TeamServer.Synchronization.UI;

namespace ILOG.Rules.TeamServer.Synchronization
{
    /// <summary>
    /// Abstract class that defines the common interface of all team server driver factories.
    /// </summary>
    public abstract class TeamServerDriverFactory : IEquatable<TeamServerDriverFactory>
    {
        #region Constructors

        protected TeamServerDriverFactory() {
        }

        #endregion

        #region Abstract members

        public abstract bool AllowLanguageSelection { get; }

        public abstract ArgumentDescriptor[] ArgumentDescriptors { get; }

        public abstract string BadPublishRightsMessage { get; }

        public abstract string BadUpdateRightsMessage { get; }

        public abstract string CreationRightsError { get; }

        public abstract string DefaultProjectName { get; }

        public abstract string DeploymentHelpText { get; }

        public abstract string Description { get; }

        public abstract string DisplayName { get; }

        public abstract string DoesNotExist { get; }

        public abstract string FirstPublishMessage { get; }

        public abstract ITeamServerDriver Get(ITeamServerDriver oldDriver);

        public abstract INewArtifactPolicy GetDefaultNewArtifactPolicy(string defaultName);

        public abstract string GetParameterName(string argument);

        public abstract IRuleArtifactManager GetRuleArtifactManager(ITeamServerDriver driver, INewArtifactPolicy newArtifactPolicy);

        public abstract string GetValidationSummary();

        public abstract ITeamServerInitializationResult InitializeTeamServerDriver(ITeamServerDriver driver);

        public abstract bool IsDocumentOriented { get; }

        public abstract bool IsValid(String parameterName, String value);

        public abstract string Name { get; }

        public abstract string NormalizeSynchronizationName(string name);

        public abstract string ParameterDisplayName(string parameterName);

        public abstract string PromptNewLoginMessage { get; }

        public abstract string PublishWizardDescriptionLabel { get; }

        public abstract string TeamServerName { get; }

        public abstract string UpdateWizardDescriptionLabel { get; }

        #endregion

        #region Public methods

        public ConnectionParameters Parameters
        {
            get { return _connectionParameters; }
        }

        /// <summary>
        /// The subclass creates the control, and this method then sets the project name and a
        /// back-reference to this factory before returning it.
        /// </summary>
        public ConnectionSpecificControl GetConnectionSpecificControl(string projectName) {
            ConnectionSpecificControl control = CreateConnectionControl();
            control.ProjectName = projectName;
            control.Factory = this;
            return control;
        }

        /// <summary>
        /// The control gets this factory and the given driver after the subclass creates it.
        /// </summary>
        public FirstPublishSpecificControl GetFirstPublishSpecificControl(ITeamServerDriver driver) {
            FirstPublishSpecificControl control = CreateFirstPublishSpecificControl();
            control.Factory = this;
            control.Driver = driver;
            return control;
        }

        public override string ToString() {
            // Converting a factory to a string gives its display name, not its internal Name.
            return DisplayName;
        }

        public bool Equals(TeamServerDriverFactory other) {
            // The comparison is case-sensitive and uses the invariant culture, so names differing
            // only in case are not equal.
            return String.Compare(Name, other.Name, false, CultureInfo.InvariantCulture) == 0;
        }

        public override bool Equals(object other) {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (!(other is TeamServerDriverFactory))
                return false;
            return Equals((TeamServerDriverFactory)other);
        }

        public override int GetHashCode() {
            // Names that are equal under Equals are also equal after lowercasing, so equal
            // factories always get the same hash.
            return Name.ToLowerInvariant().GetHashCode();
        }

        public static bool operator ==(TeamServerDriverFactory left, TeamServerDriverFactory right) {
            // object.Equals returns true when both sides are null and false when only one is;
            // otherwise it calls the virtual Equals(object) above.
            return Equals(left, right);
        }

        public static bool operator !=(TeamServerDriverFactory left, TeamServerDriverFactory right) {
            return !Equals(left, right);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Have to be overrriden in order to return the control dedicated to the connection.
        /// </summary>
        protected abstract ConnectionSpecificControl CreateConnectionControl();

        protected abstract FirstPublishSpecificControl CreateFirstPublishSpecificControl();

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected class TeamServerDriverInitializationResult : ITeamServerInitializationResult
        {
            /// <summary>
            /// A plain property bag that subclasses fill in and return from
            /// InitializeTeamServerDriver.
            /// </summary>
            public bool TeamServerRepositoryExists { get; set; }

            public TeamServerPermision Permission { get; set; }

            public string TargetName { get; set; }
        }

        #endregion

        #region Members

        /// <summary>
        /// Created with the factory and never replaced, so every caller of Parameters shares this
        /// instance.
        /// </summary>
        private readonly ConnectionParameters _connectionParameters = new ConnectionParameters();

        #endregion
    }
    #region Document oriented team server driver

    /// <summary>
    /// Abstract class that defined the common interface of all Document oriented team server driver factory.
    /// </summary>
    public abstract class DocumentTeamServerDriverFactory : TeamServerDriverFactory
    {
        public ILOG.Rules.Model.RuleModel RepositoryRuleModel { get; set; }

        #region Overriden method
        /// <summary>
        /// Return a new ArtifactNamePolicy that is the default NewArtifactPolicy.
        /// </summary>
        public sealed override INewArtifactPolicy GetDefaultNewArtifactPolicy(string defaultName)
        {
            // The policy gets the factory's current RepositoryRuleModel at creation; assigning the
            // property later does not change policies already returned.
            TeamServerDocumentNewArtifactPolicyBase newArtifactPolicy = InternalGetDefaultNewArtifactPolicy(defaultName);
            newArtifactPolicy.RepositoryRuleModel = RepositoryRuleModel;
            return newArtifactPolicy;
        }

        #endregion

        #region Template methods

        /// <summary>
        /// Return a new ArtifactNamePolicy that is the default NewArtifactPolicy.
        /// Inherited classes have to override this method.
        /// </summary>
        protected abstract TeamServerDocumentNewArtifactPolicyBase InternalGetDefaultNewArtifactPolicy(string defaultName);

        #endregion
    }
    #endregion
}
