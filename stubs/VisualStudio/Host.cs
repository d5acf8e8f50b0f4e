// Stands in for the Visual Studio shell's part in loading a package: it holds the IDE services, creates the
// package, hands it its native satellite (SetNativePackage) and sites it (SetSite), as the shell does.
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
		private readonly BusinessModelProviderService _businessModels = new BusinessModelProviderService();
		private readonly RuleOptionsService _options = new RuleOptionsService();
		private readonly NativePackage _nativePackage = new NativePackage();

		public Host()
		{
			_provider.AddService(typeof(SVsRegisterProjectTypes).GUID, _registerProjectTypes);
			_provider.AddService(typeof(SProfferService).GUID, new ProfferServiceStandIn(_provider));
			_provider.AddService(typeof(SVsErrorList).GUID, _errorList);
			_provider.AddService(Guids.BusinessModelProviderService, _businessModels);
			_provider.AddService(Guids.RuleOptionsService, _options);
		}

		public HostServiceProvider ServiceProvider { get { return _provider; } }
		public RegisterProjectTypes RegisterProjectTypes { get { return _registerProjectTypes; } }
		public ErrorList ErrorList { get { return _errorList; } }
		public BusinessModelProviderService BusinessModels { get { return _businessModels; } }
		public RuleOptionsService Options { get { return _options; } }
		public NativePackage NativePackage { get { return _nativePackage; } }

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
