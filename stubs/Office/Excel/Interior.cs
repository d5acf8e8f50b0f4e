// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The interior (fill) of a style or of cells: written to each, read from the first.</summary>
	public class Interior
	{
		private readonly List<Dictionary<string, object>> _bags;

		internal Interior(List<Dictionary<string, object>> bags)
		{
			_bags = bags;
		}

		public object Color { get { return Get("Color", 16777215.0); } set { Set("Color", value); } }

		public object Pattern { get { return Get("Pattern", XlPattern.xlPatternNone); } set { Set("Pattern", value); } }

		public object PatternColor { get { return Get("PatternColor", 0.0); } set { Set("PatternColor", value); } }

		public object PatternColorIndex { get { return Get("PatternColorIndex", XlColorIndex.xlColorIndexAutomatic); } set { Set("PatternColorIndex", value); } }

		private object Get(string name, object standard)
		{
			object value;
			return _bags.Count > 0 && _bags[0].TryGetValue(name, out value) ? value : standard;
		}

		private void Set(string name, object value)
		{
			foreach (Dictionary<string, object> bag in _bags)
			{
				bag[name] = value is System.IConvertible && !(value is string || value is bool || value is System.Enum) ? System.Convert.ToDouble(value) : value;
			}
		}
	}
}
