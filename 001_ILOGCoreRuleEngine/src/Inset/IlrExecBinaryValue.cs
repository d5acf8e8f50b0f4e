/*
 * Computes a value by evaluating two operand expressions and combining them with an
 * IlrBinaryOperator. An ArithmeticException from either operand or from the operator goes to
 * env.context.HandleException and the result becomes null; other exceptions reach the caller.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Factory;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrExecBinaryValue : IlrComputingValue {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecValue first;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecValue second;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBinaryOperator operat;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecBinaryValue(IlrExecValue first, IlrExecValue second, IlrBinaryOperator eval) {
            this.first = first;
            this.second = second;
            this.operat = eval;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetValue(IlrMatchContext env) {
            try {
                object obj0 = first.GetValue(env);
                object obj1 = second.GetValue(env);
                return operat.Evaluate(obj0, obj1);
            } catch (ArithmeticException e) {
                // ArithmeticException also covers DivideByZeroException and OverflowException, so
                // an integer division by zero yields null here unless the handler itself throws.
                env.context.HandleException(e, null, false);
                return null;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object Explore(IlrExecValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }
    }
}
