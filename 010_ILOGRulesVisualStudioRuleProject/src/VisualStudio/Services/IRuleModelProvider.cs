using System;
using ILOG.Rules.Model;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The rule model of a project, with the changes of its schemas and ruleset parameters.
	/// </summary>
	public interface IRuleModelProvider
	{
		RuleModel Model { get; }

		event EventHandler<EventArgs> SchemaLibraryChanged;

		event EventHandler<EventArgs> RuleSetParametersChanged;
	}
}
