/*
 * Wraps a predefined binary evaluator as a binary operator. Evaluate passes both operands straight
 * to the evaluator's Invoke. The result type comes from IlrBinaryEvaluator for that evaluator and
 * can be mapped into a reflection model. The kind is stored as given, and no custom operator is
 * reported.
 */
using System;
namespace ILOG.CoreRuleEngine.Factory {
public class IlrBinaryOperatorImpl : IlrBinaryOperator {
    private IlrPredefinedBinaryEvaluator tester;
    private int kind = -1;
    public IlrBinaryOperatorImpl(int kind,
                                 IlrPredefinedBinaryEvaluator tester) {
        this.tester = tester;
        this.kind = kind;
    }
    public virtual System.Type GetResultType() {
        return IlrBinaryEvaluator.GetResultType(tester);
    }
    public int GetKind() {
        return kind;
    }
    public IlrReflectMethod GetCustomOperator() {
        return null;
    }
    public virtual IlrReflectClass GetResultType(IlrReflect ilrreflect) {
        return ilrreflect.MapClass(GetResultType());
    }
    public object Evaluate(object obj,
                           object arg) {
        return tester.Invoke(obj, arg);
    }
    /// <summary>
    /// Equality depends only on the wrapped evaluator, so operators with different kinds but equal
    /// evaluators compare equal.
    /// </summary>
    public override bool Equals(object arg) {
        IlrBinaryOperatorImpl cls = arg as IlrBinaryOperatorImpl;
        if (cls == null) {
            return false;
        }
        return cls.tester.Equals(tester);
    }
}
}
