// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
using System;

namespace Microsoft.Office.Tools
{
	/// <summary>The factory the host example hands an Excel or Word add-in (the runtime's part).</summary>
	public class HostFactory : Excel.ApplicationFactory, Word.ApplicationFactory
	{
		private readonly Ribbon.RibbonFactory _ribbonFactory = new Ribbon.RibbonFactory();

		public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
		{
			return new CustomTaskPaneCollection();
		}

		public SmartTagCollection CreateSmartTagCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
		{
			return new SmartTagCollection();
		}

		public Ribbon.RibbonFactory GetRibbonFactory()
		{
			return _ribbonFactory;
		}
	}
}
