/*
 * Adds method-only setters on top of the parameter list: abstract, synchronized, operator and
 * varargs flags, declared exceptions, return type, inverse and type parameters.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableMethod : IlrMutableMemberWithParameter, IlrMethod
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetAbstract(bool flag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetSynchronized(bool flag);
        
        /// <summary>
        /// SetExceptions takes an untyped IList, while AddException takes a single IlrClass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetExceptions(IList exceptions);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetOperator(bool flag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetVarArgs(bool flag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddException(IlrClass aClass);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetReturnType(IlrType returnType);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetInverse(string inverse);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetTypeParameters(IlrMutableTypeVariable[] typeParameters);
        
        /// <summary>
        /// IlrMutableModelElement declares a TrimToSize with the same signature, so a single public
        /// implementation satisfies both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void TrimToSize();
    }
}
