using System;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.Project
{
	/// <summary>
	/// A package of the framework, sited in the IDE.
	/// </summary>
	public interface IPackage
	{
		/// <summary>The IDE's services.</summary>
		ServiceProvider ServiceProvider { get; }

		/// <summary>The icon of a project node.</summary>
		IntPtr RootIconHandle { get; }

		/// <summary>The icon of a closed folder.</summary>
		IntPtr FolderIconHandle { get; }

		/// <summary>The icon of an open folder.</summary>
		IntPtr FolderOpenFolderIconHandle { get; }

		/// <summary>The icon of the references node.</summary>
		IntPtr ReferencesIconHandle { get; }

		/// <summary>The icon of a reference.</summary>
		IntPtr ReferenceIconHandle { get; }
	}
}
