using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The service that gives the rule model of each open rule project.
	/// </summary>
	[ComVisible(true)]
	[Guid("3F1C2A6E-8B4D-4E09-9C7A-1D2E3F405A61")]
	public interface IRuleModelProviderService
	{
		/// <summary>The rule model of the project, or null when it is not open.</summary>
		IRuleModelProvider GetModelProvider(Guid projectGuid);
	}
}
