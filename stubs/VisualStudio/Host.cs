// Stands in for the Visual Studio shell's part in loading a package: it holds the IDE services, creates the
// package, hands it its native satellite (SetNativePackage) and sites it (SetSite), as the shell does.
// Its services: project types, proffering, error list, DTE (windows, output window), extensibility,
// solution and its build manager, open documents and running document table, upgrade report, and the
// rule options package.
using System;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.VisualStudio.RuleProject;
using ILOG.Rules.VisualStudio.Services;

namespace VisualStudioHost
{
	/// <summary>
	/// The IDE, in memory: its services, and the rule project package once loaded.
	/// </summary>
	public class Host
	{
		private readonly HostServiceProvider _provider = new HostServiceProvider();
		private readonly RegisterProjectTypes _registerProjectTypes = new RegisterProjectTypes();
		private readonly ErrorList _errorList = new ErrorList();
		private readonly RuleOptionsService _options = new RuleOptionsService();
		private readonly NativePackage _nativePackage = new NativePackage();
		private readonly Dte _dte = new Dte();
		private readonly SolutionStandIn _solution;
		private readonly SolutionBuildManager _buildManager;
		private readonly OpenDocuments _documents = new OpenDocuments();
		private readonly UpgradeLogger _upgradeLogger = new UpgradeLogger();

		public Host()
		{
			_solution = new SolutionStandIn(_registerProjectTypes, _documents);
			_buildManager = new SolutionBuildManager(_dte);
			_provider.AddService(typeof(EnvDTE.DTE).GUID, _dte);
			_provider.AddService(typeof(EnvDTE.IVsExtensibility).GUID, new Extensibility(_dte));
			_provider.AddService(typeof(SVsSolution).GUID, _solution);
			_provider.AddService(typeof(SVsSolutionBuildManager).GUID, _buildManager);
			_provider.AddService(typeof(SVsUIShellOpenDocument).GUID, _documents);
			_provider.AddService(typeof(SVsRunningDocumentTable).GUID, _documents);
			_provider.AddService(typeof(SVsUpgradeLogger).GUID, _upgradeLogger);
			_provider.AddService(typeof(SVsRegisterProjectTypes).GUID, _registerProjectTypes);
			_provider.AddService(typeof(SProfferService).GUID, new ProfferServiceStandIn(_provider));
			_provider.AddService(typeof(SVsErrorList).GUID, _errorList);
			_provider.AddService(Guids.RuleOptionsService, _options);
		}

		public HostServiceProvider ServiceProvider { get { return _provider; } }
		public RegisterProjectTypes RegisterProjectTypes { get { return _registerProjectTypes; } }
		public ErrorList ErrorList { get { return _errorList; } }
		public RuleOptionsService Options { get { return _options; } }
		public NativePackage NativePackage { get { return _nativePackage; } }
		public Dte Dte { get { return _dte; } }
		public SolutionStandIn Solution { get { return _solution; } }
		public SolutionBuildManager BuildManager { get { return _buildManager; } }
		public OpenDocuments Documents { get { return _documents; } }
		public UpgradeLogger UpgradeLogger { get { return _upgradeLogger; } }

		/// <summary>
		/// Loads the package as the shell does: creates it, hands it the satellite, sites it.
		/// </summary>
		/// <returns>The package and the HRESULT of SetSite.</returns>
		public Package LoadPackage(out int hr)
		{
			Package package = new Package();
			package.SetNativePackage(_nativePackage);
			hr = package.SetSite(_provider);
			return package;
		}
	}
}
