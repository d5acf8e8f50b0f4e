using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The service that gives the business object model of each open rule project.
	/// </summary>
	[ComVisible(true)]
	[Guid("3F1C2A6E-8B4D-4E09-9C7A-1D2E3F405A63")]
	public interface IBusinessModelProviderService
	{
		/// <summary>Raised when a project's model has been made.</summary>
		event EventHandler<VsProjectEventArgs> ModelCreated;

		/// <summary>Raised before a project's model goes away.</summary>
		event EventHandler<VsProjectEventArgs> ModelDisposing;

		[Obsolete("Ask the rule parser provider of the project for its model.")]
		IBusinessModelProvider GetModelProvider(Guid projectGuid);
	}
}
