using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// An event about a project.
	/// </summary>
	public class VsProjectEventArgs : EventArgs
	{
		private readonly Guid _projectGuid;

		public VsProjectEventArgs(Guid projectGuid)
		{
			_projectGuid = projectGuid;
		}

		public Guid ProjectGuid
		{
			get { return _projectGuid; }
		}
	}
}
