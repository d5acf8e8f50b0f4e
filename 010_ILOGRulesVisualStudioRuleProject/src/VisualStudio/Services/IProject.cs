using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A project of the framework, as other packages see it.
	/// </summary>
	public interface IProject
	{
		/// <summary>The project's name.</summary>
		string ProjectName { get; }

		/// <summary>The project's folder.</summary>
		string ProjectFolder { get; }

		/// <summary>The project instance GUID.</summary>
		Guid ProjectGuid { get; }
	}
}
