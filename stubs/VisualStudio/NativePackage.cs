// Stands in for the rule project package's native satellite (the COM object behind INativePackage):
// the GUIDs of the package, project type and services, its strings and its icons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using ILOG.Rules.VisualStudio.RuleProject.NativeLibrary;

namespace VisualStudioHost
{
	/// <summary>
	/// The satellite the host hands the package (SetNativePackage).
	/// </summary>
	public class NativePackage : INativePackage
	{
		public static readonly Guid PackageGuid = new Guid("09940A61-2CFA-4ec6-BA35-0CC43B7289F0");
		public static readonly Guid RuleProjectGuid = new Guid("b3c121a4-4e0a-41b6-933c-90cb9988b5ef");
		// The two services other packages find through ILOG.Rules.VisualStudio.Services.Guids.
		public static readonly Guid RuleModelServiceGuid = typeof(ILOG.Rules.VisualStudio.Services.IRuleModelProviderService).GUID;
		public static readonly Guid RuleParserServiceGuid = typeof(ILOG.Rules.VisualStudio.Services.IRuleParserProviderService).GUID;
		public static readonly Guid RefactoringServiceGuid = new Guid("3F1C2A6E-8B4D-4E09-9C7A-1D2E3F405A65");
		public static readonly Guid RuleProjectServiceGuid = new Guid("3F1C2A6E-8B4D-4E09-9C7A-1D2E3F405A66");
		public static readonly Guid CommandGroupGuid = new Guid("3F1C2A6E-8B4D-4E09-9C7A-1D2E3F405A67");

		private readonly Dictionary<SolutionIconID, Icon> _icons = new Dictionary<SolutionIconID, Icon>();

		public Guid GetPackageGUID() { return PackageGuid; }
		public Guid GetRuleProjectGUID() { return RuleProjectGuid; }
		public Guid GetRuleModelServiceGUID() { return RuleModelServiceGuid; }
		public Guid GetRuleParserServiceGUID() { return RuleParserServiceGuid; }
		public Guid GetRefactoringServiceGUID() { return RefactoringServiceGuid; }
		public Guid GetRuleProjectServiceGUID() { return RuleProjectServiceGuid; }
		public Guid GetCommandGroupGUID() { return CommandGroupGuid; }

		/// <summary>
		/// The plain text of a string ID: "ProjectProperty_AssemblyName_DisplayName" is "Assembly Name",
		/// its "_Description" is "The assembly name of the project.", "GeneralCategory" is "General".
		/// </summary>
		public string GetResourceString(ResourceID id)
		{
			if (id == ResourceID.PROJECT_PACKAGE_AUTOMATION_OBJECT)
			{
				return "RuleProjects";
			}
			string[] parts = id.ToString().Split('_');
			string name = Words(parts.Length > 1 ? parts[1] : Regex.Replace(parts[0], "Category$", string.Empty));
			if (parts.Length > 2 && parts[2] == "Description")
			{
				string owner = parts[0].StartsWith("Configuration") ? "configuration" : parts[0].StartsWith("RuleProjectFileItem") ? "file" : "project";
				return "The " + name.ToLowerInvariant() + " of the " + owner + ".";
			}
			return name;
		}

		private static string Words(string identifier)
		{
			return Regex.Replace(identifier, "(?<=[a-z])(?=[A-Z])", " ");
		}

		/// <summary>A handle of an icon of the satellite; one icon is kept per ID.</summary>
		public SolutionIcon LoadResourceIcon(SolutionIconID id)
		{
			Icon icon;
			if (!_icons.TryGetValue(id, out icon))
			{
				icon = id.ToString().Contains("FOLDER") ? (Icon)SystemIcons.Application.Clone() : (Icon)SystemIcons.WinLogo.Clone();
				_icons[id] = icon;
			}
			SolutionIcon result = new SolutionIcon();
			result.fContext = icon.Handle;
			return result;
		}
	}
}
