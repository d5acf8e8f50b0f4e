using System;

namespace ILOG.Rules.VisualStudio.Project
{
	/// <summary>
	/// A package that adds a project type.
	/// </summary>
	public interface IProjectPackage
	{
		/// <summary>The project type GUID of a project of this package.</summary>
		Guid GetProjectClassID(BaseProject project);
	}
}
