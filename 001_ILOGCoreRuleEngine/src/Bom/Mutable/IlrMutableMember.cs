/*
 * Shared setters for class members: owner, visibility, static and final flags, domain and member
 * type. The mutable attribute, component property and method interfaces all build on it.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableMember : IlrMember, IlrMutableModelElement
    {
        /// <summary>
        /// The owner must be an IlrMutableClass, so a read-only IlrClass cannot be set as the owner
        /// through this call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDeclaringClass(IlrMutableClass parentClass);
        
        /// <summary>
        /// Visibility is set by calling one of these four parameterless methods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPackageVisibility();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPublic();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetProtected();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPrivate();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetStatic(bool staticFlag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetFinal(bool finalFlag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDomain(IlrDomain domain);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetMemberType(IlrType type);
    }
}
