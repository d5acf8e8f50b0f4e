using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The service that gives the rule parsers of each open rule project.
	/// </summary>
	[ComVisible(true)]
	[Guid("3F1C2A6E-8B4D-4E09-9C7A-1D2E3F405A62")]
	public interface IRuleParserProviderService
	{
		/// <summary>Raised when a project's parser provider has been made.</summary>
		event EventHandler<VsProjectEventArgs> RuleParserCreated;

		/// <summary>Raised before a project's parser provider goes away.</summary>
		event EventHandler<VsProjectEventArgs> RuleParserDisposing;

		IRuleParserProvider GetRuleParserProvider(Guid projectGuid);
	}
}
