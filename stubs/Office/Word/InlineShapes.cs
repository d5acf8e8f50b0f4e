// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The inline shapes of a range, in document order, indexed from 1.</summary>
	public class InlineShapes : IEnumerable
	{
		private readonly List<InlineShape> _shapes = new List<InlineShape>();

		internal InlineShapes(Range range)
		{
			for (int i = range.Start; i < range.End; i++)
			{
				InlineShape shape = range.Document.ShapeAt(range.Document.CharAt(i));
				if (shape != null) _shapes.Add(shape);
			}
		}

		public int Count
		{
			get { return _shapes.Count; }
		}

		public InlineShape this[int Index]
		{
			get { return _shapes[Index - 1]; }
		}

		public IEnumerator GetEnumerator()
		{
			return _shapes.GetEnumerator();
		}
	}
}
