// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ILOG.J2CsMapping.IO
{
	/// <summary>
	/// Java's ClassLoader.getResource for an assembly.
	/// </summary>
	public static class IOUtility
	{
		private static readonly Dictionary<string, Uri> extracted = new Dictionary<string, Uri>();

		/// <summary>
		/// Finds a resource by its '/'-separated path: a file under the assembly's folder, else a
		/// manifest resource whose name is the path, or the path with '.' for '/',
		/// copied once to a temporary file. Null when there is neither.
		/// </summary>
		public static Uri GetResource(Assembly assembly, string name)
		{
			string path = name.TrimStart('/');
			if (!string.IsNullOrEmpty(assembly.Location))
			{
				string file = Path.Combine(Path.GetDirectoryName(assembly.Location), path.Replace('/', Path.DirectorySeparatorChar));
				if (File.Exists(file))
					return new Uri(file);
			}
			string dotted = path.Replace('/', '.');
			foreach (string resource in assembly.GetManifestResourceNames())
			{
				if (resource != dotted && resource != path)
					continue;
				lock (extracted)
				{
					string key = assembly.FullName + "|" + resource;
					Uri uri;
					if (!extracted.TryGetValue(key, out uri))
					{
						string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
						Directory.CreateDirectory(folder);
						string file = Path.Combine(folder, Path.GetFileName(path));
						using (Stream input = assembly.GetManifestResourceStream(resource))
						using (Stream output = File.Create(file))
							input.CopyTo(output);
						uri = new Uri(file);
						extracted.Add(key, uri);
					}
					return uri;
				}
			}
			return null;
		}
	}
}
