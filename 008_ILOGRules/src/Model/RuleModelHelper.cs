using System;
using System.Globalization;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// Naming of new rule artifacts.
	/// </summary>
	public static class RuleModelHelper
	{
		private static bool IsNameUsed(RulePackage package, string name)
		{
			if (package == null)
			{
				return false;
			}
			foreach (RuleArtifact artifact in package.Rules)
			{
				if (string.Equals(artifact.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// baseName if no artifact of the package has it; otherwise the template filled with the
		/// first number from 1 that gives an unused name. A null baseName always takes a number.
		/// </summary>
		public static string GenerateUniqueRuleName(RulePackage package, string baseName, string template)
		{
			if (baseName != null && !IsNameUsed(package, baseName))
			{
				return baseName;
			}
			for (int i = 1; ; i++)
			{
				string name = string.Format(CultureInfo.InvariantCulture, template, i);
				if (!IsNameUsed(package, name))
				{
					return name;
				}
			}
		}

		/// <summary>
		/// A name unused in the package of that name; without a name, the default new rule name of
		/// the culture.
		/// </summary>
		public static string GenerateUniqueRuleName(RuleModel model, RuleArtifactType type, string packageName, string name, bool keepBaseName, CultureInfo culture)
		{
			RulePackage package = model.FindPackage(packageName ?? string.Empty);
			string template;
			if (name == null)
			{
				name = ShellResources.GetString(culture, "RuleModel.NewRuleName");
				template = ShellResources.GetString(culture, "RuleModel.NewRuleName.Generated");
			}
			else
			{
				template = name + " {0}";
				if (!keepBaseName)
				{
					name = null;
				}
			}
			return GenerateUniqueRuleName(package, name, template);
		}
	}
}
