/*
 * A kind of IlrDomain that exposes its defining pattern as a string through GetPattern.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrPatternDomain : IlrDomain, IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetPattern();
   }
}
