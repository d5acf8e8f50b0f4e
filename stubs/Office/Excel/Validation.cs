// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The data validation of a range's cells (the first cell's is read).</summary>
	public class Validation
	{
		private readonly Range _range;

		internal Validation(Range range)
		{
			_range = range;
		}

		private Cell First
		{
			get { return _range.Worksheet.GetCell(_range.Row, _range.Column, false) ?? new Cell(); }
		}

		/// <summary>The validation type, -1 when the cell has none.</summary>
		public int Type
		{
			get { return First.ValidationType.HasValue ? (int)First.ValidationType.Value : -1; }
		}

		public bool IgnoreBlank { get; set; }

		public string Formula1
		{
			get { return First.ValidationFormula1; }
		}

		public void Add(XlDVType Type, object AlertStyle = null, object Operator = null, object Formula1 = null, object Formula2 = null)
		{
			foreach (Range cell in _range.Cells)
			{
				Cell c = cell.Worksheet.GetCell(cell.Row, cell.Column, true);
				c.ValidationType = Type;
				c.ValidationFormula1 = Formula1 as string;
			}
		}

		public void Delete()
		{
			foreach (Range cell in _range.Cells)
			{
				Cell c = cell.Worksheet.GetCell(cell.Row, cell.Column, false);
				if (c != null)
				{
					c.ValidationType = null;
					c.ValidationFormula1 = null;
				}
			}
		}
	}
}
