/*
 * A model element that is also an IlrAbstractValue and carries a peer expression string.
 * GetPeerExpression reads the string and SetPeerExpression replaces it.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrStaticReference : IlrModelElement, IlrAbstractValue, IlrProperties, IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetPeerExpression();

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetPeerExpression(string peerExpression);
   }
}
