// Stands in for the type library of the rule project's native satellite (…RuleProject.NativeLibrary):
// the interface through which the managed package reads the satellite's GUIDs, strings and icons.
using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.VisualStudio.RuleProject.NativeLibrary
{
	/// <summary>
	/// The native satellite of the rule project package.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("5B0E3F4C-7C21-4C3A-9A57-2E1D6B8F4A10")]
	public interface INativePackage
	{
		Guid GetPackageGUID();
		Guid GetRuleProjectGUID();
		Guid GetRuleModelServiceGUID();
		Guid GetRuleParserServiceGUID();
		Guid GetRefactoringServiceGUID();
		Guid GetRuleProjectServiceGUID();
		Guid GetCommandGroupGUID();
		string GetResourceString(ResourceID id);
		SolutionIcon LoadResourceIcon(SolutionIconID id);
	}
}
