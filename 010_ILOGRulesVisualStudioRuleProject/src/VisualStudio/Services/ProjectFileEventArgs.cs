using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// An event about a file of a project.
	/// </summary>
	public class ProjectFileEventArgs : EventArgs
	{
		private readonly string _file;

		public ProjectFileEventArgs(string file)
		{
			_file = file;
		}

		public string File
		{
			get { return _file; }
		}
	}
}
