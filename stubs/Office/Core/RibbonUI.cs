// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>The host's ribbon: it records which controls the add-in asked to refresh.</summary>
	public class RibbonUI : IRibbonUI
	{
		private readonly List<string> _invalidated = new List<string>();

		/// <summary>The ids asked for by InvalidateControl since the last Invalidate ("*" after Invalidate).</summary>
		public IList<string> Invalidated
		{
			get { return _invalidated; }
		}

		public void Invalidate()
		{
			_invalidated.Clear();
			_invalidated.Add("*");
		}

		public void InvalidateControl(string ControlID)
		{
			_invalidated.Add(ControlID);
		}
	}
}
