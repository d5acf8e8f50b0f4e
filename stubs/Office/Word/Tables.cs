// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The tables of a range: the stand-in's documents have no tables, so there are none.</summary>
	public class Tables : IEnumerable
	{
		public int Count
		{
			get { return 0; }
		}

		public IEnumerator GetEnumerator()
		{
			yield break;
		}
	}
}
