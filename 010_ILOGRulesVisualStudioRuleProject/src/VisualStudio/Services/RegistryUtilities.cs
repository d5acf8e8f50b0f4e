using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// Facts about the installed IDE and runtime, for the build macros.
	/// </summary>
	public static class RegistryUtilities
	{
		/// <summary>
		/// The IDE's install folder: the folder of the running host program.
		/// </summary>
		public static string GetVisualStudioInstallDir()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}

		/// <summary>
		/// The version of the running CLR, e.g. "v4.0.30319".
		/// </summary>
		public static string GetCLRVersion()
		{
			return RuntimeEnvironment.GetSystemVersion();
		}
	}
}
