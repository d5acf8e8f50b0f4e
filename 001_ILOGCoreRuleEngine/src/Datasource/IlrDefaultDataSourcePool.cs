/*
 * Registers data sources under generated integer keys and keeps two hashtables in step, so a data
 * source can be found from its key and a key from its data source. DeclareDataSource returns the
 * existing key for a known data source or issues the next free counter value, while AddDataSource
 * stores a pair under any given key. Lookups by name scan all entries. Reset empties both maps and
 * restarts numbering at zero.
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
  public class IlrDefaultDataSourcePool : IlrMutableDataSourcePool
  {
    // Class attributes and methods
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Hashtable datasourceFromKey;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Hashtable keyFromDatasource;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal int keyCounter;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDefaultDataSourcePool()
    {
      keyCounter = 0;
      keyFromDatasource = new Hashtable();
      datasourceFromKey = new Hashtable();
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDataSource CreateDataSourceProxy(IlrDataSourcePool_Constants.Key key)
    {
      // No wrapper is built: a table data source is returned as it is, and any other kind, or an
      // unknown key, ends in IlrInvalidDataSourceException.
      IlrDataSource h = GetDataSource(key);
      if (h == null)
        throw new IlrInvalidDataSourceException("No such datasource linked to key " + key);
      else if (h is ILOG.CoreRuleEngine.Datasource.IlrTableDataSource)
        return h;
      else
        throw new IlrInvalidDataSourceException(
          "Can't create a proxy on a data source of type " + h.GetType().FullName);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDataSource[] GetDataSources()
    {
      // The array is sized to the current count and filled in hashtable order, not declaration
      // order.
      IlrDataSource[] result = new IlrDataSource[datasourceFromKey.Count];
      Collections.ToArray(datasourceFromKey.Values, result);
      return result;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDataSource GetDataSource(IlrDataSourcePool_Constants.Key key)
    {
      return (IlrDataSource)Collections.Get(datasourceFromKey, key);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDataSource GetDataSource(string dsName)
    {
      // Linear scan that returns the first data source whose name equals dsName in enumeration
      // order; dsName must not be null because Equals is called on it.
      IIterator iter = new IteratorAdapter(datasourceFromKey.Values.GetEnumerator());
      while (iter.HasNext())
      {
        IlrDataSource ds = (IlrDataSource)iter.Next();
        if (dsName.Equals(ds.GetName()))
          return ds;
      }
      return null;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDataSourcePool_Constants.Key GetDataSourceKey(IlrDataSource dataSource)
    {
      return (IlrDataSourcePool_Constants.Key)Collections.Get(keyFromDatasource, dataSource);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void AddDataSource(IlrDataSourcePool_Constants.Key key, IlrDataSource ds)
    {
      // Both maps are written for every pair so that GetDataSource and GetDataSourceKey stay
      // inverse lookups.
      Collections.Put(this.keyFromDatasource, ds, key);
      Collections.Put(this.datasourceFromKey, key, ds);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDataSourcePool_Constants.Key DeclareDataSource(IlrDataSource dataSource)
    {
      // The cast expects any key stored for this data source to be a DefaultKey.
      DefaultKey result = (DefaultKey)GetDataSourceKey(dataSource);
      if (result == null)
      {
        result = new DefaultKey(keyCounter++);
        // Skips values already in use, for instance by keys added through AddDataSource: with
        // counter 0 and key 0 taken, the key moves to 1 before it is stored and the counter ends
        // at 2. Changing the value here is sound only because the key is not yet in a map.
        while (GetDataSource(result) != null)
          result.SetValue(keyCounter++);
        AddDataSource(result, dataSource);
      }
      return result;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void RemoveDataSource(IlrDataSource dataSource)
    {
      IlrDataSourcePool_Constants.Key key = (IlrDataSourcePool_Constants.Key)Collections.Get(keyFromDatasource, dataSource);
      Collections.Remove(keyFromDatasource, dataSource);
      // The key read first is what lets the entry be removed from the other map.
      Collections.Remove(datasourceFromKey, key);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void Reset()
    {
      keyFromDatasource.Clear();
      datasourceFromKey.Clear();
      // Numbering restarts, so keys handed out after a reset can equal keys issued before it.
      keyCounter = 0;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class DefaultKey : IlrDataSourcePool_Constants.Key
    {
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      internal int value_ren;

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      internal DefaultKey(int value_ren)
      {
        this.value_ren = value_ren;
      }

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void SetValue(int value_ren)
      {
        this.value_ren = value_ren;
      }

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override int GetHashCode()
      {
        // Hash and equality both rest on the int value alone, so two DefaultKey objects with the
        // same value find the same entry; SetValue must therefore not be called on a key already
        // stored in a map.
        return value_ren;
      }

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override bool Equals(object o)
      {
        if (this == o)
          return true;
        if (o == null)
          return false;
        return o is DefaultKey && (value_ren == ((DefaultKey)o).value_ren);
      }
    }
  }
}
