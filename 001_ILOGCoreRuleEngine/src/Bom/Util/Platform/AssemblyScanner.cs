using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform {

	/// <summary>
	/// Last resort of the native type lookup: finds a type by name in the assembly files of the
	/// application folders (the base directory and the private bin path) that are not loaded yet,
	/// loading them one by one until the type is found.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class AssemblyScanner {

		/// <summary>
		/// The scanner in use; null until the first lookup that needs one.
		/// </summary>
		internal static AssemblyScanner Self;

		/// <summary>
		/// The assembly files found by Initialize, not loaded yet.
		/// </summary>
		private static ArrayList files;

		/// <summary>
		/// Lists the assembly files of the application folders.
		/// </summary>
		internal static void Initialize() {
			ArrayList found = new ArrayList();
			AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
			ArrayList folders = new ArrayList();
			folders.Add(AppDomain.CurrentDomain.BaseDirectory);
			if (setup.PrivateBinPath != null) {
				foreach (string path in setup.PrivateBinPath.Split(';')) {
					folders.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
				}
			}
			foreach (string folder in folders) {
				if (Directory.Exists(folder)) {
					found.AddRange(Directory.GetFiles(folder, "*.dll"));
					found.AddRange(Directory.GetFiles(folder, "*.exe"));
				}
			}
			files = found;
		}

		/// <summary>
		/// The type of the given full name in one of the listed files, or null. Files that are not
		/// assemblies are dropped from the list.
		/// </summary>
		internal Type Resolve(string className) {
			while (files.Count > 0) {
				string file = (string) files[0];
				files.RemoveAt(0);
				Assembly assembly;
				try {
					assembly = Assembly.LoadFrom(file);
				} catch (BadImageFormatException) {
					continue;
				} catch (FileLoadException) {
					continue;
				}
				Type type = assembly.GetType(className, false);
				if (type != null) {
					return type;
				}
			}
			return null;
		}
	}
}
