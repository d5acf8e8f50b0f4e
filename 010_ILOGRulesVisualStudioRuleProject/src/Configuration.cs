using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.Compilers;
using ILOG.Rules.Xml;
using ILOG.Rules.VisualStudio.Services;
using skdHierarchy = ILOG.Rules.VisualStudio.Hierarchy;
using skdProject = ILOG.Rules.VisualStudio.Project;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// A build configuration of a rule project ("Debug", "Release"): where the build writes, and how
	/// the rules are compiled.
	/// </summary>
	public class Configuration : skdProject.IConfiguration, IVsProjectCfg
	{
		private readonly Project _project;
		private readonly string _name;
		private readonly string _platform;

		public Configuration(Project project, string name, string platform)
		{
			_project = project;
			_name = name;
			_platform = platform;
			DebugSymbols = name == "Debug";
			EmbedRuleProperties = true;
		}

		public Project Project
		{
			get { return _project; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string Platform
		{
			get { return _platform; }
		}

		/// <summary>The output folder, relative to the project folder: bin\&lt;configuration&gt;\.</summary>
		public string OutputDirectory
		{
			get { return Path.Combine("bin", _name) + Path.DirectorySeparatorChar; }
		}

		/// <summary>The full path of the output folder.</summary>
		public string OutputPath
		{
			get { return Path.Combine(_project.ProjectFolder, OutputDirectory); }
		}

		/// <summary>The program that extracts the rules before the build, if any.</summary>
		public string ExtractorPath { get; set; }

		public bool TreatWarningsAsErrors { get; set; }

		public bool EmbedRuleProperties { get; set; }

		public bool DebugSymbols { get; set; }

		public object GetBrowseObject()
		{
			return new VsTypeDescriptor(new ConfigurationBrowseObject(this));
		}

		/// <summary>
		/// Compiles the project's rule files (build action Compile) into the ruleset assembly
		/// &lt;AssemblyName&gt;.dll in the output folder.
		/// </summary>
		public CompilerResults Build()
		{
			CompilerParameters parameters = new CompilerParameters();
			parameters.OutputDirectory = OutputPath;
			parameters.OutputBaseName = _project.AssemblyName;
			parameters.RuleSetQualifiedName = _project.RulesetNamespace + "." + _project.RulesetName;
			parameters.TreatWarningsAsErrors = TreatWarningsAsErrors;
			parameters.IncludeDebugInformation = DebugSymbols;
			parameters.EmbedArtifactProperties = EmbedRuleProperties;
			Directory.CreateDirectory(OutputPath);
			RuleSetCompiler compiler = new RuleSetCompiler(new LoaderEnvironment(_project.BusinessObjectModel, _project.RuleModel, _project.CurrentCulture));
			return compiler.Compile(parameters, _project.GetSourceFiles(skdHierarchy.BuildActionType.CompileBuildAction));
		}

		#region IVsProjectCfg

		public int get_DisplayName(out string pbstrDisplayName)
		{
			pbstrDisplayName = _name + "|" + _platform;
			return VSConstants.S_OK;
		}

		public int get_IsDebugOnly(out int pfIsDebugOnly)
		{
			pfIsDebugOnly = DebugSymbols ? 1 : 0;
			return VSConstants.S_OK;
		}

		public int get_IsReleaseOnly(out int pfIsReleaseOnly)
		{
			pfIsReleaseOnly = DebugSymbols ? 0 : 1;
			return VSConstants.S_OK;
		}

		public int EnumOutputs(out IVsEnumOutputs ppIVsEnumOutputs)
		{
			ppIVsEnumOutputs = null;
			return VSConstants.E_NOTIMPL;
		}

		public int OpenOutput(string szOutputCanonicalName, out IVsOutput ppIVsOutput)
		{
			ppIVsOutput = null;
			return VSConstants.E_NOTIMPL;
		}

		public int get_ProjectCfgProvider(out IVsProjectCfgProvider ppIVsProjectCfgProvider)
		{
			ppIVsProjectCfgProvider = null;
			return VSConstants.E_NOTIMPL;
		}

		public int get_BuildableProjectCfg(out IVsBuildableProjectCfg ppIVsBuildableProjectCfg)
		{
			ppIVsBuildableProjectCfg = null;
			return VSConstants.E_NOTIMPL;
		}

		public int get_CanonicalName(out string pbstrCanonicalName)
		{
			pbstrCanonicalName = _name;
			return VSConstants.S_OK;
		}

		public int get_Platform(out Guid pguidPlatform)
		{
			pguidPlatform = Guid.Empty;
			return VSConstants.E_NOTIMPL;
		}

		public int get_IsPackaged(out int pfIsPackaged)
		{
			pfIsPackaged = 0;
			return VSConstants.S_OK;
		}

		public int get_IsSpecifyingOutputSupported(out int pfIsSpecifyingOutputSupported)
		{
			pfIsSpecifyingOutputSupported = 0;
			return VSConstants.S_OK;
		}

		public int get_TargetCodePage(out uint puiTargetCodePage)
		{
			puiTargetCodePage = 0;
			return VSConstants.E_NOTIMPL;
		}

		public int get_UpdateSequenceNumber(ULARGE_INTEGER[] puliUSN)
		{
			return VSConstants.E_NOTIMPL;
		}

		public int get_RootURL(out string pbstrRootURL)
		{
			pbstrRootURL = OutputPath;
			return VSConstants.S_OK;
		}

		#endregion

		/// <summary>
		/// The properties of a configuration on the "Build" page; changes are kept until the page applies them.
		/// </summary>
		[VsClassName("Configuration.ClassName")]
		public class ConfigurationBrowseObject : VsTypeDescriptor.IComponent
		{
			private readonly Configuration _configuration;
			private BuildPropertyPage _propertyPage;
			private string _extractorPath;
			private bool? _treatWarningsAsErrors;
			private bool? _embedRuleProperties;
			private bool? _debugSymbols;

			public ConfigurationBrowseObject(Configuration configuration)
			{
				_configuration = configuration;
			}

			public void SetPropertyPage(BuildPropertyPage page)
			{
				_propertyPage = page;
			}

			private void Changed()
			{
				if (_propertyPage != null)
				{
					_propertyPage.IsDirty = true;
				}
			}

			public string GetComponentName()
			{
				return _configuration.Name;
			}

			[VsCategory("Configuration.Outputs.Category"), VsDisplayName("Configuration.OutputPath.DisplayName"), VsDescription("Configuration.OutputPath.Description")]
			public string OutputPath
			{
				get { return _configuration.OutputPath; }
			}

			public string ExtractorPath
			{
				get { return _extractorPath ?? _configuration.ExtractorPath; }
				set { _extractorPath = value; Changed(); }
			}

			public bool TreatWarningsAsErrors
			{
				get { return _treatWarningsAsErrors ?? _configuration.TreatWarningsAsErrors; }
				set { _treatWarningsAsErrors = value; Changed(); }
			}

			public bool EmbedRuleProperties
			{
				get { return _embedRuleProperties ?? _configuration.EmbedRuleProperties; }
				set { _embedRuleProperties = value; Changed(); }
			}

			public bool DebugSymbols
			{
				get { return _debugSymbols ?? _configuration.DebugSymbols; }
				set { _debugSymbols = value; Changed(); }
			}

			/// <summary>Applies the changed values to the configuration and dirties the project.</summary>
			public void CommitPropertyChanges()
			{
				bool changed = _extractorPath != null || _treatWarningsAsErrors.HasValue || _embedRuleProperties.HasValue || _debugSymbols.HasValue;
				_configuration.ExtractorPath = ExtractorPath;
				_configuration.TreatWarningsAsErrors = TreatWarningsAsErrors;
				_configuration.EmbedRuleProperties = EmbedRuleProperties;
				_configuration.DebugSymbols = DebugSymbols;
				_extractorPath = null;
				_treatWarningsAsErrors = _embedRuleProperties = _debugSymbols = null;
				if (changed)
				{
					_configuration.Project.Dirty();
				}
			}
		}
	}
}
