// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The zoom of each view of a pane.</summary>
	public class Zooms
	{
		private readonly Dictionary<WdViewType, Zoom> _zooms = new Dictionary<WdViewType, Zoom>();

		public Zoom Item(WdViewType Index)
		{
			Zoom zoom;
			if (!_zooms.TryGetValue(Index, out zoom))
			{
				zoom = new Zoom { Percentage = 100 };
				_zooms.Add(Index, zoom);
			}
			return zoom;
		}
	}
}
