/*
 * Supplies the SharePoint-specific pieces a document-oriented team server factory must provide:
 * named connection parameters, a mapping from command-line switches to those parameters,
 * validation, localized UI strings, UI controls and the driver itself. The constructor registers
 * four parameters and hooks their change events. Callers fill those parameters, either through the
 * properties near the end or through names returned by GetParameterName, before calling Get. Get
 * builds or reuses a driver from the site URL, document library and login, and
 * InitializeTeamServerDriver then probes that driver for repository existence and user permission.
 * Static helpers that complete URLs and split logins are shared by Get, validation and
 * TeamServerName.
 */
namespace ILOG.Rules.TeamServer.Synchronization.WSSTeamServer
{
    using System;

    using ILOG.Rules.TeamServer.Synchronization;
    using ILOG.Rules.TeamServer.Synchronization.UI;
    using System.Net;

    public sealed class WindowsSharePointServicesDriverFactory :
        DocumentTeamServerDriverFactory
    {

        #region Private Constants

        /// <summary>
        /// Command-line switch names. GetParameterName compares them after lowercasing its input,
        /// so the names it matches must stay lowercase.
        /// </summary>
        private const String _documentLibraryArgumentName = "documentlibrary";
        private const String _documentLibraryArgumentShortName = "d";
        private const String _passwordArgumentName = "password";
        private const String _passwordArgumentShortName = "p";
        private const String _siteURLArgumentName = "siteurl";
        private const String _siteURLArgumentShortName = "url";
        private const String _userNameArgumentName = "username";
        private const String _userNameArgumentShortName = "user";
        private const String _wssDriverFactoryArgumentName = "SharePoint";
        private const String _wssDriverFactoryArgumentShortName = "sp";

        #endregion

        #region Public Constants

        /// <summary>
        /// Returned by Name and stored as the factory name in Parameters. The other public
        /// constants are the keys into Parameters used by every accessor in this class.
        /// </summary>
        public const String ReferenceName = "WindowsSharePointTeamServer";
        public const String DocumentLibraryParameter = "DocumentLibrary";
        public const String PasswordParameter = "Password";
        public const String SiteURLParameter = "SiteURL";
        public const String UserNameParameter = "UserName";

        #endregion

        #region Constructor

        internal WindowsSharePointServicesDriverFactory()
            : base()
        {
            // The factory name is stored before any parameter is added, so the parameter set
            // records which factory it belongs to.
            Parameters.TeamServerFactoryName = this.Name;
            // The site URL and document library are added with a display text, a description and a
            // final true. The user name and password below get null texts and false.
            Parameters.Add(SiteURLParameter, "",
                TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.SiteURLDisplayText"),
                 TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.SiteURLDescriptionText"),
                true);

            Parameters.Add(DocumentLibraryParameter, "",
                TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.DocumentLibraryDisplayText"),
                 TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.DocumentLibraryDescriptionText"),
                true);

            Parameters.Add(UserNameParameter, "",
                null,
                null,
                false);

            Parameters.Add(PasswordParameter, "",
               null,
                null,
               false);

            // The changing handler can rewrite a proposed document-library value, and the changed
            // handler updates the cached argument descriptors once the user name is set.
            Parameters.ValueChangedEvent += new ConnectionParameters.ValueChangeEventHandler(OnParameterValueChanged);
            Parameters.ValueChangingEvent += new ConnectionParameters.ValueChangeEventHandler(OnParameterValueChanging);
        }

        #endregion
        #region Public Methods

        public override ArgumentDescriptor[] ArgumentDescriptors
        {
            get
            {
                // The descriptor array is built on the first read and the same instance is
                // returned afterwards. OnParameterValueChanged edits this cached array in place,
                // so the order of its entries matters.
                if (_argumentDescriptors == null)
                {
                    // Entries in order: the factory selector, site URL, document library, user
                    // name (index 3) and password (index 4). The password entry uses empty help
                    // and parameter texts.
                    _argumentDescriptors = new ArgumentDescriptor[]
                    {
                        new ArgumentDescriptor(_wssDriverFactoryArgumentName, 
						    _wssDriverFactoryArgumentShortName, 
						    false, 
						    true,
						    TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.WSSDriverFactoryHelpText"),
                            TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.WSSDriverFactoryParameterText"),
						    false),
                        new ArgumentDescriptor(_siteURLArgumentName, 
							_siteURLArgumentShortName, 
							false, 
							true,
							TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.SiteURLHelpText"),
							TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.SiteURLParameterText"),
							false),
                        new ArgumentDescriptor(_documentLibraryArgumentName, 
							"d", 
							false, 
							true,
							TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.DocumentLibraryHelpText"),
							TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.DocumentLibraryParameterText"),
							false),
                        new ArgumentDescriptor(_userNameArgumentName, 
							_userNameArgumentShortName,
							true,
							true,
							TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.UserNameHelpText"),
							TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.UserNameParameterText"),
							false),
                        new ArgumentDescriptor(_passwordArgumentName, 
							_passwordArgumentShortName,
							true,
							false,
							"",
							"",
							true)
                    };
                }

                return _argumentDescriptors;
            }
        }

        public override String BadPublishRightsMessage
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.BadPublishRightsMessage");
            }
        }

        public override String BadUpdateRightsMessage
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.BadUpdateRightsMessage");
            }
        }

        protected override ConnectionSpecificControl CreateConnectionControl()
        {
            return new WssTeamServerConnectionControl();
        }

        public override string CreationRightsError
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.CreationRightsErrorMessage");
            }
        }

        protected override FirstPublishSpecificControl CreateFirstPublishSpecificControl()
        {
            return new WSSTeamServerFirstPublishControl();
        }

        public override String DefaultProjectName
        {
            get
            {
                // The document library name doubles as the default project name, so it is empty
                // until that parameter has been set.
                return Parameters[DocumentLibraryParameter];
            }
        }

        public override String DeploymentHelpText
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.DeploymentHelpText");
            }
        }

        public override String Description
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.Description");
            }
        }

        public override String DisplayName
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.Name");
            }
        }

        public override String DoesNotExist
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.DoesNotExist");
            }
        }

        public override String FirstPublishMessage
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.FirstPublishMessage");
            }
        }

        public override ITeamServerDriver Get(ITeamServerDriver oldDriver)
        {
            // An empty or null login selects the process's default credentials. Otherwise the
            // login is split into user and domain by GetNetworkCredentials and paired with the
            // stored password.
            String login = Parameters[UserNameParameter];
            ICredentials credentials = login != null && login.Length != 0 ? GetNetworkCredentials(login, Parameters[PasswordParameter]) : CredentialCache.DefaultCredentials;
            WindowsSharePointServicesDriver driver = oldDriver as WindowsSharePointServicesDriver;

            String actualURL = GetActualUri(Parameters[SiteURLParameter]);
            Uri url = new Uri(actualURL);
            String docLib = Parameters[DocumentLibraryParameter];
            if (driver == null ||
                !driver.IsValid ||
                driver.SiteUrl.AbsolutePath != url.AbsolutePath ||
                driver.SiteUrl.Authority != url.Authority ||
                    (driver.DocLibName != null && driver.DocLibName != docLib))
            {
                // The old driver is disposed before it is replaced, so callers must not keep using
                // the instance they passed in once a different one comes back.
                if (driver != null)
                {
                    driver.Dispose();
                }
                driver = new WindowsSharePointServicesDriver(this, url, docLib, credentials);
            }
            else
            {
                // When the target is unchanged, only the credentials are refreshed, so the same
                // driver object is returned.
                driver.ChangeCredentials(credentials);
            }
            return driver;
        }

        [CLSCompliant(false)] // because of TeamServerDocumentNewArtifactPolicyBase
        protected override TeamServerDocumentNewArtifactPolicyBase InternalGetDefaultNewArtifactPolicy(String defaultName)
        {
            return new TeamServerDocumentNewArtifactInPackagePolicy(defaultName);
        }

        public override string GetParameterName(string argument)
        {
            // Lowercasing makes the switches case-insensitive, so "URL" and "url" both map to
            // SiteURL. Unknown switches return null, and so does the factory selector switch,
            // since it names no parameter. A null argument throws at ToLower.
            switch (argument.ToLower())
            {
                case _documentLibraryArgumentName:
                case _documentLibraryArgumentShortName:
                    return DocumentLibraryParameter;

                case _siteURLArgumentName:
                case _siteURLArgumentShortName:
                    return SiteURLParameter;

                case _passwordArgumentName:
                case _passwordArgumentShortName:
                    return PasswordParameter;

                case _userNameArgumentName:
                case _userNameArgumentShortName:
                    return UserNameParameter;

                default:
                    return null;
            }
        }

        [CLSCompliant(false)] // because of INewArtifactPolicy
        public override IRuleArtifactManager GetRuleArtifactManager(ITeamServerDriver driver, INewArtifactPolicy newArtifactPolicy)
        {
            return new RuleArtifactDocumentManager(driver, newArtifactPolicy);
        }

        public override string GetValidationSummary()
        {
            // Returns null when the site URL parses and a localized error message otherwise. Only
            // the URL is checked here.
            return IsValidURI(Parameters[SiteURLParameter]);
        }

        public override ITeamServerInitializationResult InitializeTeamServerDriver(ITeamServerDriver driver)
        {
            TeamServerDriverFactory.TeamServerDriverInitializationResult result
                = new TeamServerDriverFactory.TeamServerDriverInitializationResult();

            // Set only when both driver probes succeed. Permission is then derived from the driver
            // below; after a handled network failure it stays None.
            bool connected = false;
            try
            {
                // Reading Name and DoesTeamServerExist may contact the server. A WebException from
                // either lands in the handler below.
                result.TargetName = driver.Name;
                result.TeamServerRepositoryExists = driver.DoesTeamServerExist;
                connected = true;
            }
            catch (System.Net.WebException e)
            {
                // A refused connection or an HTTP error status is reported as no permission and no
                // repository rather than thrown. Any other web failure is rethrown to the caller.
                switch (e.Status)
                {
                    case System.Net.WebExceptionStatus.ConnectFailure:
                        result.Permission = TeamServerPermision.None;
                        result.TeamServerRepositoryExists = false;
                        break;

                    case System.Net.WebExceptionStatus.ProtocolError:
                        result.Permission = TeamServerPermision.None;
                        result.TeamServerRepositoryExists = false;
                        break;

                    default:
                        throw;
                }
            }

            if (connected)
            {
                // Create permission wins whenever the user can create the repository, whether or
                // not it exists yet.
                if (driver.CanUserCreateTeamServer)
                {
                    result.Permission = TeamServerPermision.Create;
                }
                else if (result.TeamServerRepositoryExists)
                {
                    // For an existing repository, add rights give Write and edit-only rights give
                    // Read. If neither check passes, this method assigns no permission.
                    if (driver.CanUserAddItemsToTeamServer)
                    {
                        result.Permission = TeamServerPermision.Write;
                    }
                    else if (driver.CanUserEditItemsInTeamServer)
                    {
                        result.Permission = TeamServerPermision.Read;
                    }
                }
                else
                {
                    result.Permission = TeamServerPermision.None;
                }
            }

            return result;
        }

        public override Boolean IsDocumentOriented
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Parameter names are matched exactly, unlike GetParameterName's case-insensitive
        /// switches, and unknown names are reported invalid. The user name and password are
        /// accepted as any value, including empty.
        /// </summary>
        public override Boolean IsValid(String parameterName, String value)
        {
            switch (parameterName)
            {
                case SiteURLParameter:
                    return IsValidURI(value) == null;

                case DocumentLibraryParameter:
                    // A null or empty library name is rejected. Trailing spaces have already been
                    // trimmed by OnParameterValueChanging.
                    return (value != null && value.Length != 0);

                case UserNameParameter:
                    return true;

                case PasswordParameter:
                    return true;

                default:
                    return false;
            }
        }

        public override String Name
        {
            get
            {
                return ReferenceName;
            }
        }

        public override string ParameterDisplayName(string parameterName)
        {
            // Stays null for a name that is not one of the four parameter keys.
            String result = null;

            switch (parameterName)
            {
                case DocumentLibraryParameter:
                    result = TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.DocumentLibraryDisplayText");
                    break;

                case PasswordParameter:
                    result = TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.PasswordDisplayText");
                    break;

                case SiteURLParameter:
                    result = TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.SiteURLDisplayText");
                    break;

                case UserNameParameter:
                    result = TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.UserNameDisplayText");
                    break;
            }

            return result;
        }

        public override string PromptNewLoginMessage
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.PromptNewLoginMessage");
            }
        }

        public override string PublishWizardDescriptionLabel
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.PublishWizardDescriptionLabel");
            }
        }

        public override string TeamServerName
        {
            get
            {
                return GetDisplayName(Parameters[SiteURLParameter], Parameters[DocumentLibraryParameter]);
            }
        }

        public override string UpdateWizardDescriptionLabel
        {
            get
            {
                return TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.UpdateWizardDescriptionLabel");
            }
        }

        public override bool AllowLanguageSelection
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Specific Public Methods

        public override string NormalizeSynchronizationName(string name)
        {
            // Null and empty names both normalize to an empty string.
            if (string.IsNullOrEmpty(name))
            {
                return "";
            }
            // One trailing slash or backslash is dropped and the result is lowercased, so "Rules/"
            // becomes "rules". A name that is only "/" has length 1 and is kept, lowercased, as
            // "/".
            int i = name.Length;
            char crt = name[i - 1];
            if (i > 1)
            {
                if (crt == '/' ||
                        crt == '\\')
                {
                    return name.Substring(0, i - 1).ToLowerInvariant();
                }
            }
            return name.ToLowerInvariant();
        }

        #endregion

        #region Specific Properties

        /// <summary>
        /// These four properties read and write the same Parameters entries used by Get and
        /// validation. Writes go through the indexer, so they raise the parameter change events
        /// subscribed in the constructor.
        /// </summary>
        public String SiteUrl
        {
            get { return Parameters[SiteURLParameter]; }
            set { Parameters[SiteURLParameter] = value; }
        }

        public String DocumentLibrary
        {
            get { return Parameters[DocumentLibraryParameter]; }
            set { Parameters[DocumentLibraryParameter] = value; }
        }

        public String UserName
        {
            get { return Parameters[UserNameParameter]; }
            set { Parameters[UserNameParameter] = value; }
        }

        public String Password
        {
            get { return Parameters[PasswordParameter]; }
            set { Parameters[PasswordParameter] = value; }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Built lazily by ArgumentDescriptors and stays null until that getter is first read.
        /// </summary>
        private ArgumentDescriptor[] _argumentDescriptors;

        #endregion

        #region Private Methods

        public static System.Net.NetworkCredential GetNetworkCredentials(string login, string password)
        {
            string user = login;
            string domain = null;
            int i = login.IndexOf('\\');
            if (i != -1)
            {
                domain = login.Substring(0, i);
                user = login.Substring(i + 1);
            }
            else
            {
                i = login.IndexOf('@');
                if (i != -1)
                {
                    user = login.Substring(0, i);
                    domain = login.Substring(i + 1);
                }
            }
            return new System.Net.NetworkCredential(user, password, domain);
        }

        public static string GetActualUri(string siteUrl)
        {
            string sure = siteUrl;
            if (!siteUrl.ToLower().StartsWith("http://") &&
                    !siteUrl.ToLower().StartsWith("https://"))
            {
                // A network-path style "//srv/site" gets only "http:" so it does not end up with
                // four slashes.
                if (siteUrl.StartsWith("//"))
                {
                    sure = "http:" + siteUrl;
                }
                else
                {
                    sure = "http://" + siteUrl;
                }
            }
            return sure;
        }

        private static string GetDisplayName(string url, string docLilb)
        {
            string siteUrl = new Uri(GetActualUri(url)).AbsoluteUri;
            if (siteUrl[siteUrl.Length - 1] != '/')
            {
                siteUrl = siteUrl + "/";
            }
            return siteUrl + docLilb;
        }

        /// <summary>
        /// Returns null when the value parses as a URI and a localized error message otherwise. The
        /// value is trimmed and completed with GetActualUri before parsing, so a bare host name
        /// counts as valid.
        /// </summary>
        private static String IsValidURI(String value)
        {
            String result = null;

            String sure = GetActualUri(value.Trim());

            Uri urltmp = null;
            try
            {
                urltmp = new Uri(sure);
            }
            catch (ArgumentNullException)
            {
                result = TeamServerSynchronizationResources
                    .GetString("TeamServerForJavaDriverFactory_NotSpecifiedURL");
            }
            catch (UriFormatException e)
            {
                // The parser's own message is inserted into the localized format string using the
                // current UI culture.
                result = String.Format(System.Globalization.CultureInfo.CurrentUICulture,
                    TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_IncorrectFormatForURL"),
                    e.Message);
            }

            // Fallback message in case the parse ended with no Uri and neither handled exception
            // set a message.
            if (urltmp == null && result == null)
            {
                result = TeamServerSynchronizationResources
                    .GetString("TeamServerForJavaDriverFactory_IncorrectFormatForURL2");
            }
            return result;
        }

        private void OnParameterValueChanged(object sender, ConnectionParameters.ValueChangeEventArgs args)
        {
            // Returns early if the descriptors have not been built yet. Nothing is recorded, so a
            // user name set before the first read of ArgumentDescriptors has no effect on them.
            if (_argumentDescriptors == null) return;
            if (args.ParameterName == UserNameParameter)
            {
                // Index 3 is the user-name entry in the array built by ArgumentDescriptors, so
                // reordering that array changes which descriptor this toggles.
                _argumentDescriptors[3].Optional = String.IsNullOrEmpty(args.Value);
            }
        }

        private static void OnParameterValueChanging(object sender, ConnectionParameters.ValueChangeEventArgs args)
        {
            if (args.ParameterName == DocumentLibraryParameter)
            {
                String value = args.Value;
                // Only trailing whitespace is removed, and only when the last character is a
                // space, so "Rules  " becomes "Rules". Leading spaces and a value ending in a tab
                // are left as they are.
                if (!String.IsNullOrEmpty(value) && value[value.Length - 1] == ' ')
                {
                    args.Value = value.TrimEnd();
                }
            }
        }

        #endregion
    }
}
