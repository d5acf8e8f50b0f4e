/*
 * Sets a parameter's type, owning member and domain. The owner is typed IlrMemberWithParameter, so
 * a non-mutable member is accepted, unlike IlrModelFactory.CreateParameter, which takes the
 * mutable interface.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableParameter : IlrMutableModelElement, IlrParameter
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetParameterType(IlrType type);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDeclaringMember(IlrMemberWithParameter declaringMember);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetParameterDomain(IlrDomain domain);
    }
}
