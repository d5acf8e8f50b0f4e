using System;
using System.IO;
using System.Reflection;

namespace ILOG.Rules
{
	/// <summary>
	/// Where the rules libraries are installed: the folder of this assembly is the bin folder,
	/// and its parent the installation folder, unless the ILOG_RULES_HOME environment variable
	/// names another one.
	/// </summary>
	public static class RulesEnvironment
	{
		public static string BinDirectory
		{
			get { return Path.GetDirectoryName(typeof(RulesEnvironment).Assembly.Location); }
		}

		public static string InstallDirectory
		{
			get
			{
				string home = Environment.GetEnvironmentVariable("ILOG_RULES_HOME");
				if (!string.IsNullOrEmpty(home))
				{
					return home;
				}
				DirectoryInfo parent = Directory.GetParent(BinDirectory);
				return parent != null ? parent.FullName : BinDirectory;
			}
		}

		/// <summary>
		/// The folder of the assemblies that rule projects reference.
		/// </summary>
		public static string PublicAssembliesDirectory
		{
			get { return Path.Combine(InstallDirectory, "Public Assemblies"); }
		}

		/// <summary>
		/// The version of the rules libraries.
		/// </summary>
		public static Version GetMainVersion()
		{
			return typeof(RulesEnvironment).Assembly.GetName().Version;
		}

		/// <summary>
		/// The full version of the rules libraries: the file version of this assembly, else its
		/// assembly version.
		/// </summary>
		public static Version GetVersion()
		{
			AssemblyFileVersionAttribute attribute = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(typeof(RulesEnvironment).Assembly, typeof(AssemblyFileVersionAttribute));
			return attribute != null ? new Version(attribute.Version) : GetMainVersion();
		}
	}
}
