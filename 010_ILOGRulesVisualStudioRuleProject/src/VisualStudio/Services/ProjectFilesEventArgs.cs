using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// An event about files of a project.
	/// </summary>
	public class ProjectFilesEventArgs : EventArgs
	{
		private readonly string[] _files;

		public ProjectFilesEventArgs(string[] files)
		{
			_files = files;
		}

		public string[] Files
		{
			get { return _files; }
		}
	}
}
