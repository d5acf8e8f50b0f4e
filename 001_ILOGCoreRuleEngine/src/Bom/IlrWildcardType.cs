/*
 * A wildcard type holds two separate arrays of bounds, upper and lower. Each array is read with
 * its own getter and replaced as a whole with its own setter.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrWildcardType : IlrType, IlrModelElement, IlrProperties, IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType[] GetUpperBounds();

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetUpperBounds(IlrType[] bounds);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType[] GetLowerBounds();

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetLowerBounds(IlrType[] bounds);
   }
}
