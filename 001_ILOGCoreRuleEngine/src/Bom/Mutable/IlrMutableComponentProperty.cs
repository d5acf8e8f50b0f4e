/*
 * Builds a property from a read method, a write method and a property type, each set separately;
 * the owner, visibility and flag setters come from IlrMutableMember.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableComponentProperty : IlrComponentProperty, IlrMutableMember
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetReadMethod(IlrMethod readMethod);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetWriteMethod(IlrMethod writeMethod);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPropertyType(IlrType propertyType);
    }
}
