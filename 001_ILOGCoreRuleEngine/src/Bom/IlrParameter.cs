/*
 * A parameter is a model element that links back to its declaring member and its method. It also
 * reports its type and an IlrDomain, the same return type that IlrType gives from GetDomain.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrParameter : IlrModelElement, IlrProperties, IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrMemberWithParameter GetDeclaringMember();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrMethod GetMethod();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetParameterType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrDomain GetParameterDomain();
   }
}
