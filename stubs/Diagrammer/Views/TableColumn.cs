// Stands in for the maker's separate tree-table component library (ILOG.Views.Windows.Forms): table columns and table events.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Views.Windows.Forms
{
  /// <summary>A column of a tree table: shows, for each row, the row's value that <see cref="MappingName"/> names.</summary>
  public class TableColumn
  {
    private int _width = 100;

    public TableColumn() { HeaderText = string.Empty; HeaderImageIndex = -1; }

    public TableColumn(string headerText, string mappingName) : this()
    {
      HeaderText = headerText;
      MappingName = mappingName;
    }

    public string HeaderText { get; set; }
    public string MappingName { get; set; }
    public bool FixedWidth { get; set; }
    public bool ShowToolTip { get; set; }
    public ImageList ImageList { get; set; }
    /// <summary>The header image in <see cref="ImageList"/>, -1 for none.</summary>
    public int HeaderImageIndex { get; set; }
    public TreeTable Table { get; internal set; }

    public int Width
    {
      get { return _width; }
      set { _width = Math.Max(0, value); if (Table != null) Table.Invalidate(); }
    }

    public object GetColumnValueAtRow(int rowIndex)
    {
      return Table == null ? null : TreeModelView.GetValue(Table.GetValueAt(rowIndex), MappingName);
    }

    public virtual string GetText(int rowIndex)
    {
      object value = GetColumnValueAtRow(rowIndex);
      return value == null ? string.Empty : Convert.ToString(value);
    }

    public virtual string GetToolTipText(int rowIndex, Point point) { return GetText(rowIndex); }

    /// <summary>Paints the cell of <paramref name="rowIndex"/> in <paramref name="bounds"/>.</summary>
    public virtual void PaintCell(Graphics graphics, Rectangle bounds, int rowIndex, Color foreColor, Font font)
    {
      TextRenderer.DrawText(graphics, GetText(rowIndex), font, Rectangle.Inflate(bounds, -2, 0), foreColor,
        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    }
  }

  public class TableColumnCollection : Collection<TableColumn>
  {
    private readonly TreeTable _table;
    internal TableColumnCollection(TreeTable table) { _table = table; }
    protected override void InsertItem(int index, TableColumn item) { item.Table = _table; base.InsertItem(index, item); _table.Invalidate(); }
    protected override void RemoveItem(int index) { this[index].Table = null; base.RemoveItem(index); _table.Invalidate(); }
    protected override void ClearItems() { foreach (TableColumn c in this) c.Table = null; base.ClearItems(); _table.Invalidate(); }
  }

  public class TableSelectionChangedEventArgs : EventArgs
  {
    public TableSelectionChangedEventArgs(int[] selectedRows) { SelectedRows = selectedRows; }
    public int[] SelectedRows { get; private set; }
  }

  public delegate void TableSelectionChangedEventHandler(object sender, TableSelectionChangedEventArgs e);

  /// <summary>Lets an owner-drawn table's handler adjust the table, then draw the cell the default way with <see cref="DrawCell"/>.</summary>
  public class DrawTableCellEventArgs : EventArgs
  {
    private readonly Action _drawCell;

    public DrawTableCellEventArgs(TreeTable table, Graphics graphics, Rectangle bounds, int row, int column, Action drawCell)
    {
      TreeTable = table; Graphics = graphics; Bounds = bounds; Row = row; Column = column; _drawCell = drawCell;
    }

    public TreeTable TreeTable { get; private set; }
    public Graphics Graphics { get; private set; }
    public Rectangle Bounds { get; private set; }
    public int Row { get; private set; }
    public int Column { get; private set; }
    public void DrawCell() { _drawCell(); }
  }

  public delegate void DrawTableCellEventHandler(object sender, DrawTableCellEventArgs e);
}
