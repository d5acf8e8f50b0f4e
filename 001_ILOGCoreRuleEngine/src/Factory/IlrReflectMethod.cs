/*
 * Describes a reflected method as an IlrMethod with parameters. It adds a signature string, the
 * XOM method it stands for, its reflected return type, a driver invoker, and matching against
 * argument classes, with or without variable arity.
 */
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectMethod
         : IlrMethod, IlrReflectMemberWithParameter
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetSignature();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod GetXOMMethod();
                
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetReflectReturnType();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Invoker GetInvoker();

        /// <summary>
        /// A bool flag marking the method as an equals method; IlrReflectClass has its own
        /// IsUsingEquals setting at class level.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsEqualsMethod();

        /// <summary>
        /// Returns an IlrMethod rather than a bool, so callers test the result against null. The
        /// MatchKind overload lets the caller choose the strictness of matching.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod Match(IlrReflectClass[] argumentTypes);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod MatchVarargs(IlrReflectClass[] argumentTypes);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod Match(IlrReflectClass[] argumentTypes, IlrReflectArgument.MatchKind matchKind);

        /// <summary>
        /// Compares against a caller-built untyped IList of candidate methods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsMostSpecificVarargs(IList methods);
    }
}
