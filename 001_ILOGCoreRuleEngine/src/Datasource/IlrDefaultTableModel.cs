/*
 * Keeps a table model's columns in an ordered list together with a name and a property map.
 * Columns stay in the order set by AddColumn and InsertColumn, and positional access uses that
 * order. Name lookups scan from the front and return the first match, so duplicate names are kept
 * but only the first is reachable by name. CreateColumn only builds a column, which must then be
 * added to the table separately.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Base;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Datasource
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrDefaultTableModel : IlrMutableTableDataSourceModel_Constants.MutableTable
  {

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string name;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ArrayList columns;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrMutableStringMap properties;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDefaultTableModel(string name)
    {
      this.columns = new ArrayList();
      this.name = name;
      this.properties = new IlrMutableStringMap();
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDefaultTableModel(string name, IlrMutableStringMap properties)
    {
      this.columns = new ArrayList();
      this.name = name;
      // The caller's map is kept as is and shared, unlike the one-argument constructor, which
      // starts with a new empty map.
      this.properties = properties;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddColumn(IlrMutableTableDataSourceModel_Constants.MutableColumn column)
    {
      // No check for duplicate names here; CheckModel in the data source model reports them later.
      Collections.Add(columns, column);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMutableTableDataSourceModel_Constants.MutableColumn CreateColumn(string name, System.Type type)
    {
      return new IlrDefaultColumnModel(name, type);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMutableTableDataSourceModel_Constants.MutableColumn GetMutableColumn(string name)
    {
      // The count is read once before the loop; name must not be null because Equals is called on
      // it.
      for (
        int i = columns.Count,
          j = 0;
        j < i;
        j++)
      {
        IlrMutableTableDataSourceModel_Constants.MutableColumn column = (IlrMutableTableDataSourceModel_Constants.MutableColumn)columns[j];
        if (name.Equals(column.GetName()))
          return column;
      }
      return null;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMutableStringMap GetMutableProperties()
    {
      return properties;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void InsertColumn(IlrMutableTableDataSourceModel_Constants.MutableColumn column, int index)
    {
      // The index follows ArrayList.Insert rules: it runs from 0 to the current count, where the
      // count appends, and anything else throws ArgumentOutOfRangeException.
      columns.Insert(index, column);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool RemoveColumn(string name)
    {
      // Looks up the first column with that name and removes that column object; returns false
      // when no column has the name.
      IlrMutableTableDataSourceModel_Constants.MutableColumn column = GetMutableColumn(name);
      if (column == null)
        return false;
      return Collections.Remove(columns, column);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetName(string name)
    {
      this.name = name;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrTableDataSourceModel_Constants.Column GetColumn(int index)
    {
      // An out-of-range index throws ArgumentOutOfRangeException from the list.
      return (IlrTableDataSourceModel_Constants.Column)columns[index];
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrTableDataSourceModel_Constants.Column GetColumn(string name)
    {
      return GetMutableColumn(name);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual int GetColumnCount()
    {
      return columns.Count;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrTableDataSourceModel_Constants.Column[] GetColumns()
    {
      // A new array is filled on each call, so callers can change the array without touching the
      // list, though the column objects themselves are shared.
      int l = columns.Count;
      IlrTableDataSourceModel_Constants.Column[] res = new IlrTableDataSourceModel_Constants.Column[l];
      for (int i = 0; i < l; i++)
        res[i] = (IlrTableDataSourceModel_Constants.Column)columns[i];
      return res;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual string GetName()
    {
      return name;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrStringMap GetProperties()
    {
      return properties;
    }
  }
}
