using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.Compilers;
using ILOG.Rules.Utilities;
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
	public class Configuration : skdProject.IConfiguration, IVsProjectCfg, IVsBuildableProjectCfg, ISpecifyPropertyPages
	{
		private readonly Project _project;
		private readonly string _name;
		private readonly string _platform;
		/// <summary>
		/// Build callbacks keyed by the cookie handed out when they are advised; cookies start at
		/// 1, so 0 is never issued.
		/// </summary>
		private readonly Dictionary<uint, IVsBuildStatusCallback> _buildCallbacks = new Dictionary<uint, IVsBuildStatusCallback>();
		private uint _nextBuildCallbackCookie = 1;

		public Configuration(Project project, string name, string platform)
		{
			_project = project;
			_name = name;
			_platform = platform;
			// Debug symbols default on only for a configuration named exactly "Debug"
			// (case-sensitive); get_IsDebugOnly and get_IsReleaseOnly follow this flag, not the
			// name.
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
			// For "Release" this gives "bin\Release\" on Windows; the trailing separator marks the
			// value as a folder.
			get { return Path.Combine("bin", _name) + Path.DirectorySeparatorChar; }
		}

		/// <summary>The full path of the output folder.</summary>
		public string OutputPath
		{
			// For example, project folder C:\P and "bin\Debug\" give C:\P\bin\Debug\.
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

		/// <summary>The configuration's own pages, which the IDE shows with the configuration as their object: the "Build" page.</summary>
		public void GetPages(CAUUID[] pPages)
		{
			ComStructureArray guids = new ComStructureArray(1, typeof(Guid));
			guids[0] = typeof(BuildPropertyPage).GUID;
			pPages[0].cElems = 1;
			pPages[0].pElems = guids.Pointer;
		}

		/// <summary>
		/// Compiles the project's rule files (build action Compile) into the ruleset assembly
		/// &lt;AssemblyName&gt;.dll in the output folder, between the project's pre-build and post-build
		/// events; the errors go to the project's task list.
		/// </summary>
		public CompilerResults Build()
		{
			CompilerParameters parameters = CreateCompilerParameters();
			// The task list is cleared first, so it shows only this build's errors.
			_project.ClearTaskList();
			// Created before the pre-build event, because build events run with the output folder
			// as their working directory.
			Directory.CreateDirectory(OutputPath);
			CompilerResults results = RunBuildEvent(_project.PreBuildEventCommandLine);
			// Compiles only if the pre-build event succeeded; otherwise its error alone is
			// reported and the post-build event never runs.
			if (!results.Errors.Any())
			{
				string output = Path.Combine(OutputPath, _project.OutputFile);
				// Taken before compiling so the post-build rule can tell whether the compiler
				// rewrote the assembly; a file that does not exist yet gets a fixed placeholder
				// time, so a first build counts as changed.
				DateTime written = File.GetLastWriteTimeUtc(output);
				RuleSetCompiler compiler = new RuleSetCompiler(new LoaderEnvironment(_project.BusinessObjectModel, _project.RuleModel, _project.CurrentCulture));
				results = compiler.Compile(parameters, _project.GetSourceFiles(skdHierarchy.BuildActionType.CompileBuildAction));
				bool succeeded = !results.Failed(parameters);
				PostBuildEventMode mode = _project.PostBuildEventMode;
				// Always runs the event even after a failed compile; otherwise the compile must
				// succeed, and then OnBuildSuccessful runs it, while any other mode runs it only
				// if the output's write time changed.
				if (mode == PostBuildEventMode.Always || (succeeded && (mode == PostBuildEventMode.OnBuildSuccessful || File.GetLastWriteTimeUtc(output) != written)))
				{
					// Combine keeps the compile errors beside any post-build error.
					results.Combine(RunBuildEvent(_project.PostBuildEventCommandLine));
				}
			}
			// Errors from every stage reach the task list, including a failing pre-build event.
			foreach (ErrorMessage error in results.Errors)
			{
				_project.AddTaskItem(error);
			}
			_project.RefreshTaskList();
			return results;
		}

		private CompilerParameters CreateCompilerParameters()
		{
			CompilerParameters parameters = new CompilerParameters();
			parameters.OutputDirectory = OutputPath;
			parameters.OutputBaseName = _project.AssemblyName;
			parameters.RuleSetQualifiedName = _project.RulesetNamespace + "." + _project.RulesetName;
			parameters.TreatWarningsAsErrors = TreatWarningsAsErrors;
			parameters.IncludeDebugInformation = DebugSymbols;
			parameters.EmbedArtifactProperties = EmbedRuleProperties;
			return parameters;
		}

		/// <summary>
		/// Runs a build event's command lines, their macros ($(TargetDir) and the others of
		/// <see cref="Project.BuildEventsMacros"/>) replaced, in the output folder; a command that fails
		/// gives a build error.
		/// </summary>
		private CompilerResults RunBuildEvent(string commandLine)
		{
			// A null or empty command line writes no script and starts no process.
			if (string.IsNullOrEmpty(commandLine))
			{
				return new CompilerResults();
			}
			// Macro names are looked up ignoring case, so $(targetdir) matches $(TargetDir).
			Hashtable macros = new Hashtable(_project.BuildEventsMacros, StringComparer.OrdinalIgnoreCase);
			bool windows = Path.DirectorySeparatorChar == '\\';
			// The extension picks the interpreter: .bat for cmd.exe on Windows, .sh for /bin/sh
			// elsewhere; a GUID name keeps concurrent builds from sharing a script.
			string script = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + (windows ? ".bat" : ".sh"));
			// Only $(Name) with word characters is replaced; an unknown macro becomes an empty
			// string, because the Hashtable returns null and Convert.ToString of null is empty.
			File.WriteAllText(script, Regex.Replace(commandLine, @"\$\((\w+)\)", m => Convert.ToString(macros[m.Groups[1].Value])));
			try
			{
				// The script path is quoted so that a temp folder containing spaces still works.
				ProcessStartInfo start = new ProcessStartInfo(windows ? "cmd.exe" : "/bin/sh", (windows ? "/c " : string.Empty) + "\"" + script + "\"");
				start.UseShellExecute = false;
				start.WorkingDirectory = OutputPath;
				using (Process process = Process.Start(start))
				{
					// Blocks until the command ends; only exit code 0 counts as success.
					process.WaitForExit();
					return process.ExitCode == 0 ? new CompilerResults()
						: new CompilerResults(new ErrorMessage(ErrorMessageSeverity.Error, null, RuleProjectResources.GetString("Configuration.BuildEventFailed", commandLine, process.ExitCode)));
				}
			}
			finally
			{
				// The script is deleted whether the command succeeded, failed, or Process.Start
				// threw.
				File.Delete(script);
			}
		}

		#region IVsProjectCfg

		public int get_DisplayName(out string pbstrDisplayName)
		{
			// For example, "Debug" on platform "x86" shows as "Debug|x86".
			pbstrDisplayName = _name + "|" + _platform;
			return VSConstants.S_OK;
		}

		public int get_IsDebugOnly(out int pfIsDebugOnly)
		{
			// Derived from DebugSymbols, so exactly one of debug-only and release-only is 1.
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
			ppIVsBuildableProjectCfg = this;
			return VSConstants.S_OK;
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

		#region IVsBuildableProjectCfg

		public int AdviseBuildStatusCallback(IVsBuildStatusCallback pIVsBuildStatusCallback, out uint pdwCookie)
		{
			pdwCookie = _nextBuildCallbackCookie++;
			_buildCallbacks[pdwCookie] = pIVsBuildStatusCallback;
			return VSConstants.S_OK;
		}

		public int UnadviseBuildStatusCallback(uint dwCookie)
		{
			// Removing an unknown cookie does nothing and still returns S_OK.
			_buildCallbacks.Remove(dwCookie);
			return VSConstants.S_OK;
		}

		public int get_ProjectCfg(out IVsProjectCfg ppIVsProjectCfg)
		{
			ppIVsProjectCfg = this;
			return VSConstants.S_OK;
		}

		public int QueryStartBuild(uint dwOptions, int[] pfSupported, int[] pfReady)
		{
			// Only build is supported; clean and up-to-date check report unsupported, matching
			// their Start methods returning E_NOTIMPL.
			return QueryStart(true, pfSupported, pfReady);
		}

		public int QueryStartClean(uint dwOptions, int[] pfSupported, int[] pfReady)
		{
			return QueryStart(false, pfSupported, pfReady);
		}

		public int QueryStartUpToDateCheck(uint dwOptions, int[] pfSupported, int[] pfReady)
		{
			return QueryStart(false, pfSupported, pfReady);
		}

		private static int QueryStart(bool supported, int[] pfSupported, int[] pfReady)
		{
			// Either array may be null or empty; only the first element is written. Ready is
			// always 1 because a build finishes inside StartBuild.
			if (pfSupported != null && pfSupported.Length > 0)
			{
				pfSupported[0] = supported ? 1 : 0;
			}
			if (pfReady != null && pfReady.Length > 0)
			{
				pfReady[0] = 1;
			}
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Builds the configuration (<see cref="Build"/>) for the IDE: the build callbacks are told it
		/// begins and how it ended, its errors are written to the output pane. The build is done when
		/// this returns.
		/// </summary>
		public int StartBuild(IVsOutputWindowPane pIVsOutputWindowPane, uint dwOptions)
		{
			// Copied so that a callback unadvising during notification does not change the
			// dictionary while it is enumerated.
			List<IVsBuildStatusCallback> callbacks = new List<IVsBuildStatusCallback>(_buildCallbacks.Values);
			int fContinue = 1;
			foreach (IVsBuildStatusCallback callback in callbacks)
			{
				// Any callback that clears fContinue cancels the build; later callbacks get no
				// BuildBegin, and none get BuildEnd.
				callback.BuildBegin(ref fContinue);
				if (fContinue == 0)
				{
					return VSConstants.S_OK;
				}
			}
			CompilerResults results = Build();
			// Errors reach the output pane only when a pane is given.
			foreach (ErrorMessage error in pIVsOutputWindowPane == null ? Enumerable.Empty<ErrorMessage>() : results.Errors)
			{
				pIVsOutputWindowPane.OutputString(error + Environment.NewLine);
			}
			// Success is judged from fresh parameters built from the current settings.
			int fSuccess = results.Failed(CreateCompilerParameters()) ? 0 : 1;
			foreach (IVsBuildStatusCallback callback in callbacks)
			{
				callback.BuildEnd(fSuccess);
			}
			return VSConstants.S_OK;
		}

		public int StartClean(IVsOutputWindowPane pIVsOutputWindowPane, uint dwOptions)
		{
			return VSConstants.E_NOTIMPL;
		}

		public int StartUpToDateCheck(IVsOutputWindowPane pIVsOutputWindowPane, uint dwOptions)
		{
			return VSConstants.E_NOTIMPL;
		}

		public int QueryStatus(out int pfBuildDone)
		{
			// StartBuild returns only after the build, so the build is always done when asked.
			pfBuildDone = 1;
			return VSConstants.S_OK;
		}

		public int Stop(int fSync)
		{
			// Nothing runs in the background, so there is nothing to stop or wait for.
			return VSConstants.S_OK;
		}

		public int Wait(uint dwMilliseconds, int fTickWhenMessageQNotEmpty)
		{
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
			/// <summary>
			/// Null means unchanged; each getter then falls back to the configuration's value.
			/// </summary>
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

			/// <summary>
			/// Marks the page dirty only once a page has been attached through SetPropertyPage.
			/// </summary>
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
				// Computed before the pending values are cleared; setting a value equal to the
				// current one still counts as a change.
				bool changed = _extractorPath != null || _treatWarningsAsErrors.HasValue || _embedRuleProperties.HasValue || _debugSymbols.HasValue;
				// Unchanged properties write back the configuration's own values, so these
				// assignments do not alter them.
				_configuration.ExtractorPath = ExtractorPath;
				_configuration.TreatWarningsAsErrors = TreatWarningsAsErrors;
				_configuration.EmbedRuleProperties = EmbedRuleProperties;
				_configuration.DebugSymbols = DebugSymbols;
				_extractorPath = null;
				// Pending values are reset so that later reads show the committed configuration.
				_treatWarningsAsErrors = _embedRuleProperties = _debugSymbols = null;
				if (changed)
				{
					_configuration.Project.Dirty();
				}
			}
		}
	}
}
