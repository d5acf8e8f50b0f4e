using ILOG.Rules.TeamServer.Synchronization.UI;
using System.IO;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer
{
    /// <summary>
    /// Describes the team server using the file system
    /// and the rule application server. 
    /// </summary>
    public sealed class FileSystemDriverFactory : DocumentTeamServerDriverFactory
    {
        /// <summary>
        /// The rules application name of the file system driver
        /// </summary>
        public const string ReferenceName = "FileSystemTeamServer";
        /// <summary>
        /// The directory name.
        /// </summary>
        public const string DirectoryParameter = "Directory";

        #region Argument names

        private const string _directoryArgumentName = "directory";
        private const string _directoryArgumentShortName = "d";
        private const string _fileSystemDriverFactoryArgumentName = "filesystem";
        private const string _fileSystemDriverFactoryArgumentShortName = "fs";

        #endregion Argument names

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSystemDriverFactory"/> class.
        /// </summary>
        internal FileSystemDriverFactory()
        {
            // The name set here is ReferenceName, which other code uses to find this factory.
            Parameters.TeamServerFactoryName = Name;
            Parameters.Add(DirectoryParameter, "", TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.DirectoryDisplayText"), TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.DirectoryDescriptionText"), null, typeof(FolderNameEditor), true);
            // Every value assigned to Directory goes through Normalize before it is stored.
            // Directory is therefore always either empty or an absolute path with no trailing
            // separator.
            Parameters.ValueChangingEvent += OnParameterValueChanging;
        }
        
        /// <summary>
        /// Gets the argument descriptors associated with this driver factory.
        /// </summary>
        /// <value></value>
        public override ArgumentDescriptor[] ArgumentDescriptors
        {
            get
            {
                // Two command-line arguments: "filesystem"/"fs" selects this driver and
                // "directory"/"d" gives the folder. A fresh array is built on every read.
                return new ArgumentDescriptor[]{
                    new ArgumentDescriptor(_fileSystemDriverFactoryArgumentName, _fileSystemDriverFactoryArgumentShortName, false,  true, TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.FileSystemDriverFactoryHelpText"), TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.FileSystemDriverFactoryParameterText"), false),
                    new ArgumentDescriptor(_directoryArgumentName,_directoryArgumentShortName, false,  true, TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.DirectoryHelpText"), TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.DirectoryParameterText"), false)};
            }
        }

        /// <summary>
        /// Gets the bad publish rights message.
        /// </summary>
        /// <value>The bad publish rights message.</value>
        public override string BadPublishRightsMessage
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.BadPublishRightsMessage");
            }
        }

        /// <summary>
        /// Gets the bad update rights message.
        /// </summary>
        /// <value>The bad update rights message.</value>
        public override string BadUpdateRightsMessage
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.BadUpdateRightsMessage");
            }
        }
        /// <summary>
        /// Creates the connection control.
        /// </summary>
        /// <returns></returns>
        protected override ConnectionSpecificControl CreateConnectionControl()
        {
            return new FileSystemConnectionControl();
        }
        /// <summary>
        /// Gets the message printed when creation of TeamServer went wrong.
        /// </summary>
        /// <value></value>
        public override string CreationRightsError
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.CreationRightsErrorMessage");
            }
        }
        /// <summary>
        /// Creates the specific first publish component.
        /// </summary>
        /// <returns></returns>
        protected override FirstPublishSpecificControl CreateFirstPublishSpecificControl()
        {
            return new FileSystemFirstPublishControl();
        }
        /// <summary>
        /// Gets the default name of the project.
        /// </summary>
        /// <value></value>
        public override string DefaultProjectName
        {
            get
            {
                string directory = Directory;
                // An empty directory falls back to a fixed project name.
                if (string.IsNullOrEmpty(directory))
                {
                    return "DeployedRules";
                }
                // The last path segment without its extension: "C:\Rules\Team.v2" gives "Team".
                string result = Path.GetFileNameWithoutExtension(directory);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
                else
                {
                    // This branch is reached when the last segment has only an extension.
                    // "C:\Rules\.cfg" gives "\Rules", keeping the leading separator.
                    directory = Path.GetDirectoryName(directory);
                    if (directory == null)
                    {
                        return "DeployedRules";
                    }
                    result = directory.Substring(directory.LastIndexOf(Path.DirectorySeparatorChar));
                    return result;
                }
            }
        }
        /// <summary>
        /// Gets the deployment help text.
        /// </summary>
        /// <value></value>
        public override string DeploymentHelpText
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.DeploymentHelpText");
            }
        }
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value></value>
        public override string Description
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.Description");
            }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value></value>
        public override string DisplayName
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.Name");
            }
        }
                /// <summary>
        /// Gets the display name for the parameter name.
        /// </summary>
        /// <value></value>
        public override string ParameterDisplayName(string parameterName)
        {
            string result = null;
            switch (parameterName)
            {
                case DirectoryParameter: result = TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.DirectoryDisplayText"); break;
                    
            }
            return result;
        }


        /// <summary>
        /// Gets the does not exist.
        /// </summary>
        /// <value></value>
        public override string DoesNotExist
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.DoesNotExist");
            }
        }
        /// <summary>
        /// Gets the first publish message.
        /// </summary>
        /// <value></value>
        public override string FirstPublishMessage
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.FirstPublishMessage");
            }
        }

        /// <summary>
        /// Builds a TeamServer using the specified factory.
        /// </summary>
        /// <param name="oldDriver">The old driver.</param>
        /// <returns>The specific TeamServer</returns>
        public override ITeamServerDriver  Get(ITeamServerDriver oldDriver)
        {
            FileSystemDriver result = oldDriver as FileSystemDriver;
            string directory = Directory;
            
            // The old driver is reused when it is a FileSystemDriver whose directory is null or
            // equal to the current one. Otherwise a new driver is built for the current directory.
            if (result == null || (result.Directory != null && (result.Directory != directory)))
            {
                result = new FileSystemDriver(this, directory);
            }
            return result;
        }

        /// <summary>
        /// Internals the get default new artifact policy.
        /// </summary>
        /// <param name="defaultName">Default name of the new artifact.</param>
        /// <returns></returns>
        [System.CLSCompliant(false)]
        protected override TeamServerDocumentNewArtifactPolicyBase InternalGetDefaultNewArtifactPolicy(string defaultName)
        {
            return new TeamServerDocumentNewArtifactInPackagePolicy(defaultName);
        }
        /// <summary>
        /// Gets the parameter name that corresponds to the given option
        /// In the fact, what's the long parameter name for the given option.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <returns></returns>
        public override string GetParameterName(string option)
        {
            // Matching is case-insensitive, so "D" and "Directory" both map to DirectoryParameter.
            // "fs" and "filesystem" map to null, and a null option throws.
            switch (option.ToLower())
            {
                case _directoryArgumentName:
                case "d":
                    return DirectoryParameter;
            }
            return null;
        }

        public override IRuleArtifactManager GetRuleArtifactManager(ITeamServerDriver driver, INewArtifactPolicy newArtifactPolicy)
        {
            return new RuleArtifactDocumentManager(driver, newArtifactPolicy);
        }

        public override string GetValidationSummary()
        {
            return null;
           
        }


        /// <summary>
        /// Initializes the ts driver.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns></returns>
        public override ITeamServerInitializationResult InitializeTeamServerDriver(ITeamServerDriver driver)
        {
            TeamServerDriverFactory.TeamServerDriverInitializationResult result = new TeamServerDriverInitializationResult();
            result.TeamServerRepositoryExists = driver.DoesTeamServerExist;
            result.TargetName = driver.Name;
            // Permission is always Create, whether or not the repository already exists.
            result.Permission = TeamServerPermision.Create;
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FileSystemDriverFactory"/> is document oriented.
        /// </summary>
        /// <value><c>true</c> if document oriented; otherwise, <c>false</c>.</value>
        public override bool IsDocumentOriented { get { return true; } }

        /// <summary>
        /// Determines whether the parameter is valid for specified factory.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        public override bool IsValid(string parameterName, string value)
        {
            switch (parameterName)
            {
                case DirectoryParameter:
                    // Only invalid path characters are rejected, so an empty string passes and a
                    // null value throws. Any other parameter name is always invalid.
                    return value.IndexOfAny(Path.GetInvalidPathChars()) == -1;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the name of the driver.
        /// </summary>
        /// <value>The name.</value>
        public override string Name { get { return ReferenceName; } }
        /// <summary>
        /// Gets the prompt message when prompting new login.
        /// </summary>
        /// <value></value>
        public override string PromptNewLoginMessage
        {
            get 
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.PromptNewLoginMessage");
            }
        }
        /// <summary>
        /// Gets the publish wizard description label.
        /// </summary>
        /// <value></value>
        public override string PublishWizardDescriptionLabel
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.PublishWizardDescriptionLabel");
            }
        }
        /// <summary>
        /// Gets the name of the TeamServer.
        /// </summary>
        /// <value></value>
        public override string TeamServerName
        {
            // The team server is identified by the normalized directory path.
            get { return Directory; }
        }
        /// <summary>
        /// Gets the update wizard description label.
        /// </summary>
        /// <value></value>
        public override string UpdateWizardDescriptionLabel
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("FileSystemDriverFactory.UpdateWizardDescriptionLabel");
            }
        }

        /// <summary>
        /// Gets a value indicating whether allow language selection.
        /// </summary>
        /// <value><c>true</c> if allow language selection; otherwise, <c>false</c>.</value>
        public override bool AllowLanguageSelection
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the to select a file system directory.
        /// </summary>
        /// <value>The directory.</value>
        public string Directory
        {
            get
            {
                return Parameters[DirectoryParameter];
            }
            set
            {
                Parameters[DirectoryParameter] = value;
            }
        }

        /// <summary>
        /// Produces a comparison key: lower-cased with the invariant culture and with at most one
        /// trailing slash or backslash removed. "C:\Rules\" gives "c:\rules" and "a//" gives "a/".
        /// A lone "/" is kept, and null or empty gives "".
        /// </summary>
        public override string NormalizeSynchronizationName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return "";
            int length = name.Length;
            char c = name[length - 1];
            if (length > 1)
            {
                if ((c == '/') || (c == '\\'))
                {
                    return name.Substring(0,length - 1).ToLowerInvariant();
                }
            }
            return name.ToLowerInvariant();
        }
        private static void OnParameterValueChanging(object sender, ConnectionParameters.ValueChangeEventArgs args)
        {
            if (args.ParameterName == DirectoryParameter)
            {
                // Replacing args.Value changes what gets stored, so callers never see the raw
                // input.
                args.Value = Normalize(args.Value);
            }
        }
        /// <summary>
        /// Normalizes the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static string Normalize(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            // Relative paths resolve against the process's current directory: "rules" with current
            // directory "C:\Work" gives "C:\Work\rules". Invalid path characters make this throw.
            string result = Path.GetFullPath(path);
            // One trailing separator is dropped so "C:\Rules\" and "C:\Rules" are stored alike. A
            // drive root "C:\" becomes "C:".
            if (result[result.Length - 1] == Path.DirectorySeparatorChar)
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }
    }
}
