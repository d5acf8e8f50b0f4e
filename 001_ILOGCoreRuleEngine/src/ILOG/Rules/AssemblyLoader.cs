using System;
using System.Reflection;
using System.IO;
namespace ILOG.Rules
{
	/// <summary>
	/// <p>
	/// This class implements methods loading rule set assemblies.
	/// </p>
	/// </summary>
	public class AssemblyLoader
	{
		private static string DLL_STRING = ".dll";

		/// <summary>
		/// Loads a rule set assembly.
		/// </summary>
		/// <param name="assemblyName">The full path name of the assembly.</param>
		public static void LoadAssembly(string assemblyName)
		{
			Assembly asm = GetAssembly(assemblyName);
			// A null result from GetAssembly is reported as a SystemException that carries the
			// requested name.
			if (asm != null)
			{
				AppDomain.CurrentDomain.Load(asm.GetName());
			}
			else
			{
				throw new System.SystemException("Fatal error while trying to load Assembly file " + assemblyName);
			}
		}

		/// <summary>
		/// Gets a rule set assembly.
		/// </summary>
		/// <param name="name">The name of the assembly.</param>
		/// <returns>The assembly.</returns>
		public static Assembly GetAssembly(string name)
		{
			// An existing file is loaded from its absolute path.
			FileInfo f = new FileInfo(name);
			if (f.Exists)
			{
				string legalname = f.FullName;
				return Assembly.LoadFile(legalname);
			}
			// Otherwise the name is treated as an assembly name, so a trailing ".dll" is removed
			// first. For example, "Rules.dll" becomes "Rules".
			if (name.EndsWith(DLL_STRING)) name = name.Substring(0, name.Length - DLL_STRING.Length);
			return Assembly.LoadWithPartialName(name);
		}
	}
}
