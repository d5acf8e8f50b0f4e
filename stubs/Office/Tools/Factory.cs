// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
using System;

namespace Microsoft.Office.Tools
{
	/// <summary>What the runtime hands an add-in to create its host-bound collections.</summary>
	public interface Factory
	{
		CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent);

		SmartTagCollection CreateSmartTagCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent);
	}
}
