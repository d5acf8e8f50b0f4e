/*
 * Receives model diagnostics in two severities, using the same IlrModelMessage type that
 * IlrObjectModel accepts in its Warning and Error overloads.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrModelMessageHandler
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      void Warning(IlrModelMessage message);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void Error(IlrModelMessage message);
   }
}
