// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The Excel window: selection, zoom and the points-to-pixels mapping (96 dpi, origin at the window's corner).</summary>
	public class Window
	{
		private readonly Application _application;
		private Range _selection;

		internal Window(Application application)
		{
			_application = application;
			Zoom = 100.0;
			Width = 800.0;
			Height = 600.0;
			ScrollRow = 1;
			ScrollColumn = 1;
		}

		/// <summary>The selected range, a new one each time as Excel gives it (inserting cells moves that one only); A1 of the active sheet when nothing was selected there.</summary>
		public Range RangeSelection
		{
			get
			{
				Worksheet sheet = _application.ActiveSheet as Worksheet;
				if (sheet != null && (_selection == null || _selection.Worksheet != sheet))
				{
					_selection = sheet.Cells[1, 1];
				}
				return sheet == null ? null : _selection.Clone();
			}
			internal set { _selection = value; }
		}

		public object Zoom { get; set; }

		/// <summary>The cells the window shows from its top-left one: as many 15-point rows and 48-point columns as fit.</summary>
		public Range VisibleRange
		{
			get
			{
				Worksheet sheet = (Worksheet)_application.ActiveSheet;
				double scale = System.Convert.ToDouble(Zoom) / 100;
				return new Range(sheet, ScrollRow, ScrollColumn, ScrollRow + (int)(Height / (15 * scale)), ScrollColumn + (int)(Width / (48 * scale)));
			}
		}

		public int ScrollRow { get; set; }

		public int ScrollColumn { get; set; }

		public double Left { get; set; }

		public double Top { get; set; }

		public double Width { get; set; }

		public double Height { get; set; }

		public int PointsToScreenPixelsX(int Points)
		{
			return (int)(Left * 96 / 72 + Points * 96 / 72 * System.Convert.ToDouble(Zoom) / 100);
		}

		public int PointsToScreenPixelsY(int Points)
		{
			return (int)(Top * 96 / 72 + Points * 96 / 72 * System.Convert.ToDouble(Zoom) / 100);
		}
	}
}
