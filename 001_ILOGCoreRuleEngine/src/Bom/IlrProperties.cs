/*
 * Extends the transient property store with persistence. A property can be set as persistent with
 * either a string value or a nested IlrProperties value, and IsPropertyPersistent queries it.
 * AddAll copies from another property set. Reading and removal come from IlrTransientProperties.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrProperties : IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetPersistentProperty(string propertyName, string value_ren);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetPersistentProperty(string propertyName, IlrProperties value_ren);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsPropertyPersistent(string propertyName);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void AddAll(IlrProperties properties);
   }
}
