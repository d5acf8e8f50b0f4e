/*
 * Adds attribute-specific setters on top of IlrMutableMember: type, transient, inverse, initial
 * value, and the readonly, writeonly and abstract flags.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableAttribute : IlrAttribute, IlrMutableMember
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetAttributeType(IlrType type);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetTransient(bool flag);
        
        /// <summary>
        /// The inverse is given as a string, not as an element reference;
        /// IlrMutableMethod.SetInverse also takes a string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetInverse(string inverse);
        
        /// <summary>
        /// Takes IlrAbstractValue, the same type the bounded domain uses for its bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetInitialValue(IlrAbstractValue initialValue);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetReadonly(bool set);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetWriteonly(bool set);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetAbstract(bool set);
    }
}
