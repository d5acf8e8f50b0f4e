using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
#if (!ILOG_COMPACT_RUNTIME && !ILOG_BDOTNET_REDIST )
#endif

namespace ILOG.CoreRuleEngine.Base {
  /// <summary>
  /// A mutable map of strings.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrMutableStringMap : IlrStringMap {
    /// <summary>
    /// Constructs a new instance of <code>IlrMutableStringMap</code>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrMutableStringMap()
    {
    }

    /// <summary>
    /// Constructs a new instance of <code>IlrMutableStringMap</code> with the
    ///  same mappings as another <code>IlrStringMap</code>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrMutableStringMap(IlrStringMap prop) {
      Collections.PutAll(this.valueFromKey, prop.valueFromKey);
    }

    /// <summary>
    /// Adds a new property to the map.
    /// </summary>
    /// <param name="key">Property key.</param>
    /// <param name="value">Property value.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddProperty(string key, string value) {
      Collections.Put(valueFromKey, key, value);
    }

    /// <summary>
    /// Removes a property.
    /// </summary>
    /// <param name="key">Property key.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RemoveProperty(string key) {
      Collections.Remove(valueFromKey, key);
    }
  }
}
