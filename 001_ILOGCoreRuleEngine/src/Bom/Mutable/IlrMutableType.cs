/*
 * Adds a domain setter to any mutable type; IlrMutableClass and IlrMutableTypeVariable both build
 * on it.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableType : IlrType, IlrMutableModelElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDomain(IlrDomain domain);
    }
}
