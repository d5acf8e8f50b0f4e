/*
 * Holds a column's name, data type and property map for a mutable table model, with setters for
 * name and type and both read-only and mutable access to one property map.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Base;


namespace ILOG.CoreRuleEngine.Datasource
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrDefaultColumnModel : IlrMutableTableDataSourceModel_Constants.MutableColumn
  {

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string name;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private System.Type type;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrMutableStringMap properties;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDefaultColumnModel(string name, System.Type type)
    {
      this.name = name;
      this.type = type;
      // A column built this way gets its own empty property map, while the other constructor keeps
      // the map it is given, so that map is shared with the caller.
      this.properties = new IlrMutableStringMap();
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDefaultColumnModel(string name, System.Type type, IlrMutableStringMap properties)
    {
      this.name = name;
      this.type = type;
      this.properties = properties;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMutableStringMap GetMutableProperties()
    {
      return properties;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetName(string name)
    {
      this.name = name;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetType(System.Type type)
    {
      this.type = type;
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
      // Returns the same map as GetMutableProperties, so edits made through that view show up
      // here.
      return properties;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual System.Type GetType()
    {
      // This hides object.GetType rather than overriding it: calls through this class or the
      // Column interface return the column's data type, but a call through an object reference
      // returns the runtime class.
      return type;
    }
  }
}
