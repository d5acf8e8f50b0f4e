// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The sheets of a workbook, indexed from 1 or by name.</summary>
	public class Sheets : IEnumerable
	{
		private readonly Workbook _workbook;
		private readonly List<Worksheet> _sheets = new List<Worksheet>();

		internal Sheets(Workbook workbook)
		{
			_workbook = workbook;
		}

		public int Count
		{
			get { return _sheets.Count; }
		}

		/// <summary>The sheet at a position or with a name; an unknown one fails as in the host.</summary>
		public object this[object Index]
		{
			get
			{
				Worksheet sheet = Index is string ? _sheets.Find(s => string.Equals(s.Name, (string)Index, System.StringComparison.OrdinalIgnoreCase))
					: System.Convert.ToInt32(Index) >= 1 && System.Convert.ToInt32(Index) <= _sheets.Count ? _sheets[System.Convert.ToInt32(Index) - 1] : null;
				if (sheet == null)
				{
					throw new COMException("Subscript out of range: no sheet " + Index + ".");
				}
				return sheet;
			}
		}

		/// <summary>Adds a sheet before or after another one (before the active one by default) and raises NewSheet.</summary>
		public object Add(object Before = null, object After = null, object Count = null, object Type = null)
		{
			int position = Before is Worksheet ? ((Worksheet)Before).Index - 1 : After is Worksheet ? ((Worksheet)After).Index : ((Worksheet)_workbook.ActiveSheet).Index - 1;
			string name;
			int n = _sheets.Count + 1;
			while (_sheets.Exists(s => s.Name == "Sheet" + n)) n++;
			name = "Sheet" + n;
			Worksheet sheet = Create(name, position);
			_workbook.OnSheetAdded(sheet);
			sheet.Activate();
			return sheet;
		}

		internal Worksheet Create(string name, int? position)
		{
			Worksheet sheet = new Worksheet(_workbook, name);
			_sheets.Insert(position ?? _sheets.Count, sheet);
			return sheet;
		}

		internal int IndexOf(Worksheet sheet)
		{
			return _sheets.IndexOf(sheet) + 1;
		}

		internal void Remove(Worksheet sheet)
		{
			_sheets.Remove(sheet);
			_workbook.OnSheetRemoved(sheet);
		}

		public IEnumerator GetEnumerator()
		{
			return _sheets.GetEnumerator();
		}
	}
}
