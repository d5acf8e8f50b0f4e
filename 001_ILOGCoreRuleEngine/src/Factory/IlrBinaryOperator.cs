/*
 * Declares a binary operator that reports its result type, an int kind and an optional custom
 * operator method, and that evaluates two object arguments to an object result.
 */
using System;
namespace ILOG.CoreRuleEngine.Factory
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrBinaryOperator
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Type GetResultType();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrReflectClass GetResultType(IlrReflect reflect);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetKind();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrReflectMethod GetCustomOperator();

        /// <summary>
        /// Evaluate takes and returns object, so primitive operands and results travel boxed and
        /// callers must cast the result to the reported result type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object Evaluate(object arg1, object arg2);

    }
}
