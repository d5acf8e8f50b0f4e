using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Base;


namespace ILOG.CoreRuleEngine.Datasource
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrMutableTableDataSourceModel_Constants
  {

    // Column  

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface MutableColumn : IlrTableDataSourceModel_Constants.Column
    {

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetName(string name);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetType(System.Type type);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrMutableStringMap GetMutableProperties();
    }

    // Table

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface MutableTable : IlrTableDataSourceModel_Constants.Table
    {

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetName(string name);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      MutableColumn CreateColumn(string name, System.Type type);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      void AddColumn(MutableColumn column);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      void InsertColumn(MutableColumn column, int index);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool RemoveColumn(string name);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      MutableColumn GetMutableColumn(string name);

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrMutableStringMap GetMutableProperties();
    }
  }
}
