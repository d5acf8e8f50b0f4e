// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>What a worksheet keeps for one cell: value, formula, formats and validation.</summary>
	internal class Cell
	{
		public object Value2;
		public string Formula;
		public object NumberFormat = "General";
		public object Style;
		public XlDVType? ValidationType;
		public string ValidationFormula1;
		public readonly Dictionary<string, object> Font = new Dictionary<string, object>();
		public readonly Dictionary<string, object> Interior = new Dictionary<string, object>();

		public Cell CopyTo(Cell target)
		{
			target.Value2 = Value2;
			target.Formula = Formula;
			target.NumberFormat = NumberFormat;
			target.Style = Style;
			target.ValidationType = ValidationType;
			target.ValidationFormula1 = ValidationFormula1;
			target.Font.Clear();
			target.Interior.Clear();
			foreach (KeyValuePair<string, object> p in Font) target.Font.Add(p.Key, p.Value);
			foreach (KeyValuePair<string, object> p in Interior) target.Interior.Add(p.Key, p.Value);
			return target;
		}
	}
}
