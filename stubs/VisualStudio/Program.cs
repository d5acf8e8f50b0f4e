// The host example: loads the rule project package into the in-memory IDE and says what happened.
using System;

namespace VisualStudioHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			Host host = new Host();
			int hr;
			ILOG.Rules.VisualStudio.RuleProject.Package package = host.LoadPackage(out hr);
			Console.WriteLine("Licence: " + (package.LicenseChecker.HasAccess ? "granted" : "refused: " + package.LicenseChecker.ErrorMessages));
			Console.WriteLine("SetSite: 0x" + hr.ToString("X8"));
			Console.WriteLine("Rule project type registered: " + (host.RegisterProjectTypes.GetFactory(NativePackage.RuleProjectGuid) != null));
			Console.WriteLine("Services proffered: " + host.ServiceProvider.ProfferedServices.Count);
			package.Close();
			return 0;
		}
	}
}
