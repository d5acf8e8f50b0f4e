// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The font of a style or of cells: written to each, read from the first.</summary>
	public class Font
	{
		private readonly List<Dictionary<string, object>> _bags;

		internal Font(List<Dictionary<string, object>> bags)
		{
			_bags = bags;
		}

		public object Color { get { return Get("Color", 0.0); } set { Set("Color", value); } }

		public object Name { get { return Get("Name", "Calibri"); } set { Set("Name", value); } }

		public object Size { get { return Get("Size", 11.0); } set { Set("Size", value); } }

		public object Bold { get { return Get("Bold", false); } set { Set("Bold", value); } }

		public object Italic { get { return Get("Italic", false); } set { Set("Italic", value); } }

		public object Strikethrough { get { return Get("Strikethrough", false); } set { Set("Strikethrough", value); } }

		public object FontStyle { get { return Get("FontStyle", "Regular"); } set { Set("FontStyle", value); } }

		private object Get(string name, object standard)
		{
			object value;
			// Only the first cell is read here; Excel gives null when the cells' values differ.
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
