/*
 * The base property store, keyed by name. Its values are arbitrary objects, and its names are
 * listed through an IIterator. Lookup has a second overload that also takes a default value, and
 * IlrProperties adds persistent storage on top of this interface.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      IIterator PropertyNames();

      [EditorBrowsable(EditorBrowsableState.Never)]
      object GetPropertyValue(string propertyName);

      [EditorBrowsable(EditorBrowsableState.Never)]
      object GetPropertyValue(string propertyName, object defaultValue);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetPropertyValue(string propertyName, object value_ren);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void RemoveProperty(string propertyName);
   }
}
