using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Base;


namespace ILOG.CoreRuleEngine.Datasource
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrTableDataSourceModel_Constants
  {

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface Column
    {

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetName();

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      System.Type GetType();

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrStringMap GetProperties();
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface Table
    {

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetName();

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      int GetColumnCount();

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      Column[] GetColumns();

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      Column GetColumn(string name);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      Column GetColumn(int index);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrStringMap GetProperties();
    }
  }
}
