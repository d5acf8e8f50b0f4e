using System;
using System.IO;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// Path helpers.
	/// </summary>
	public static class PathUtilities
	{
		/// <summary>
		/// The path of <paramref name="path"/> relative to the folder <paramref name="baseDirectory"/>.
		/// </summary>
		public static string GetRelativePath(string baseDirectory, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return path;
			}
			string folder = Path.GetFullPath(baseDirectory);
			if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				folder += Path.DirectorySeparatorChar;
			}
			Uri relative = new Uri(folder).MakeRelativeUri(new Uri(Path.GetFullPath(path)));
			return Uri.UnescapeDataString(relative.ToString()).Replace('/', Path.DirectorySeparatorChar);
		}
	}
}
