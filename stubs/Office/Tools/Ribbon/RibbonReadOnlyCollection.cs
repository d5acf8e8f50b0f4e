// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Office.Tools.Ribbon
{
	/// <summary>The designer ribbons of an add-in (none for ribbons built from XML).</summary>
	public class RibbonReadOnlyCollection : ReadOnlyCollection<object>
	{
		public RibbonReadOnlyCollection() : base(new List<object>())
		{
		}

		public RibbonReadOnlyCollection(RibbonFactory factory) : this()
		{
		}
	}
}
