// Stands in for the IDE's solution build manager (SVsSolutionBuildManager): the active configuration of a
// project (the active solution configuration's, Debug), and the build of a project as the IDE's Build
// command does it: the project's buildable configuration builds, reporting to the manager's build
// callbacks, writing to the output window's "Build" pane.
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudioHost
{
	/// <summary>
	/// Builds the solution's projects, one active configuration each.
	/// </summary>
	public class SolutionBuildManager : IVsSolutionBuildManager2, IVsBuildStatusCallback
	{
		private readonly Dte _dte;

		public SolutionBuildManager(Dte dte)
		{
			_dte = dte;
			ActiveConfiguration = "Debug";
		}

		/// <summary>The name of the active solution configuration.</summary>
		public string ActiveConfiguration { get; set; }

		/// <summary>Whether the last build succeeded; null until a build has ended.</summary>
		public bool? LastBuildSucceeded { get; private set; }

		/// <summary>The project's configuration of the active name, or else its first.</summary>
		public int FindActiveProjectCfg(IntPtr pvReserved1, IntPtr pvReserved2, IVsHierarchy pIVsHierarchy_RequestedProject, IVsProjectCfg[] ppIVsProjectCfg_Active)
		{
			object provider;
			pIVsHierarchy_RequestedProject.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ConfigurationProvider, out provider);
			uint[] count = new uint[1];
			((IVsCfgProvider)provider).GetCfgs(0, null, count, null);
			IVsCfg[] configurations = new IVsCfg[count[0]];
			((IVsCfgProvider)provider).GetCfgs(count[0], configurations, count, null);
			ppIVsProjectCfg_Active[0] = null;
			foreach (IVsProjectCfg configuration in configurations)
			{
				string name;
				configuration.get_CanonicalName(out name);
				if (ppIVsProjectCfg_Active[0] == null || name == ActiveConfiguration)
				{
					ppIVsProjectCfg_Active[0] = configuration;
				}
			}
			return ppIVsProjectCfg_Active[0] == null ? VSConstants.E_FAIL : VSConstants.S_OK;
		}

		/// <summary>
		/// Builds a project as the Build command does: its active configuration's buildable
		/// configuration builds into the "Build" pane, telling this manager when it begins and ends.
		/// </summary>
		public int StartSimpleUpdateProjectConfiguration(IVsHierarchy pIVsHierarchyToBuild, IVsHierarchy pIVsHierarchyDependent, string pszDependentConfigurationCanonicalName, uint dwFlags, uint dwDefQueryResults, int fSuppressUI)
		{
			IVsProjectCfg[] configuration = new IVsProjectCfg[1];
			IVsBuildableProjectCfg buildable;
			int hr = FindActiveProjectCfg(IntPtr.Zero, IntPtr.Zero, pIVsHierarchyToBuild, configuration);
			if (hr < 0 || (hr = configuration[0].get_BuildableProjectCfg(out buildable)) < 0)
			{
				return hr;
			}
			int[] supported = new int[1], ready = new int[1];
			buildable.QueryStartBuild(0, supported, ready);
			if (supported[0] == 0)
			{
				return VSConstants.E_FAIL;
			}
			uint cookie;
			buildable.AdviseBuildStatusCallback(this, out cookie);
			try
			{
				return buildable.StartBuild(BuildPane, 0);
			}
			finally
			{
				buildable.UnadviseBuildStatusCallback(cookie);
			}
		}

		/// <summary>The output window's "Build" pane, made on first use.</summary>
		public OutputWindowPaneStandIn BuildPane
		{
			get
			{
				foreach (OutputWindowPaneStandIn pane in _dte.OutputWindow)
				{
					if (pane.Name == "Build")
					{
						return pane;
					}
				}
				return (OutputWindowPaneStandIn)_dte.OutputWindow.Add("Build");
			}
		}

		#region IVsBuildStatusCallback

		public int BuildBegin(ref int pfContinue)
		{
			pfContinue = 1;
			LastBuildSucceeded = null;
			return VSConstants.S_OK;
		}

		public int BuildEnd(int fSuccess)
		{
			LastBuildSucceeded = fSuccess != 0;
			return VSConstants.S_OK;
		}

		public int Tick(ref int pfContinue)
		{
			pfContinue = 1;
			return VSConstants.S_OK;
		}

		#endregion

		public int StartSimpleUpdateSolutionConfiguration(uint dwFlags, uint dwDefQueryResults, int fSuppressUI) { return VSConstants.E_NOTIMPL; }
		public int AdviseUpdateSolutionEvents(IVsUpdateSolutionEvents pIVsUpdateSolutionEvents, out uint pdwCookie) { pdwCookie = default(uint); return VSConstants.E_NOTIMPL; }
		public int UnadviseUpdateSolutionEvents(uint dwCookie) { return VSConstants.E_NOTIMPL; }
		public int UpdateSolutionConfigurationIsActive(out int pfIsActive) { pfIsActive = 0; return VSConstants.S_OK; }
		public int CanCancelUpdateSolutionConfiguration(out int pfCanCancel) { pfCanCancel = 0; return VSConstants.S_OK; }
		public int CancelUpdateSolutionConfiguration() { return VSConstants.E_NOTIMPL; }
		public int QueryDebugLaunch(uint grfLaunch, out int pfCanLaunch) { pfCanLaunch = 0; return VSConstants.E_NOTIMPL; }
		public int DebugLaunch(uint grfLaunch) { return VSConstants.E_NOTIMPL; }
		public int get_StartupProject(out IVsHierarchy ppHierarchy) { ppHierarchy = null; return VSConstants.E_NOTIMPL; }
		public int set_StartupProject(IVsHierarchy pHierarchy) { return VSConstants.E_NOTIMPL; }
		public int GetProjectDependencies(IVsHierarchy pHier, uint celt, IVsHierarchy[] rgpHier, uint[] pcActual) { return VSConstants.E_NOTIMPL; }
		public int QueryBuildManagerBusy(out int pfBuildManagerBusy) { pfBuildManagerBusy = 0; return VSConstants.S_OK; }
		public int get_IsDebug(out int pfIsDebug) { pfIsDebug = 0; return VSConstants.E_NOTIMPL; }
		public int put_IsDebug(int fIsDebug) { return VSConstants.E_NOTIMPL; }
		public int get_CodePage(out uint puiCodePage) { puiCodePage = 0; return VSConstants.E_NOTIMPL; }
		public int put_CodePage(uint uiCodePage) { return VSConstants.E_NOTIMPL; }
		public int StartUpdateProjectConfigurations(uint cProjs, IVsHierarchy[] rgpHierProjs, uint dwFlags, int fSuppressUI) { return VSConstants.E_NOTIMPL; }
		public int StartUpdateSpecificProjectConfigurations(uint cProjs, IVsHierarchy[] rgpHier, IVsCfg[] rgpcfg, uint[] rgdwCleanFlags, uint[] rgdwBuildFlags, uint[] rgdwDeployFlags, uint dwFlags, int fSuppressUI) { return VSConstants.E_NOTIMPL; }
		public int SaveDocumentsBeforeBuild(IVsHierarchy pHier, uint itemid, uint docCookie) { return VSConstants.E_NOTIMPL; }
		public int QueryProjectDependency(IVsHierarchy pHier, IVsHierarchy pHierDependentOn, out int pfIsDependentOn) { pfIsDependentOn = 0; return VSConstants.E_NOTIMPL; }
		public int CalculateProjectDependencies() { return VSConstants.E_NOTIMPL; }
	}
}
