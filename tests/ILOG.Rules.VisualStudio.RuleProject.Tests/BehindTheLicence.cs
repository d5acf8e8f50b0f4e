// The tests begin behind the licence check: the licence stand-in refuses, so the package's SetSite leaves it
// disabled; the tests then do what SetSite does once the licence grants access.
using System.Reflection;
using VisualStudioHost;
using Xunit;
using RulePackage = ILOG.Rules.VisualStudio.RuleProject.Package;

namespace ILOG.Rules.VisualStudio.RuleProject.Tests
{
	internal static class BehindTheLicence
	{
		/// <summary>
		/// Sites a package the host has loaded (its licence refused) as SetSite does once the licence is
		/// granted: registers the project type, proffers the services.
		/// </summary>
		public static void Site(RulePackage package, Host host)
		{
			MethodInfo initialize = typeof(RulePackage).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.Equal(0, initialize.Invoke(package, new object[] { host.ServiceProvider }));
		}
	}
}
