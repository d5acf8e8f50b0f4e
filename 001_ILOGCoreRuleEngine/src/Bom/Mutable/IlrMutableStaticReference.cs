/*
 * Lets a static reference's peer expression be set as a string; its name goes to
 * IlrModelFactory.CreateStaticReference instead.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableStaticReference : IlrStaticReference
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPeerExpression(string peerExpression);
    }
}
