/*
 * Holds a data source model as named tables in a hashtable plus a property map, and checks any
 * table data source model for naming and typing errors. CreateTable returns a new table without
 * registering it. The table becomes visible to GetTable, GetTables and RemoveTable only after
 * AddTable stores it under its current name. CheckModel walks every table and column and reports
 * each problem to the error manager instead of stopping at the first one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Base;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Datasource
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrDefaultDataSourceModel : IlrMutableTableDataSourceModel
  {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Hashtable tableFromName;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrMutableStringMap properties;
    
    // Public methods

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDefaultDataSourceModel()
    {
      tableFromName = new Hashtable();
      properties = new IlrMutableStringMap();
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDefaultDataSourceModel(IlrMutableStringMap properties)
    {
      tableFromName = new Hashtable();
      // The given map is kept as is, so changes the caller makes to it later are seen through
      // GetProperties.
      this.properties = properties;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMutableTableDataSourceModel_Constants.MutableTable CreateTable(string name)
    {
      // The new table is not added to this model; pass it to AddTable to make it findable.
      return new IlrDefaultTableModel(name);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMutableTableDataSourceModel_Constants.MutableTable GetMutableTable(string name)
    {
      return (IlrMutableTableDataSourceModel_Constants.MutableTable)Collections.Get(tableFromName, name);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrTableDataSourceModel_Constants.Table[] GetTables()
    {
      // Array order follows hashtable enumeration, not the order in which tables were added.
      ICollection c = tableFromName.Values;
      IlrTableDataSourceModel_Constants.Table[] result = 
        new IlrTableDataSourceModel_Constants.Table[c.Count];
      return (IlrTableDataSourceModel_Constants.Table[])Collections.ToArray(c, result);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMutableStringMap GetMutableProperties()
    {
      return properties;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddTable(IlrMutableTableDataSourceModel_Constants.MutableTable table)
    {
      // The key is the name at the time of the call; renaming the table later with SetName does
      // not move its entry, so lookups still use the old name.
      Collections.Put(tableFromName, table.GetName(), table);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool RemoveTable(string name)
    {
      // True only when the removal hands back a stored entry, meaning a table was registered under
      // that name.
      return Collections.Remove(tableFromName, name) != null;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrTableDataSourceModel_Constants.Table GetTable(string name)
    {
      return GetMutableTable(name);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrStringMap GetProperties()
    {
      return properties;
    }

    // Check methods

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void CheckModel(
      IlrTableDataSourceModel model,
      IlrDefaultErrorManager errorManager)
    {
      IlrTableDataSourceModel_Constants.Table[] tables = model.GetTables();
      // Table names are tracked across the whole model and column names only within one table,
      // which is why columnNames is cleared for each table.
      HashedSet tableNames = new HashedSet();
      HashedSet columnNames = new HashedSet();
      for (int i = 0; i < tables.Length; i++)
      {
        IlrTableDataSourceModel_Constants.Table table = tables[i];
        // A nameless table is reported by its index and a repeated name by the name; only the
        // first occurrence of a name is recorded, so with two tables named A only the second gets
        // ERROR_DS_004.
        if (table.GetName() == null)
          errorManager.AddError("ERROR_DS_002", new string[] { IlNumber.ToString(i) }, "datasource");
        else if (Collections.Contains(table.GetName(), tableNames))
          errorManager.AddError("ERROR_DS_004", new string[] { table.GetName() }, "datasource");
        else
          Collections.Add(tableNames, table.GetName());
        Collections.Clear(columnNames);
        IlrTableDataSourceModel_Constants.Column[] columns = table.GetColumns();
        foreach (IlrTableDataSourceModel_Constants.Column column in columns)
        {
          // Columns of a nameless table are still checked, with a null table name passed among the
          // message arguments.
          if (column.GetName() == null)
            errorManager.AddError(
              "ERROR_DS_003",
              new string[] { IlNumber.ToString(i), table.GetName() },
              "datasource");
          else if (Collections.Contains(column.GetName(), columnNames))
            errorManager.AddError(
              "ERROR_DS_005",
              new string[] { column.GetName(), table.GetName() },
              "datasource");
          else
            Collections.Add(columnNames, column.GetName());
          // The type check is separate from the name checks, so one column can raise ERROR_DS_003
          // or ERROR_DS_005 and also ERROR_DS_006.
          if (column.GetType() == null)
            errorManager.AddError(
              "ERROR_DS_006",
              new string[] { column.GetName(), table.GetName() },
              "datasource");
        }
      }
    }
  }
}
