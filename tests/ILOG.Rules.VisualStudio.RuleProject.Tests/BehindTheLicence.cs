// The tests begin behind the licence check: the licence stand-in refuses, so the package's SetSite leaves it
// disabled; the tests then do what SetSite does once the licence grants access.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;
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

		/// <summary>Opens a project file as the IDE does: the solution has the registered factory create it.</summary>
		public static Project OpenInSolution(Host host, RulePackage package, string file)
		{
			Guid type = NativePackage.RuleProjectGuid;
			Guid iid = typeof(IVsHierarchy).GUID;
			IntPtr pointer;
			Assert.Equal(0, host.Solution.CreateProject(ref type, file, Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file), 0, ref iid, out pointer));
			Marshal.Release(pointer);
			return package.Projects.Cast<Project>().Last();
		}
	}
}
