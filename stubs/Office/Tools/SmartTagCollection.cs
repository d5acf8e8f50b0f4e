// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Tools
{
	/// <summary>The smart tags of an add-in (the add-ins here register none).</summary>
	public class SmartTagCollection : List<object>, IDisposable
	{
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void Dispose()
		{
			Clear();
		}
	}
}
