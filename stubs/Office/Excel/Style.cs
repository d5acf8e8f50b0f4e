// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>A named cell style of a workbook.</summary>
	public class Style
	{
		private readonly Dictionary<string, object> _font = new Dictionary<string, object>();
		private readonly Dictionary<string, object> _interior = new Dictionary<string, object>();

		internal Style(string name)
		{
			Name = name;
			IncludeAlignment = IncludeBorder = IncludeFont = IncludeNumber = IncludePatterns = IncludeProtection = true;
		}

		public string Name { get; private set; }

		public Font Font
		{
			get { return new Font(new List<Dictionary<string, object>> { _font }); }
		}

		public Interior Interior
		{
			get { return new Interior(new List<Dictionary<string, object>> { _interior }); }
		}

		public bool IncludeAlignment { get; set; }

		public bool IncludeBorder { get; set; }

		public bool IncludeFont { get; set; }

		public bool IncludeNumber { get; set; }

		public bool IncludePatterns { get; set; }

		public bool IncludeProtection { get; set; }
	}
}
