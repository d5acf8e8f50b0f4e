// Stands in for the maker's separate tree-table component library (ILOG.Views.Windows.Forms): the tree-table control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ILOG.Views.Windows.Forms
{
  /// <summary>A control showing the rows of a tree model in columns, with a header, row selection, column resizing and cell tooltips.</summary>
  public class TreeTable : Control, ISupportInitialize
  {
    public enum HitTestType { None, HeaderCell, Cell, ColumnResize }

    public class HitTestInfo
    {
      public HitTestInfo(HitTestType type, int row, int column) { Type = type; Row = row; Column = column; }
      public HitTestType Type { get; private set; }
      public int Row { get; private set; }
      public int Column { get; private set; }
    }

    private const int IndentWidth = 12;
    private ITreeModel _treeModel;
    private TreeModelView _view;
    private readonly List<int> _selection = new List<int>();
    private readonly VScrollBar _scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
    private int _firstRow, _resizeColumn = -1, _resizeStart, _resizeWidth;
    private bool _columnHeadersVisible = true;
    private string _toolTipText;

    public TreeTable()
    {
      SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
      Columns = new TableColumnCollection(this);
      ToolTip = new ToolTip();
      PreferredRowHeight = 18;
      CurrentColumn = 0;
      BackgroundColor = SystemColors.Window;
      HeaderBackColor = SystemColors.Control;
      GridLineColor = HeaderGridLineColor = SystemColors.ControlLight;
      SelectionBackColor = SystemColors.Highlight;
      SelectionForeColor = SystemColors.HighlightText;
      BorderStyle = BorderStyle.FixedSingle;
      _scrollBar.ValueChanged += (s, e) => { _firstRow = _scrollBar.Value; Invalidate(); };
      Controls.Add(_scrollBar);
      _view = new TreeModelView(null);
    }

    public TableColumnCollection Columns { get; private set; }
    public ToolTip ToolTip { get; private set; }
    public bool ReadOnly { get; set; }
    public bool OwnerDraw { get; set; }
    public bool AutoResizeColumns { get; set; }
    public bool HideExpandedParent { get; set; }
    public bool EnsureSelectedCellVisible { get; set; }
    public int PreferredRowHeight { get; set; }
    public int CurrentColumn { get; private set; }
    public int CurrentRow { get; private set; }
    public BorderStyle BorderStyle { get; set; }
    public Color BorderColor { get; set; }
    public Color BackgroundColor { get; set; }
    public Color HeaderBackColor { get; set; }
    public Color GridLineColor { get; set; }
    public Color HeaderGridLineColor { get; set; }
    public Color SelectionBackColor { get; set; }
    public Color SelectionForeColor { get; set; }
    public Font HeaderFont { get; set; }

    public bool ColumnHeadersVisible
    {
      get { return _columnHeadersVisible; }
      set { _columnHeadersVisible = value; Invalidate(); }
    }

    public event DrawTableCellEventHandler DrawTableCell;
    public event TableSelectionChangedEventHandler SelectionChanged;
    /// <summary>Raised when a column header is clicked (not resized).</summary>
    public event ColumnClickEventHandler ColumnHeaderClick;

    public ITreeModel TreeModel
    {
      get { return _treeModel; }
      set
      {
        if (_view != null) _view.RowsChanged -= OnRowsChanged;
        IRowFilter filter = _view == null ? null : _view.RowFilter;
        _treeModel = value;
        _view = new TreeModelView(value) { RowFilter = filter };
        _view.RowsChanged += OnRowsChanged;
        OnRowsChanged(_view, EventArgs.Empty);
      }
    }

    public TreeModelView TreeModelView { get { return _view; } }

    public int RowCount { get { return _view.RowCount; } }

    public object GetValueAt(int rowIndex) { return _view.GetRow(rowIndex); }

    /// <summary>The row index of <paramref name="child"/> (shown under <paramref name="parent"/>), -1 when it is not shown.</summary>
    public int GetIndexOfChild(object parent, object child) { return _view.IndexOfRow(child); }

    private int HeaderHeight { get { return _columnHeadersVisible ? PreferredRowHeight + 2 : 0; } }
    private int VisibleRowCount { get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / Math.Max(1, PreferredRowHeight)); } }

    private void OnRowsChanged(object sender, EventArgs e)
    {
      int[] old = _selection.ToArray();
      _selection.RemoveAll(r => r >= RowCount);
      UpdateScrollBar();
      Invalidate();
      if (!old.SequenceEqual(_selection)) OnSelectionChanged();
    }

    private void UpdateScrollBar()
    {
      int max = Math.Max(0, RowCount - VisibleRowCount);
      _scrollBar.Visible = max > 0;
      _scrollBar.Maximum = RowCount - 1;
      _scrollBar.LargeChange = VisibleRowCount;
      _firstRow = Math.Min(_firstRow, max);
      _scrollBar.Value = _firstRow;
    }

    #region Selection

    public int[] GetSelection() { return _selection.ToArray(); }
    public object[] GetSelectedRows() { return _selection.Select(GetValueAt).ToArray(); }

    public void SetSelected(int rowIndex, bool selected)
    {
      if (rowIndex < 0 || rowIndex >= RowCount || _selection.Contains(rowIndex) == selected) return;
      if (selected) _selection.Add(rowIndex); else _selection.Remove(rowIndex);
      Invalidate();
      OnSelectionChanged();
    }

    public void ClearSelection()
    {
      if (_selection.Count == 0) return;
      _selection.Clear();
      Invalidate();
      OnSelectionChanged();
    }

    public void SetCurrentCell(int rowIndex, int columnIndex)
    {
      CurrentRow = rowIndex;
      CurrentColumn = columnIndex;
      if (EnsureSelectedCellVisible) EnsureRowVisible(rowIndex);
      Invalidate();
    }

    public void EnsureRowVisible(int rowIndex)
    {
      if (rowIndex < 0 || rowIndex >= RowCount) return;
      if (rowIndex < _firstRow) _firstRow = rowIndex;
      else if (rowIndex >= _firstRow + VisibleRowCount) _firstRow = rowIndex - VisibleRowCount + 1;
      UpdateScrollBar();
      Invalidate();
    }

    protected virtual void OnSelectionChanged()
    {
      if (SelectionChanged != null) SelectionChanged(this, new TableSelectionChangedEventArgs(GetSelection()));
    }

    #endregion

    #region Geometry and hit test

    private int[] ColumnWidths()
    {
      int[] widths = Columns.Select(c => c.Width).ToArray();
      int available = ClientSize.Width - (_scrollBar.Visible ? _scrollBar.Width : 0);
      if (AutoResizeColumns && widths.Length > 0)
        widths[widths.Length - 1] = Math.Max(widths[widths.Length - 1], available - widths.Take(widths.Length - 1).Sum());
      return widths;
    }

    public Rectangle GetRowBounds(int rowIndex)
    {
      return new Rectangle(0, HeaderHeight + (rowIndex - _firstRow) * PreferredRowHeight, ClientSize.Width, PreferredRowHeight);
    }

    public HitTestInfo HitTest(Point point)
    {
      int[] widths = ColumnWidths();
      int x = 0, column = -1;
      for (int i = 0; i < widths.Length; i++)
      {
        if (point.Y < HeaderHeight && Math.Abs(point.X - (x + widths[i])) <= 3 && !Columns[i].FixedWidth)
          return new HitTestInfo(HitTestType.ColumnResize, -1, i);
        if (point.X >= x && point.X < x + widths[i]) column = i;
        x += widths[i];
      }
      if (column < 0) return new HitTestInfo(HitTestType.None, -1, -1);
      if (point.Y < HeaderHeight) return new HitTestInfo(HitTestType.HeaderCell, -1, column);
      int row = _firstRow + (point.Y - HeaderHeight) / PreferredRowHeight;
      return row < RowCount ? new HitTestInfo(HitTestType.Cell, row, column) : new HitTestInfo(HitTestType.None, -1, column);
    }

    public void InvalidateColumnHeaders() { Invalidate(new Rectangle(0, 0, ClientSize.Width, HeaderHeight)); }

    #endregion

    #region Painting

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      using (Brush back = new SolidBrush(BackgroundColor)) g.FillRectangle(back, ClientRectangle);
      int[] widths = ColumnWidths();
      if (_columnHeadersVisible)
      {
        using (Brush b = new SolidBrush(HeaderBackColor)) g.FillRectangle(b, 0, 0, ClientSize.Width, HeaderHeight);
        using (Pen pen = new Pen(HeaderGridLineColor))
        {
          int x = 0;
          for (int i = 0; i < widths.Length; i++)
          {
            TableColumn c = Columns[i];
            Rectangle r = new Rectangle(x, 0, widths[i], HeaderHeight);
            int textX = r.X + 2;
            if (c.ImageList != null && c.HeaderImageIndex >= 0 && c.HeaderImageIndex < c.ImageList.Images.Count)
            {
              g.DrawImage(c.ImageList.Images[c.HeaderImageIndex], r.Right - c.ImageList.ImageSize.Width - 2, r.Y + (r.Height - c.ImageList.ImageSize.Height) / 2);
            }
            TextRenderer.DrawText(g, c.HeaderText, HeaderFont ?? Font, new Rectangle(textX, r.Y, r.Width - 4, r.Height), ForeColor,
              TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            g.DrawLine(pen, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
            x += widths[i];
          }
          g.DrawLine(pen, 0, HeaderHeight - 1, ClientSize.Width, HeaderHeight - 1);
        }
      }
      for (int row = _firstRow; row < RowCount && row < _firstRow + VisibleRowCount + 1; row++)
      {
        Rectangle rowBounds = GetRowBounds(row);
        int x = 0;
        for (int col = 0; col < widths.Length; col++)
        {
          Rectangle cell = new Rectangle(x, rowBounds.Y, widths[col], rowBounds.Height);
          int r = row, c = col;
          Action draw = () => PaintCell(g, cell, r, c);
          if (OwnerDraw && DrawTableCell != null)
            DrawTableCell(this, new DrawTableCellEventArgs(this, g, cell, row, col, draw));
          else
            draw();
          x += widths[col];
        }
      }
      if (BorderStyle != BorderStyle.None)
        using (Pen pen = new Pen(BorderColor.IsEmpty ? SystemColors.ControlDark : BorderColor))
          g.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
      base.OnPaint(e);
    }

    private void PaintCell(Graphics g, Rectangle cell, int row, int column)
    {
      bool selected = _selection.Contains(row);
      if (selected)
        using (Brush b = new SolidBrush(SelectionBackColor)) g.FillRectangle(b, cell);
      using (Pen pen = new Pen(GridLineColor))
      {
        g.DrawLine(pen, cell.X, cell.Bottom - 1, cell.Right - 1, cell.Bottom - 1);
        g.DrawLine(pen, cell.Right - 1, cell.Y, cell.Right - 1, cell.Bottom - 1);
      }
      Rectangle content = cell;
      if (column == 0)
      {
        int indent = _view.GetDepth(GetValueAt(row)) * IndentWidth;
        content = new Rectangle(cell.X + indent, cell.Y, Math.Max(0, cell.Width - indent), cell.Height);
      }
      Columns[column].PaintCell(g, content, row, selected ? SelectionForeColor : ForeColor, Font);
    }

    #endregion

    #region Input

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      HitTestInfo info = HitTest(e.Location);
      if (info.Type == HitTestType.ColumnResize)
      {
        _resizeColumn = info.Column;
        _resizeStart = e.X;
        _resizeWidth = Columns[info.Column].Width;
        return;
      }
      if (info.Type != HitTestType.Cell) return;
      CurrentRow = info.Row;
      CurrentColumn = info.Column;
      if ((ModifierKeys & Keys.Control) != 0)
        SetSelected(info.Row, !_selection.Contains(info.Row));
      else if (_selection.Count != 1 || _selection[0] != info.Row)
      {
        _selection.Clear();
        _selection.Add(info.Row);
        Invalidate();
        OnSelectionChanged();
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (_resizeColumn >= 0)
      {
        Columns[_resizeColumn].Width = Math.Max(8, _resizeWidth + e.X - _resizeStart);
        return;
      }
      HitTestInfo info = HitTest(e.Location);
      Cursor = info.Type == HitTestType.ColumnResize ? Cursors.SizeWE : Cursors.Default;
      string text = info.Type == HitTestType.Cell && Columns[info.Column].ShowToolTip
        ? Columns[info.Column].GetToolTipText(info.Row, e.Location) : null;
      if (text != _toolTipText)
      {
        _toolTipText = text;
        ToolTip.SetToolTip(this, text);
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (_resizeColumn >= 0) { _resizeColumn = -1; return; }
      HitTestInfo info = HitTest(e.Location);
      if (info.Type == HitTestType.HeaderCell && e.Button == MouseButtons.Left && ColumnHeaderClick != null)
        ColumnHeaderClick(this, new ColumnClickEventArgs(info.Column));
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
      _firstRow = Math.Max(0, Math.Min(Math.Max(0, RowCount - VisibleRowCount), _firstRow - Math.Sign(e.Delta) * 3));
      UpdateScrollBar();
      Invalidate();
    }

    protected override bool IsInputKey(Keys keyData)
    {
      return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.Handled || RowCount == 0 || (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)) return;
      int row = Math.Max(0, Math.Min(RowCount - 1, (_selection.Count == 0 ? -1 : _selection[_selection.Count - 1]) + (e.KeyCode == Keys.Up ? -1 : 1)));
      _selection.Clear();
      _selection.Add(row);
      CurrentRow = row;
      EnsureRowVisible(row);
      OnSelectionChanged();
      e.Handled = true;
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      UpdateScrollBar();
    }

    #endregion

    public void BeginInit() { SuspendLayout(); }
    public void EndInit() { ResumeLayout(); }

    protected override void Dispose(bool disposing)
    {
      if (disposing) ToolTip.Dispose();
      base.Dispose(disposing);
    }
  }
}
