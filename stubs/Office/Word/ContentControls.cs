// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The content controls of a range, in document order, indexed from 1.</summary>
	public class ContentControls : IEnumerable
	{
		private readonly Range _range;
		private readonly List<ContentControl> _controls = new List<ContentControl>();

		internal ContentControls(Range range)
		{
			_range = range;
			for (int i = range.Start; i < range.End; i++)
			{
				ContentControl control = range.Document.ControlAt(range.Document.CharAt(i));
				if (control != null) _controls.Add(control);
			}
		}

		public int Count
		{
			get { return _controls.Count; }
		}

		public ContentControl this[object Index]
		{
			get { return _controls[System.Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>Adds a control around the range, keeping its text, and raises ContentControlAfterAdd.</summary>
		public ContentControl Add(WdContentControlType Type, ref object Range)
		{
			Range where = Range as Range ?? _range;
			ContentControl control = where.Document.AddControl(where.Start, where.End, Type);
			where.Document.OnControlAdded(control);
			return control;
		}

		public IEnumerator GetEnumerator()
		{
			return _controls.GetEnumerator();
		}
	}
}
