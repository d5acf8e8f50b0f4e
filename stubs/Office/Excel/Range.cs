// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// A rectangle of cells of a worksheet. Values and formats written through it are kept by the
	/// worksheet and read back; a change of value raises the sheet change events.
	/// </summary>
	public class Range : IEnumerable
	{
		private enum Unit { Cells, Rows, Columns }

		private readonly Unit _unit;
		private Rectangle[] _otherAreas = new Rectangle[0];

		internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn) : this(sheet, row, column, lastRow, lastColumn, Unit.Cells)
		{
		}

		private Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn, Unit unit)
		{
			if (row < 1 || column < 1 || lastRow > Worksheet.MaxRows || lastColumn > Worksheet.MaxColumns)
			{
				throw new System.Runtime.InteropServices.COMException("The range is outside the sheet.");
			}
			Worksheet = sheet;
			Row = row;
			Column = column;
			LastRow = lastRow;
			LastColumn = lastColumn;
			_unit = unit;
		}

		public Worksheet Worksheet { get; private set; }

		public Application Application
		{
			get { return Worksheet.Application; }
		}

		public int Row { get; private set; }

		public int Column { get; private set; }

		internal int LastRow { get; private set; }

		internal int LastColumn { get; private set; }

		private Rectangle Area
		{
			get { return new Rectangle(Column, Row, LastColumn - Column + 1, LastRow - Row + 1); }
		}

		/// <summary>The rectangles of the range: one, or more for a union.</summary>
		private IEnumerable<Rectangle> Areas
		{
			get
			{
				yield return Area;
				foreach (Rectangle area in _otherAreas)
				{
					yield return area;
				}
			}
		}

		/// <summary>Cells, rows or columns, as the range was reached.</summary>
		public int Count
		{
			get
			{
				long count = 0;
				foreach (Rectangle area in Areas)
				{
					count += _unit == Unit.Rows ? area.Height : _unit == Unit.Columns ? area.Width : (long)area.Height * area.Width;
				}
				// Clamped to int.MaxValue here; Excel raises an overflow error when the count
				// exceeds an int, which CountLarge covers.
				return (int)Math.Min(int.MaxValue, count);
			}
		}

		public Range Cells
		{
			get { return new Range(Worksheet, Row, Column, LastRow, LastColumn); }
		}

		public Range Rows
		{
			get { return new Range(Worksheet, Row, Column, LastRow, LastColumn, Unit.Rows); }
		}

		public Range Columns
		{
			get { return new Range(Worksheet, Row, Column, LastRow, LastColumn, Unit.Columns); }
		}

		public Range EntireRow
		{
			get { return new Range(Worksheet, Row, 1, LastRow, Worksheet.MaxColumns, Unit.Rows); }
		}

		public Range EntireColumn
		{
			get { return new Range(Worksheet, 1, Column, Worksheet.MaxRows, LastColumn, Unit.Columns); }
		}

		/// <summary>
		/// A cell by row and column (from 1, relative to this range); a row, column or cell by
		/// position alone; or, given an address or ranges, the range they span on the sheet.
		/// </summary>
		public Range this[object RowIndex, object ColumnIndex = null]
		{
			get
			{
				if (RowIndex is string || RowIndex is Range)
				{
					return Worksheet.get_Range(RowIndex, ColumnIndex is string || ColumnIndex is Range ? ColumnIndex : null);
				}
				int index = Convert.ToInt32(RowIndex);
				if (ColumnIndex != null && ColumnIndex != Type.Missing && !(ColumnIndex is System.Reflection.Missing))
				{
					return Cell(Row + index - 1, Column + Convert.ToInt32(ColumnIndex) - 1);
				}
				if (_unit == Unit.Rows)
				{
					return new Range(Worksheet, Row + index - 1, Column, Row + index - 1, LastColumn);
				}
				if (_unit == Unit.Columns)
				{
					return new Range(Worksheet, Row, Column + index - 1, LastRow, Column + index - 1);
				}
				Rectangle[] areas = Areas.ToArray();
				for (int a = 0; ; a++)
				{
					if (index <= areas[a].Width * areas[a].Height || a == areas.Length - 1)
					{
						return Cell(areas[a].Top + (index - 1) / areas[a].Width, areas[a].Left + (index - 1) % areas[a].Width);
					}
					index -= areas[a].Width * areas[a].Height;
				}
			}
		}

		public Range get_Offset(object RowOffset = null, object ColumnOffset = null)
		{
			// An offset that is not an int, such as a double, counts as 0 here; Excel takes any
			// number.
			int rows = RowOffset is int ? (int)RowOffset : 0, columns = ColumnOffset is int ? (int)ColumnOffset : 0;
			return new Range(Worksheet, Row + rows, Column + columns, LastRow + rows, LastColumn + columns, _unit);
		}

		/// <summary>The value of a single cell, or a two-dimensional array (from 1) of the values.</summary>
		public object Value2
		{
			get { return Read(c => c.Value2); }
			set
			{
				Write(value, (c, v) => { c.Value2 = v is string && ((string)v).StartsWith("=") ? null : v; c.Formula = v is string && ((string)v).StartsWith("=") ? (string)v : null; });
				Worksheet.Parent.OnSheetChanged(this);
			}
		}

		public object Formula
		{
			get { return Read(c => c.Formula ?? (c.Value2 == null ? string.Empty : Convert.ToString(c.Value2, CultureInfo.InvariantCulture))); }
			set { Value2 = value; }
		}

		/// <summary>The displayed text of the first cell.</summary>
		public object Text
		{
			get
			{
				Cell cell = Worksheet.GetCell(Row, Column, false);
				// The number format is ignored here; Excel shows the value as formatted.
				return cell == null || cell.Value2 == null ? string.Empty : Convert.ToString(cell.Value2, CultureInfo.CurrentCulture);
			}
		}

		public object NumberFormat
		{
			get { return Read(c => c.NumberFormat); }
			set { Write(value, (c, v) => c.NumberFormat = v); }
		}

		/// <summary>The cells' style; null when they differ, as in the host.</summary>
		public object Style
		{
			get
			{
				object style = Read(c => c.Style);
				List<object> distinct = style is object[,] ? ((object[,])style).Cast<object>().Distinct().ToList() : new List<object> { style };
				return distinct.Count == 1 ? distinct[0] : null;
			}
			set { Write(value, (c, v) => c.Style = v); }
		}

		public Font Font
		{
			get { return new Font(Bags(c => c.Font)); }
		}

		public Interior Interior
		{
			get { return new Interior(Bags(c => c.Interior)); }
		}

		public Validation Validation
		{
			get { return new Validation(this); }
		}

		public object ColumnWidth
		{
			// Gives the first column's width; Excel gives null when the widths differ.
			get { return Worksheet.GetColumnWidth(Column); }
			set
			{
				for (int column = Column; column <= LastColumn; column++)
				{
					Worksheet.SetColumnWidth(column, Convert.ToDouble(value));
				}
			}
		}

		/// <summary>Width in points.</summary>
		public object Width
		{
			get
			{
				double width = 0;
				// Only the first 256 columns are summed here; Excel counts the whole range.
				for (int column = Column; column <= Math.Min(LastColumn, Column + 255); column++)
				{
					width += Worksheet.GetColumnWidth(column) * 48 / Worksheet.DefaultColumnWidth;
				}
				return width;
			}
		}

		/// <summary>Height in points (15 a row).</summary>
		public object Height
		{
			get { return 15.0 * (LastRow - Row + 1); }
		}

		/// <summary>Whether the first cell is merged (an object, as the host's interop types give it).</summary>
		public object MergeCells
		{
			// Excel gives null when only some of the cells are merged.
			get { return Worksheet.FindMerge(Row, Column).HasValue; }
			set { if ((bool)value) Merge(); else UnMerge(); }
		}

		public Range MergeArea
		{
			get
			{
				Rectangle? merge = Worksheet.FindMerge(Row, Column);
				return merge.HasValue ? new Range(Worksheet, merge.Value.Top, merge.Value.Left, merge.Value.Bottom - 1, merge.Value.Right - 1) : Cell(Row, Column);
			}
		}

		public void Merge(object Across = null)
		{
			// Across is ignored here; Excel, given true, merges each row of the range on its own.
			Worksheet.Merge(Area);
		}

		public void UnMerge()
		{
			Worksheet.Unmerge(Area);
		}

		/// <summary>Removes the outline (grouping) of the rows: the stand-in's sheets have none, so there is none to remove.</summary>
		public void ClearOutline()
		{
		}

		/// <summary>Selects the range (widened to the whole merged areas it touches, as in Excel), activating its sheet, and raises SheetSelectionChange.</summary>
		public object Select()
		{
			Rectangle area = Worksheet.Widen(Area);
			Range selection = area == Area ? this : new Range(Worksheet, area.Top, area.Left, area.Bottom - 1, area.Right - 1, _unit) { _otherAreas = _otherAreas };
			Worksheet.Activate();
			Application.ActiveWindow.RangeSelection = selection;
			Application.OnSelectionChanged(selection);
			return true;
		}

		/// <summary>Copies the cells to a destination, or to the clipboard (CutCopyMode becomes xlCopy).</summary>
		public object Copy(object Destination = null)
		{
			Range destination = Destination as Range;
			if (destination == null)
			{
				Application.CutCopyMode = XlCutCopyMode.xlCopy;
				Application.ClipboardRange = this;
				return true;
			}
			CopyCells(destination.Worksheet, destination.Row, destination.Column);
			Worksheet.Parent.OnSheetChanged(destination);
			return true;
		}

		/// <summary>
		/// Inserts cells where this range is, shifting the others down or right, this range with its
		/// cells; while cells are on the clipboard it inserts a copy of them, as the host does.
		/// </summary>
		public object Insert(object Shift = null, object CopyOrigin = null)
		{
			Range source = Application.CutCopyMode != 0 ? Application.ClipboardRange : null;
			Rectangle area = source == null ? Area : new Rectangle(Column, Row, source.LastColumn - source.Column + 1, source.LastRow - source.Row + 1);
			bool down = Shift is XlInsertShiftDirection ? (XlInsertShiftDirection)Shift == XlInsertShiftDirection.xlShiftDown : !(Row == 1 && LastRow == Worksheet.MaxRows);
			Worksheet.Shift(area, down, true);
			if (source != null)
			{
				source.CopyCells(Worksheet, Row, Column);
				Application.CutCopyMode = 0;
				Application.ClipboardRange = null;
			}
			Worksheet.Parent.OnSheetChanged(this);
			int rows = down ? area.Height : 0, columns = down ? 0 : area.Width;
			Row += rows;
			LastRow += rows;
			Column += columns;
			LastColumn += columns;
			return true;
		}

		/// <summary>Deletes the cells, shifting the others up or left.</summary>
		public object Delete(object Shift = null)
		{
			bool up = Shift is XlDeleteShiftDirection ? (XlDeleteShiftDirection)Shift == XlDeleteShiftDirection.xlShiftUp : !(Row == 1 && LastRow == Worksheet.MaxRows);
			Worksheet.Shift(Area, up, false);
			Worksheet.Parent.OnSheetChanged(this);
			return true;
		}

		public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null)
		{
			bool rowAbs = !(RowAbsolute is bool) || (bool)RowAbsolute, colAbs = !(ColumnAbsolute is bool) || (bool)ColumnAbsolute;
			string address = string.Empty;
			foreach (Rectangle area in Areas)
			{
				// Whole rows and whole columns are written as Excel writes them: R4, R4:R6, C2 in R1C1 style, $4:$4, $B:$B in A1 style.
				bool rows = area.Left == 1 && area.Right - 1 == Worksheet.MaxColumns, columns = !rows && area.Top == 1 && area.Bottom - 1 == Worksheet.MaxRows;
				if (rows || columns)
				{
					int first = rows ? area.Top : area.Left, last = rows ? area.Bottom - 1 : area.Right - 1;
					address += (address.Length > 0 ? "," : string.Empty) + LineReference(first, rows, rows ? rowAbs : colAbs, ReferenceStyle)
						+ (first != last || ReferenceStyle != XlReferenceStyle.xlR1C1 ? ":" + LineReference(last, rows, rows ? rowAbs : colAbs, ReferenceStyle) : string.Empty);
					continue;
				}
				address += (address.Length > 0 ? "," : string.Empty) + Reference(area.Top, area.Left, rowAbs, colAbs, ReferenceStyle);
				if (area.Width > 1 || area.Height > 1)
				{
					address += ":" + Reference(area.Bottom - 1, area.Right - 1, rowAbs, colAbs, ReferenceStyle);
				}
			}
			return External is bool && (bool)External ? "[" + Worksheet.Parent.Name + "]" + Worksheet.Name + "!" + address : address;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 1; i <= Count; i++)
			{
				yield return this[i];
			}
		}

		internal static Range Parse(Worksheet sheet, string address)
		{
			// A comma-separated address throws here, where Excel gives a range of several areas.
			string text = address.Substring(address.LastIndexOf('!') + 1).Replace("$", string.Empty).ToUpperInvariant();
			string[] parts = text.Split(':');
			int[] first = ParseReference(parts[0], true), last = ParseReference(parts[parts.Length - 1], false);
			return new Range(sheet, first[0], first[1], last[0], last[1]);
		}

		private static int[] ParseReference(string reference, bool first)
		{
			Match r1c1 = Regex.Match(reference, @"^R(\d+)C(\d+)$");
			if (r1c1.Success)
			{
				return new[] { int.Parse(r1c1.Groups[1].Value), int.Parse(r1c1.Groups[2].Value) };
			}
			Match a1 = Regex.Match(reference, @"^([A-Z]*)(\d*)$");
			if (!a1.Success || reference.Length == 0)
			{
				throw new System.Runtime.InteropServices.COMException("Bad address '" + reference + "'.");
			}
			int column = 0;
			foreach (char c in a1.Groups[1].Value)
			{
				column = column * 26 + c - 'A' + 1;
			}
			int row = a1.Groups[2].Value.Length > 0 ? int.Parse(a1.Groups[2].Value) : first ? 1 : Worksheet.MaxRows;
			return new[] { row, column > 0 ? column : first ? 1 : Worksheet.MaxColumns };
		}

		private static string LineReference(int index, bool row, bool absolute, XlReferenceStyle style)
		{
			if (style == XlReferenceStyle.xlR1C1)
			{
				return (row ? "R" : "C") + index;
			}
			return row ? (absolute ? "$" : string.Empty) + index : Reference(1, index, false, absolute, style).TrimEnd('1');
		}

		private static string Reference(int row, int column, bool rowAbs, bool colAbs, XlReferenceStyle style)
		{
			if (style == XlReferenceStyle.xlR1C1)
			{
				// Always absolute here; Excel writes relative R1C1 references as offsets such as
				// R[1]C[1].
				return "R" + row + "C" + column;
			}
			string letters = string.Empty;
			for (int c = column; c > 0; c = (c - 1) / 26)
			{
				letters = (char)('A' + (c - 1) % 26) + letters;
			}
			return (colAbs ? "$" : string.Empty) + letters + (rowAbs ? "$" : string.Empty) + row;
		}

		internal Range Clone()
		{
			return new Range(Worksheet, Row, Column, LastRow, LastColumn, _unit) { _otherAreas = _otherAreas };
		}

		private Range Cell(int row, int column)
		{
			return new Range(Worksheet, row, column, row, column);
		}

		/// <summary>The union of ranges of one sheet, as the host's Application.Union gives it.</summary>
		internal static Range Union(params Range[] ranges)
		{
			List<Rectangle> areas = new List<Rectangle>();
			foreach (Range range in ranges)
			{
				if (range != null)
				{
					if (range.Worksheet != ranges[0].Worksheet) throw new System.Runtime.InteropServices.COMException("The ranges are on different sheets.");
					areas.AddRange(range.Areas);
				}
			}
			Rectangle first = areas[0];
			Range union = new Range(ranges[0].Worksheet, first.Top, first.Left, first.Bottom - 1, first.Right - 1);
			union._otherAreas = areas.Skip(1).ToArray();
			return union;
		}

		private object Read(Func<Cell, object> read)
		{
			if (Row == LastRow && Column == LastColumn)
			{
				return read(Worksheet.GetCell(Row, Column, false) ?? new Cell());
			}
			object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { LastRow - Row + 1, LastColumn - Column + 1 }, new[] { 1, 1 });
			for (int r = Row; r <= LastRow; r++)
			{
				for (int c = Column; c <= LastColumn; c++)
				{
					values[r - Row + 1, c - Column + 1] = read(Worksheet.GetCell(r, c, false) ?? new Cell());
				}
			}
			return values;
		}

		private void Write(object value, Action<Cell, object> write)
		{
			object[,] values = value as object[,];
			foreach (Rectangle area in Areas)
			{
				for (int r = area.Top; r < area.Bottom; r++)
				{
					for (int c = area.Left; c < area.Right; c++)
					{
						write(Worksheet.GetCell(r, c, true), values == null ? value : values[values.GetLowerBound(0) + r - area.Top, values.GetLowerBound(1) + c - area.Left]);
					}
				}
			}
		}

		private List<Dictionary<string, object>> Bags(Func<Cell, Dictionary<string, object>> bag)
		{
			List<Dictionary<string, object>> bags = new List<Dictionary<string, object>>();
			foreach (Rectangle area in Areas)
			{
				// Only the first 1024 rows and 256 columns of each area are formatted here; Excel
				// formats every cell.
				for (int r = area.Top; r < Math.Min(area.Bottom, area.Top + 1024); r++)
				{
					for (int c = area.Left; c < Math.Min(area.Right, area.Left + 256); c++)
					{
						bags.Add(bag(Worksheet.GetCell(r, c, true)));
					}
				}
			}
			return bags;
		}

		private void CopyCells(Worksheet target, int row, int column)
		{
			List<KeyValuePair<Point, Cell>> copies = new List<KeyValuePair<Point, Cell>>();
			for (int r = Row; r <= LastRow; r++)
			{
				for (int c = Column; c <= LastColumn; c++)
				{
					Cell cell = Worksheet.GetCell(r, c, false);
					copies.Add(new KeyValuePair<Point, Cell>(new Point(c - Column, r - Row), cell == null ? null : cell.CopyTo(new Cell())));
				}
			}
			foreach (KeyValuePair<Point, Cell> copy in copies)
			{
				if (copy.Value == null) target.RemoveCell(row + copy.Key.Y, column + copy.Key.X);
				else copy.Value.CopyTo(target.GetCell(row + copy.Key.Y, column + copy.Key.X, true));
			}
		}
	}
}
