// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>A worksheet: its cells, merged areas and column widths.</summary>
	public class Worksheet
	{
		internal const int MaxRows = 1048576;
		internal const int MaxColumns = 16384;
		internal const double DefaultColumnWidth = 8.43;

		private Dictionary<long, Cell> _cells = new Dictionary<long, Cell>();
		private readonly List<Rectangle> _merges = new List<Rectangle>();
		private Dictionary<int, double> _columnWidths = new Dictionary<int, double>();

		internal Worksheet(Workbook workbook, string name)
		{
			Parent = workbook;
			Name = name;
		}

		public Workbook Parent { get; private set; }

		public Application Application
		{
			get { return Parent.Application; }
		}

		public string Name { get; set; }

		public int Index
		{
			get { return Parent.Worksheets.IndexOf(this); }
		}

		/// <summary>All the cells, to be indexed by address: Range["A1", missing].</summary>
		public Range Range
		{
			get { return Cells; }
		}

		/// <summary>All the cells, to be indexed by row and column: Cells[1, 1].</summary>
		public Range Cells
		{
			get { return new Range(this, 1, 1, MaxRows, MaxColumns); }
		}

		public Range Rows
		{
			get { return Cells.Rows; }
		}

		public Range Columns
		{
			get { return Cells.Columns; }
		}

		/// <summary>The range given by an address, or spanning two cells or ranges.</summary>
		public Range get_Range(object Cell1, object Cell2 = null)
		{
			Range first = Cell1 as Range ?? Range.Parse(this, (string)Cell1);
			Range second = Cell2 as Range ?? (Cell2 is string ? Range.Parse(this, (string)Cell2) : null);
			return second == null ? first : new Range(this, System.Math.Min(first.Row, second.Row), System.Math.Min(first.Column, second.Column),
				System.Math.Max(first.LastRow, second.LastRow), System.Math.Max(first.LastColumn, second.LastColumn));
		}

		/// <summary>Makes the sheet the active one of its workbook, raising SheetDeactivate and SheetActivate.</summary>
		public void Activate()
		{
			Parent.Activate();
			Parent.OnSheetActivated(this);
		}

		public void Select(object Replace = null)
		{
			// The Replace argument is ignored in this stub, so the sheet is only activated,
			// whereas Excel adds the sheet to the current selection when Replace is false.
			Activate();
		}

		/// <summary>Copies the sheet (cells, merged areas, column widths) as "Name (2)" before or after another one (last by default) and activates the copy.</summary>
		public void Copy(object Before = null, object After = null)
		{
			// With neither Before nor After given, this stub puts the copy last in the same
			// workbook, whereas Excel puts it in a new workbook.
			Worksheet copy = Parent.Worksheets.Create(Name + " (2)", Before is Worksheet ? ((Worksheet)Before).Index - 1 : After is Worksheet ? ((Worksheet)After).Index : (int?)null);
			copy.FromXml(ToXml());
			copy._columnWidths = new Dictionary<int, double>(_columnWidths);
			copy.Activate();
		}

		public void Delete()
		{
			Parent.Worksheets.Remove(this);
		}

		internal Cell GetCell(int row, int column, bool create)
		{
			Cell cell;
			long key = (long)row * (MaxColumns + 1) + column;
			if (!_cells.TryGetValue(key, out cell) && create)
			{
				cell = new Cell();
				_cells.Add(key, cell);
			}
			return cell;
		}

		internal void RemoveCell(int row, int column)
		{
			_cells.Remove((long)row * (MaxColumns + 1) + column);
		}

		internal double GetColumnWidth(int column)
		{
			double width;
			return _columnWidths.TryGetValue(column, out width) ? width : DefaultColumnWidth;
		}

		internal void SetColumnWidth(int column, double width)
		{
			_columnWidths[column] = width;
		}

		internal Rectangle? FindMerge(int row, int column)
		{
			foreach (Rectangle merge in _merges)
			{
				if (merge.Contains(column, row))
				{
					return merge;
				}
			}
			return null;
		}

		/// <summary>The area grown until it holds every merged area it touches whole, as Excel widens a selection.</summary>
		internal Rectangle Widen(Rectangle area)
		{
			Rectangle merge;
			while ((merge = _merges.Find(m => m.IntersectsWith(area) && !area.Contains(m))) != Rectangle.Empty)
			{
				area = Rectangle.Union(area, merge);
			}
			return area;
		}

		internal void Merge(Rectangle area)
		{
			Unmerge(area);
			_merges.Add(area);
		}

		internal void Unmerge(Rectangle area)
		{
			_merges.RemoveAll(m => m.IntersectsWith(area));
		}

		/// <summary>
		/// Moves the cells after an area: down (or right) by its size when inserting, up (or left)
		/// when deleting, in the area's columns (or rows).
		/// </summary>
		internal void Shift(Rectangle area, bool vertical, bool insert)
		{
			int size = vertical ? area.Height : area.Width;
			Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
			foreach (KeyValuePair<long, Cell> entry in _cells)
			{
				int row = (int)(entry.Key / (MaxColumns + 1)), column = (int)(entry.Key % (MaxColumns + 1));
				bool inBand = vertical ? column >= area.Left && column < area.Right : row >= area.Top && row < area.Bottom;
				int position = vertical ? row : column, start = vertical ? area.Top : area.Left;
				if (inBand && !insert && position >= start && position < start + size)
				{
					continue;
				}
				if (inBand && position >= start)
				{
					position += insert ? size : -size;
				}
				if (vertical) row = position; else column = position;
				if (row <= MaxRows && column <= MaxColumns)
				{
					cells[(long)row * (MaxColumns + 1) + column] = entry.Value;
				}
			}
			_cells = cells;
			for (int i = 0; i < _merges.Count; i++)
			{
				Rectangle m = _merges[i];
				if (vertical && m.Left >= area.Left && m.Right <= area.Right && m.Top >= area.Top) m.Y += insert ? size : -size;
				if (!vertical && m.Top >= area.Top && m.Bottom <= area.Bottom && m.Left >= area.Left) m.X += insert ? size : -size;
				_merges[i] = m;
			}
			if (!vertical && area.Height == MaxRows)
			{
				Dictionary<int, double> widths = new Dictionary<int, double>();
				foreach (KeyValuePair<int, double> w in _columnWidths)
				{
					if (!insert && w.Key >= area.Left && w.Key < area.Right) continue;
					widths[w.Key >= area.Left ? w.Key + (insert ? size : -size) : w.Key] = w.Value;
				}
				_columnWidths = widths;
			}
		}

		internal XElement ToXml()
		{
			XElement sheet = new XElement("Worksheet", new XAttribute("Name", Name));
			foreach (KeyValuePair<long, Cell> entry in _cells)
			{
				if (entry.Value.Value2 == null && entry.Value.Formula == null) continue;
				XElement cell = new XElement("Cell", new XAttribute("Row", entry.Key / (MaxColumns + 1)), new XAttribute("Column", entry.Key % (MaxColumns + 1)));
				if (entry.Value.Formula != null) cell.Add(new XAttribute("Formula", entry.Value.Formula));
				if (entry.Value.Value2 is double) cell.Add(new XAttribute("Number", ((double)entry.Value.Value2).ToString("R", CultureInfo.InvariantCulture)));
				else if (entry.Value.Value2 is bool) cell.Add(new XAttribute("Boolean", entry.Value.Value2));
				else if (entry.Value.Value2 != null) cell.Value = System.Convert.ToString(entry.Value.Value2, CultureInfo.InvariantCulture);
				sheet.Add(cell);
			}
			foreach (Rectangle merge in _merges)
			{
				sheet.Add(new XElement("Merge", new XAttribute("Row", merge.Top), new XAttribute("Column", merge.Left), new XAttribute("Rows", merge.Height), new XAttribute("Columns", merge.Width)));
			}
			return sheet;
		}

		internal void FromXml(XElement sheet)
		{
			foreach (XElement e in sheet.Elements("Cell"))
			{
				Cell cell = GetCell((int)e.Attribute("Row"), (int)e.Attribute("Column"), true);
				cell.Formula = (string)e.Attribute("Formula");
				cell.Value2 = e.Attribute("Number") != null ? (object)(double)e.Attribute("Number") : e.Attribute("Boolean") != null ? (object)(bool)e.Attribute("Boolean") : e.Value;
			}
			foreach (XElement e in sheet.Elements("Merge"))
			{
				_merges.Add(new Rectangle((int)e.Attribute("Column"), (int)e.Attribute("Row"), (int)e.Attribute("Columns"), (int)e.Attribute("Rows")));
			}
		}
	}
}
