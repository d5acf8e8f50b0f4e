using System;
using System.Globalization;
using ILOG.Rules.Model;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A rule project, as other packages see it.
	/// </summary>
	public interface IRuleProjectService
	{
		Guid ProjectGuid { get; }

		string ProjectName { get; }

		string ProjectFolder { get; }

		/// <summary>The culture the project's rules are written in.</summary>
		CultureInfo CurrentCulture { get; }

		RuleModel RuleModel { get; }

		event EventHandler<ItemNameChangedEventArgs> ProjectNameChanged;
	}
}
