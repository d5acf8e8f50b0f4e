/*
 * Adds a parameter list to a mutable member: it can be replaced from a non-generic IList, extended
 * with AddParameter, or shortened with RemoveParameter, which returns a bool.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableMemberWithParameter : IlrMemberWithParameter, IlrMutableMember
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetParameters(IList parameters);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddParameter(IlrParameter parameter);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveParameter(IlrParameter parameter);
    }
}
