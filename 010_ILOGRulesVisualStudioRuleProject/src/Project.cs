/*
 * Represents a rule project in the Visual Studio project hierarchy. It reads its settings from the
 * "Properties" element of the XML project file (HandleLoadFileNode) and writes them back in the
 * same shape (AppendSaveFileNodes). It exposes those settings to property pages through browse
 * objects that keep edits pending until CommitPropertyChanges copies them onto the project and
 * marks it dirty. It also keeps team server connection parameters per factory name, builds
 * build-event macros, opens and saves documents, and acts as an error-list task provider. The rule
 * model is set up and opened either by OnNewProjectCreated or by UpgradeProject; the refactoring
 * engine is started only after one of those paths runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Reflection;
using System.Windows.Forms;
using System.Linq;
using EnvDTE;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.VisualStudio.Services;
using ILOG.Rules.VisualStudio.RuleProject.Automation;
using ILOG.Rules.VisualStudio.RuleProject.RuleModelService;
using ILOG.Rules.VisualStudio.RuleProject.RefactoringService;
using ILOG.Rules.Brl;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;
using ILOG.Rules.TeamServer.Synchronization;
using ILOG.Rules.VisualStudio.RuleProject.NativeLibrary;
using ILOG.Rules.VisualStudio.RuleProject.Synchronization;

using skdHierarchy = ILOG.Rules.VisualStudio.Hierarchy;
using skdProject = ILOG.Rules.VisualStudio.Project;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	#region Project
	/// <summary>
	/// Summary description for Project.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("F7440043-4FAB-47b0-B59F-FCDBDC20046A")]
	[ComVisible(true)]
	public class Project : skdProject.BaseProject, IProject, IVsSccProject2, IVsProject3, IVsProjectUpgrade, IRuleProjectService, IVsTaskProvider
	{
		/// <summary>
		/// The GUID that identifies rule projects hierarchies.
		/// </summary>
		public readonly static Guid RuleProjectGuid =
			new Guid("{b3c121a4-4e0a-41b6-933c-90cb9988b5ef}");

		/// <summary>
		/// The project file namespace URI.
		/// </summary>
		public const string ProjectFileNamespaceURI = "http://schemas.ilog.com/Rules/7.0/VisualStudio";

		/// <summary>
		/// The hierarchy property ID that returns the rule project itself.
		/// </summary>
		public const __VSHPROPID VSHPROPID_RuleProject = (__VSHPROPID)(-1200);


		#region Resource management #############################################

		/// <summary>
		/// A resource provider used to get the project category localized names.
		/// </summary>
		protected class ResourceProvider : Vs.IResourceProvider
		{
			/// <summary>
			/// The owning project; its package's native library resolves every key that has an
			/// entry in the table below.
			/// </summary>
			protected Project project;
			/// <summary>
			/// Built on the first GetResourceString call and kept afterwards. A Hashtable returns
			/// null for a missing key, and that null is what sends a lookup to the managed resource
			/// fallback.
			/// </summary>
			protected Hashtable resourceIDs;

			public ResourceProvider(Project p)
			{
				project = p;
			}


			/// <summary>
			/// Resolves a localization key in two tiers. For example, "Project.File.DisplayName" is
			/// in the table and is resolved by the native package as
			/// ProjectProperty_File_DisplayName. "Project.RulesetName.DisplayName" has no entry, so
			/// the lookup falls through to RuleProjectResources.GetString with the key unchanged.
			/// </summary>
			public string GetResourceString(string resID)
			{
				// The table is filled once, and only when a lookup first arrives. A project that
				// never shows a property grid never allocates it.
				if (resourceIDs == null)
				{
					resourceIDs = new Hashtable();
					resourceIDs[ProjectCategory] = NativeLibrary.ResourceID.ProjectCategory;
					resourceIDs[ApplicationCategory] = NativeLibrary.ResourceID.ApplicationCategory;
					resourceIDs[GeneralCategory] = NativeLibrary.ResourceID.GeneralCategory;
					resourceIDs[TeamServerCategory] = NativeLibrary.ResourceID.TeamServerCategory;
					resourceIDs[FileDisplayName] = NativeLibrary.ResourceID.ProjectProperty_File_DisplayName;
					resourceIDs[FileDescription] = NativeLibrary.ResourceID.ProjectProperty_File_Description;
					resourceIDs[FolderDisplayName] = NativeLibrary.ResourceID.ProjectProperty_Folder_DisplayName;
					resourceIDs[FolderDescription] = NativeLibrary.ResourceID.ProjectProperty_Folder_Description;
					resourceIDs[AssemblyNameDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyName_DisplayName;
					resourceIDs[AssemblyNameDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyName_Description;
					resourceIDs[OutputTypeDisplayName] = NativeLibrary.ResourceID.ProjectProperty_OutputType_DisplayName;
					resourceIDs[OutputTypeDescription] = NativeLibrary.ResourceID.ProjectProperty_OutputType_Description;
					resourceIDs[OutputFileDisplayName] = NativeLibrary.ResourceID.ProjectProperty_OutputFile_DisplayName;
					resourceIDs[OutputFileDescription] = NativeLibrary.ResourceID.ProjectProperty_OutputFile_Description;
					resourceIDs[DefaultPackageDisplayName] = NativeLibrary.ResourceID.ProjectProperty_DefaultPackage_DisplayName;
					resourceIDs[DefaultPackageDescription] = NativeLibrary.ResourceID.ProjectProperty_DefaultPackage_Description;
					resourceIDs[FactoryDisplayName] = NativeLibrary.ResourceID.ProjectProperty_Factory_DisplayName;
					resourceIDs[FactoryDescription] = NativeLibrary.ResourceID.ProjectProperty_Factory_Description;
					resourceIDs[NewRuleFileDisplayName] = NativeLibrary.ResourceID.ProjectProperty_NewRuleFile_DisplayName;
					resourceIDs[NewRuleFileDescription] = NativeLibrary.ResourceID.ProjectProperty_NewRuleFile_Description;
					resourceIDs[PublishingLanguageDisplayName] = NativeLibrary.ResourceID.ProjectProperty_PublishingLanguage_DisplayName;
					resourceIDs[PublishingLanguageDescription] = NativeLibrary.ResourceID.ProjectProperty_PublishingLanguage_Description;
					// RuleProjectFileItem
					resourceIDs["ProjectFileItem.Advanced.Category"] = NativeLibrary.ResourceID.AdvancedCategory;
					resourceIDs["RuleProjectFileItem.BuildAction.DisplayName"] = NativeLibrary.ResourceID.RuleProjectFileItemProperty_BuildAction_DisplayName;
					resourceIDs["RuleProjectFileItem.BuildAction.Description"] = NativeLibrary.ResourceID.RuleProjectFileItemProperty_BuildAction_Description;
					resourceIDs["RuleProjectFileItem.CustomTool.DisplayName"] = NativeLibrary.ResourceID.RuleProjectFileItemProperty_CustomTool_DisplayName;
					resourceIDs["RuleProjectFileItem.CustomTool.Description"] = NativeLibrary.ResourceID.RuleProjectFileItemProperty_CustomTool_Description;
					resourceIDs["RuleProjectFileItem.CustomToolNamespace.DisplayName"] = NativeLibrary.ResourceID.RuleProjectFileItemProperty_CustomToolNamespace_DisplayName;
					resourceIDs["RuleProjectFileItem.CustomToolNamespace.Description"] = NativeLibrary.ResourceID.RuleProjectFileItemProperty_CustomToolNamespace_Description;
					// Configuration
					resourceIDs["Configuration.Outputs.Category"] = NativeLibrary.ResourceID.OutputsCategory;
					resourceIDs["Configuration.OutputPath.DisplayName"] = NativeLibrary.ResourceID.ConfigurationProperty_OutputPath_DisplayName;
					resourceIDs["Configuration.OutputPath.Description"] = NativeLibrary.ResourceID.ConfigurationProperty_OutputPath_Description;
					resourceIDs[PreBuildEventCommandLineDisplayName] = NativeLibrary.ResourceID.ProjectProperty_PreBuildEventCommandLine_DisplayName;
					resourceIDs[PreBuildEventCommandLineDescription] = NativeLibrary.ResourceID.ProjectProperty_PreBuildEventCommandLine_Description;
					resourceIDs[PostBuildEventCommandLineDisplayName] = NativeLibrary.ResourceID.ProjectProperty_PostBuildEventCommandLine_DisplayName;
					resourceIDs[PostBuildEventCommandLineDescription] = NativeLibrary.ResourceID.ProjectProperty_PostBuildEventCommandLine_Description;
					resourceIDs[PostBuildEventModeDisplayName] = NativeLibrary.ResourceID.ProjectProperty_PostBuildEventMode_DisplayName;
					resourceIDs[PostBuildEventModeDescription] = NativeLibrary.ResourceID.ProjectProperty_PostBuildEventMode_Description;
					resourceIDs[AssemblyInfoTitleDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoTitle_DisplayName;
					resourceIDs[AssemblyInfoTitleDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoTitle_Description;
					resourceIDs[AssemblyInfoDescriptionDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoDescription_DisplayName;
					resourceIDs[AssemblyInfoDescriptionDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoDescription_Description;
					resourceIDs[AssemblyInfoConfigurationDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoConfiguration_DisplayName;
					resourceIDs[AssemblyInfoConfigurationDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoConfiguration_Description;
					resourceIDs[AssemblyInfoCompanyDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoCompany_DisplayName;
					resourceIDs[AssemblyInfoCompanyDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoCompany_Description;
					resourceIDs[AssemblyInfoProductDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoProduct_DisplayName;
					resourceIDs[AssemblyInfoProductDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoProduct_Description;
					resourceIDs[AssemblyInfoCopyrightDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoCopyright_DisplayName;
					resourceIDs[AssemblyInfoCopyrightDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoCopyright_Description;
					resourceIDs[AssemblyInfoTrademarkDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoTrademark_DisplayName;
					resourceIDs[AssemblyInfoTrademarkDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoTrademark_Description;
					resourceIDs[AssemblyInfoCultureDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoCulture_DisplayName;
					resourceIDs[AssemblyInfoCultureDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoCulture_Description;
					resourceIDs[AssemblyInfoVersionDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoVersion_DisplayName;
					resourceIDs[AssemblyInfoVersionDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoVersion_Description;
					resourceIDs[AssemblyInfoDelaySignDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoDelaySign_DisplayName;
					resourceIDs[AssemblyInfoDelaySignDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoDelaySign_Description;
					resourceIDs[AssemblyInfoKeyFileDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoKeyFile_DisplayName;
					resourceIDs[AssemblyInfoKeyFileDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoKeyFile_Description;
					resourceIDs[AssemblyInfoKeyNameDisplayName] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoKeyName_DisplayName;
					resourceIDs[AssemblyInfoKeyNameDescription] = NativeLibrary.ResourceID.ProjectProperty_AssemblyInfoKeyName_Description;
					resourceIDs[AssemblyInfoVersionCategory] = NativeLibrary.ResourceID.AssemblyInfoVersionCategory;
					resourceIDs[AssemblyInfoSigningCategory] = NativeLibrary.ResourceID.AssemblyInfoSigningCategory;
				}
				// The stored value is a boxed NativeLibrary.ResourceID, or null when the key is
				// not mapped.
				object o = resourceIDs[resID];
				if (o == null)
				{// Dynamic resource
					return RuleProjectResources.GetString(resID);
				}
				else
				{
					// Unboxes the enum so the native package can look up the localized string.
					return project.Package.NativePackage.GetResourceString((NativeLibrary.ResourceID)o);
				}
			}
		} // class ResourceProvider


		/// <summary>
		/// The category name for project properties.
		/// </summary>
		protected const string ProjectCategory =  "Project.Project.Category";

		/// <summary>
		/// The category name for application properties.
		/// </summary>
		protected const string ApplicationCategory = "Project.Application.Category";

		/// <summary>
		/// The category name for general properties.
		/// </summary>
		protected const string GeneralCategory = "Project.General.Category";

		/// <summary>
		/// The category name for team server.
		/// </summary>
		protected const string TeamServerCategory = "Project.TeamServer.Category";

		/// <summary>
		/// The resource ID of the display name for the file property.
		/// </summary>
		protected const string FileDisplayName = "Project.File.DisplayName";

		/// <summary>
		/// The resource ID of the description for the file property.
		/// </summary>
		protected const string FileDescription =  "Project.File.Description";

		/// <summary>
		/// The resource ID of the display name for the folder property.
		/// </summary>
		protected const string FolderDisplayName = "Project.Folder.DisplayName";

		/// <summary>
		/// The resource ID of the description for the folder property.
		/// </summary>
		protected const string FolderDescription = "Project.Folder.Description";

		// Project properties end
		// Application properties
		/// <summary>
		/// The resource ID of the display name for the assembly name property.
		/// </summary>
		protected const string AssemblyNameDisplayName = "Project.AssemblyName.DisplayName";

		/// <summary>
		/// The resource ID of the description for the assembly name property.
		/// </summary>
		protected const string AssemblyNameDescription = "Project.AssemblyName.Description";

		/// <summary>
		/// The resource ID of the display name for the output type property.
		/// </summary>
		protected const string OutputTypeDisplayName = "Project.OutputType.DisplayName";

		/// <summary>
		/// The resource ID of the description for the output type property.
		/// </summary>
		protected const string OutputTypeDescription = "Project.OutputType.Description";

		/// <summary>
		/// The resource ID of the display name for the output file property.
		/// </summary>
		protected const string OutputFileDisplayName = "Project.OutputFile.DisplayName";

		/// <summary>
		/// The resource ID of the description for the output file property.
		/// </summary>
		protected const string OutputFileDescription = "Project.OutputFile.Description";

		/// <summary>
		/// The resource ID of the display name for the default package property.
		/// </summary>
		protected const string DefaultPackageDisplayName = "Project.DefaultPackage.DisplayName";

		/// <summary>
		/// The resource ID of the description for the default package property.
		/// </summary>
		protected const string DefaultPackageDescription = "Project.DefaultPackage.Description";
		// Application properties end

		protected const string SiteUrlDisplayName = "Project.SiteUrl.DisplayName";

		protected const string SiteUrlDescription = "Project.SiteUrl.Description";

		/// <summary>
		/// The SiteUrl and DocumentLibrary keys have no entry in the ResourceProvider table, so
		/// their lookups go to RuleProjectResources.
		/// </summary>
		protected const string DocumentLibraryDisplayName = "Project.DocumentLibrary.DisplayName";

		protected const string DocumentLibraryDescription = "Project.DocumentLibrary.Description";

		/// <summary>
		/// The Factory, NewRuleFile and PublishingLanguage keys label the general section of the
		/// publisher browse object and are mapped to native resource IDs.
		/// </summary>
		protected const string FactoryDisplayName = "Project.Factory.DisplayName";

		protected const string FactoryDescription = "Project.Factory.Description";

		protected const string NewRuleFileDisplayName = "Project.NewRuleFile.DisplayName";

		protected const string NewRuleFileDescription = "Project.NewRuleFile.Description";

		protected const string PublishingLanguageDisplayName = "Project.PublishingLanguage.DisplayName";

		protected const string PublishingLanguageDescription = "Project.PublishingLanguage.Description";

		// PreBuild/PostBuildEvent properties
		protected const string PreBuildEventCommandLineDisplayName = "Project.PreBuildEventCommandLine.DisplayName";

		/// <summary>
		/// These build-event keys label the ProjectBuildEventsBrowseObject properties; each has a
		/// native ID entry in ResourceProvider.
		/// </summary>
		protected const string PreBuildEventCommandLineDescription = "Project.PreBuildEventCommandLine.Description";

		protected const string PostBuildEventCommandLineDisplayName = "Project.PostBuildEventCommandLine.DisplayName";

		protected const string PostBuildEventCommandLineDescription = "Project.PostBuildEventCommandLine.Description";

		protected const string PostBuildEventModeDisplayName = "Project.PostBuildEventMode.DisplayName";

		protected const string PostBuildEventModeDescription = "Project.PostBuildEventMode.Description";

		// AssemblyInfo attributes property keys
		protected const string AssemblyInfoTitleDisplayName = "Project.AssemblyInfoTitle.DisplayName";

		/// <summary>
		/// These keys label ProjectAssemblyInfoBrowseObject. The Version and Signing categories at
		/// the end group the Version property apart from DelaySign, KeyFile and KeyName.
		/// </summary>
		protected const string AssemblyInfoTitleDescription = "Project.AssemblyInfoTitle.Description";

		protected const string AssemblyInfoDescriptionDisplayName = "Project.AssemblyInfoDescription.DisplayName";

		protected const string AssemblyInfoDescriptionDescription = "Project.AssemblyInfoDescription.Description";

		protected const string AssemblyInfoConfigurationDisplayName = "Project.AssemblyInfoConfiguration.DisplayName";

		protected const string AssemblyInfoConfigurationDescription = "Project.AssemblyInfoConfiguration.Description";

		protected const string AssemblyInfoCompanyDisplayName = "Project.AssemblyInfoCompany.DisplayName";

		protected const string AssemblyInfoCompanyDescription = "Project.AssemblyInfoCompany.Description";

		protected const string AssemblyInfoProductDisplayName = "Project.AssemblyInfoProduct.DisplayName";

		protected const string AssemblyInfoProductDescription = "Project.AssemblyInfoProduct.Description";

		protected const string AssemblyInfoCopyrightDisplayName = "Project.AssemblyInfoCopyright.DisplayName";

		protected const string AssemblyInfoCopyrightDescription = "Project.AssemblyInfoCopyright.Description";

		protected const string AssemblyInfoTrademarkDisplayName = "Project.AssemblyInfoTrademark.DisplayName";

		protected const string AssemblyInfoTrademarkDescription = "Project.AssemblyInfoTrademark.Description";

		protected const string AssemblyInfoCultureDisplayName = "Project.AssemblyInfoCulture.DisplayName";

		protected const string AssemblyInfoCultureDescription = "Project.AssemblyInfoCulture.Description";

		protected const string AssemblyInfoVersionDisplayName = "Project.AssemblyInfoVersion.DisplayName";

		protected const string AssemblyInfoVersionDescription = "Project.AssemblyInfoVersion.Description";

		protected const string AssemblyInfoDelaySignDisplayName = "Project.AssemblyInfoDelaySign.DisplayName";

		protected const string AssemblyInfoDelaySignDescription = "Project.AssemblyInfoDelaySign.Description";

		protected const string AssemblyInfoKeyFileDisplayName = "Project.AssemblyInfoKeyFile.DisplayName";

		protected const string AssemblyInfoKeyFileDescription = "Project.AssemblyInfoKeyFile.Description";

		protected const string AssemblyInfoKeyNameDisplayName = "Project.AssemblyInfoKeyName.DisplayName";

		protected const string AssemblyInfoKeyNameDescription = "Project.AssemblyInfoKeyName.Description";

		protected const string AssemblyInfoVersionCategory = "Project.AssemblyInfoVersion.Category";

		protected const string AssemblyInfoSigningCategory = "Project.AssemblyInfoSigning.Category";

		#endregion // Resource management ========================================

		#region Synchronization serialization keys

		/// <summary>
		/// Written for a null publishing language, and read back as null by ReadGeneralParameters.
		/// The PublishingLanguage setter then turns that null into CurrentCulture.
		/// </summary>
		private const string _defaultPublishingLanguageSerializedName = "(Default)";

		/// <summary>
		/// The three general synchronization parameter names are matched by the switch in
		/// ReadGeneralParameters and written by WriteGeneralSynchronizationParameters. Both sides
		/// must use these same constants for values to round-trip.
		/// </summary>
		private const string SynchronizationNewRuleFileParameter = "NewRuleFile";

		/// <summary>
		/// The element name shared by synchronization section entries and deployment parameter
		/// entries.
		/// </summary>
		private const string SynchronizationParameter = "Parameter";

		private const string SynchronizationPublishingLanguageParameter = "PublishingLanguage";

		/// <summary>
		/// A section's "name" attribute is either GeneralCategory for the general section or a team
		/// server factory name for a connection section.
		/// </summary>
		private const string SynchronzationSection = "Section";

		/// <summary>
		/// Holds TeamServerDriverFactory.Name in the file; the name is looked up in the factory
		/// register on load.
		/// </summary>
		private const string SynchronizationTeamServerParameter = "FactoryName";

		#endregion // Synchronization serialization keys

		#region Fields ###########################################################

		/// <summary>
		/// The output type.
		/// </summary>
		private OutputType _outputType;

		/// <summary>
		/// The ruleset namespace.
		/// </summary>
		private string _rulesetNamespace;

		/// <summary>
		/// Defaults on load to an identifier derived from the project caption when the RulesetName
		/// attribute is absent.
		/// </summary>
		private string _rulesetName;

		/// <summary>
		/// Defaults on load to the project caption.
		/// </summary>
		private string _defaultPackage;

		/// <summary>
		/// Defaults on load to the project caption; OutputFile appends ".dll" to it for class
		/// libraries.
		/// </summary>
		private string _assemblyName;

		/// <summary>
		/// Created once in the constructor and then edited in place, both by load and by
		/// ProjectAssemblyInfoBrowseObject.CommitPropertyChanges.
		/// </summary>
		private AssemblyInfo _assemblyInfo;

		/// <summary>
		/// Holds RuleSetParameter items. It starts as an empty ArrayList and is replaced wholesale
		/// on load or through RuleSetParameters; the In, Out and InOut dictionaries filter it by
		/// Mode.
		/// </summary>
		private ICollection _ruleSetParameters;
		/// <summary>
		/// Null unless load found an AutomaticVariables element, or set to an empty list when the
		/// file's namespace differs. Save writes the element whenever this is non-null, even when
		/// it is empty.
		/// </summary>
		private IEnumerable<string> _bindableTypes;
		/// <summary>
		/// Holds SchemaDescription items with absolute file names; save turns them back into paths
		/// relative to the project directory.
		/// </summary>
		private ICollection _schemaLibrary;
		/// <summary>
		/// Cache built lazily by UserSchemas from _schemaLibrary. The SchemaLibrary setter clears
		/// it so the next read reloads the files.
		/// </summary>
		private System.Xml.Schema.XmlSchemaSet _userSchemas;

		/// <summary>
		/// The project pre build event command line.
		/// </summary>
		private string _preBuildEventCommandLine;

		/// <summary>
		/// The project post build event command line.
		/// </summary>
		private string _postBuildEventCommandLine;

		/// <summary>
		/// The project post build event mode.
		/// </summary>
		private PostBuildEventMode _postBuildEventMode = PostBuildEventMode.OnBuildSuccessful;

		/// <summary>
		/// The COM project object.
		/// </summary>
		private AutomationProject _automationProject;

		/// <summary>
		/// The refactoring engine.
		/// </summary>
		private ProjectRefactoringEngine _refactoringEngine;

		/// <summary>
		/// The project model service.
		/// </summary>
		private readonly RuleProjectModel _ruleModel;

		/// <summary>
		/// A path to a new .blx skeleton to be created from RTS when deploying the generated Rule Assembly (used for synchronization).
		/// </summary>
		private string _newRuleFile;

		/// <summary>
        /// The locale that will be used to publish the generated Rule Assembly to RTS (used for synchronization).
		/// </summary>
		private CultureInfo _publishingLanguage;

		/// <summary>
		/// The team server connection parameters, indexed by team server factory name.
		/// </summary>
		private Dictionary<string, ConnectionParameters> _synchronizationParameters;
		/// <summary>
		/// The selected team server factory. It stays null until the general synchronization
		/// section or the publisher page sets it.
		/// </summary>
		private TeamServerDriverFactory _factory;

		/// <summary>
		/// The current deployment parameters values.
		/// </summary>
		private Dictionary<string,string> deploymentParameters = new Dictionary<string, string>();

		/// <summary>
		/// The generated RTS project guid, or Guid.Empty when the project guid is used.
		/// </summary>
		private Guid _rtsProjectGuid = Guid.Empty;

		/// <summary>
		/// Set through MigrationTool before an upgrade, then consumed and cleared by
		/// UpgradeProject.
		/// </summary>
		private ProjectMigrationTool _migrationTool;

		#region Task list
		/// <summary>
		/// Issued by the error list in RegisterTaskProvider. RefreshTasks and
		/// UnregisterTaskProvider need it to address this provider.
		/// </summary>
		private uint _taskProviderCookie;
		/// <summary>
		/// Doubles as the enumerator handed to the error list and as the list that AddTaskItem
		/// appends to.
		/// </summary>
		private EnumTaskItems _taskItems = new EnumTaskItems();
		#endregion
		#endregion // Fields =======================================================

		#region Methods ##########################################################

		#region Public methods ###################################################

		/// <summary>
		/// Creation constructor.
		/// </summary>
		/// <param name="p">The project package.</param>
		/// <param name="dir">The project directory's name.</param>
		/// <param name="file">The project file's name.</param>
		public Project(Package p, string dir, string file)
			: base(p, dir, file)
		{
			project = this;
			// make place for 100 errors
			_taskItems.SizeLimit = 100;
			
			// Register the resource provider to localize project category properties.
			Vs.RegisterResourceProvider(this, new ResourceProvider(this));
			// Empty collections let the Count checks in AppendSaveFileNodes and the parameter
			// dictionaries work before any file is loaded.
			_ruleSetParameters = new ArrayList();
			_schemaLibrary = new ArrayList();
			_assemblyInfo = new AssemblyInfo();
			_factory = null;
			// The model is only constructed here. Setup and Open happen later, in
			// OnNewProjectCreated or UpgradeProject.
			_ruleModel = new RuleProjectModel(this);

			// The initial publishing language comes from IDE options; a general synchronization
			// section in the project file may replace it on load.
			_publishingLanguage = CurrentCulture;
			// Registration happens at construction, so AddTaskItem and RefreshTaskList have a
			// cookie. CloseCore is the matching unregistration.
			RegisterTaskProvider();
		} // constructor


		/// <summary>
		/// Tests a hierarchy to check whether it is a rule project.
		/// </summary>
		public static bool IsRuleProject(IVsHierarchy hier)
		{
			// Compares the hierarchy's project type GUID with RuleProjectGuid; other project types
			// yield false.
			return VsipUtilities.GetProjectTypeGuid(hier).Equals(RuleProjectGuid);
		}
	

		/// <summary>
		/// Null until HandleRuleParserCreated or UpgradeProject creates and starts the engine.
		/// Callers such as RegenerateArtifactGuids depend on it having been created.
		/// </summary>
		public ProjectRefactoringEngine RefactoringEngine
		{
			get
			{
				return _refactoringEngine;
			}
		} // RefactoringEngine
		

		/// <summary>
		/// Dirty this project.
		/// </summary>
		public void Dirty()
		{
			((skdHierarchy.BaseHierarchy)hierarchy).IsDirty = true;
		} // Dirty
		

		/// <summary>
		/// Return the solution interface.
		/// </summary>
		public IVsSolution2 Solution
		{
			get
			{
				// Reaches the solution through the hierarchy's service provider rather than the
				// package's.
				return ((skdHierarchy.BaseHierarchy)hierarchy).ServiceProvider.GetSolution();
			}
		} // Solution


		public string DefaultPackage
		{
			get
			{
				return _defaultPackage;
			}
			set
			{
				_defaultPackage = value;
			}
		}


		public string NewRuleFile
		{
			get
			{
				return _newRuleFile;
			}
			set
			{
				_newRuleFile = value;
			}
		} // NewRuleFile
		

		/// <summary>
		/// Return the automation project instance for this project
		/// </summary>
		public AutomationProject AutomationProject
		{
			get
			{
				// Created on first access. CloseCore closes it and resets the field, so an access
				// after closing builds a new instance.
				if (_automationProject == null)
				{
					_automationProject = new AutomationProject(this);
				}
				return _automationProject;
			}
		} // AutomationProject


		/// <summary>
		/// The project file's default extension.
		/// </summary>
		public override string Extension
		{
			get
			{
				return ".rulep";
			}
		}


		/// <summary>
		/// The namespace URI used by default for XML data associated with this project.
		/// </summary>
		public override string DefaultNamespaceURI
		{
			get
			{
				return ProjectFileNamespaceURI;
			}
		}


		/// <summary>
		/// The associated package.
		/// </summary>
		public Package Package
		{
			get
			{
				// The `as` cast yields null when the base package is not this assembly's Package
				// type.
				return package as Package;
			}
		}
		

		/// <summary>
		/// The assembly informations of this project
		/// </summary>
		public AssemblyInfo AssemblyInformations
		{
			get
			{
				return _assemblyInfo;
			}
		}


		/// <summary>
		/// The project assembly output type.
		/// </summary>
		public OutputType OutputType
		{
			get
			{
				return _outputType;
			}
			set
			{
				_outputType = value;
			}
		}

		
		/// <summary>
		/// This project's GUID.
		/// </summary>
		public Guid ProjectGuid
		{
			get
			{
				return hierarchy.ProjectRootItem.ProjectIDGuid;
			}
		}
		
		
		/// <summary>
		/// The RTS project guid; defaults to the project guid.
		/// </summary>
		public Guid RTSProjectGuid
		{
			get
			{
				// Guid.Empty means no separate team server project GUID was generated or loaded.
				// In that case the hierarchy's own GUID stands in, and AppendSaveFileNodes omits
				// the attribute.
				if (_rtsProjectGuid == Guid.Empty)
				{// Return the project guid if no generated RTS guid was set
					return ProjectGuid;
				}
				return _rtsProjectGuid;
			}
		}
		

		/// <summary>
		/// This project's name.
		/// </summary>
		public string ProjectName
		{
			get
			{
				// The caption of the root item; the setter strips the extension, so
				// "Pricing.rulep" renames the project to "Pricing".
				return ((skdHierarchy.BaseHierarchy)hierarchy).RootItem.Caption;
			}
			set
			{
				((skdHierarchy.BaseHierarchy)hierarchy).RootItem.RenameItem(Path.GetFileNameWithoutExtension(value));
			}
		}
		

		/// <summary>
		/// This project's directory path (slash terminated).
		/// </summary>
		public string ProjectFolder
		{
			get
			{
				// The directory of the root item, slash-terminated. GetOutputPath and PSXFilePath
				// build paths by appending to it.
				return ((skdHierarchy.ProjectParentItem)hierarchy.ProjectRootItem).Directory;
			}
		}
		

		/// <summary>
		/// The project filename.
		/// </summary>
		public string ProjectFilename
		{
			get
			{
				return hierarchy.ProjectRootItem.Filename;
			}
		}


		/// <summary>
		/// Computes the output file to generate, according to the output type.
		/// </summary>
		public string OutputFile
		{
			get
			{
				// Only ClassLibrary yields a name. With AssemblyName "Pricing" the result is
				// "Pricing.dll"; any other output type gives an empty string, which then empties
				// the Target and RuleSet macros derived from it.
				switch (_outputType)
				{
					case OutputType.ClassLibrary:
						return AssemblyName + ".dll";
					default:
						return string.Empty;
				}
			}
		} // OutputFile


		/// <summary>
		/// The active configuration.
		/// </summary>
		public Configuration ActiveConfiguration
		{
			get
			{
				// Asks the solution build manager for this hierarchy's active configuration. The
				// result is null when the call fails, when it throws, or when the returned object
				// is not this assembly's Configuration type.
				IVsSolutionBuildManager2 buildManager = Package.ServiceProvider.GetSolutionBuildManager();
				try
				{
					IVsHierarchy h = (IVsHierarchy)NativeProject;
					IVsProjectCfg[] configurations = new IVsProjectCfg[1];
					// Passing IntPtr.Zero for the first two arguments leaves the choice to the
					// solution's active configuration; the answer lands in the single-slot array.
					if (Com.Failed(buildManager.FindActiveProjectCfg(IntPtr.Zero, IntPtr.Zero, h, configurations)))
					{
						return null;
					}
					// The `as` cast turns a configuration from another provider into null instead
					// of throwing.
					return configurations[0] as Configuration;
				}
				catch (Exception)
				{
				}
				return null;
			}
		} // ActiveConfiguration
		

		/// <summary>
		/// The name of the assembly this project will build.
		/// </summary>
		public string AssemblyName
		{
			get
			{
				return _assemblyName;
			}
			set
			{
				_assemblyName = value;
			}
		} // AssemblyName


		public string RulesetNamespace
		{
			get
			{
				return _rulesetNamespace;
			}
			set
			{
				_rulesetNamespace = value;
			}
		}


		public string RulesetName
		{
			get
			{
				return _rulesetName;
			}
			set
			{
				_rulesetName = value;
			}
		}
		
		
		public ICollection RuleSetParameters
		{
			get
			{
				return _ruleSetParameters;
			}
			set
			{
				OnRuleSetParametersChanging(EventArgs.Empty);
				_ruleSetParameters = value;
				OnRuleSetParametersChanged(EventArgs.Empty);
			}
		} // RuleSetParameters
		

		public ICollection SchemaLibrary
		{
			get
			{
				return _schemaLibrary;
			}
			set
			{
				_schemaLibrary = value;
				_userSchemas = null;
				OnSchemaLibraryChanged(EventArgs.Empty);
			}
		} // SchemaLibrary
		

		/// <summary>
		/// Returns the rule model for this project
		/// </summary>
		public ILOG.Rules.Model.RuleModel RuleModel
		{
			get
			{
				return _ruleModel;
			}
		} // RuleModel

		/// <summary>
		/// Fetches the model provider registered for this project's GUID. Warning 612 is silenced
		/// because GetModelProvider is marked obsolete.
		/// </summary>
		public ILOG.Rules.BusinessModel.BomModel BusinessObjectModel
		{
			get
			{
				IBusinessModelProviderService s = package.ServiceProvider.GetService(Guids.BusinessModelProviderService) as IBusinessModelProviderService;
#pragma warning disable 612
				IBusinessModelProvider p = s.GetModelProvider(ProjectGuid);
#pragma warning restore 612
				return p.Model;
			}
		} // BusinessObjectModel
		
		
		/// <summary>
		/// Same provider lookup as BusinessObjectModel, but asks for the model localized to the
		/// given culture; GetLocalizedBusinessObjectModel does the same thing.
		/// </summary>
		public ILOG.Rules.BusinessModel.BomModel GetBusinessObjectModel(CultureInfo ci)
		{
			IBusinessModelProviderService s = package.ServiceProvider.GetService(Guids.BusinessModelProviderService) as IBusinessModelProviderService;
#pragma warning disable 612
			IBusinessModelProvider p = s.GetModelProvider(ProjectGuid);
#pragma warning restore 612
			return p.GetLocalizedModel(ci);
		}


		/// <summary>
		/// Return the project culture according IDE options information, environment variables and UI repository.
		/// </summary>
		public CultureInfo CurrentCulture
		{
			get
			{
				// Look at the IDE options
				IRuleOptionsService svc = package.ServiceProvider.GetService(Guids.RuleOptionsService) as IRuleOptionsService;
				// Starts from the thread culture and falls back to en-US when VocabularyBuilder
				// does not support it. That culture is then the default for the IDE option below.
				// For example, with an unsupported thread culture and no stored option, the result
				// is en-US.
				CultureInfo cultureInfo =  CultureInfo.CurrentCulture;
				if(!VocabularyBuilder.IsCultureInfoSupported(cultureInfo))
				{
					cultureInfo = CultureInfo.GetCultureInfo("en-US");
				}

				// A stored option of another type yields null through the `as` cast. An option
				// that is set wins over the thread culture.
				CultureInfo ci = svc.GetOption("ILOG.Rules.VisualStudio.CurrentCulture", typeof(CultureInfo), cultureInfo) as CultureInfo;
				return ci;
			}
		}
		
		
		/// <summary>
		/// The setter links the tool back to this project, so it must be given a non-null value.
		/// </summary>
		public ProjectMigrationTool MigrationTool
		{
			get
			{
				return _migrationTool;
			}
			set
			{
				_migrationTool = value;
				_migrationTool.Project = this;
			}
		}
		
		
		/// <summary>
		/// Called to notify the project that its name has been updated.
		/// </summary>
		/// <param name="e">The old name and new name of the project.</param>
		protected virtual void OnProjectNameChanged(ItemNameChangedEventArgs e)
		{
			// Raised by OnProjectRenamed with the project GUID and both names.
			if (ProjectNameChanged != null)
			{
				ProjectNameChanged(this, e);
			}
		} // OnProjectNameChanged
		
		
		/// <summary>
		/// Called to notify the project that its schema library has been updated.
		/// </summary>
		protected virtual void OnSchemaLibraryChanged(EventArgs e)
		{
			// Raised by the SchemaLibrary setter after the cached schema set has been cleared.
			if (SchemaLibraryChanged != null)
			{
				SchemaLibraryChanged(this, e);
			}
		} // OnSchemaLibraryChanged


		/// <summary>
		/// Raised before the collection is swapped, so handlers still see the old parameters;
		/// OnRuleSetParametersChanged follows the swap.
		/// </summary>
		protected virtual void OnRuleSetParametersChanging(EventArgs e)
		{
			if (RuleSetParametersChanging != null)
			{
				RuleSetParametersChanging(this, e);
			}
		}
		
		
		protected virtual void OnRuleSetParametersChanged(EventArgs e)
		{
			if (RuleSetParametersChanged != null)
			{
				RuleSetParametersChanged(this, e);
			}
		}


		/// <summary>
		/// Paired with OnBindableTypesChanged around the swap in the BindableTypes setter.
		/// </summary>
		protected virtual void OnBindableTypesChanging(EventArgs e)
		{
			if (BindableTypesChanging != null)
			{
				BindableTypesChanging(this, e);
			}
		}
		
		
		protected virtual void OnBindableTypesChanged(EventArgs e)
		{
			if (BindableTypesChanged != null)
			{
				BindableTypesChanged(this, e);
			}
		}
		

		/// <summary>
		/// Extends the base macro table with project, install, ruleset and solution entries. For
		/// example, with AssemblyName "Pricing" as a class library: TargetName is "Pricing",
		/// TargetFileName is "Pricing.dll", TargetExt is ".dll", RuleSetFileName is "Pricing.brx"
		/// and BinaryRuleSetFileName is "Pricing.brc".
		/// </summary>
		public override IDictionary BuildEventsMacros
		{
			get
			{
				IDictionary macros = base.BuildEventsMacros;
				
				// Project macros
				macros["OutDir"] = ActiveConfiguration.OutputDirectory;
				// Each of these macros reads ActiveConfiguration again, so the property needs an
				// active configuration to resolve here.
				macros["ConfigurationName"] = ActiveConfiguration.Name;
				macros["TargetDir"] = ActiveConfiguration.OutputPath;
				macros["ProjectName"] = ProjectName;
				macros["ProjectPath"] = Path.Combine(ProjectFolder, ProjectFilename);
				macros["ProjectFileName"] = ProjectFilename;
				macros["ProjectExt"] = Extension;
				macros["ProjectDir"] = ProjectFolder;
				macros["TargetName"] = Path.GetFileNameWithoutExtension(OutputFile);
				macros["TargetPath"] = Path.Combine(ActiveConfiguration.OutputPath, OutputFile);
				macros["TargetFileName"] = OutputFile;
				macros["TargetExt"] = Path.GetExtension(OutputFile);
				macros["PlatformName"] = ActiveConfiguration.Platform;

				// ILOG environment macros
				macros["DevEnvDir"] = RegistryUtilities.GetVisualStudioInstallDir();
				macros["CLRVersion"] = RegistryUtilities.GetCLRVersion();
				// A separator is appended before GetFullPath so these directory macros end with a
				// separator, like ProjectDir.
				macros["ILOGRulesInstallDir"] = Path.GetFullPath(ILOG.Rules.RulesEnvironment.InstallDirectory + Path.DirectorySeparatorChar);
				macros["ILOGRulesBinDir"] = Path.GetFullPath(ILOG.Rules.RulesEnvironment.BinDirectory + Path.DirectorySeparatorChar);

				//RuleSet  macros
				macros["RuleSetName"] = Path.GetFileNameWithoutExtension(OutputFile);
				macros["RuleSetFileName"] = Path.ChangeExtension(OutputFile, ".brx");
				macros["RuleSetExt"] = ".brx";
				macros["BinaryRuleSetExt"] = ".brc";
				macros["BinaryRuleSetFileName"] = Path.ChangeExtension(OutputFile, ".brc");

				// Solution macros
				IVsSolution2 SolutionInterface = Solution;
				string solutionDir, solutionFile, solutionOptions;
				// Solution macros are added only when GetSolutionInfo succeeds; otherwise the
				// table keeps whatever the base put under those keys.
				if (Com.Succeeded(SolutionInterface.GetSolutionInfo(out solutionDir, out solutionFile, out solutionOptions)))
				{
					macros["SolutionFileName"] = Path.GetFileName(solutionFile);
					macros["SolutionPath"] = solutionFile;
					macros["SolutionDir"] = solutionDir;
					macros["SolutionName"] = Path.GetFileNameWithoutExtension(solutionFile);
					macros["SolutionExt"] = Path.GetExtension(solutionFile);
				}
				
				return macros;
			}
		} // BuildEventsMacros
		
		
		/// <summary>
		/// Sets or returns the project pre build event command line.
		/// </summary>
		public string PreBuildEventCommandLine
		{
			get
			{
				return _preBuildEventCommandLine;
			}
			set
			{
				_preBuildEventCommandLine = value;
			}
		} // PreBuildEventCommandLine


		/// <summary>
		/// Sets or returns the project post build event command line.
		/// </summary>
		public string PostBuildEventCommandLine
		{
			get
			{
				return _postBuildEventCommandLine;
			}
			set
			{
				_postBuildEventCommandLine = value;
			}
		} // PostBuildEventCommandLine
		
		
		/// <summary>
		/// Sets or returns the project post build event mode.
		/// </summary>
		public PostBuildEventMode PostBuildEventMode
		{
			get
			{
				return _postBuildEventMode;
			}
			set
			{
				_postBuildEventMode = value;
			}
		} // PostBuildEventMode

		/// <summary>
		/// Exposes the live dictionary. Edits made through it are saved by
		/// WriteDeploymentParameters, and ReadDeploymentParameters clears it before refilling.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> DeploymentParameters
		{
			get { return deploymentParameters; }
		}

		/// <summary>
		/// Gets and returns the project publishing language
		/// Return this.publishingLanguage:
        /// if it is define else default to IDE culture (if it's supported by loaded RTS libraries)
		/// If not it defaults to EN-US
		/// </summary>
		public CultureInfo PublishingLanguage
		{
			get
			{
				return _publishingLanguage;
			}
			set
			{
                // Null resets the language to the IDE culture. ReadGeneralParameters relies on
                // this when the file holds the default marker.
                if (value == null)
                {// default to ide culture
                    _publishingLanguage = CurrentCulture;
                }
                else
                {
                    _publishingLanguage = value;
                }
			}
		} // PublishingLanguage

		
		/// <summary>
		/// Gets and returns value of the configured publishing team server
		/// </summary>
		public ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory TeamServerDriverFactory
		{
			get
			{
				return _factory;
			}
			set
			{
				_factory = value;
			}
		} // TeamServerDriverFactory


		/// <summary>
		/// Swaps the project file's extension for ".psx". For example, folder "C:\p\" and file
		/// "Rules.rulep" give "C:\p\Rules.psx".
		/// </summary>
		internal string PSXFilePath
		{
			get
			{
				string projectPath = ProjectFolder;
				// Adds a trailing backslash when the folder lacks one, so the file name is not
				// glued onto the last directory name.
				if (projectPath[projectPath.Length-1] != '\\')
					projectPath += "\\";
				string psxPath = projectPath + ProjectFilename;
				return psxPath.Replace(".rulep", ".psx");
			}
		} // PSXFilePath


		/// <summary>
		/// Merges saved values into a factory and records the factory's extra parameters. For
		/// example, if saved parameters hold SiteURL=x and the factory defines SiteURL and
		/// DocumentLibrary, the factory's SiteURL becomes x and the saved set gains DocumentLibrary
		/// with the factory's value.
		/// </summary>
		public void InitializeFactoryParameters(ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory factory)
		{
			// Get parameters out of the factory
			string factoryName = factory.Name;
			ILOG.Rules.TeamServer.Synchronization.ConnectionParameters parameters = factory.Parameters;
			if (_synchronizationParameters == null)
			{
				// Capacity is the number of registered factories, since one entry per factory is
				// expected.
				_synchronizationParameters = new Dictionary<string,ILOG.Rules.TeamServer.Synchronization.ConnectionParameters>((int) ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance.Count);
			}
			ILOG.Rules.TeamServer.Synchronization.ConnectionParameters conParams;
			if (_synchronizationParameters.ContainsKey(factoryName))
			{// Project file was loaded from disk
				conParams = _synchronizationParameters[factoryName];
				foreach (string paramName in parameters.Names)
				{
					if (conParams.Contains(paramName))
					{
						parameters[paramName] = conParams[paramName];
					}
					else
					{
						conParams.Add(parameters, paramName);
					}
				}
			}
			else
			{// Project was just created or no info on factory
				// With no saved entry, a new set is built from the factory's current parameters
				// and stored under its name.
				conParams = new ILOG.Rules.TeamServer.Synchronization.ConnectionParameters(parameters);
				_synchronizationParameters[factoryName] = conParams;
			}
		} // InitializeFactoryParameters
		
		
		/// <summary>
		/// The factory's name must already be a key, or the dictionary indexer throws. The stored
		/// set is updated from the factory's current values.
		/// </summary>
		public void UpdateConnectionParameters(ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory factory)
		{
			ILOG.Rules.TeamServer.Synchronization.ConnectionParameters conParams =
				_synchronizationParameters[factory.Name] as ILOG.Rules.TeamServer.Synchronization.ConnectionParameters;
			conParams.Update(factory.Parameters);
		} // UpdateConnectionParameters
		
		
		/// <summary>
		/// With changeRTSProjectGuid, a new team server GUID replaces the fallback to ProjectGuid,
		/// and it is saved from then on. The refactoring engine must already exist, because it is
		/// called unconditionally.
		/// </summary>
		public void RegenerateArtifactGuids(bool changeRTSProjectGuid)
		{
			if (changeRTSProjectGuid)
			{
				_rtsProjectGuid = Guid.NewGuid();
			}
			_refactoringEngine.RegenerateArtifactGuids();
		} // RegenerateGuids

		#region Type methods #####################################################

		public override skdProject.IConfiguration CreateConfiguration(string name, string platform)
		{
			// The configuration provider calls this for each name and platform pair; the Build
			// section of the file is applied later to the objects it creates.
			return new Configuration(this, name, platform);
		}
		
		
		/// <summary>
		/// Builds the project browse object.
		/// </summary>
		/// <returns>The project browse object.</returns>
		public object GetGeneralBrowseObject()
		{
			// Each call wraps a new browse object, so pending edits belong to the instance the
			// property page received.
			return new VsTypeDescriptor(new ProjectGeneralBrowseObject(this));
		} // GetGeneralBrowseObject


		public object GetPublisherBrowseObject()
		{
			// The publisher object gets its own descriptor, which adds one grid property per team
			// server parameter.
			return new ProjectPublisherBrowseObject.PublishingVsTypeDescriptor(new ProjectPublisherBrowseObject(this));
		} // GetPublisherBrowseObject


		public object GetBuildEventsBrowseObject()
		{
			// This descriptor also gives the command-line editor access to the project and its
			// service provider, and orders the grid.
			return new VsBuildEventTypeDescriptor(new ProjectBuildEventsBrowseObject(this));
		} // GetBuildEventsBrowseObject


		public object GetAssemblyInfoBrowseObject()
		{
			return new VsTypeDescriptor(new ProjectAssemblyInfoBrowseObject(this));
		} // GetAssemblyInfoBrowseObject

		#endregion // Type methods

		/// <summary>
		/// Returns the output directory of the active configuration, or null.
		/// </summary>
		public string GetOutputPath()
		{
			// Derives the path from the configuration name, not from its output path. For example,
			// folder "C:\p\" and configuration "Debug" give "C:\p\Debug\". Null is returned when
			// no active configuration is found.
			Configuration config = ActiveConfiguration;
			if (config != null)
			{
				return ProjectFolder + config.Name + Path.DirectorySeparatorChar;
			}
			return null;
		}
		
		
		/// <summary>
		/// The project Rule Artifacts.
		/// </summary>
		public IEnumerable<ILOG.Rules.Model.RuleArtifact> ProjectRuleArtifacts
		{
			// A lazy sequence in two passes. First come artifacts from rule editors currently open
			// on compile-action files, tagged with the file name. Then come all artifacts held by
			// the rule model.
			get
			{
				IVsWindowFrame docFrame;
                // Only files whose build action is CompileBuildAction are checked for an open
                // editor.
                foreach (var file in from p in ProjectFileItems
                                     where p.BuildAction == skdHierarchy.BuildActionType.CompileBuildAction
                                     select p)
                {
					if (IsFileOpen(file.Name, out docFrame))
					{
						object window;
						// The frame's document data is the editor object; frames opened with
						// another editor fail the cast and are skipped.
						docFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocData, out window);
						RuleDocumentEditor editor = window as RuleDocumentEditor;
						if (editor != null)
						{
                            foreach (var artifact in editor.EditorControl.RuleArtifacts)
							{
                                // Sets SourcePath on the editor's own artifact objects, so the
                                // change is visible to other holders of them.
                                artifact.SourcePath = file.Name;
								yield return artifact;
							}
						}
					}
				}
				foreach (ILOG.Rules.Model.RuleArtifact artifact in _ruleModel.AllArtifacts)
				{
					yield return artifact;
				}
			}
		} // ProjectRuleArtifacts
		

		/// <summary>
		/// The project's file items.
		/// </summary>
		public IEnumerable<RuleProjectFileItem> ProjectFileItems
		{
			get
			{
				return GetProjectFileItems(((skdHierarchy.BaseHierarchy)hierarchy).RootItem);
			}
		} // ProjectFileItems
		
		
		/// <summary>
		/// Depth-first, pre-order walk over FirstChild and NextSibling. Only RuleProjectFileItem
		/// nodes are yielded, and folders are walked through.
		/// </summary>
		IEnumerable<RuleProjectFileItem> GetProjectFileItems(skdHierarchy.Item item)
		{
			RuleProjectFileItem rpfi = item as RuleProjectFileItem;
			if (rpfi != null)
			{
				yield return rpfi;
			}
			skdHierarchy.Item childItem = item.FirstChild;
			while (childItem != null)
			{
				foreach (var file in GetProjectFileItems(childItem))
				{
					yield return file;
				}
				childItem = childItem.NextSibling;
			}
		}


		/// <summary>
		/// Returns the names of the files having the given build action.
		/// </summary>
		public string[] GetSourceFiles(skdHierarchy.BuildActionType bat)
		{
            // Returns display names; GetItems below returns canonical names for the same filter.
            return (from p in ProjectFileItems
                    where p.BuildAction == bat
                    select p.Name).ToArray();
		}
		
		
		/// <summary>
		/// Returns the canonical names of the items having the given build action.
		/// </summary>
		public string[] GetItems(skdHierarchy.BuildActionType bat)
		{
            return (from p in ProjectFileItems
                    where p.BuildAction == bat
                    select p.CanonicalName).ToArray();
		}


		/// <summary>
		/// Returns the paths of the referenced assemblies and project outputs.
		/// </summary>
		public string[] GetReferences()
		{
			ArrayList list = new ArrayList();
			// Assumes the root's first child is the references node and that each of its children
			// is a ProjectReferenceItem, since the cast is unconditional. Reference types other
			// than assembly and project references are skipped.
			skdHierarchy.Item item = ((skdHierarchy.BaseHierarchy)hierarchy).RootItem.FirstChild.FirstChild;
			while (item != null)
			{
				skdHierarchy.ProjectReferenceItem projRef = (skdHierarchy.ProjectReferenceItem)item;
				switch (projRef.ReferenceType)
				{
					case skdHierarchy.ReferenceType.AssemblyReference:
						list.Add(projRef.AssemblyPath);
						break;
					case skdHierarchy.ReferenceType.ProjectReference:
						// For a project reference, the referenced project's key output path is
						// collected.
						list.Add(projRef.GetProjectKeyOutput());
						break;
				}
				item = item.NextSibling;
			}
			// Copies the untyped list into a string array, preserving the reference order.
			return (string[])list.ToArray(typeof(string));
		}


		/// <summary>
		/// Open the project file and load contents into memory.
		/// </summary>
		public void LoadProjectFile()
		{
			// Loads from the project directory plus file name; the base Load parses the file and
			// calls HandleLoadFileNode.
			Load(directory + filename, 0, 1);
		} // LoadProjectFile

		
		/// <summary>
		/// Used for newly created projects. The model is set up and opened right away. The
		/// refactoring engine waits until the parser service reports a parser for this project.
		/// </summary>
		internal void OnNewProjectCreated()
		{
			// Create the rule model
			_ruleModel.Setup();
			// Open the rule model.
			_ruleModel.Open();
			IRuleParserProviderService ruleParserProvider = package.ServiceProvider.GetService(Guids.RuleParserProviderService) as IRuleParserProviderService;
			// Subscribes to a service-wide event, so HandleRuleParserCreated must filter
			// notifications by project GUID.
			ruleParserProvider.RuleParserCreated += new EventHandler<VsProjectEventArgs>(HandleRuleParserCreated);
		} // OnNewProjectCreated
		
		
		/// <summary>
		/// Ignores parsers created for other projects. Delegates compare equal by target and
		/// method, so removing a freshly built handler does detach this one, and the engine is
		/// started once per subscription.
		/// </summary>
		void HandleRuleParserCreated(object sender, VsProjectEventArgs e)
		{
			if (e.ProjectGuid == ProjectGuid)
			{
				IRuleParserProviderService ruleParserProvider = package.ServiceProvider.GetService(Guids.RuleParserProviderService) as IRuleParserProviderService;
				ruleParserProvider.RuleParserCreated -= new EventHandler<VsProjectEventArgs>(HandleRuleParserCreated);
				_refactoringEngine = new ProjectRefactoringEngine(this);
				_refactoringEngine.Start();
			}
		}
		#endregion Public methods ################################################

		#region Protected methods ################################################


		/// <summary>
		/// Determine whether a document is part of this project.
		/// </summary>
		/// <param name="pszMkDocument">The filename to test.</param>
		/// <returns>true if successful, otherwise false.</returns>
		public bool IsDocumentInProject(string pszMkDocument)
		{
			// The out flag is 1 when the document belongs to the project; the priority and item ID
			// are discarded.
			int found = 0;
			VSDOCUMENTPRIORITY[] pri = new VSDOCUMENTPRIORITY[1];
			uint id;
			IsDocumentInProjectCore(pszMkDocument, out found, pri, out id);
			return found == 1;
		} // IsDocumentInProject


		/// <summary>
		/// Opens a project document, optionally showing its window.
		/// </summary>
		public void OpenDocument(string file, bool showWindow, out IVsWindowFrame win)
		{
			// Opens a project document if it is not already open. The path is lowercased to match
			// the comparisons used when checking membership. Documents outside the project, or a
			// failed COM call, leave win null and return silently.
			win = null;
			string filePath = Path.GetFullPath(file).ToLowerInvariant();
			int isDocumentInProject;
			VSDOCUMENTPRIORITY[] pdwPriority = new VSDOCUMENTPRIORITY[1];
			uint itemId;
			int hr = base.IsDocumentInProject(filePath, out isDocumentInProject, pdwPriority, out itemId);
			if (Com.Failed(hr) || isDocumentInProject == 0)
			{
				return;
			}
			IVsUIShellOpenDocument uiShellOpenDocument = ((skdHierarchy.BaseHierarchy)ProjectHierarchy).ServiceProvider.GetUIShellOpenDocument();
			IVsUIHierarchy uiHierarchy;
			// Ignoring the logical view finds the document whatever view it is open in.
			uint flags = (uint)__VSIDOFLAGS.IDO_IgnoreLogicalView;
			Guid logicalView = Guid.Empty;
			uint[] pulItemId = new uint[1];
			int pfOpen;
			hr = uiShellOpenDocument.IsDocumentOpen(NativeProject as IVsUIHierarchy, itemId, filePath, ref logicalView, flags, out uiHierarchy, pulItemId, out win, out pfOpen);
			if (Com.Failed(hr))
			{
				return;
			}
			if (pfOpen == 0)
			{
				// When the document is not open, the shell picks the best standard editor for it;
				// on failure the method returns without showing anything.
				hr = uiShellOpenDocument.OpenStandardEditor((uint)__VSOSEFLAGS.OSE_ChooseBestStdEditor,
                                                         filePath,
                                                         ref logicalView,
                                                         "%3",
                                                         NativeProject as IVsUIHierarchy,
                                                         itemId,
                                                         IntPtr.Zero,
                                                         null,
                                                         out win);
				if (Com.Failed(hr))
				{
					return;
				}
			}
			// The frame is shown without taking focus, and only when the caller asked for it.
			if (showWindow && win != null)
			{
				win.ShowNoActivate();
			}
		}


		public bool IsFileOpen(string file)
		{
			IVsWindowFrame win;
			return IsFileOpen(file, out win);
		}


		/// <summary>
		/// Same membership and open checks as OpenDocument, without opening anything. It returns
		/// false for files outside the project or when a COM call fails, and otherwise reports the
		/// shell's open flag.
		/// </summary>
		public bool IsFileOpen(string file, out IVsWindowFrame win)
		{
			win = null;
			string filePath = Path.GetFullPath(file).ToLowerInvariant();
			int isDocumentInProject;
			VSDOCUMENTPRIORITY[] pdwPriority = new VSDOCUMENTPRIORITY[1];
			uint itemId;
			int hr = base.IsDocumentInProject(filePath, out isDocumentInProject, pdwPriority, out itemId);
			if (Com.Failed(hr) || isDocumentInProject == 0)
			{
				return false;
			}
			IVsUIShellOpenDocument uiShellOpenDocument = ((skdHierarchy.BaseHierarchy)ProjectHierarchy).ServiceProvider.GetUIShellOpenDocument();
			IVsUIHierarchy uiHierarchy;
			uint flags = (uint)__VSIDOFLAGS.IDO_IgnoreLogicalView;
			Guid logicalView = Guid.Empty;
			uint[] pulItemId = new uint[1];
			int pfOpen;
			hr = uiShellOpenDocument.IsDocumentOpen(NativeProject as IVsUIHierarchy, itemId, filePath, ref logicalView, flags, out uiHierarchy, pulItemId, out win, out pfOpen);
			if (Com.Failed(hr))
			{
				return false;
			}
			else
			{
				return pfOpen != 0;
			}
		}


		/// <summary>
		/// Saves the dirty documents of the project.
		/// </summary>
		public void SaveAllFiles()
		{
			// The root item ID makes the running document table save every dirty document under
			// this project's hierarchy; documents that are not dirty are left alone.
			const uint rootItemId = 0xFFFFFFFE;
			IVsRunningDocumentTable rdt = ((skdHierarchy.BaseHierarchy)ProjectHierarchy).ServiceProvider.GetRunningDocumentTable();
			rdt.SaveDocuments((uint)__VSRDTSAVEOPTIONS.RDTSAVEOPT_SaveIfDirty,
							  NativeProject as IVsHierarchy,
							  rootItemId,
							  0);
		}


		public bool QueryEditFiles(string[] files, bool silentMode)
		{
			// Asks the source control editing service whether the files may be edited; silentMode
			// is passed on unchanged.
			return VsipUtilities.QueryEditFiles(((skdHierarchy.BaseHierarchy)ProjectHierarchy).ServiceProvider, files, silentMode);
		}
		
		
		public ILOG.Rules.BusinessModel.BomModel GetLocalizedBusinessObjectModel(CultureInfo culture)
		{
			IBusinessModelProviderService s = package.ServiceProvider.GetService(Guids.BusinessModelProviderService) as IBusinessModelProviderService;
#pragma warning disable 612
			IBusinessModelProvider p = s.GetModelProvider(ProjectGuid);
#pragma warning restore 612
			return p.GetLocalizedModel(culture);	
		}

		#endregion Protected methods #############################################

		#region Private methods ###################################################

		/// <summary>
		/// Called when the project is renamed.
		/// </summary>
		internal void OnProjectRenamed(string oldName, string newName)
		{
			// The companion .psx file is renamed first, then listeners learn the old and new names
			// along with the project GUID.
			ILOG.Rules.VisualStudio.RuleProject.Synchronization.SynchronizationManager.RenamePSXFile(this, oldName, newName);
			OnProjectNameChanged(new ItemNameChangedEventArgs(ProjectGuid, oldName, newName));
		} // OnProjectRenamed


		/// <summary>
		/// Four properties are answered here and the rest go to the base. VSHPROPID_RuleProject
		/// returns this object, so code holding only the hierarchy can reach the managed project.
		/// </summary>
		protected override int GetPropertyCore(uint itemid, int propid, out object pvar)
		{
			switch ((__VSHPROPID)propid)
			{
				case __VSHPROPID.VSHPROPID_ConfigurationProvider:
					IVsCfgProvider cfgProvider;
					// The configuration provider is fetched on each request rather than cached.
					GetCfgProvider(out cfgProvider);
					pvar = cfgProvider;
					break;
				case __VSHPROPID.VSHPROPID_ExtObject:
					pvar = AutomationProject;
					break;
				case VSHPROPID_RuleProject:
					pvar = this;
					break;
				case __VSHPROPID.VSHPROPID_TypeName:
					pvar = "Rule Studio for .NET";
					break;
				default:
					return base.GetPropertyCore(itemid, propid, out pvar);
			}
			// Zero is S_OK for the cases handled above.
			return 0;
		} // GetProperty


		/// <summary>
		/// The synchronization commands of the package's command group are enabled on every item.
		/// </summary>
		public override int QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
		{
			// Commands from other groups go to the base. In this package's group, each queried
			// command must map to a synchronization operation; the first unmapped one makes the
			// whole query return "not supported".
			if (pguidCmdGroup != Package.GetCommandGroupGUID())
			{
				return base.QueryStatusCommand(itemid, ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
			}
			for (int i = 0; i < cCmds; i++)
			{
				if (SynchronizationCommands.GetOperation(prgCmds[i].cmdID) == null)
				{
					return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
				}
				// Mapped synchronization commands are reported as supported and enabled, whatever
				// item is selected.
				prgCmds[i].cmdf = (uint)(OLECMDF.OLECMDF_SUPPORTED | OLECMDF.OLECMDF_ENABLED);
			}
			return 0;
		} // QueryStatusCommand


		/// <summary>
		/// A synchronization command opens the synchronization wizard on the project.
		/// </summary>
		public override int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
		{
			// The operation is looked up before the group check. A command ID in another group, or
			// an unmapped ID in this group, goes to the base handler.
			SynchronizeOperation? operation = SynchronizationCommands.GetOperation(nCmdID);
			if (pguidCmdGroup != Package.GetCommandGroupGUID() || operation == null)
			{
				return base.ExecCommand(itemid, ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
			}
			SynchronizationCommands.Execute(this, operation.Value);
			return 0;
		} // ExecCommand


		/// <summary>
		/// Called when the project is closed.
		/// </summary>
		/// <returns>true if successful, otherwise false.</returns>
		protected override int CloseCore()
		{
			// Base close runs first, then cleanup in this order: resource provider, automation
			// object, refactoring engine, rule model, package notice, error list. The base result
			// is returned whatever the later steps do.
			int hr = base.CloseCore();
			Vs.UnregisterResourceProvider(this);
			if (_automationProject != null)
			{
				_automationProject.Close();
				_automationProject = null;
			}
			if (_refactoringEngine != null)
			{
				_refactoringEngine.Stop();
			}
			if (_ruleModel != null)
			{
				_ruleModel.Close();
			}
			Package.ProjectClosed(this);
			// unregister from error list
			UnregisterTaskProvider();
			return hr;
		} // CloseCore


		protected override skdHierarchy.ProjectRootItem CreateProjectRootItem(Guid projectID, Guid projectType)
		{
			// Supplies the rule-specific root item to the base hierarchy.
			return new RuleProjectRootItem(this, hierarchy, projectID, projectType);
		} // CreateProjectRootItem


		protected override skdHierarchy.ProjectFileItem CreateProjectFileItem(string fileName)
		{
			// New file items get their build action from the extension rules in
			// GetDefaultBuildAction.
			RuleProjectFileItem fileItem = new RuleProjectFileItem(hierarchy, fileName, GetDefaultBuildAction(fileName));
			return fileItem;
		}
		

		/// <summary>
		/// Returns the default build action of a file, according to its extension.
		/// </summary>
		protected override skdHierarchy.BuildActionType GetDefaultBuildAction(string fileName)
		{
			// Compares the extension string exactly, case included. "Rules.blx" gets
			// CompileBuildAction, while "notes.txt" or "Rules.BLX" get ContentBuildAction.
			switch (Path.GetExtension(fileName))
			{
				case ".blx":
				case ".dtx":
				case ".rfx":
					return skdHierarchy.BuildActionType.CompileBuildAction;
				default:
					return skdHierarchy.BuildActionType.ContentBuildAction;
			}
		} // GetDefaultBuildAction
		

		protected override void InitializeProjectHierarchy()
		{
			// The base hierarchy is built first, then its browse object is replaced with the rule
			// project one.
			base.InitializeProjectHierarchy();
			// We need to redefine the project browse object
			hierarchy.BrowseObject = new VsTypeDescriptor(new ProjectBrowseObject(this));
		}


		/// <summary>
		/// Called when the project hierarchy file is loaded.
		/// </summary>
		/// <returns>true if the project file needs to be converted, otherwise false.</returns>
		protected override bool HandleLoadFileNode(XmlNode node)
		{
			// Only the "Properties" element is handled; any other node returns false. Defaults are
			// derived from the caption first, then each attribute that is present overrides its
			// default. Each missing attribute sets convert, so a file lacking any expected
			// attribute is reported as needing conversion.
			bool convert = false;
			if (node.LocalName == "Properties")
			{
				_assemblyName = ((skdHierarchy.Item)hierarchy.ProjectRootItem).Caption;
				_rulesetNamespace = "";
				// The ruleset name default passes the caption through GetIdentifier, while the
				// assembly name and package name defaults keep the raw caption.
				_rulesetName =  ILOG.Rules.Compilers.CompilerHelpers.GetIdentifier(((skdHierarchy.Item)hierarchy.ProjectRootItem).Caption);
				_defaultPackage = ((skdHierarchy.Item)hierarchy.ProjectRootItem).Caption;
				_outputType = OutputType.ClassLibrary;
				XmlElement elem = (XmlElement)node;
				if (elem.HasAttribute("AssemblyName"))
				{
					_assemblyName = elem.GetAttribute("AssemblyName");
				}
				else
				{
					convert = true;
				}

				if (elem.HasAttribute("RulesetNamespace"))
				{
					_rulesetNamespace = elem.GetAttribute("RulesetNamespace");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("RulesetName"))
				{
					_rulesetName = elem.GetAttribute("RulesetName");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("DefaultPackage"))
				{
					_defaultPackage = elem.GetAttribute("DefaultPackage");
				}
				else
				{
					convert = true;
				}
				
				// An empty OutputType marks a conversion, as does an unknown value; both leave the
				// ClassLibrary default in place.
				string outputType = elem.GetAttribute("OutputType");
				if (outputType == string.Empty)
				{// This is a new file
					convert = true;
				}
				else if (outputType == "ClassLibrary")
				{
					_outputType = OutputType.ClassLibrary;
				}
				else
				{// This is a bad file
					convert = true;
				}
				
				if (elem.HasAttribute("PreBuildEvent"))
				{
					_preBuildEventCommandLine = elem.GetAttribute("PreBuildEvent");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("PostBuildEvent"))
				{
					_postBuildEventCommandLine = elem.GetAttribute("PostBuildEvent");
				}
				else
				{
					convert = true;
				}
				// Reuses the local variable for the post-build mode. A non-empty value that
				// matches none of the three names leaves the current mode and does not set
				// convert.
				outputType = elem.GetAttribute("RunPostBuildEvent");
				if (outputType == string.Empty)
				{// This is a new file
					convert = true;
				}
				else if (outputType == PostBuildEventMode.OnBuildSuccessful.ToString())
				{
					_postBuildEventMode = PostBuildEventMode.OnBuildSuccessful;
				}
				else if (outputType == PostBuildEventMode.Always.ToString())
				{
					_postBuildEventMode = PostBuildEventMode.Always;
				}
				else if (outputType == PostBuildEventMode.OnBuildUpdatedProjectOutput.ToString())
				{
					_postBuildEventMode = PostBuildEventMode.OnBuildUpdatedProjectOutput;
				}

				if (elem.HasAttribute("AssemblyInfoTitle"))
				{
					_assemblyInfo.Title = elem.GetAttribute("AssemblyInfoTitle");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoDescription"))
				{
					_assemblyInfo.Description = elem.GetAttribute("AssemblyInfoDescription");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoConfiguration"))
				{
					_assemblyInfo.Configuration = elem.GetAttribute("AssemblyInfoConfiguration");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoCompany"))
				{
					_assemblyInfo.Company = elem.GetAttribute("AssemblyInfoCompany");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoProduct"))
				{
					_assemblyInfo.Product = elem.GetAttribute("AssemblyInfoProduct");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoCopyright"))
				{
					_assemblyInfo.Copyright = elem.GetAttribute("AssemblyInfoCopyright");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoTrademark"))
				{
					_assemblyInfo.Trademark = elem.GetAttribute("AssemblyInfoTrademark");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoCulture"))
				{
					// An empty culture name builds the invariant culture, matching what save
					// writes for it; an unknown name throws.
					_assemblyInfo.Culture = new CultureInfo(elem.GetAttribute("AssemblyInfoCulture"));
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoVersion"))
				{
					_assemblyInfo.Version = elem.GetAttribute("AssemblyInfoVersion");
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoDelaySign"))
				{
					// bool.Parse accepts "True" or "False" in any letter case and throws on
					// anything else.
					_assemblyInfo.DelaySign = bool.Parse(elem.GetAttribute("AssemblyInfoDelaySign"));
				}
				else
				{
					convert = true;
				}
				string path;
				if (elem.HasAttribute("AssemblyInfoKeyFile"))
				{
					path = elem.GetAttribute("AssemblyInfoKeyFile");
					// A non-empty key file path is resolved against the project directory into an
					// absolute path; AppendSaveFileNodes turns it back into a relative one.
					if (path.Length > 0)
					{
						_assemblyInfo.KeyFile = Path.GetFullPath(Path.Combine(directory, path));
					}
					else
						_assemblyInfo.KeyFile = string.Empty;
				}
				else
				{
					convert = true;
				}
				if (elem.HasAttribute("AssemblyInfoKeyName"))
				{
					_assemblyInfo.KeyName = elem.GetAttribute("AssemblyInfoKeyName");
				}
				else
				{
					convert = true;
				}

				// Synchronization IT
				_rtsProjectGuid = elem.HasAttribute("RTSProjectGuid")
					? new Guid(elem.GetAttribute("RTSProjectGuid")) :
					Guid.Empty;
				// GetAttribute returns an empty string when the attribute is absent. A general
				// synchronization section among the child elements below can still overwrite this
				// value.
				_newRuleFile = elem.GetAttribute(SynchronizationNewRuleFileParameter);
				// These two values are only passed to SynchronizationParametersCompatibility and
				// are empty when absent.
				string documentLibrary = elem.GetAttribute("DocumentLibrary");
				string siteUrl = elem.GetAttribute("SiteUrl");
	
				ArrayList list = new ArrayList();
				ArrayList schemaList = new ArrayList();
				// Stays null unless an AutomaticVariables child is found, which keeps "no element"
				// apart from "empty element".
				List<string> bindablesTypesSet = null;
				// Only direct children of Properties are examined; text and comment nodes are
				// skipped by the element check.
				for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
				{
					if (child.NodeType == XmlNodeType.Element)
					{
						switch (child.LocalName)
						{
							case "RulesetParameters":
								{
									// GetElementsByTagName matches descendants at any depth that
									// have the child's namespace, not only its direct children.
									XmlNodeList l = ((XmlElement)child).GetElementsByTagName("RulesetParameter", child.NamespaceURI);
									for (int i = 0; i < l.Count; ++i)
									{
										XmlElement e = (XmlElement)l[i];
										// Attributes are read with an empty namespace; a missing
										// one becomes an empty string rather than null.
										RuleSetParameter p = new RuleSetParameter(e.GetAttribute("Name", ""), e.GetAttribute("Type", ""), e.GetAttribute("Mode", ""));
										list.Add(p);
									}
								}
								break;
							case "AutomaticVariables":
								{
									bindablesTypesSet = new List<string>();
									XmlNodeList l = ((XmlElement)child).GetElementsByTagName("Type", child.NamespaceURI);
									for (int i = 0; i < l.Count; ++i)
									{
										XmlElement e = (XmlElement)l[i];
										bindablesTypesSet.Add(e.GetAttribute("Name"));
									}
								}
								break;
							case "Schemas":
								{
									XmlNodeList l = ((XmlElement)child).GetElementsByTagName("File", child.NamespaceURI);
									for (int i = 0; i < l.Count; ++i)
									{
										XmlElement fileElement = (XmlElement)l[i];
										string path2 = fileElement.GetAttribute("Path", "");
										// Path.Combine keeps an absolute Path attribute as it is
										// and anchors a relative one at the project directory.
										SchemaDescription schema = new SchemaDescription(Path.Combine(directory, path2), fileElement.GetAttribute("Alias", ""));
										schemaList.Add(schema);
									}
								}
								break;
							case "Build":
								{
									XmlNodeList buildConfigList = ((XmlElement)child).GetElementsByTagName("Config", child.NamespaceURI);
									for (int i = 0; i < buildConfigList.Count; ++i)
									{
                                        XmlElement buildConfig = (XmlElement)buildConfigList[i];
										string configName = buildConfig.GetAttribute("Name", string.Empty);
										// Each named configuration is fetched for the ".NET"
										// platform and cast directly. Flags that are absent keep
										// the configuration's current values.
										Configuration config = (Configuration)ConfigurationProvider.GetConfiguration(configName, ".NET");
										string tmpPath = buildConfig.GetAttribute("ExtractorPath", "");
										if (tmpPath.Length > 0)
										{
											config.ExtractorPath = Path.Combine(directory, tmpPath);
										}
										if (buildConfig.HasAttribute("TreatWarningsAsErrors"))
										{
											config.TreatWarningsAsErrors = bool.Parse(buildConfig.GetAttribute("TreatWarningsAsErrors"));
										}
										if (buildConfig.HasAttribute("EmbedRuleProperties"))
										{
											config.EmbedRuleProperties = bool.Parse(buildConfig.GetAttribute("EmbedRuleProperties"));
										}
										if (buildConfig.HasAttribute("DebugSymbols"))
										{
											config.DebugSymbols = bool.Parse(buildConfig.GetAttribute("DebugSymbols"));
										}
									}
								}
								break;
							case "SynchronizationParameters":
								// May create _synchronizationParameters; that must happen before
								// the compatibility and initialization calls after the loop.
								ReadSynchronizationParameters(child);
								break;
							case "DeploymentParameters":
								ReadDeploymentParameters(child);
								break;
						}
					}
				}
				
				// Convert project file if document type has changed.
				if (node.NamespaceURI != this.NamespaceURI)
				{
					// When the element's namespace differs from this project's, bindable types
					// become an empty list rather than null, so the next save writes an empty
					// AutomaticVariables element.
					_bindableTypes = new List<string>();
				}
				else
				{
					_bindableTypes = bindablesTypesSet;
				}
				// The loaded collections replace the old ones directly, without raising the change
				// events.
				_ruleSetParameters = list;
				_schemaLibrary = schemaList;
				// Compatibility acts only when no synchronization sections were read.
				// Initialization then adds factories and serializable parameters the file lacked.
				SynchronizationParametersCompatibility(siteUrl, documentLibrary);
				InitializeSynchronizationParameters();
			}
			return convert;
		} // HandleLoadFileNode




		/// <summary>
		/// Clears the current values, then reads "Parameter" children in this project's namespace.
		/// Elements with other names or namespaces are skipped, and a repeated Name overwrites the
		/// earlier value.
		/// </summary>
		void ReadDeploymentParameters(XmlNode n)
		{
			XmlElement ce = (XmlElement)n;
			deploymentParameters.Clear();
			for (XmlElement e = XmlUtilities.GetFirstChildElement(ce); e != null; e = XmlUtilities.GetNextSiblingElement(e))
			{
				if (e.LocalName != SynchronizationParameter)
				{
					continue;
				}
				if (e.NamespaceURI != NamespaceURI)
				{
					continue;
				}
				string name = e.GetAttribute("Name");
				string val = e.GetAttribute("Value");

				deploymentParameters[name] = val;
			}
		}


		/// <summary>
		/// Writes nothing when the dictionary is empty. Entries with null or empty values are
		/// skipped, so they do not survive a save and reload.
		/// </summary>
		void WriteDeploymentParameters(XmlElement parametersElt)
		{
			if (deploymentParameters.Count == 0)
			{
				return;
			}
			XmlElement deployment = parametersElt.OwnerDocument.CreateElement("DeploymentParameters", NamespaceURI);
			foreach (string parameterName in deploymentParameters.Keys)
			{
				if (string.IsNullOrEmpty(deploymentParameters[parameterName]))
				{
					continue;
				}
				XmlElement e = XmlUtilities.CreateElement(deployment, SynchronizationParameter);
				e.SetAttribute("Name", parameterName );
				e.SetAttribute("Value", deploymentParameters[parameterName]);
				deployment.AppendChild(e);
			}
			parametersElt.AppendChild(deployment);
		}


		/// <summary>
		/// Ensures every registered team server factory has its connection parameters.
		/// </summary>
		void InitializeSynchronizationParameters()
		{
			// For each registered factory, a missing entry is created from the factory's
			// parameters. An existing entry gains any serializable parameter it lacks. For
			// example, a saved set {SiteURL} for a factory with serializable SiteURL and
			// DocumentLibrary gains DocumentLibrary.
			if (_synchronizationParameters == null)
			{
				_synchronizationParameters = new Dictionary<string,ILOG.Rules.TeamServer.Synchronization.ConnectionParameters>((int) ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance.Count);
			}
			ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister factories = ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance;
			for (int i = 0; i < factories.Count; ++i)
			{
				ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory factory = factories[i];
				string factoryName = factory.Name;
				ILOG.Rules.TeamServer.Synchronization.ConnectionParameters connectParams = null;
				if (!_synchronizationParameters.ContainsKey(factoryName))
				{// Factory added to disk project
					connectParams = new ILOG.Rules.TeamServer.Synchronization.ConnectionParameters(factory.Parameters);
					_synchronizationParameters.Add(factoryName, connectParams);
				}
				else
				{
					connectParams = _synchronizationParameters[factoryName];
					foreach (string paramName in factory.Parameters.Names)
					{
						if (factory.Parameters.IsSerializable(paramName) && !connectParams.Contains(paramName))
						{
							connectParams.Add(factory.Parameters, paramName);
						}
					}
				}
			}
		}


		/// <summary>
		/// Builds the connection parameters from the settings of older project files.
		/// </summary>
		void SynchronizationParametersCompatibility(string siteUrl, string documentLibraryName)
		{
			// Acts only when nothing was read from SynchronizationParameters and SiteUrl or
			// DocumentLibrary was non-empty. It then builds two entries under fixed factory names,
			// taking display metadata from the registered factories, so both names must be
			// registered.
			if (_synchronizationParameters == null)
			{
				if ((siteUrl.Length > 0) || (documentLibraryName.Length > 0))
				{
					// Version 5.1 RTS project settings.  Create the parameters on the fly.
					int nParameters = (int) ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance.Count;
					_synchronizationParameters = new Dictionary<string,ILOG.Rules.TeamServer.Synchronization.ConnectionParameters>(nParameters);
					// Version 5.1 only supported a WssTeamServer synchronization.
					ILOG.Rules.TeamServer.Synchronization.ConnectionParameters wssParameters = new ILOG.Rules.TeamServer.Synchronization.ConnectionParameters();
					_synchronizationParameters["WindowsSharePointTeamServer"] = wssParameters;
					string paramName = "SiteURL";
					ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory factory = ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance["WindowsSharePointTeamServer"];
					wssParameters.Add(paramName, siteUrl,
										factory.Parameters.GetDisplayName(paramName),
										factory.Parameters.GetDescription(paramName),
										factory.Parameters.GetConverterType(paramName),
										factory.Parameters.GetEditorType(paramName),
										true);
					paramName = "DocumentLibrary";
					wssParameters.Add(paramName, documentLibraryName,
										factory.Parameters.GetDisplayName(paramName),
										factory.Parameters.GetDescription(paramName),
										factory.Parameters.GetConverterType(paramName),
										factory.Parameters.GetEditorType(paramName),
										true);
					// Add a local file system.
					ILOG.Rules.TeamServer.Synchronization.ConnectionParameters fsParameters = new ILOG.Rules.TeamServer.Synchronization.ConnectionParameters();
					_synchronizationParameters["FileSystemTeamServer"] = fsParameters;
					paramName = "Directory";
					factory = ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance["FileSystemTeamServer"];
					// The directory parameter starts empty; InitializeSynchronizationParameters
					// runs next and adds any other serializable parameters.
					fsParameters.Add(paramName, "",
										factory.Parameters.GetDisplayName(paramName),
										factory.Parameters.GetDescription(paramName),
										factory.Parameters.GetConverterType(paramName),
										factory.Parameters.GetEditorType(paramName),
										true);
				}
			}
		}


		/// <summary>
		/// Reads the synchronization sections of the project file.
		/// </summary>
		void ReadSynchronizationParameters(XmlNode SyncParametersNode)
		{
			// Sections are matched by tag in the parent's namespace. The general section sets
			// project properties; every other section becomes the connection parameters for the
			// factory it names.
			XmlNodeList sections = ((XmlElement)SyncParametersNode).GetElementsByTagName(SynchronzationSection, SyncParametersNode.NamespaceURI);
			for (int i = 0; i < sections.Count; ++i)
			{
				XmlElement section = (XmlElement)sections[i];
				string sectionName = section.GetAttribute("name", "");
				XmlNodeList parameters = section.GetElementsByTagName(SynchronizationParameter, section.NamespaceURI);
				if (sectionName == GeneralCategory)
				{
					ReadGeneralParameters(parameters);
				}
				else
				{// Team server sections: create a ConnectionParameters subtype to handle the parameters
					if (_synchronizationParameters == null)
					{// For backward compatibility
						// Capacity is one less than the section count, leaving out the general
						// section.
						_synchronizationParameters = new Dictionary<string,ILOG.Rules.TeamServer.Synchronization.ConnectionParameters>((int) (sections.Count - 1));
					}
					// Create a new connection parameters
					ILOG.Rules.TeamServer.Synchronization.ConnectionParameters connectionParameters = new ILOG.Rules.TeamServer.Synchronization.ConnectionParameters();
					// Dictionary.Add throws when two sections share a name, or when the name
					// already has an entry.
					_synchronizationParameters.Add(sectionName, connectionParameters);
					ReadFactoryParameters(sectionName, connectionParameters, parameters);
				}
			}
		}


		/// <summary>
		/// Reads the connection parameters of a team server factory.
		/// </summary>
		static void ReadFactoryParameters(string factoryName, ILOG.Rules.TeamServer.Synchronization.ConnectionParameters parameters, XmlNodeList parameterList)
		{
			// A section naming an unregistered factory contributes no parameters, but its empty
			// set stays in the dictionary. Read values are marked serializable and take their
			// metadata from the registered factory.
			ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory factory = ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance[factoryName];
			if (factory != null)
			{
				for (int i = 0; i < parameterList.Count; ++i)
				{
					XmlElement p = (XmlElement)parameterList[i];
					string name = p.GetAttribute("name", "");
					string val = p.GetAttribute("value", "");
					parameters.Add(name, val,
								factory.Parameters.GetDisplayName(name),
								factory.Parameters.GetDescription(name),
								factory.Parameters.GetConverterType(name),
								factory.Parameters.GetEditorType(name),
								true);
				}
			}
		}

		/// <summary>
		/// Names other than the three known parameters are ignored. A publishing language other
		/// than the default marker goes through CreateSpecificCulture, so a neutral "fr" becomes
		/// the specific "fr-FR".
		/// </summary>
		private void ReadGeneralParameters(XmlNodeList parameterList)
		{
			for (int i = 0; i < parameterList.Count; ++i)
			{
				XmlElement param = (XmlElement)parameterList[i];
				string name = param.GetAttribute("name", "");
				string val = param.GetAttribute("value", "");
				switch (name)
				{
					case SynchronizationNewRuleFileParameter:
						NewRuleFile = val;
						break;
					case SynchronizationTeamServerParameter:
						// The factory is looked up by the stored name in the register and assigned
						// through the property.
						TeamServerDriverFactory = ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance[val];
						break;
					case SynchronizationPublishingLanguageParameter:
						CultureInfo languageInfo = (_defaultPublishingLanguageSerializedName.Equals(val))
							? null
							: CultureInfo.CreateSpecificCulture(val);
						PublishingLanguage = languageInfo;
						break;
				}
			}
		}


		/// <summary>
		/// Writes the project properties into the project file.
		/// </summary>
		protected override void AppendSaveFileNodes(XmlElement root)
		{
			// Mirrors HandleLoadFileNode. Each attribute it reads is written, so a project saved
			// here loads back without setting convert, apart from the cases noted below.
			XmlElement propertiesElt = root.OwnerDocument.CreateElement("Properties", NamespaceURI);
			root.AppendChild(propertiesElt);

			// append project attributes
			// Project configuration persistency
			propertiesElt.SetAttribute("AssemblyName", _assemblyName);
			propertiesElt.SetAttribute("RulesetNamespace", _rulesetNamespace);
			propertiesElt.SetAttribute("DefaultPackage", _defaultPackage);
			propertiesElt.SetAttribute("RulesetName", _rulesetName);
			propertiesElt.SetAttribute("OutputType", _outputType.ToString());
			propertiesElt.SetAttribute("PreBuildEvent", _preBuildEventCommandLine);
			propertiesElt.SetAttribute("PostBuildEvent", _postBuildEventCommandLine);
			propertiesElt.SetAttribute("RunPostBuildEvent", _postBuildEventMode.ToString());
			propertiesElt.SetAttribute("AssemblyInfoTitle", _assemblyInfo.Title);
			propertiesElt.SetAttribute("AssemblyInfoDescription", _assemblyInfo.Description);
			propertiesElt.SetAttribute("AssemblyInfoConfiguration", _assemblyInfo.Configuration);
			propertiesElt.SetAttribute("AssemblyInfoCompany", _assemblyInfo.Company);
			propertiesElt.SetAttribute("AssemblyInfoProduct", _assemblyInfo.Product);
			propertiesElt.SetAttribute("AssemblyInfoCopyright", _assemblyInfo.Copyright);
			propertiesElt.SetAttribute("AssemblyInfoTrademark", _assemblyInfo.Trademark);
			// The invariant culture's name is empty, and an empty name loads back as the invariant
			// culture.
			propertiesElt.SetAttribute("AssemblyInfoCulture", _assemblyInfo.Culture.Name);
			propertiesElt.SetAttribute("AssemblyInfoVersion", _assemblyInfo.Version);
			propertiesElt.SetAttribute("AssemblyInfoDelaySign", _assemblyInfo.DelaySign.ToString());
			if (_assemblyInfo.KeyFile != null && _assemblyInfo.KeyFile.Length > 0)
			{
				// Stored relative to the project directory; load resolves it back against the same
				// directory.
				propertiesElt.SetAttribute("AssemblyInfoKeyFile", PathUtilities.GetRelativePath(directory, _assemblyInfo.KeyFile));
			}
			else
			{
				propertiesElt.SetAttribute("AssemblyInfoKeyFile", string.Empty);
			}
			propertiesElt.SetAttribute("AssemblyInfoKeyName", _assemblyInfo.KeyName);
			// Omitted when no team server GUID is set, so load yields Guid.Empty and
			// RTSProjectGuid keeps falling back to ProjectGuid.
			if (_rtsProjectGuid != Guid.Empty)
			{
				propertiesElt.SetAttribute("RTSProjectGuid", _rtsProjectGuid.ToString());
			}
			
			XmlElement buildElt = root.OwnerDocument.CreateElement("Build", NamespaceURI);
			// Each configuration from the provider is cast to Configuration and written as a
			// Config element read back by the Build case on load.
			IEnumerator configurations = ConfigurationProvider.Configurations;
			while (configurations.MoveNext())
			{
				Configuration config = (Configuration)configurations.Current;
				XmlElement cfgElt = root.OwnerDocument.CreateElement("Config", NamespaceURI);
				cfgElt.SetAttribute("Name", config.Name);
				if (config.ExtractorPath != null && config.ExtractorPath.Length > 0)
				{
					cfgElt.SetAttribute("ExtractorPath", PathUtilities.GetRelativePath(directory, config.ExtractorPath));
				}
				else
				{
					cfgElt.SetAttribute("ExtractorPath", string.Empty);
				}
				cfgElt.SetAttribute("DebugSymbols", config.DebugSymbols.ToString());
				cfgElt.SetAttribute("TreatWarningsAsErrors", config.TreatWarningsAsErrors.ToString());
				cfgElt.SetAttribute("EmbedRuleProperties", config.EmbedRuleProperties.ToString());
				buildElt.AppendChild(cfgElt);
			}
			propertiesElt.AppendChild(buildElt);

			// The RulesetParameters element is omitted when the list is empty; load then builds an
			// empty list, giving the same state.
			if (_ruleSetParameters.Count > 0)
			{
				XmlElement paramsElt = root.OwnerDocument.CreateElement("RulesetParameters", NamespaceURI);
				propertiesElt.AppendChild(paramsElt);
				foreach (RuleSetParameter p in _ruleSetParameters)
				{
					XmlElement paramElt =  root.OwnerDocument.CreateElement("RulesetParameter", NamespaceURI);
					paramElt.SetAttribute("Name", p.Name);
					paramElt.SetAttribute("Type", p.Type);
					paramElt.SetAttribute("Mode", p.Mode);
					paramsElt.AppendChild(paramElt);
				}
			}
			
			// Written for any non-null value, even an empty one, so an empty list survives a round
			// trip while null does not produce the element.
			if (_bindableTypes != null)
			{
				XmlElement autoVariablesElt = root.OwnerDocument.CreateElement("AutomaticVariables", NamespaceURI);
				propertiesElt.AppendChild(autoVariablesElt);
				foreach (string t in _bindableTypes)
				{
					XmlElement typeElement =  root.OwnerDocument.CreateElement("Type", NamespaceURI);
					typeElement.SetAttribute("Name", t);
					autoVariablesElt.AppendChild(typeElement);
				}
			}
			
			if (_schemaLibrary.Count > 0)
			{
				XmlElement librariesElt = root.OwnerDocument.CreateElement("Schemas", NamespaceURI);
				propertiesElt.AppendChild(librariesElt);
				foreach (SchemaDescription sd in _schemaLibrary)
				{
					XmlElement fileElt =  root.OwnerDocument.CreateElement("File", NamespaceURI);
					// Schema paths are saved relative to the project directory, and load anchors
					// them there again.
					string relativePath = PathUtilities.GetRelativePath(directory, sd.Filename);
					fileElt.SetAttribute("Path", relativePath);
					fileElt.SetAttribute("Alias", sd.Alias);
					librariesElt.AppendChild(fileElt);
				}
			}
			// Synchronization sections are written before deployment parameters, both inside
			// Properties, where load looks for them.
			WriteSynchronizationParameters(propertiesElt);
			WriteDeploymentParameters(propertiesElt);
		} // AppendSaveFileNodes


		/// <summary>
		/// The SynchronizationParameters element is written on every save, with the general section
		/// first and one section per stored factory after it.
		/// </summary>
		private void WriteSynchronizationParameters(XmlElement root)
		{
			XmlElement syncElt = root.OwnerDocument.CreateElement("SynchronizationParameters", NamespaceURI);
			root.AppendChild(syncElt);
			// General  Parameters
			WriteGeneralSynchronizationParameters(syncElt);
			// TeamServer Parameters
			WriteTeamServerParameters(syncElt);
		}


		/// <summary>
		/// Writes the general synchronization section.
		/// </summary>
		private void WriteGeneralSynchronizationParameters(XmlElement synchronizationElt)
		{
			XmlElement synchronizationSectionElt = synchronizationElt.OwnerDocument.CreateElement(SynchronzationSection, NamespaceURI);
			synchronizationSectionElt.SetAttribute("name", GeneralCategory);
			synchronizationElt.AppendChild(synchronizationSectionElt);
			// New Rule File
			XmlElement newruleFileElt = synchronizationElt.OwnerDocument.CreateElement(SynchronizationParameter, NamespaceURI);
			newruleFileElt.SetAttribute("name", SynchronizationNewRuleFileParameter);
			// A null rule file is written as an empty string, which loads back as an empty string
			// rather than null.
			newruleFileElt.SetAttribute("value", NewRuleFile ?? "");
			synchronizationSectionElt.AppendChild(newruleFileElt);
			// Team server
			XmlElement teamServerElt = synchronizationElt.OwnerDocument.CreateElement(SynchronizationParameter, NamespaceURI);
			teamServerElt.SetAttribute("name", SynchronizationTeamServerParameter);
			// With no factory selected, an empty name is written; on load that name is passed to
			// the register lookup.
			teamServerElt.SetAttribute("value", (TeamServerDriverFactory == null ? "" : TeamServerDriverFactory.Name));
			synchronizationSectionElt.AppendChild(teamServerElt);
			// Publishing Language
			XmlElement languageElt = synchronizationElt.OwnerDocument.CreateElement(SynchronizationParameter, NamespaceURI);
			languageElt.SetAttribute("name", SynchronizationPublishingLanguageParameter);
			// CultureInfo.ToString gives the culture name, such as "de-DE"; a null language is
			// written as the default marker.
			languageElt.SetAttribute("value", (PublishingLanguage == null) ? _defaultPublishingLanguageSerializedName : PublishingLanguage.ToString());
			synchronizationSectionElt.AppendChild(languageElt);
		}


		/// <summary>
		/// Writes one section per team server with its serializable parameters.
		/// </summary>
		private void WriteTeamServerParameters(XmlElement synchronizationElt)
		{
			// Writes one section per stored factory, holding only the parameters flagged
			// serializable. A factory with none still gets an empty section.
			if (_synchronizationParameters != null && _synchronizationParameters.Count > 0)
			{
				foreach (string teamServerName in _synchronizationParameters.Keys)
				{
					XmlElement synchronizationSectionElt = synchronizationElt.OwnerDocument.CreateElement(SynchronzationSection, NamespaceURI);
					synchronizationSectionElt.SetAttribute("name", teamServerName);
					ILOG.Rules.TeamServer.Synchronization.ConnectionParameters parameters = _synchronizationParameters[teamServerName];
					foreach (string paramName in parameters.Names)
					{
						if (parameters.IsSerializable(paramName))
						{
							XmlElement paramElt = synchronizationElt.OwnerDocument.CreateElement(SynchronizationParameter, NamespaceURI);
							paramElt.SetAttribute("name", paramName);
							paramElt.SetAttribute("value", parameters[paramName]);
							synchronizationSectionElt.AppendChild(paramElt);
						}
					}
					synchronizationElt.AppendChild(synchronizationSectionElt);
				}
			}
		}

		#endregion Private methods ###############################################

		#endregion Methods ########################################################


		#region Events ############################################################

		/// <summary>
		/// Raised after a rename, carrying the project GUID plus old and new names.
		/// </summary>
		public event EventHandler<ItemNameChangedEventArgs> ProjectNameChanged;

		public event EventHandler SchemaLibraryChanged;

		public event EventHandler RuleSetParametersChanging;

		public event EventHandler RuleSetParametersChanged;

		public event EventHandler BindableTypesChanging;

		public event EventHandler BindableTypesChanged;

		#endregion Events ########################################################

		#region RuleSetParameter

		/// <summary>
		/// An immutable name, type and mode triple read from RulesetParameter elements. Equality
		/// and hashing use all three fields, so two parameters with the same name but different
		/// modes are distinct.
		/// </summary>
		public class RuleSetParameter
		{
			private string name;
			private string type;
			private string mode;
			
			public RuleSetParameter(string name, string type, string mode)
			{
				this.name = name;
				this.type = type;
				this.mode = mode;
			}
			
			public string Name
			{
				get
				{
					return name;
				}
			}
			
			public string Type
			{
				get
				{
					return type;
				}
			}
			
			public string Mode
			{
				get
				{
					return mode;
				}
			}
			
			public override bool Equals(object obj)
			{
				RuleSetParameter param = obj as RuleSetParameter;
				if (param != null)
				{
					// Matches only another RuleSetParameter with identical field strings, compared
					// ordinally and case-sensitively.
					return param.name == name && param.type == type && param.mode == mode;
				}
				return false;
			}
			
			public override int GetHashCode()
			{
				// XOR of the three field hashes, consistent with Equals comparing all three
				// fields.
				return name.GetHashCode() ^ type.GetHashCode() ^ mode.GetHashCode();
			}
		}
		
		#endregion RuleSetParameter

		#region SchemaDescription

		/// <summary>
		/// A schema file and its alias. The file name is held as an absolute path once loaded, and
		/// equality compares both fields exactly.
		/// </summary>
		public class SchemaDescription
		{
			private string filename;
			private string alias;

			public SchemaDescription(string filename, string alias)
			{
				this.filename = filename;
				this.alias = alias;
			}

			public string Filename
			{
				get
				{
					return filename;
				}
			}

			public string Alias
			{
				get
				{
					return alias;
				}
			}

			public override bool Equals(object obj)
			{
				SchemaDescription schema = obj as SchemaDescription;
				if (schema != null)
				{
					return schema.filename == filename && schema.alias == alias;
				}
				return false;
			}

			public override int GetHashCode()
			{
				return filename.GetHashCode() ^ alias.GetHashCode();
			}
		}

		#endregion SchemaDescription
		
		#region BindableTypes
		
		/// <summary>
		/// The setter raises the changing event before the swap and the changed event after it;
		/// HandleLoadFileNode assigns the field directly without events.
		/// </summary>
		public IEnumerable<string> BindableTypes
		{
			get
			{
				return _bindableTypes;
			}
			set
			{
				OnBindableTypesChanging(EventArgs.Empty);
				_bindableTypes = value;
				OnBindableTypesChanged(EventArgs.Empty);
			}
		} // BindableTypes
		#endregion // BindableTypes
		
		
		#region Facility Properties ####################################################

		/// <summary>
		/// The ruleset parameters in "In" mode, indexed by name.
		/// </summary>
		public IDictionary<string, string> IxbeLixSetParameters
		{
			// Builds a new name-to-type dictionary on each read from parameters whose Mode is
			// exactly "In". A repeated name keeps the last one: (a,int,In), (b,string,Out),
			// (a,long,In) yields {a: long}.
			get
			{
				Dictionary<string, string> ins = new Dictionary<string, string>();
				foreach (RuleSetParameter p in _ruleSetParameters)
				{
					if (p.Mode == "In")
					{
						ins[p.Name] = p.Type;
					}
				}
				return ins;
			}
		} // IxbeLixSetParameters
		
		
		/// <summary>
		/// The ruleset parameters in "Out" mode, indexed by name.
		/// </summary>
		public IDictionary<string, string> OutRuleSetParameters
		{
			get
			{
				// Same filter for Mode "Out"; the comparison is case-sensitive, so "out" is not
				// matched.
				Dictionary<string, string> outs = new Dictionary<string, string>();
				foreach (RuleSetParameter p in _ruleSetParameters)
				{
					if (p.Mode == "Out")
					{
						outs[p.Name] = p.Type;
					}
				}
				return outs;
			}
		} // OutRuleSetParameters
		
		
		/// <summary>
		/// The ruleset parameters in "InOut" mode, indexed by name.
		/// </summary>
		public IDictionary<string, string> InOutRuleSetParameters
		{
			get
			{
				// Same filter for Mode "InOut"; each read builds a fresh dictionary.
				Dictionary<string, string> inouts = new Dictionary<string, string>();
				foreach (RuleSetParameter p in _ruleSetParameters)
				{
					if (p.Mode == "InOut")
					{
						inouts[p.Name] = p.Type;
					}
				}
				return inouts;
			}
		} // InOutRuleSetParameters
		
		
		/// <summary>
		/// The schemas of the project schema library.
		/// </summary>
		public System.Xml.Schema.XmlSchemaSet UserSchemas
		{
			// Loads each schema file into one XmlSchemaSet on first read and caches it until
			// SchemaLibrary is replaced. Includes and imports are resolved through
			// XmlResourceResolver.
			get
			{
				if (_userSchemas == null)
				{
					_userSchemas = new System.Xml.Schema.XmlSchemaSet();
					_userSchemas.XmlResolver = new ILOG.Rules.Xml.XmlResourceResolver();
					foreach (SchemaDescription sd in _schemaLibrary)
					{
						using (Stream schemaStream = File.OpenRead(sd.Filename))
						{
							// With a null validation handler, XmlSchema.Read throws on schema
							// errors instead of reporting them.
							System.Xml.Schema.XmlSchema xmlSchema = System.Xml.Schema.XmlSchema.Read(schemaStream, null);
							_userSchemas.Add(xmlSchema);
						}
					}
				}
				return _userSchemas;
			}
		} // UserSchemas
		
		#endregion // Facility Properties

		#region Helper classes

		#region Browse objects

		/// <summary>
		/// The browse object of the project node itself. It lists the property pages and forwards
		/// the configuration provider request to the project.
		/// </summary>
		[
		VsClassName("ProjectItem.ClassName")
		]
		public class ProjectBrowseObject : VsTypeDescriptor.IComponent, ISpecifyPropertyPages, IVsGetCfgProvider
		{
			protected Project project;
			
			public ProjectBrowseObject(Project p)
			{
				project = p;
			} // constructor
			
			public Project GetProject()
			{
				return project;
			}


			public string GetComponentName()
			{
				return project.ProjectName;
			}


			[
			VsDisplayName(Project.FileDisplayName),
			VsDescription(Project.FileDescription)
			]
			public string ProjectFile
			{
				get
				{
					return project.hierarchy.ProjectRootItem.Filename;
				}
				// Renames the root item using the name without its extension, as the ProjectName
				// setter does.
				set
				{
					// Rename file.
					((skdHierarchy.Item)project.hierarchy.ProjectRootItem).RenameItem(Path.GetFileNameWithoutExtension(value));
				}
			}


			[
			VsDisplayName(Project.FolderDisplayName),
			VsDescription(Project.FolderDescription)
			]
			public string ProjectFolder
			{
				get
				{
					return ((skdHierarchy.ProjectParentItem)project.hierarchy.ProjectRootItem).Directory;
				}
			}


			/// <summary>
			/// Lists seven property page GUIDs in a native array. The element count written into
			/// CAUUID must match the seven slots allocated.
			/// </summary>
			public void GetPages(CAUUID[] pPages)
			{
				ComStructureArray guids = new ComStructureArray(7, typeof(Guid));
				guids[0] = typeof(GeneralPropertyPage).GUID;
				guids[1] = typeof(AssemblyInfoPropertyPage).GUID;
				guids[2] = typeof(RuleSetParametersPropertyPage).GUID;
				guids[3] = typeof(BindableTypesPropertyPage).GUID;
				guids[4] = typeof(PublisherPropertyPage).GUID;
				guids[5] = typeof(SchemaLibraryPropertyPage).GUID;
				guids[6] = typeof(BuildEventsPropertyPage).GUID;
				pPages[0].cElems = 7;
				pPages[0].pElems = guids.Pointer;
			}


			public int GetCfgProvider(out IVsCfgProvider ppCfgProvider)
			{
				// Forwards to the project and reports success without checking the result.
				project.GetCfgProvider(out ppCfgProvider);
				return 0;
			}
		} // ProjectBrowseObject


		/// <summary>
		/// Backs the general property page. Edits wait in the modified fields, where null means
		/// unchanged; OutputType uses a separate flag because the enum cannot be null.
		/// CommitPropertyChanges copies the waiting values onto the project.
		/// </summary>
		public class ProjectGeneralBrowseObject : VsTypeDescriptor.IComponent
		{
			protected Project project;
			protected string modifiedAssemblyName;
			protected bool outputTypeModified;
			protected OutputType modifiedOutputType;
			protected string modifiedRulesetNamespace;
			protected string modifiedRulesetName;
			protected string modifiedDefaultPackage;
			protected GeneralPropertyPage propertyPage;


			public ProjectGeneralBrowseObject(Project p)
			{
				project = p;
			} // constructor
			
			
			/// <summary>
			/// Must be called before any setter that records a change, since those setters mark the
			/// page dirty through this reference.
			/// </summary>
			public void SetPropertyPage(GeneralPropertyPage pp)
			{
				propertyPage = pp;
			}
			
			
			/// <summary>
			/// Applies each waiting edit, marks the project dirty for it and clears it. With
			/// nothing waiting, the project is left untouched.
			/// </summary>
			public void CommitPropertyChanges()
			{
				if (modifiedAssemblyName != null)
				{
					project.AssemblyName = modifiedAssemblyName;
					project.Dirty();
					modifiedAssemblyName = null;
				}

				if (outputTypeModified)
				{
					project.OutputType = modifiedOutputType;
					project.Dirty();
					outputTypeModified = false;
				}
				if (modifiedRulesetNamespace != null)
				{
					project.RulesetNamespace = modifiedRulesetNamespace;
					project.Dirty();
					modifiedRulesetNamespace = null;
				}
				if (modifiedRulesetName != null)
				{
					project.RulesetName = modifiedRulesetName;
					project.Dirty();
					modifiedRulesetName = null;
				}
				if (modifiedDefaultPackage != null)
				{
					project.DefaultPackage = modifiedDefaultPackage;
					project.Dirty();
					modifiedDefaultPackage = null;
				}
			} // CommitPropertyChanges
			
			
			public string GetComponentName()
			{
				return project.ProjectName;
			} // GetComponentName


			// Project properties
			[
			VsCategory(Project.ProjectCategory),
			VsDisplayName(Project.FileDisplayName),
			VsDescription(Project.FileDescription)
			]
			public string ProjectFile
			{
				get
				{
					return project.hierarchy.ProjectRootItem.Filename;
				} // get
			} // ProjectFile


			[
			VsCategory(Project.ProjectCategory),
			VsDisplayName(Project.FolderDisplayName),
			VsDescription(Project.FolderDescription)
			]
			public string ProjectFolder
			{
				get
				{
					return project.ProjectFolder;
				} // get
			} // ProjectFolder


			[
			VsCategory(ProjectCategory),
			VsDisplayName(OutputFileDisplayName),
			VsDescription(OutputFileDescription)
			]
			public string OutputFile
			{
				get
				{
					return project.OutputFile;
				}
			}
			
			
			// Application properties
			[
			VsCategory(ApplicationCategory),
			VsDisplayName(AssemblyNameDisplayName),
			VsDescription(AssemblyNameDescription),
			]
			public string AssemblyName
			{
				get
				{
					// A waiting edit takes precedence, so the page shows what it will commit.
					if (modifiedAssemblyName != null)
						return modifiedAssemblyName;
					return project.AssemblyName;
				} // get

				set
				{
					// Records a value only when it differs from the waiting edit, or from the
					// project's value when none is waiting. With project "A": setting "A" does
					// nothing, setting "B" records B, and setting "A" again records A and leaves
					// the page dirty.
					if ((modifiedAssemblyName == null && project.AssemblyName != value)
					 || (modifiedAssemblyName != null && modifiedAssemblyName != value))
					{
						modifiedAssemblyName = value;
						propertyPage.IsDirty = true;
					}
				} // set
			} // AssemblyName


			[
			VsDisplayName(OutputTypeDisplayName),
			VsDescription(OutputTypeDescription),
			VsCategory(ApplicationCategory)
			]
			public OutputType OutputType
			{
				get
				{
					if (outputTypeModified)
						return modifiedOutputType;
					// Reads the project's field directly; it holds the same value as the
					// OutputType property.
					return project._outputType;
				}
				set
				{
					if ((!outputTypeModified && project.OutputType != value)
					 || (outputTypeModified && modifiedOutputType != value))
					{
						modifiedOutputType = value;
						outputTypeModified = true;
						propertyPage.IsDirty = true;
					}
				}
			}


			[
			VsDisplayName("Project.RulesetNamespace.DisplayName"),
			VsDescription("Project.RulesetNamespace.Description"),
			VsCategory(ApplicationCategory)
			]
			public string RulesetNamespace
			{
				get
				{
					if (modifiedRulesetNamespace != null)
						return modifiedRulesetNamespace;
					return project.RulesetNamespace;
				}
				set
				{
					// Validation runs before the comparison, so an invalid namespace throws and
					// records nothing.
					if (!ILOG.Rules.Compilers.CompilerHelpers.IsQualifiedIdentifier(value))
					{
						throw new Exception(RuleProjectResources.GetString("Project.RulesetNamespace.InvalidIdentifier"));
					}
					if ((modifiedRulesetNamespace == null && project.RulesetNamespace != value)
					 || (modifiedRulesetNamespace != null && modifiedRulesetNamespace != value))
					{
						modifiedRulesetNamespace = value;
						propertyPage.IsDirty = true;
					}
				}
			} // RulesetNamespace

			[
			VsDescription("Project.RulesetName.Description"),
			VsDisplayName("Project.RulesetName.DisplayName"),
			VsCategory(ApplicationCategory)
			]
			
			public string RulesetName
			{
				get
				{
					if (modifiedRulesetName != null)
						return modifiedRulesetName;
					return project.RulesetName;
				}
				set
				{
					// The ruleset name is checked with IsIdentifier, while the namespace above is
					// checked with IsQualifiedIdentifier.
					if (!ILOG.Rules.Compilers.CompilerHelpers.IsIdentifier(value))
					{
						throw new Exception(RuleProjectResources.GetString("Project.RulesetName.InvalidIdentifier"));
					}
					if ((modifiedRulesetName == null && project.RulesetName != value)
					 || (modifiedRulesetName != null && modifiedRulesetName != value))
					{
						modifiedRulesetName = value;
						propertyPage.IsDirty = true;
					}
				}
			} // RulesetName

			[
			VsDisplayName(DefaultPackageDisplayName),
			VsDescription(DefaultPackageDescription),
			VsCategory(ApplicationCategory)
			]
			public string DefaultPackage
			{
				get
				{
					if (modifiedDefaultPackage != null)
						return modifiedDefaultPackage;
					return project.DefaultPackage;
				}
				set
				{
					if ((modifiedDefaultPackage == null && project.DefaultPackage != value)
					 || (modifiedDefaultPackage != null && modifiedDefaultPackage != value))
					{
						modifiedDefaultPackage = value;
						propertyPage.IsDirty = true;
					}
				}
			} // DefaultPackage
		} // ProjectGeneralBrowseObject


		#region Publisher
		/// <summary>
		/// A culture converter whose standard values are limited to cultures VocabularyBuilder
		/// supports, with the invariant culture removed. The filtered list is kept in a static
		/// field, so it is computed once and shared by all instances.
		/// </summary>
		private class MyCultureInfoConverter : CultureInfoConverter
		{
			private static StandardValuesCollection _Cultures;

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				// Filter the supported cultures (done in a subtype to avoid recursion).

				if (_Cultures == null)
				{
					StandardValuesCollection cultures = base.GetStandardValues(context);
					List<CultureInfo> filteredCultures = new List<CultureInfo>();
					foreach (CultureInfo ci in cultures)
					{
						// Filter unsupported cultures.
						if (VocabularyBuilder.IsCultureInfoSupported(ci))
						{
							// Invariant is not supported : don't add it
							if (ci.LCID != CultureInfo.InvariantCulture.LCID)
								 filteredCultures.Add(ci);
						}
					}
					_Cultures = new StandardValuesCollection(filteredCultures);
				}

				return _Cultures;
			}
		}

		/// <summary>
		/// The browse object of the publishing property page.
		/// </summary>
		public class ProjectPublisherBrowseObject : VsTypeDescriptor.IComponent
		{
			/// <summary>
			/// The factory name and parameter name that GenericProperty acts on.
			/// PublishingPropertyInfo sets them just before each get or set.
			/// </summary>
			private string _categoryName;
			private string _propertyName;
			private ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory _modifiedFactoryName;
			private string _modifiedNewRuleFile;
			private PublisherPropertyPage _propertyPage;
			/// <summary>
			/// One bag per factory name, holding only the parameters edited on the page; unedited
			/// ones are read from the project.
			/// </summary>
			private Dictionary<string, ILOG.Rules.TeamServer.Synchronization.ConnectionParameters> _modifiedParameters;
			private CultureInfo _modifiedPublishingLanguage;
			/// <summary>
			/// Public so the rule file editor and the publishing descriptor can reach the project.
			/// </summary>
			public Project _project;

			public ProjectPublisherBrowseObject(Project p)
			{
				_project = p;
				InitializeModifiedParameters();
			} // constructor


			/// <summary>
			/// Creates an empty bag for each factory key in the project's parameters. This needs
			/// the project's dictionary to exist; loading creates it.
			/// </summary>
			void InitializeModifiedParameters()
			{
				Dictionary<string, ILOG.Rules.TeamServer.Synchronization.ConnectionParameters> parameters = _project._synchronizationParameters;
				_modifiedParameters = new Dictionary<string,ILOG.Rules.TeamServer.Synchronization.ConnectionParameters>(parameters.Count);
				foreach (string factoryName in parameters.Keys)
				{
					_modifiedParameters.Add(factoryName, new ILOG.Rules.TeamServer.Synchronization.ConnectionParameters());
				}
			}
			
			public string GetComponentName()
			{
				return _project.ProjectName;
			} // GetComponentName
			
			public void SetPropertyPage(PublisherPropertyPage pp)
			{
				_propertyPage = pp;
			}


            /// <summary>
            /// Returns the canonical names of the .blx files anywhere under the project root, for
            /// the rule file drop-down.
            /// </summary>
            public static string[] GetBLXFiles(Project project)
			{
				ArrayList resList = new ArrayList();
				AddItems(((skdHierarchy.BaseHierarchy)project.hierarchy).RootItem, resList, ".blx");
				return (string[])resList.ToArray(typeof(string));
			}


			private static void AddItems(skdHierarchy.Item node, ArrayList resList, string extension)
			{
				for (skdHierarchy.Item child = node.FirstChild; child != null; child = child.NextSibling)
				{
					if (child is skdHierarchy.ProjectFolderItem)
					{
						// Folders are searched recursively; other item types are ignored.
						AddItems(child, resList, extension);
					}
					else if (child is RuleProjectFileItem)
					{
						RuleProjectFileItem item = (RuleProjectFileItem)child;
						// The extension must match exactly, including case.
						if (Path.HasExtension(item.Filename) && Path.GetExtension(item.Filename) == extension)
						{
							resList.Add(item.CanonicalName);
						}
					}
				}
			}
			
			
			/// <summary>
			/// Does nothing unless the page is dirty. Changed parameter values are copied onto the
			/// project's parameters, then the rule file, factory and language edits are applied.
			/// Finally the page is marked clean and the bags are emptied.
			/// </summary>
			public void CommitPropertyChanges()
			{
				if (_propertyPage.IsDirty)
				{
					// Check info in RTS parameters properties
					foreach (string factoryName in _modifiedParameters.Keys)
					{
						ILOG.Rules.TeamServer.Synchronization.ConnectionParameters modifications = _modifiedParameters[factoryName];
						foreach (string paramName in modifications.Names)
						{
							// Bag keys were taken from the project's dictionary when the bags were
							// built, so the lookup resolves for them.
							if (_project._synchronizationParameters[factoryName][paramName] != modifications[paramName])
							{
								_project._synchronizationParameters[factoryName][paramName] = modifications[paramName];
								_project.Dirty();
							}
						}
					}
					
					// Check RTS initialize properties
					if (_modifiedNewRuleFile != null)
					{
						_project.NewRuleFile = _modifiedNewRuleFile;
						_project.Dirty();
						_modifiedNewRuleFile = null;
					}
					if (_modifiedFactoryName != null)
					{
						_project.TeamServerDriverFactory = _modifiedFactoryName;
						_project.Dirty();
						_modifiedFactoryName = null;
					}
					if (_modifiedPublishingLanguage != null)
					{
						_project.PublishingLanguage = _modifiedPublishingLanguage;
						_project.Dirty();
						_modifiedPublishingLanguage = null;
					}
					_propertyPage.IsDirty = false;
					InitializeModifiedParameters();
				}
			} // CommitPropertyChanges


			/// <summary>
			/// Shows registered factories by display name in an exclusive drop-down list and maps a
			/// chosen name back to the factory object.
			/// </summary>
			private class TeamServerDriverFactoryTypeConverter : TypeConverter
			{
				public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
				{
					return true;
				}


				public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
				{
					ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister factories = ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance;
					string[] factoryNames = new string[factories.Count];
					for (int i = 0; i < factories.Count; ++i)
					{
						factoryNames[i] = factories[i].DisplayName;
					}

					StandardValuesCollection collection = new StandardValuesCollection(factoryNames);
					return collection;
				}


				public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
				{
					return true;
				}


				public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
				{
					if (sourceType == typeof(string))
					{
						return true;
					}
					return base.CanConvertFrom(context, sourceType);
				}


				public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo cultureInfo, object value)
				{
					
					if (value.GetType() == typeof(string)) 
					{
						object factoryObject = null;
						ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister factories = ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance;
						// Stops at the first factory whose display name matches; an unmatched
						// string yields null.
						for (int i = 0; factoryObject == null && i < factories.Count; ++i)
						{
							ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory f = factories[i];
							if (f.DisplayName == (string)value)
							{
								factoryObject = f;
							}
						}
						return factoryObject;
					}
					
					return base.ConvertFrom(context, cultureInfo, value);
				}
			}


			/// <summary>
			/// A drop-down editor listing the project's .blx files; picking one closes the list and
			/// returns that name.
			/// </summary>
			private class NewRuleFileUITypeEditor : UITypeEditor
			{
				private System.Windows.Forms.Design.IWindowsFormsEditorService _edSvc;

				public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
				{
					return UITypeEditorEditStyle.DropDown;
				}

				public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
				{
					// Kept in a field so the selection handler can close the drop-down.
					_edSvc = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;  
					if (_edSvc != null)
					{
						ListBox bx = new ListBox();
						// Requires the grid's instance to be the publishing descriptor; its owner
						// is the browse object holding the project.
						ProjectPublisherBrowseObject.PublishingVsTypeDescriptor d = context.Instance as ProjectPublisherBrowseObject.PublishingVsTypeDescriptor;
						ProjectPublisherBrowseObject obj = d.OwnerObject as ProjectPublisherBrowseObject;
						bx.SelectedIndexChanged += new EventHandler(bx_SelectedIndexChanged);
						string[] resources = ProjectPublisherBrowseObject.GetBLXFiles(obj._project);
						bx.Items.AddRange(resources);
						// Blocks until the drop-down closes. With nothing selected, the original
						// value is returned unchanged.
						_edSvc.DropDownControl(bx);
						if (bx.SelectedItem == null)
						{
							return value;
						}
						return bx.SelectedItem;
					}
					return value;
				}

				void bx_SelectedIndexChanged(object sender, System.EventArgs e)
				{
					_edSvc.CloseDropDown();
				}
			}


			/// <summary>
			/// Wraps the GenericProperty property info but reports its own name. Before each get or
			/// set it records the factory and parameter on the browse object, so one shared
			/// property serves every parameter.
			/// </summary>
			internal class PublishingPropertyInfo : PropertyInfo
			{
				private string _categoryName;
				private string _propertyName;
				private PropertyInfo _reference;

				public PublishingPropertyInfo(string categoryName, string propertyName, PropertyInfo reference)
				{
					_categoryName = categoryName;
					_propertyName = propertyName;
					_reference = reference;
				}


				public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
				{
					((ProjectPublisherBrowseObject)obj).SetPropertyInfo(_categoryName, _propertyName);
					// The selection must be recorded before the call, because GenericProperty
					// reads it to find its target.
					_reference.SetValue(obj, value, invokeAttr, binder, index, culture);
				}


				public override MethodInfo[] GetAccessors(bool nonPublic)
				{
					return _reference.GetAccessors(nonPublic);
				}


				public override MethodInfo GetGetMethod(bool nonPublic)
				{
					return _reference.GetGetMethod(nonPublic);
				}


				public override MethodInfo GetSetMethod(bool nonPublic)
				{
					return _reference.GetSetMethod(nonPublic);
				}


				public override ParameterInfo[] GetIndexParameters()
				{
					return _reference.GetIndexParameters();
				}


				public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
				{
					((ProjectPublisherBrowseObject)obj).SetPropertyInfo(_categoryName, _propertyName);
					// Same selection step before reading, so the getter returns this parameter's
					// value.
					return _reference.GetValue(obj, invokeAttr, binder, index, culture);
				}


				public override Type DeclaringType
				{
					get
					{
						return _reference.DeclaringType;
					}
				}


				public override Type PropertyType
				{
					get
					{
						return _reference.PropertyType;
					}
				}


				public override PropertyAttributes Attributes
				{
					get
					{
						return _reference.Attributes;
					}
				}


				public override bool CanRead
				{
					get
					{
						return _reference.CanRead;
					}
				}


				public override bool CanWrite
				{
					get
					{
						return _reference.CanWrite;
					}
				}


				public override object[] GetCustomAttributes(bool inherit)
				{
					return _reference.GetCustomAttributes(inherit);
				}


				public override object[] GetCustomAttributes(Type attributeType, bool inherit)
				{
					return _reference.GetCustomAttributes(attributeType, inherit);
				}


				public override bool IsDefined(Type attributeType, bool inherit)
				{
					return _reference.IsDefined(attributeType, inherit);
				}


				public override string Name
				{
					get
					{
						// Reports the parameter name, so the grid shows one entry per parameter
						// instead of "GenericProperty".
						return _propertyName;
					}
				}


				public override Type ReflectedType
				{
					get
					{
						return _reference.ReflectedType;
					}
				}
			} // class PublishingPropertyInfo


			/// <summary>
			/// Replaces the GenericProperty descriptor with one descriptor per serializable
			/// parameter of each registered factory, grouped by the factory's display name.
			/// </summary>
			internal class PublishingVsTypeDescriptor : VsTypeDescriptor
			{
				public PublishingVsTypeDescriptor(VsTypeDescriptor.IComponent o) : base(o)
				{
				}

				public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
				{
					PropertyDescriptorCollection coll = base.GetProperties(attributes);
					PropertyInfo pinfo = ownerType.GetProperty("GenericProperty");
					Dictionary<string, ILOG.Rules.TeamServer.Synchronization.ConnectionParameters> parameters = ((ProjectPublisherBrowseObject)ownerObject)._project._synchronizationParameters;

					// Count the properties
					int nCount = coll.Count - 1;
					foreach (ILOG.Rules.TeamServer.Synchronization.ConnectionParameters p in parameters.Values)
					{
						nCount += p.SerializableCount;
					}
					PropertyDescriptor[] descs = new PropertyDescriptor[nCount];
					int result = 0;
					// First add our/base properties
					foreach (PropertyDescriptor d in coll)
					{
						// Copies every base descriptor except GenericProperty itself.
						if (d.Name != pinfo.Name)
						{
							descs[result] = d;
							result++;
						}
					}
					// Add factory properties
					foreach (string factoryname in parameters.Keys)
					{
						ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory factory = ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactoryRegister.Instance[factoryname];
						if (factory != null)
						{
							string factoryDisplayName = factory.DisplayName;
							ILOG.Rules.TeamServer.Synchronization.ConnectionParameters p = parameters[factoryname];

							foreach (string paramName in p.Names)
							{
								if (p.IsSerializable(paramName))
								{
									string paramDisplayName = parameters[factoryname].GetDisplayName(paramName);
									string paramDesc = parameters[factoryname].GetDescription(paramName);
									Type converterType = parameters[factoryname].GetConverterType(paramName);
									Type editorType = parameters[factoryname].GetEditorType(paramName);
									
									// Category, display name and description are always set; a
									// converter and an editor are added only when the parameter
									// defines them.
									int attributeCount = 3;
									if (converterType != null) attributeCount++;
									if (editorType != null) attributeCount++;
									Attribute[] attrs = new Attribute[attributeCount];
									attrs[0] = new VsCategoryAttribute(factoryDisplayName);
									attrs[1] = new VsDisplayNameAttribute(paramDisplayName);
									attrs[2] = new VsDescriptionAttribute(paramDesc);
									int attrIndex = 3;
									if (converterType != null)
									{
										attrs[attrIndex] = new TypeConverterAttribute(converterType);
										attrIndex++;
									}
									if (editorType != null)
									{
										// The editor's base type is passed as the editor base type
										// the attribute registers.
										attrs[attrIndex] = new EditorAttribute(editorType, editorType.BaseType);
									}
									// Each descriptor wraps its own PublishingPropertyInfo, which
									// carries the factory and parameter names.
									PublishingPropertyInfo modpinfo = new PublishingPropertyInfo(factoryname, paramName, pinfo);
									descs[result] = new VsPropertyDescriptor(modpinfo, attrs);
									result++;
								}
							}
						}
					}

					PropertyDescriptorCollection res = new PropertyDescriptorCollection(descs);
					return res;
				}
			} // PublishingVsTypeDescriptor


			internal void SetPropertyInfo(string categoryName, string propertyName)
			{
				_categoryName = categoryName;
				_propertyName = propertyName;
			}


			/// <summary>
			/// The team server parameter selected by SetPropertyInfo.
			/// </summary>
			public string GenericProperty
			{
				get
				{
					// Returns the waiting edit when there is one, otherwise the project's stored
					// value.
					if (! _modifiedParameters[_categoryName].Contains(_propertyName))
					{
						return _project._synchronizationParameters[_categoryName][_propertyName];
					}
					return _modifiedParameters[_categoryName][_propertyName];
				}
				set
				{
					// The first edit adds the parameter to the bag, copying metadata and the
					// serializable flag from the project's set. Later edits overwrite the waiting
					// value. Each set marks the page dirty, even when the value did not change.
					if (! _modifiedParameters[_categoryName].Contains(_propertyName))
					{
						ILOG.Rules.TeamServer.Synchronization.ConnectionParameters parameters = _project._synchronizationParameters[_categoryName];
						_modifiedParameters[_categoryName].Add(_propertyName,
															   value,
															   parameters.GetDisplayName(_propertyName),
															   parameters.GetDescription(_propertyName),
															   parameters.GetConverterType(_propertyName),
															   parameters.GetEditorType(_propertyName),
                                                               parameters.IsSerializable(_propertyName));
					}
					else
					{
						_modifiedParameters[_categoryName][_propertyName] = value;
					}
					_propertyPage.IsDirty = true;
				}
			}


			[
			VsCategory(GeneralCategory),
			VsDisplayName(NewRuleFileDisplayName),
			VsDescription(NewRuleFileDescription),
			Editor(typeof(NewRuleFileUITypeEditor), typeof(UITypeEditor))
			]
			public string NewRuleFile
			{
				get
				{
					// Same waiting-edit pattern as the general browse object; null means
					// unchanged.
					if (_modifiedNewRuleFile != null)
						return _modifiedNewRuleFile;
					return _project.NewRuleFile;
				}
				set
				{
					if ((_modifiedNewRuleFile == null && _project.NewRuleFile != value) || (_modifiedNewRuleFile != null && _modifiedNewRuleFile != value))
					{
						_modifiedNewRuleFile = value;
						_propertyPage.IsDirty = true;
					}
				}
			} // NewRuleFile

			[
			VsCategory(GeneralCategory),
			VsDisplayName(PublishingLanguageDisplayName),
			VsDescription(PublishingLanguageDescription),
			TypeConverter(typeof(MyCultureInfoConverter))
			]
			public CultureInfo PublishingLanguage
			{
				get
				{
					if (_modifiedPublishingLanguage != null)
						return _modifiedPublishingLanguage;
					return _project.PublishingLanguage;
				}
				set
				{
					// CultureInfo does not overload ==, so these comparisons compare references;
					// an equal culture from another instance counts as a change.
					if ((_modifiedPublishingLanguage == null && _project.PublishingLanguage != value) || (_modifiedPublishingLanguage != null && _modifiedPublishingLanguage != value))
					{
						_modifiedPublishingLanguage = value;
						_propertyPage.IsDirty = true;
					}
				}
			} // PublishingLanguage


			[
			TypeConverter(typeof(TeamServerDriverFactoryTypeConverter)),
			VsCategory(GeneralCategory),
			VsDisplayName(FactoryDisplayName),
			VsDescription(FactoryDescription)
			]
			public ILOG.Rules.TeamServer.Synchronization.TeamServerDriverFactory TeamServerFactory
			{
				get
				{
					// A waiting factory is shown in preference to the project's current one.
					if (_modifiedFactoryName != null)
					{
						return _modifiedFactoryName;
					}
					return _project.TeamServerDriverFactory;
				}
				set
				{
					if ((_modifiedFactoryName == null && _project.TeamServerDriverFactory != value) || (_modifiedFactoryName != null && _modifiedFactoryName != value))
					{
						_modifiedFactoryName = value;
						_propertyPage.IsDirty = true;
					}
				}
			} // TeamServerFactory
		}
		#endregion // Publisher
		

		/// <summary>
		/// Backs the build events page, with the same waiting-edit pattern; the mode uses a flag
		/// because the enum cannot be null.
		/// </summary>
		[
		DefaultProperty("PreBuildEventCommandLine")
		]
		public class ProjectBuildEventsBrowseObject : VsTypeDescriptor.IComponent
		{
			protected Project project;
			protected string modifiedPreBuildEventCommandLine;
			protected string modifiedPostBuildEventCommandLine;
			protected PostBuildEventMode modifiedPostBuildEventMode;
			protected bool postBuildEventModeModified;
			protected BuildEventsPropertyPage propertyPage;


			public ProjectBuildEventsBrowseObject(Project p)
			{
				project = p;
			} // constructor


			internal Project Project
			{
				get
				{
					return project;
				}
			} // Project


			public void SetPropertyPage(BuildEventsPropertyPage pp)
			{
				propertyPage = pp;
			}


			/// <summary>
			/// Applies each waiting command line and the mode, marking the project dirty for each
			/// and clearing what was applied.
			/// </summary>
			public void CommitPropertyChanges()
			{
				// Pre Build Event Command Line
				if (modifiedPreBuildEventCommandLine != null)
				{
					project.PreBuildEventCommandLine = modifiedPreBuildEventCommandLine;
					project.Dirty();
					modifiedPreBuildEventCommandLine = null;
				}

				// Post Build Event Command Line
				if (modifiedPostBuildEventCommandLine != null)
				{
					project.PostBuildEventCommandLine = modifiedPostBuildEventCommandLine;
					project.Dirty();
					modifiedPostBuildEventCommandLine = null;
				}
				// PostBuildEventDisplay Mode
				if (postBuildEventModeModified)
				{
					project.PostBuildEventMode = modifiedPostBuildEventMode;
					project.Dirty();
					postBuildEventModeModified = false;
				}
			} // CommitPropertyChanges


			public string GetComponentName()
			{
				return project.ProjectName;
			} // GetComponentName


			[
			VsCategory(GeneralCategory),
			VsDisplayName(PreBuildEventCommandLineDisplayName),
			VsDescription(PreBuildEventCommandLineDescription),
			Editor(typeof(skdProject.BuildEventsCommandLineTypeEditor), typeof(UITypeEditor))
			]
			public string PreBuildEventCommandLine
			{
				get
				{
					if (modifiedPreBuildEventCommandLine != null)
						return modifiedPreBuildEventCommandLine;
					return project.PreBuildEventCommandLine;
				} // get

				set
				{
					// Records a change only when the value differs from the waiting edit, or from
					// the project's value when none is waiting.
					if ((modifiedPreBuildEventCommandLine == null && project.PreBuildEventCommandLine != value)
					 || (modifiedPreBuildEventCommandLine != null && modifiedPreBuildEventCommandLine != value))
					{
						modifiedPreBuildEventCommandLine = value;
						propertyPage.IsDirty = true;
					}
				} // set
			} // PreBuildEventCommandLine


			[
			VsCategory(GeneralCategory),
			VsDisplayName(PostBuildEventCommandLineDisplayName),
			VsDescription(PostBuildEventCommandLineDescription),
			Editor(typeof(skdProject.BuildEventsCommandLineTypeEditor), typeof(UITypeEditor))
			]
			public string PostBuildEventCommandLine
			{
				get
				{
					if (modifiedPostBuildEventCommandLine != null)
						return modifiedPostBuildEventCommandLine;
					return project.PostBuildEventCommandLine;
				} // get

				set
				{
					if ((modifiedPostBuildEventCommandLine == null && project.PostBuildEventCommandLine != value)
					 || (modifiedPostBuildEventCommandLine != null && modifiedPostBuildEventCommandLine != value))
					{
						modifiedPostBuildEventCommandLine = value;
						propertyPage.IsDirty = true;
					}
				} // set
			} // PostBuildEventCommandLine


			[
			VsCategory(GeneralCategory),
			VsDisplayName(PostBuildEventModeDisplayName),
			VsDescription(PostBuildEventModeDescription),
			DefaultValue(PostBuildEventMode.OnBuildSuccessful)
			]
			public PostBuildEventMode PostBuildEventMode
			{
				get
				{
					if (postBuildEventModeModified)
						return modifiedPostBuildEventMode;
					return project.PostBuildEventMode;
				} // get
				set
				{
					// The flag, not the value, says whether a mode edit is waiting.
					if ((!postBuildEventModeModified && project.PostBuildEventMode != value)
					 || (postBuildEventModeModified && modifiedPostBuildEventMode != value))
					{
						modifiedPostBuildEventMode = value;
						postBuildEventModeModified = true;
						propertyPage.IsDirty = true;
					}
				} // set
			} // PostBuildEventDisplay
		} // ProjectBuildEventsBrowseObject


		/// <summary>
		/// Descriptor for the build events page that also exposes the project and its service
		/// provider to property editors.
		/// </summary>
		public class VsBuildEventTypeDescriptor : VsTypeDescriptor, ILOG.Rules.VisualStudio.Project.IVsProjectPropertyOwner
		{
			public VsBuildEventTypeDescriptor(VsTypeDescriptor.IComponent o) : base(o)
			{
			}


			#region IVsProjectPropertyOwner
			public ILOG.Rules.VisualStudio.Project.BaseProject Project
			{
				get
				{
					return ((ProjectBuildEventsBrowseObject)ownerObject).Project;
				}
			}


			public ServiceProvider ServiceProvider
			{
				get
				{
					return ((ProjectBuildEventsBrowseObject)ownerObject).Project.Package.ServiceProvider;
				}
			}
			#endregion // IVsProjectPropertyOwner


			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				PropertyDescriptorCollection props = base.GetProperties(attributes);
				// PropertyDescriptorCollection.Sort puts the two named command lines first, in
				// that order, and sorts the rest by name after them.
				return props.Sort(new string[] {"PreBuildEventCommandLine", "PostBuildEventCommandLine"});
			}
		} // class VsBuildEventTypeDescriptor


		/// <summary>
		/// Backs the assembly information page. Each field is edited through a waiting value that
		/// is committed into the project's AssemblyInfo object.
		/// </summary>
		[
		DefaultProperty("Version")
		]
		public class ProjectAssemblyInfoBrowseObject : VsTypeDescriptor.IComponent
		{
			private Project project;
			private string modifiedTitle;
			private string modifiedDescription;
			private string modifiedConfiguration;
			private string modifiedCompany;
			private string modifiedProduct;
			private string modifiedCopyright;
			private string modifiedTrademark;
			private CultureInfo modifiedCulture;
			private string modifiedVersion;
			private bool modifiedDelaySign;
			private bool delaySignModified;
			private string modifiedKeyFile;
			private string modifiedKeyName;
			protected AssemblyInfoPropertyPage propertyPage;


			public ProjectAssemblyInfoBrowseObject(Project p)
			{
				project = p;
			} // constructor


			public void SetPropertyPage(AssemblyInfoPropertyPage pp)
			{
				propertyPage = pp;
			}


			/// <summary>
			/// Applies each waiting assembly attribute to the project's AssemblyInfo in place,
			/// marking the project dirty for each and clearing what was applied.
			/// </summary>
			public void CommitPropertyChanges()
			{
				// Title
				if (modifiedTitle != null)
				{
					project.AssemblyInformations.Title = modifiedTitle;
					project.Dirty();
					modifiedTitle = null;
				}
				// Description
				if (modifiedDescription != null)
				{
					project.AssemblyInformations.Description = modifiedDescription;
					project.Dirty();
					modifiedDescription = null;
				}
				// Configuration
				if (modifiedConfiguration != null)
				{
					project.AssemblyInformations.Configuration = modifiedConfiguration;
					project.Dirty();
					modifiedConfiguration = null;
				}
				// Company
				if (modifiedCompany != null)
				{
					project.AssemblyInformations.Company = modifiedCompany;
					project.Dirty();
					modifiedCompany = null;
				}
				// Product
				if (modifiedProduct != null)
				{
					project.AssemblyInformations.Product = modifiedProduct;
					project.Dirty();
					modifiedProduct = null;
				}
				// Copyright
				if (modifiedCopyright != null)
				{
					project.AssemblyInformations.Copyright = modifiedCopyright;
					project.Dirty();
					modifiedCopyright = null;
				}
				// Trademark
				if (modifiedTrademark != null)
				{
					project.AssemblyInformations.Trademark = modifiedTrademark;
					project.Dirty();
					modifiedTrademark = null;
				}
				// Culture
				if (modifiedCulture != null)
				{
					project.AssemblyInformations.Culture = modifiedCulture;
					project.Dirty();
					modifiedCulture = null;
				}
				// Version
				if (modifiedVersion != null)
				{
					project.AssemblyInformations.Version = modifiedVersion;
					project.Dirty();
					modifiedVersion = null;
				}
				// Delay sign assembly
				if (delaySignModified)
				{
					// DelaySign uses a flag, since a bool cannot signal "unchanged".
					project.AssemblyInformations.DelaySign = modifiedDelaySign;
					project.Dirty();
					delaySignModified = false;
				}
				// KeyFile
				if (modifiedKeyFile != null)
				{
					project.AssemblyInformations.KeyFile = modifiedKeyFile;
					project.Dirty();
					modifiedKeyFile = null;
				}
				// KeyName
				if (modifiedKeyName != null)
				{
					project.AssemblyInformations.KeyName = modifiedKeyName;
					project.Dirty();
					modifiedKeyName = null;
				}
			} // CommitPropertyChanges


			public string GetComponentName()
			{
				return project.ProjectName;
			} // GetComponentName
			
			
			[
			VsCategory(GeneralCategory),
			VsDescription(AssemblyInfoTitleDescription),
			VsDisplayName(AssemblyInfoTitleDisplayName)
			]
			public string Title
			{
				get
				{
					if (modifiedTitle != null)
					{
						return modifiedTitle;
					}
					return project.AssemblyInformations.Title;
				}
				set
				{
					if (modifiedTitle == null && project.AssemblyInformations.Title != value
						|| modifiedTitle != null && modifiedTitle != value)
					{
						modifiedTitle = value;
						propertyPage.IsDirty = true;
					}
				}
			} // Title
			
			
			[
			VsCategory(GeneralCategory),
			VsDescription(AssemblyInfoDescriptionDescription),
			VsDisplayName(AssemblyInfoDescriptionDisplayName)
			]
			public string Description
			{
				get
				{
					if (modifiedDescription != null)
					{
						return modifiedDescription;
					}
					return project.AssemblyInformations.Description;
				}
				set
				{
					if (modifiedDescription == null && project.AssemblyInformations.Description != value
						|| modifiedDescription != null && modifiedDescription != value)
					{
						modifiedDescription = value;
						propertyPage.IsDirty = true;
					}
				}
			} // Description
			
			
			[
			VsCategory(GeneralCategory),
			VsDescription(AssemblyInfoConfigurationDescription),
			VsDisplayName(AssemblyInfoConfigurationDisplayName)
			]
			public string Configuration
			{
				get
				{
					if (modifiedConfiguration != null)
					{
						return modifiedConfiguration;
					}
					return project.AssemblyInformations.Configuration;
				}
				set
				{
					if (modifiedConfiguration == null && project.AssemblyInformations.Configuration != value
						|| modifiedConfiguration != null && modifiedConfiguration != value)
					{
						modifiedConfiguration = value;
						propertyPage.IsDirty = true;
					}
				}
			} // Configuration
			
			
			[
			VsCategory(GeneralCategory),
			VsDescription(AssemblyInfoCompanyDescription),
			VsDisplayName(AssemblyInfoCompanyDisplayName)
			]
			public string Company
			{
				get
				{
					if (modifiedCompany != null)
					{
						return modifiedCompany;
					}
					return project.AssemblyInformations.Company;
				}
				set
				{
					if (modifiedCompany == null && project.AssemblyInformations.Company != value
						|| modifiedCompany != null && modifiedCompany != value)
					{
						modifiedCompany = value;
						propertyPage.IsDirty = true;
					}
				}
			} // Company


			[
			VsCategory(GeneralCategory),
			VsDescription(AssemblyInfoProductDescription),
			VsDisplayName(AssemblyInfoProductDisplayName)
			]
			public string Product
			{
				get
				{
					if (modifiedProduct != null)
					{
						return modifiedProduct;
					}
					return project.AssemblyInformations.Product;
				}
				set
				{
					if (modifiedProduct == null && project.AssemblyInformations.Product != value
						|| modifiedProduct != null && modifiedProduct != value)
					{
						modifiedProduct = value;
						propertyPage.IsDirty = true;
					}
				}
			} // Product
			
			
			[
			VsCategory(GeneralCategory),
			VsDescription(AssemblyInfoCopyrightDescription),
			VsDisplayName(AssemblyInfoCopyrightDisplayName)
			]
			public string Copyright
			{
				get
				{
					if (modifiedCopyright != null)
					{
						return modifiedCopyright;
					}
					return project.AssemblyInformations.Copyright;
				}
				set
				{
					if (modifiedCopyright == null && project.AssemblyInformations.Copyright != value
						|| modifiedCopyright != null && modifiedCopyright != value)
					{
						modifiedCopyright = value;
						propertyPage.IsDirty = true;
					}
				}
			} // Copyright
			
			
			[
			VsCategory(GeneralCategory),
			VsDescription(AssemblyInfoTrademarkDescription),
			VsDisplayName(AssemblyInfoTrademarkDisplayName)
			]
			public string Trademark
			{
				get
				{
					if (modifiedTrademark != null)
					{
						return modifiedTrademark;
					}
					return project.AssemblyInformations.Trademark;
				}
				set
				{
					if (modifiedTrademark == null && project.AssemblyInformations.Trademark != value
						|| modifiedTrademark != null && modifiedTrademark != value)
					{
						modifiedTrademark = value;
						propertyPage.IsDirty = true;

					}
				}
			} // Trademark
			
			
			[
			VsCategory(GeneralCategory),
			VsDescription(AssemblyInfoCultureDescription),
			VsDisplayName(AssemblyInfoCultureDisplayName)
			]
			public CultureInfo Culture
			{
				get
				{
					if (modifiedCulture != null)
					{
						return modifiedCulture;
					}
					return project.AssemblyInformations.Culture;
				}
				set
				{
					// Culture comparison is by reference, as CultureInfo has no == overload.
					if (modifiedCulture == null && project.AssemblyInformations.Culture != value
						|| modifiedCulture != null && modifiedCulture != value)
					{
						modifiedCulture = value;
						propertyPage.IsDirty = true;
					}
				}
			} // Culture
			
			
			[
			VsCategory(AssemblyInfoVersionCategory),
			VsDescription(AssemblyInfoVersionDescription),
			VsDisplayName(AssemblyInfoVersionDisplayName)
			]
			public string Version
			{
				get
				{
					if (modifiedVersion != null)
					{
						return modifiedVersion;
					}
					return project.AssemblyInformations.Version;
				}
				set
				{
					if (modifiedVersion == null && project.AssemblyInformations.Version != value
						|| modifiedVersion != null && modifiedVersion != value)
					{
						modifiedVersion = value;
						propertyPage.IsDirty = true;
					}
				}
			} // Version
			
			
			[
			VsCategory(AssemblyInfoSigningCategory),
			VsDescription(AssemblyInfoDelaySignDescription),
			VsDisplayName(AssemblyInfoDelaySignDisplayName),
			DefaultValue(false)
			]
			public bool DelaySign
			{
				get
				{
					if (delaySignModified)
						return modifiedDelaySign;
					return project.AssemblyInformations.DelaySign;
				}
				set
				{
					if ((!delaySignModified && project.AssemblyInformations.DelaySign != value)
						 || (delaySignModified && modifiedDelaySign != value))
					{
						modifiedDelaySign = value;
						delaySignModified = true;
						propertyPage.IsDirty = true;
					}
				}
			} // DelaySign
			
			
			[
			VsCategory(AssemblyInfoSigningCategory),
			VsDescription(AssemblyInfoKeyFileDescription),
			VsDisplayName(AssemblyInfoKeyFileDisplayName),
			Editor(typeof(skdProject.SnkFileNameEditor), typeof(UITypeEditor))
			]
			public string KeyFile
			{
				get
				{
					if (modifiedKeyFile != null)
					{
						return modifiedKeyFile;
					}
					return project.AssemblyInformations.KeyFile;
				}
				set
				{
					// The key file path from the editor is stored as given; AppendSaveFileNodes
					// makes it relative to the project directory.
					if (modifiedKeyFile == null && project.AssemblyInformations.KeyFile != value
						|| modifiedKeyFile != null && modifiedKeyFile != value)
					{
						modifiedKeyFile = value;
						propertyPage.IsDirty = true;
					}
				}
			} // KeyFile
			
			
			[
			VsCategory(AssemblyInfoSigningCategory),
			VsDescription(AssemblyInfoKeyNameDescription),
			VsDisplayName(AssemblyInfoKeyNameDisplayName)
			]
			public string KeyName
			{
				get
				{
					if (modifiedKeyName != null)
					{
						return modifiedKeyName;
					}
					return project.AssemblyInformations.KeyName;
				}
				set
				{
					if (modifiedKeyName == null && project.AssemblyInformations.KeyName != value
						|| modifiedKeyName != null && modifiedKeyName != value)
					{
						modifiedKeyName = value;
						propertyPage.IsDirty = true;
					}
				}
			} // KeyName
		} // ProjectAssemblyInfoBrowseObject


		#endregion Browse objects

		#region AssemblyInfo
		/// <summary>
		/// The assembly attributes of the generated assembly.
		/// </summary>
		public class AssemblyInfo : ICloneable
		{
			/// <summary>
			/// New instances default to the invariant culture and version "1.0.*"; the string
			/// fields start as null.
			/// </summary>
			private readonly static CultureInfo DefaultCulture = CultureInfo.InvariantCulture;
			private readonly static string DefaultVersion = "1.0.*";
			
			private string title;
			private string description;
			private string configuration;
			private string company;
			private string product;
			private string copyright;
			private string trademark;
			private CultureInfo culture = DefaultCulture;
			private string version = DefaultVersion;
			private bool delaySign;
			private string keyFile;
			private string keyName;
			
			/// <summary>
			/// Field-by-field copy. Strings are immutable and shared, while the culture is cloned
			/// so the copy does not share it.
			/// </summary>
			public object Clone()
			{
				AssemblyInfo clone = new AssemblyInfo();
				clone.title = this.title;
				clone.description = this.description;
				clone.configuration = this.configuration;
				clone.company = this.company;
				clone.product = this.product;
				clone.copyright = this.copyright;
				clone.trademark = this.trademark;
				clone.culture = (CultureInfo)this.culture.Clone();
				clone.version = this.version;
				clone.delaySign = this.delaySign;
				clone.keyFile = this.keyFile;
				clone.keyName = this.keyName;
				return clone;
			} // Clone

			public string Title
			{
				get
				{
					return title;
				}
				set
				{
					title = value;
				}
			} // Title

			public string Description
			{
				get
				{
					return description;
				}
				set
				{
					description = value;
				}
			} // Description

			public string Configuration
			{
				get
				{
					return configuration;
				}
				set
				{
					configuration = value;
				}
			} // Configuration

			public string Company
			{
				get
				{
					return company;
				}
				set
				{
					company = value;
				}
			} // Company

			public string Product
			{
				get
				{
					return product;
				}
				set
				{
					product = value;
				}
			} // Product

			public string Copyright
			{
				get
				{
					return copyright;
				}
				set
				{
					copyright = value;
				}
			} // Copyright

			public string Trademark
			{
				get
				{
					return trademark;
				}
				set
				{
					trademark = value;
				}
			} // Trademark

			public CultureInfo Culture
			{
				get
				{
					return culture;
				}
				set
				{
					culture = value;
				}
			} // Culture

			public string Version
			{
				get
				{
					return version;
				}
				set
				{
					version = value;
				}
			} // Version

			public bool DelaySign
			{
				get
				{
					return delaySign;
				}
				set
				{
					delaySign = value;
				}
			} // DelaySign

			public string KeyFile
			{
				get
				{
					return keyFile;
				}
				set
				{
					keyFile = value;
				}
			} // KeyFile

			public string KeyName
			{
				get
				{
					return keyName;
				}
				set
				{
					keyName = value;
				}
			} // KeyName
		}
		#endregion // AssemblyInfo
		#endregion // Helper classes


		#region Task engine
		#region Task methods
		/// <summary>
		/// Clears the rule project task list.
		/// </summary>
		public void ClearTaskList()
		{
			// Empties the item list, then asks the error list to re-enumerate so the cleared items
			// disappear.
			_taskItems.Clear();
			IVsTaskList errorList = package.ServiceProvider.GetErrorList();
			errorList.RefreshTasks(_taskProviderCookie);
		}
		
		/// <summary>
		/// Refreshes the error list.
		/// </summary>
		public void RefreshTaskList()
		{
			IVsTaskList errorList = package.ServiceProvider.GetErrorList();
			errorList.RefreshTasks(_taskProviderCookie);
		}
		
		/// <summary>
		/// Adds an error message to the task list.
		/// </summary>
		public void AddTaskItem(ErrorMessage err)
		{
			// Only appends to the list. The error list shows the new item after RefreshTaskList or
			// another refresh. base.GetType() returns the runtime type, the same as GetType().
			_taskItems.Add(new ErrorMessageTaskItem(package.ServiceProvider.GetUIShellOpenDocument(), base.GetType().ToString(), err));
		}

		
		private void RegisterTaskProvider()
		{
			IVsTaskList errorList = package.ServiceProvider.GetErrorList();
			// The cookie is required by every later refresh and by unregistration.
			errorList.RegisterTaskProvider(this, out _taskProviderCookie);
		}
		
		
		private void UnregisterTaskProvider()
		{
			// Items are cleared and refreshed before unregistering, so the error list drops this
			// project's entries while the provider is still registered.
			_taskItems.Clear();
			IVsTaskList errorList = package.ServiceProvider.GetErrorList();
			// Refresh the Task List to clear up any old errors
			errorList.RefreshTasks(_taskProviderCookie);
			errorList.UnregisterTaskProvider(_taskProviderCookie);
		}
		#endregion

		#region Task properties
		public uint BuildTaskProviderCookie
		{
			get
			{
				// Exposes the cookie so build code can refresh this provider's tasks.
				return _taskProviderCookie;
			}
		}
		
		public IList<IVsTaskItem> BuildTaskItems
		{
			get
			{
				// Returns the live list; additions through it show on the next refresh.
				return _taskItems;
			}
		}
		#endregion
		#endregion

		#region Migration
		/// <summary>
		/// Sets up the rule model, runs and logs the migration when a tool was set, then drops the
		/// tool. It then opens the model and starts a new refactoring engine. It returns 0 whatever
		/// the upgrade flags say.
		/// </summary>
		public int UpgradeProject(uint grfUpgradeFlags)
		{
			_ruleModel.Setup();
			if (_migrationTool != null)
			{
				_migrationTool.Migrate();
				_migrationTool.Logger.LogMessage(0, ProjectName, ProjectFilename, RuleProjectResources.GetString("UpgradeProject.Success"));
				_migrationTool.Logger.LogMessage(3, ProjectName, ProjectFilename, "Converted");
				_migrationTool = null;
			}
			_ruleModel.Open();
			_refactoringEngine = new ProjectRefactoringEngine(this);
			_refactoringEngine.Start();
			return 0;
		}


		/// <summary>
		/// The standard COM "not implemented" HRESULT, returned by the task provider members not
		/// supported here.
		/// </summary>
		private const int E_NOTIMPL = unchecked((int)0x80004001);


		int IVsTaskProvider.EnumTaskItems(out IVsEnumTaskItems ppenum)
		{
			// Hands out the same enumerator instance that holds the items.
			ppenum = _taskItems;
			return 0;
		}
		
		int IVsTaskProvider.ImageList(out IntPtr phImageList)
		{
			// No image list is provided; the out value is cleared before returning E_NOTIMPL.
			phImageList = IntPtr.Zero;
			return E_NOTIMPL;
		}
		
		int IVsTaskProvider.OnTaskListFinalRelease(IVsTaskList pTaskList)
		{
			return E_NOTIMPL;
		}
		
		int IVsTaskProvider.ReRegistrationKey(out string pbstrKey)
		{
			// No re-registration key is provided; the out value is cleared before returning
			// E_NOTIMPL.
			pbstrKey = null;
			return E_NOTIMPL;
		}
		
		int IVsTaskProvider.SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual)
		{
			// No subcategories are provided; the count is set to zero before returning E_NOTIMPL.
			pcActual = 0;
			return E_NOTIMPL;
		}
		#endregion
	} // class Project
	#endregion // Project
}
