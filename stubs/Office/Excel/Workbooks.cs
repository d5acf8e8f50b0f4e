// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The open workbooks, indexed from 1 or by name.</summary>
	public class Workbooks : IEnumerable
	{
		private readonly Application _application;
		private readonly List<Workbook> _workbooks = new List<Workbook>();
		private int _created;

		internal Workbooks(Application application)
		{
			_application = application;
		}

		public int Count
		{
			get { return _workbooks.Count; }
		}

		public Workbook this[object Index]
		{
			get { return Index is string ? _workbooks.Find(w => w.Name == (string)Index) : _workbooks[System.Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>Creates a new workbook with one sheet and raises NewWorkbook.</summary>
		public Workbook Add(object Template = null)
		{
			Workbook workbook = new Workbook(_application, null, "Book" + (++_created));
			_workbooks.Add(workbook);
			_application.OnWorkbookAdded(workbook, false);
			return workbook;
		}

		/// <summary>
		/// Opens a workbook, makes it active and raises WorkbookOpen. A file the stand-in saved gives
		/// back the custom XML parts and the sheets' values, formulas and merged areas; an Office Open
		/// XML file its custom XML parts and named cell styles.
		/// </summary>
		public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null)
		{
			string fullName = Path.GetFullPath(Filename);
			Workbook workbook = new Workbook(_application, fullName, Path.GetFileName(fullName));
			if (File.Exists(fullName))
			{
				workbook.Load(fullName);
			}
			_workbooks.Add(workbook);
			_application.OnWorkbookAdded(workbook, true);
			return workbook;
		}

		internal void Remove(Workbook workbook)
		{
			_workbooks.Remove(workbook);
			if (_application.ActiveWorkbook == workbook)
			{
				_application.Activate(_workbooks.Count > 0 ? _workbooks[_workbooks.Count - 1] : null);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _workbooks.GetEnumerator();
		}
	}
}
