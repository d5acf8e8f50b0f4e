// Stands in for the maker's separate tree-table component library (ILOG.Views.Windows.Forms): tree models and their filtered, sorted view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ILOG.Views.Windows.Forms
{
  public class TreeModelChangeEventArgs : EventArgs
  {
    public TreeModelChangeEventArgs() { }
    public TreeModelChangeEventArgs(object parent) { Parent = parent; }
    /// <summary>The node whose children changed; null for the root or for any change.</summary>
    public object Parent { get; private set; }
  }

  public delegate void TreeModelChangeEventHandler(object sender, TreeModelChangeEventArgs e);

  /// <summary>A tree of nodes; the root is <c>null</c>.</summary>
  public interface ITreeModel
  {
    object GetChild(object node, int index);
    int GetChildCount(object node);
    bool IsLeaf(object node);
    object GetParent(object node);
    int GetIndexOfChild(object parent, object child);
    bool Contains(object node);
    event TreeModelChangeEventHandler TreeModelChanged;
  }

  /// <summary>Decides which rows of a tree model view are shown.</summary>
  public interface IRowFilter
  {
    bool FilterRow(TreeModelView view, object row);
    event EventHandler RowFilterChanged;
  }

  /// <summary>Edits a cell of a tree table.</summary>
  public interface ITreeTableCellEditor
  {
  }

  /// <summary>A tree model that holds its nodes in lists per parent.</summary>
  public class DefaultTreeModel : ITreeModel
  {
    private static readonly object Root = new object();
    private readonly Dictionary<object, List<object>> _children = new Dictionary<object, List<object>>();
    private readonly Dictionary<object, object> _parents = new Dictionary<object, object>();

    public event TreeModelChangeEventHandler TreeModelChanged;

    private List<object> Children(object parent, bool create)
    {
      List<object> list;
      if (!_children.TryGetValue(parent ?? Root, out list) && create)
        _children[parent ?? Root] = list = new List<object>();
      return list;
    }

    public void Add(object parent, object node) { Insert(parent, node, GetChildCount(parent)); }

    /// <summary>Inserts <paramref name="node"/> under <paramref name="parent"/> at <paramref name="index"/> (clamped to the children).</summary>
    public void Insert(object parent, object node, int index)
    {
      List<object> list = Children(parent, true);
      list.Insert(Math.Max(0, Math.Min(index, list.Count)), node);
      _parents[node] = parent;
      OnChanged(parent);
    }

    public void Remove(object parent, object node)
    {
      List<object> list = Children(parent, false);
      if (list == null || !list.Remove(node)) return;
      Forget(node);
      OnChanged(parent);
    }

    public void RemoveRange(object parent, int index, int count)
    {
      List<object> list = Children(parent, false);
      if (list == null || count <= 0) return;
      foreach (object node in list.GetRange(index, count)) Forget(node);
      list.RemoveRange(index, count);
      OnChanged(parent);
    }

    private void Forget(object node)
    {
      _parents.Remove(node);
      List<object> sub = Children(node, false);
      if (sub == null) return;
      _children.Remove(node);
      foreach (object child in sub) Forget(child);
    }

    protected virtual void OnChanged(object parent)
    {
      if (TreeModelChanged != null) TreeModelChanged(this, new TreeModelChangeEventArgs(parent));
    }

    public object GetChild(object node, int index) { return Children(node, false)[index]; }
    public int GetChildCount(object node) { List<object> list = Children(node, false); return list == null ? 0 : list.Count; }
    public bool IsLeaf(object node) { return node != null && GetChildCount(node) == 0; }
    public object GetParent(object node) { object p; return node != null && _parents.TryGetValue(node, out p) ? p : null; }
    public int GetIndexOfChild(object parent, object child) { List<object> list = Children(parent, false); return list == null ? -1 : list.IndexOf(child); }
    public bool Contains(object node) { return node != null && _parents.ContainsKey(node); }
  }

  /// <summary>
  /// The rows a tree table shows: the model's nodes depth first, without those the row filter rejects,
  /// the children of a node sorted by a column's value when <see cref="SortRows"/> asked for it.
  /// </summary>
  public class TreeModelView
  {
    private readonly List<object> _rows = new List<object>();
    private readonly Dictionary<object, int> _depth = new Dictionary<object, int>();
    private IRowFilter _rowFilter;
    private string _sortMapping;
    private bool _sortAscending;

    public TreeModelView(ITreeModel model)
    {
      Model = model;
      if (model != null) model.TreeModelChanged += (s, e) => Refresh();
      Refresh();
    }

    public ITreeModel Model { get; private set; }

    /// <summary>Raised when the rows changed.</summary>
    public event EventHandler RowsChanged;

    public IRowFilter RowFilter
    {
      get { return _rowFilter; }
      set
      {
        if (_rowFilter != null) _rowFilter.RowFilterChanged -= OnRowFilterChanged;
        _rowFilter = value;
        if (_rowFilter != null) _rowFilter.RowFilterChanged += OnRowFilterChanged;
        Refresh();
      }
    }

    private void OnRowFilterChanged(object sender, EventArgs e) { Refresh(); }

    public int RowCount { get { return _rows.Count; } }
    public object GetRow(int index) { return index >= 0 && index < _rows.Count ? _rows[index] : null; }
    public int IndexOfRow(object node) { return _rows.IndexOf(node); }
    public int GetDepth(object node) { int d; return node != null && _depth.TryGetValue(node, out d) ? d : 0; }

    /// <summary>Sorts the rows by the value that <paramref name="mappingName"/> names; the order is kept on later refreshes.</summary>
    public void SortRows(object parent, string mappingName, bool ascending, int level)
    {
      _sortMapping = mappingName;
      _sortAscending = ascending;
      Refresh();
    }

    /// <summary>Back to the model's order.</summary>
    public void ResetSort()
    {
      _sortMapping = null;
      Refresh();
    }

    public void Refresh()
    {
      _rows.Clear();
      _depth.Clear();
      if (Model != null) AddRows(null, 0);
      if (RowsChanged != null) RowsChanged(this, EventArgs.Empty);
    }

    private void AddRows(object parent, int depth)
    {
      List<object> children = Enumerable.Range(0, Model.GetChildCount(parent)).Select(i => Model.GetChild(parent, i)).ToList();
      if (_sortMapping != null)
      {
        children = children.OrderBy(c => GetValue(c, _sortMapping), Comparer<object>.Create(CompareValues)).ToList();
        if (!_sortAscending) children.Reverse();
      }
      foreach (object child in children)
      {
        if (_rowFilter != null && !_rowFilter.FilterRow(this, child)) continue;
        _rows.Add(child);
        _depth[child] = depth;
        if (!Model.IsLeaf(child)) AddRows(child, depth + 1);
      }
    }

    private static int CompareValues(object a, object b)
    {
      if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
      IComparable c = a as IComparable;
      if (c != null && a.GetType() == b.GetType()) return c.CompareTo(b);
      return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>The value of a row for a mapping name: the row's property of that name, or the row itself when the name is empty.</summary>
    public static object GetValue(object row, string mappingName)
    {
      if (row == null || string.IsNullOrEmpty(mappingName)) return row;
      PropertyDescriptor pd = TypeDescriptor.GetProperties(row)[mappingName];
      return pd == null ? null : pd.GetValue(row);
    }
  }
}
