using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
#if (!ILOG_COMPACT_RUNTIME && !ILOG_BDOTNET_REDIST )
#endif

namespace ILOG.CoreRuleEngine.Base {
  /// <summary>
  /// An immutable map of strings.
  /// </summary>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrStringMap {
    /// <summary>
    /// Storage for key/value pairs.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal Hashtable valueFromKey;

    /// <summary>
    /// Constructs a new instance of <code>IlrStringMap</code>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrStringMap() {
      this.valueFromKey = new Hashtable();
    }

    /// <summary>
    /// Gets the set of keys in this property map.
    /// </summary>
    /// <returns>Array of keys.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetKeys() {
      ISet keySet = new ListSet(valueFromKey.Keys);
      string[] keys = new string[keySet.Count];
      Collections.ToArray(keySet, keys);
      return keys;
    }

    /// <summary>
    /// Gets the number of mappings in this property map.
    /// </summary>
    /// <returns>Number of mappings.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetSize() {
      return valueFromKey.Count;
    }

    /// <summary>
    /// Returns the property value for a given property key.
    /// </summary>
    /// <param name="key">Property key.</param>
    /// <returns>Property value, or <code>null</code> in case the property does not exist.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetValue(string key) {
      return (string)Collections.Get(valueFromKey, key);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsEmpty() {
      return valueFromKey.Count == 0;
    }
  }
}
