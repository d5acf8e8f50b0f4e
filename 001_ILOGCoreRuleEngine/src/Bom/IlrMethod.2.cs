#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Reflection;
    using ILOG.CoreRuleEngine.Util;

    /// <summary>
    /// A method, operator, constructor or destructor; the Is flags tell which kind.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMethod : IlrMemberWithParameter, IlrMember, IlrModelElement, 
                                 IlrProperties, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod_Constants.IlrGenericMethodInfo GetGenericInfo();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsAbstract();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsSynchronized();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsMethod();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsConstructor();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsOperator();
        /// <summary>
        /// With varargs, the last parameter takes any number of arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsVarArgs();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDestructor();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType GetReturnType();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetMethodExceptions();
        [EditorBrowsable(EditorBrowsableState.Never)]
        String GetInverse();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool Visit(IlrObjectModel_Constants.Visitor visitor);
        /// <summary>
        /// Walks up the hierarchy for an overridden method picked by the selector; the Uppermost
        /// variant goes to the topmost match.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod GetOverloadedMethod(IlrSelector selector);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod GetUppermostOverloadedMethod(IlrSelector selector);
        [EditorBrowsable(EditorBrowsableState.Never)]
        MethodInfo GetJavaMethod();

        [EditorBrowsable(EditorBrowsableState.Never)]
        MethodInfo GetNativeMethod();
    }
}
