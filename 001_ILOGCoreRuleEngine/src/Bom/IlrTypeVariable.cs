/*
 * A type variable is a type that records the element declaring it and an array of bound types.
 * SetBounds replaces that array as a whole.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrTypeVariable : IlrType, IlrModelElement, IlrProperties, IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrModelElement GetDeclaringElement();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType[] GetBounds();

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetBounds(IlrType[] bounds);
   }
}
