namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
      using System;

      using ILOG.Rules.TeamServer.Synchronization.UI;
      using ILOG.Rules.TeamServer.Synchronization;
      using ILOG.Rules.TeamServer.Synchronization.WSSTeamServer;



      ///<summary >
      ///This class is a concrete implementation of TeamServerDriverFactory
      ///for the Rule Team Server for Java </summary>
      public sealed class JavaRuleTeamServerDriverFactory : TeamServerDriverFactory
      {
         /// <summary>
         /// Constant for the data source argument name.
         /// </summary>
         private const string _dataSourceArgumentName = "datasource";

         /// <summary>
         /// Constant for the data source argument short name.
         /// </summary>
         private const string _dataSourceArgumentShortName = "ds";

         /// <summary>
         /// Constant for the RuleTeamServer driver factory argument name.
         /// </summary>
         private const string _javaRuleTeamServerDriverFactoryArgumentName = "RuleTeamServer";

         /// <summary>
         /// Constant for the RuleTeamServer driver factory argument name.
         /// </summary>
         private const string _javaRuleTeamServerDriverFactoryArgumentShortName = "rts";

        /// <summary>
        /// Constant for the PASSWORD argument name.
        /// </summary>
        private const string _passwordArgumentName = "password";

        /// <summary>
        /// Constant for the PASSWORD argument short name.
        /// </summary>
        private const string _passwordArgumentShortName = "p";

         /// <summary>
         /// Constant for the project name argument name.
         /// </summary>
         private const string _projectNameArgumentName = "projectname";

         /// <summary>
         /// Constant for the project name argument short name.
         /// </summary>
         private const string _projectNameArgumentShortName = "prj";

         /// <summary>
         /// Constant for the TeamServer URL argument name.
         /// </summary>
         private const string _teamServerURLArgumentName = "teamserverurl";

         /// <summary>
         /// Constant for the TeamServer URL argument short name.
         /// </summary>
         private const string _teamServerURLArgumentShortName = "url";

         /// <summary>
         /// Constant for the user name argument name.
         /// </summary>
         private const string _userNameArgumentName = "username";

        /// <summary>
        /// Constant for the USERNAME argument short name.
        /// </summary>
        private const string _userNameArgumentShortName = "user";

        /// <summary>
         /// Constant for the driver name.
         /// </summary>
         public const string ReferenceName = "JavaRuleTeamServer";


         /// <summary>
         /// Constant for the DATASOURCE parameter name.
         /// </summary>
         public const string DataSourceParameter = "DataSource";

         /// <summary>
         /// Constant for the password parameter name.
         /// </summary>
         public const string PasswordParameter = "Password";

         /// <summary>
         /// Constant for the project name parameter name.
         /// </summary>
         public const string ProjectNameParameter = "ProjectName";

         /// <summary>
         /// Constant for the TeamServerURL parameter name.
         /// </summary>
         public const string TeamServerURLParameter = "TeamServerURL";

         /// <summary>
         /// Constant for the test parameter name.
         /// </summary>
         public const string TestParameter = "Test";

         /// <summary>
         /// Constant for the user name parameter name.
         /// </summary>
         public const string UserNameParameter = "UserName";

         private ArgumentDescriptor[] _argumentDescriptors;

         private TeamServerForJavaDriver _driver;




         /// <summary>
         /// The constructor fills up table parameters table with default values
         /// </summary>
         public JavaRuleTeamServerDriverFactory()
         {
            // Records this factory's Name, "JavaRuleTeamServer", in the parameter set.
            Parameters.TeamServerFactoryName = Name;
             Parameters.Add(TeamServerURLParameter, "",
                            TeamServerSynchronizationResources.GetString(
                               "TeamServerForJavaDriverFactory_TeamServerURLDisplayText"),
                            TeamServerSynchronizationResources.GetString(
                               "TeamServerForJavaDriverFactory_TeamServerURLDescriptionText"), true);
             Parameters.Add(DataSourceParameter, "",
                            TeamServerSynchronizationResources.GetString(
                               "TeamServerForJavaDriverFactory_DataSourceDisplayText"),
                            TeamServerSynchronizationResources.GetString(
                               "TeamServerForJavaDriverFactory_DataSourceDescriptionText"), true);
             // User name and password get no display or description text here;
             // ParameterDisplayName supplies their labels.
             Parameters.Add(UserNameParameter, "", null, null, false);
             Parameters.Add(PasswordParameter, "", null, null, false);

            Parameters.Add(ProjectNameParameter, "",
                                       TeamServerSynchronizationResources.GetString(
                                         "TeamServerForJavaDriverFactory_ProjectNameDisplayText"),
                                       TeamServerSynchronizationResources.GetString(
                                          "TeamServerForJavaDriverFactory_ProjectNameDescriptionText"), true);
            // Test is stored with the other parameters but has no command-line switch and no
            // display name, and IsValid rejects it.
            Parameters.Add(TestParameter, "", null, null,false);

            // The change handler keeps the optional flag of the project name switch in step with
            // the user name.
            Parameters.ValueChangedEvent += new ConnectionParameters.ValueChangeEventHandler(OnParameterValueChanged);
            Parameters.ValueChangingEvent += new ConnectionParameters.ValueChangeEventHandler(OnParameterValueChanging);
         }




         /// <summary>
         /// Gets the command line arguments descriptors. These arguments are specific to RuleTeamServer driver factory.
         /// </summary>
         public override ArgumentDescriptor[] ArgumentDescriptors
         {
            get
            {
               // Built once and cached. OnParameterValueChanged later edits entries of this same
               // array, so building a fresh array would discard those edits.
               if (_argumentDescriptors == null)
               {
                  // OnParameterValueChanged reaches into this list by position, so the entry order
                  // is part of its contract.
                  _argumentDescriptors = new ArgumentDescriptor[]
                   {
                      new ArgumentDescriptor(_javaRuleTeamServerDriverFactoryArgumentName, _javaRuleTeamServerDriverFactoryArgumentShortName, false, true, TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_JavaRuleTeamServerDriverFactoryHelpText"), TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_JavaRuleTeamServerDriverFactoryParameterText") , false),
                      new ArgumentDescriptor(_teamServerURLArgumentName, _teamServerURLArgumentShortName, false, true, TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_TeamServerURLHelpText"), TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_TeamServerURLParameterText") , false),
                      new ArgumentDescriptor(_dataSourceArgumentName, _dataSourceArgumentShortName, true, true, TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_DataSourceHelpText"), TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_DataSourceParameterText") , false),
                      new ArgumentDescriptor(_projectNameArgumentName, _projectNameArgumentShortName, true, true, TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_ProjectNameHelpText"), TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_ProjectNameParameterText"), false),
                      new ArgumentDescriptor(_userNameArgumentName, _userNameArgumentShortName, false, true, TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_UserNameHelpText"), TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_UserNameParameterText") , false),
                      new ArgumentDescriptor(_passwordArgumentName, _passwordArgumentShortName, false, false, "", "", true),
                   };
               }
               return _argumentDescriptors;
            }
         }

         /// <summary>
         /// Gets the message displayed when user do not has the needed rights to publish in the Team Server.
         /// </summary>
         public override string BadPublishRightsMessage
         {
            get
            {
               return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_BadPublishRightsMessage");
            }
         }

         /// <summary>
         /// Gets the message displayed when user do not has the needed rights in the Team Server to perform an update.
         /// </summary>
         public override string BadUpdateRightsMessage
         {
            get
            {
               return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_BadUpdateRightsMessage");
            }
         }

         /// <summary>
         /// Builds a connection user control for the Java Rule Team Server factory.
         /// </summary>
         /// <returns>The newly created Java Rule Team Server connection user control</returns>
         protected override ConnectionSpecificControl CreateConnectionControl()
         {
            return new TeamServerForJavaConnectionControl();
         }

         /// <summary>
         /// Gets the message displayed when the Team Server does not exist and can not be created by the user.
         /// </summary>
         public override string CreationRightsError
         {
            get
            {
               return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_CreationRightsErrorMessage");
            }
         }

         /// <summary>
         /// Builds the first publish specific user control for the Java Rule Team Server factory.
         /// </summary>
         /// <returns>>The newly created Java Rule Team Server First Publish specific user control</returns>
         protected override FirstPublishSpecificControl CreateFirstPublishSpecificControl()
         {
            return new TeamServerForJavaFirstPublishControl();
         }

         /// <summary>
         /// Gets the default project name, taken from the project name parameter.
         /// </summary>
         public override string DefaultProjectName
         {
            get
            {
               // Returns the project name parameter as stored, so it is "" until a project name is
               // set.
               return Parameters[JavaRuleTeamServerDriverFactory.ProjectNameParameter];
            }
         }


         /// <summary>
         /// Gets the help text corresponding to the TeamServer deployment step.
         /// </summary>
         public override string DeploymentHelpText
         {
            get
            {
               return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_DeploymentHelpText");
            }
         }

         /// <summary>
         /// Gets the RuleTeamServer factory description.
         /// </summary>
         public override string Description
         {
            get
            {
               return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_Description");
            }
         }

         /// <summary>
         /// Gets the RuleTeamServer driver factory display name.
         /// </summary>
         public override string DisplayName
         {
            get
            {
               return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_Name");
            }
         }

         /// <summary>
         /// Gets the message displayed when the Team Server targeted by the user does not exist.
         /// </summary>
         public override string DoesNotExist
         {
            get
            {
               return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_DoesNotExist");
            }
         }

         /// <summary>
         /// Gets the confirmation message displayed in the first publish control page when using the driver factory.
         /// </summary>
         public override string FirstPublishMessage
         {
            get
            {
               return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_FirstPublishMessage");
            }
         }

         /// <summary>
         /// Builds the RuleTeamServer driver.
         /// </summary>
         /// <param name="oldDriver">Old driver instance</param>
         /// <returns>Driver instance corresponding to the factory</returns>
         public override ITeamServerDriver Get(ITeamServerDriver oldDriver)
         {
            string userName = Parameters[UserNameParameter];
            // The address is trimmed and passed through the shared helper before parsing. A bad
            // address makes new Uri throw UriFormatException, so the value has to pass
            // GetValidationSummary before this call.
            string url = GetActualUri(Parameters[TeamServerURLParameter]);
            Uri uriTeamServer = new Uri(url);
            string dataSource = Parameters[DataSourceParameter];

            // Every call builds a new driver and replaces the one kept in _driver. All connection
            // values are read from Parameters at this moment, so later parameter edits do not
            // change the strings this driver received.
            _driver = new TeamServerForJavaDriver(this, uriTeamServer,
                                              dataSource, userName, Parameters[PasswordParameter],
               Parameters[ProjectNameParameter]);
            
            return _driver;
         }

         /// <summary>
         /// Returns the default new artifact policy.
         /// </summary>
         /// <param name="defaultName">Default name</param>
         /// <returns></returns>
         public override INewArtifactPolicy GetDefaultNewArtifactPolicy(string defaultName)
         {
             // A null or empty project name, the latter being the value set in the constructor,
             // falls back to defaultName.
             return new TeamServerForJavaNewArtifactPolicy(string.IsNullOrEmpty(ProjectName) ? defaultName : ProjectName);
         }

         /// <summary>
         /// Returns the parameter name associated with an argument
         /// </summary>
         /// <param name="argument">Argument name.</param>
         /// <returns>Associated parameter name.</returns>
         public override string GetParameterName(string argument)
         {
            // Lower-casing makes switch names case-insensitive, so "URL", "Url" and
            // "TeamServerURL" all map to TeamServerURL. ToLower uses the current culture. A null
            // argument throws NullReferenceException. The "RuleTeamServer"/"rts" switch has no
            // case here and, like any unknown name, yields null.
            switch (argument.ToLower())
            {
                case _dataSourceArgumentName:
                case _dataSourceArgumentShortName:
                    return JavaRuleTeamServerDriverFactory.DataSourceParameter;

                case _teamServerURLArgumentName:
                case _teamServerURLArgumentShortName:
                    return JavaRuleTeamServerDriverFactory.TeamServerURLParameter;

                case _passwordArgumentName:
                case _passwordArgumentShortName:
                    return JavaRuleTeamServerDriverFactory.PasswordParameter;

                case _projectNameArgumentName:
                case _projectNameArgumentShortName:
                    return JavaRuleTeamServerDriverFactory.ProjectNameParameter;

                case _userNameArgumentName:
                case _userNameArgumentShortName:
                    return JavaRuleTeamServerDriverFactory.UserNameParameter;
            }
            return null;
         }

         /// <summary>
         /// Builds an instance of the factory rule manager.
         /// </summary>
         /// <param name="driver">Driver instance</param>
         /// <param name="newArtifactPolicy">Artifact policy</param>
         /// <returns>An object of a class that implement IRuleArtifactManager</returns>
         public override IRuleArtifactManager GetRuleArtifactManager(ITeamServerDriver driver, INewArtifactPolicy newArtifactPolicy)
         {

            RuleArtifactRTSSynchroManager newManager = new RuleArtifactRTSSynchroManager(driver, newArtifactPolicy);
            ((TeamServerForJavaDriver)driver).Manager = newManager;
            return newManager;

         }

         /// <summary>
         /// Gets the validation summary in case of an invalid team server URL.
         /// An invalid URL prevents the driver publication operation to run.
         /// </summary>
         /// <returns>A specific validation string for this driver</returns>
         public override string GetValidationSummary()
         {
            return JavaRuleTeamServerDriverFactory.IsValidURI(Parameters[JavaRuleTeamServerDriverFactory.TeamServerURLParameter]);
         }

         /// <summary>
         /// Initializes the specific target team server interface for the driver factory.
         /// </summary>
         /// <param name="driver">Driver instance</param>
         /// <returns>The driver initialization result</returns>
         public override ITeamServerInitializationResult InitializeTeamServerDriver(ITeamServerDriver driver)
         {
            TeamServerDriverInitializationResult result = new TeamServerDriverInitializationResult();
            result.TargetName = driver.Name;
            result.TeamServerRepositoryExists = driver.DoesTeamServerExist;
            // Create permission wins even when the repository does not exist yet. For an existing
            // repository, add rights give Write and edit-only rights give Read. With neither
            // right, Permission is not assigned here and keeps the result object's default. A
            // missing repository without create rights gives None.
            if (driver.CanUserCreateTeamServer)
            {
               result.Permission = TeamServerPermision.Create;
            } else if (result.TeamServerRepositoryExists)
            {
               if (driver.CanUserAddItemsToTeamServer)
               {
                  result.Permission = TeamServerPermision.Write;
               } else if (driver.CanUserEditItemsInTeamServer)
               {
                  result.Permission = TeamServerPermision.Read;
               }
            } else
            {
               result.Permission = TeamServerPermision.None;
            }

            return result;
         }

         /// <summary>
         /// Gets a boolean value to tell whether the Driver is document oriented or not.
         /// </summary>
         public override bool IsDocumentOriented
         {
            get
            {
               return false;
            }
         }

         /// <summary>
         /// Checks if a parameter is valid.
         /// </summary>
         /// <param name="parameterName">Parameter name</param>
         /// <param name="value">Parameter value</param>
         /// <returns>True if the parameter is valid, false otherwise</returns>
         public override bool IsValid(string parameterName, string value)
         {
            // Only the five connection parameters are accepted, and any other name, including
            // TestParameter, is reported invalid. Only the server address is actually checked, so
            // an empty data source, user name or project name passes.
            switch (parameterName)
            {
               case TeamServerURLParameter:
                  return IsValidURI(value) == null;
               case DataSourceParameter:
                  return true;
               case UserNameParameter:
                  return true;
               case PasswordParameter:
                  return true;
               case ProjectNameParameter:
                  return true;
            }
            return false;
         }

         /// <summary>
         /// Gets the driver factory name.
         /// </summary>
         public override string Name
         {
            get
            {
               return ReferenceName;
            }
         }

         /// <summary>
         /// Returns parameter's display name.
         /// </summary>
         /// <param name="parameterName">Parameter name</param>
         /// <returns></returns>
         public override string ParameterDisplayName(string parameterName)
         {
            string display = null;
            switch(parameterName)
            {
               case DataSourceParameter:
                  display = TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_DataSourceDisplayText");
                  break;
               case PasswordParameter:
                  display = TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_PasswordDisplayText");
                  break;
               case ProjectNameParameter:
                  display = TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_ProjectNameDisplayText");
                  break;
               case TeamServerURLParameter:
                  display = TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_TeamServerURLDisplayText");
                  break;
               case UserNameParameter:
                  display = TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_UserNameDisplayText");
                  break;
            }
            // Null for any name without a label, including TestParameter.
            return display;
         }
         
         /// <summary>
         /// Gets the message displayed when the user needs to provide a valid login and password to access a TeamServer.
         /// </summary>
         public override string PromptNewLoginMessage
         {
            get
            {
                return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_PromptNewLoginMessage");
            }
         }

         /// <summary>
         /// Gets a user-description label for the publish wizard title label.
         /// </summary>
         public override string PublishWizardDescriptionLabel
         {
             get
             {
                 return  TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_PublishWizardDescriptionLabel");
             }
         }

         /// <summary>
         /// Gets the display name of the team server.
         /// </summary>
         public override string TeamServerName
         {
            get
            {
               return JavaRuleTeamServerDriverFactory.GetDisplayName(Parameters[JavaRuleTeamServerDriverFactory.TeamServerURLParameter], Parameters[JavaRuleTeamServerDriverFactory.DataSourceParameter]);
            }
         }

         /// <summary>
         /// Gets a user-description label for the update wizard title label.
         /// </summary>
         public override string UpdateWizardDescriptionLabel
         {
             get
             {
                 return TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_UpdateWizardDescriptionLabel");
             }
         }

         /// <summary>
         ///  Gets a value indicating whether this driver factory has to expose a languages selection step.
         ///  False for java since the Rule Team Server only accepts java language.
         /// </summary>
         public override bool AllowLanguageSelection
         {
             get
             {
                 return false;
             }
         }

         /// <summary>
         /// Lower-cases with the invariant culture and drops one trailing slash or backslash. Names
         /// that differ only in case or in that separator then compare equal. A null or empty name
         /// gives "".
         /// </summary>
         public override string NormalizeSynchronizationName(string name)
         {
             if (string.IsNullOrEmpty(name))
             {
                 return "";
             }
             int length = name.Length;
             char sep = name[length - 1]; 
             if (length > 1)
             {
                 if ((sep == '/') || (sep == '\\'))
                 {
                     return name.Substring(0, length-1).ToLowerInvariant();
                 }
             }
             return name.ToLowerInvariant();
         }

         /// <summary>
         /// Gets the TeamServer URL
         /// </summary>
         public String TeamServerURL
         {
            get
            {
               return Parameters[TeamServerURLParameter];
            } 
            set
            {
               Parameters[TeamServerURLParameter]= value;
            }
         }

         /// <summary>
         /// Gets the data source.
         /// </summary>
         public String DataSource
         {
            get
            {
               return Parameters[DataSourceParameter];
            }
            set
            {
               Parameters[DataSourceParameter] = value;
            }
         }

         /// <summary>
         /// Gets the user name of the data source.
         /// </summary>
         public String UserName
         {
            get
            {
               return Parameters[UserNameParameter];
            }
            set
            {
               Parameters[UserNameParameter] = value;
            }
         }

         /// <summary>
         /// Gets the password of the data source.
         /// </summary>
         public String Password
         {
            get
            {
               return Parameters[PasswordParameter];
            }
            set
            {
               Parameters[PasswordParameter] = value;
            }
         }

         /// <summary>
         /// Gets the project name.
         /// </summary>
         public String ProjectName
         {
            get
            {
               return Parameters[ProjectNameParameter];
            }
            set
            {
               Parameters[ProjectNameParameter] = value;
            }
         }

         private static string GetActualUri(string url)
         {
             // Leading and trailing whitespace typed in the dialog or on the command line is
             // removed before the address is interpreted.
             return WindowsSharePointServicesDriverFactory.GetActualUri(url.Trim());
         }

         private static string GetDisplayName(string url, string dataSource)
         {
            // Throws UriFormatException for an address that does not parse, so TeamServerName
            // throws too, while GetValidationSummary reports the same case as a message.
            string fullUrl = new Uri(GetActualUri(url)).AbsoluteUri;
            if (fullUrl[fullUrl.Length - 1] != '/')
            {
               fullUrl += "/";
            }
            // The data source is appended as given, without escaping.
            return fullUrl + dataSource;
         }

         /// <summary>
         /// Returns null when the address parses and a localized error message otherwise. IsValid
         /// and GetValidationSummary both rely on null meaning valid.
         /// </summary>
         private static string IsValidURI(string value)
         {
            string result = null;
            // Runs outside the try block, so a null value fails in Trim with
            // NullReferenceException instead of producing the not-specified message.
            string actual = GetActualUri(value);
            Uri url = null;
            try
            {
               url = new Uri(actual);
            }
            catch (ArgumentNullException)
            {
               result = TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_NotSpecifiedURL");
            }
            catch (UriFormatException e)
            {
               result = string.Format(System.Globalization.CultureInfo.CurrentUICulture,TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_IncorrectFormatForURL"), e.Message);
            }
            // Guarantees a message whenever no Uri was produced, so a null result always means the
            // address parsed.
            if (url == null && result == null)
            {
               result = TeamServerSynchronizationResources.GetString("TeamServerForJavaDriverFactory_IncorrectFormatForURL2");
            }
            return result;
         }


         private void OnParameterValueChanged(object sender, ConnectionParameters.ValueChangeEventArgs args)
         {
            // The null check matters because the array is built lazily. A user name change before
            // the first read of ArgumentDescriptors is therefore ignored, and the descriptor keeps
            // the value given at creation.
            if (_argumentDescriptors != null && args.ParameterName == UserNameParameter)
            {
               // Index 3 is the project name descriptor in the order built by ArgumentDescriptors
               // (rts, url, ds, prj, user, password), so reordering or inserting descriptors
               // silently retargets this line. A blank user name marks that descriptor optional,
               // and any non-empty user name makes it required again.
               _argumentDescriptors[3].Optional = string.IsNullOrEmpty(args.Value);
            }
         }

         private static void OnParameterValueChanging(object sender, ConnectionParameters.ValueChangeEventArgs args)
         {
         }

    }
}
