/*
 * Wraps a predefined unary evaluator as a unary operator. Evaluate hands its single operand to the
 * evaluator. The result type is taken from IlrUnaryEvaluator and can be mapped into a reflection
 * model. The kind is stored as given, and no custom operator is reported.
 */
using System;
namespace ILOG.CoreRuleEngine.Factory {
public class IlrUnaryOperatorImpl : IlrUnaryOperator {
    private IlrPredefinedUnaryEvaluator tester;
    private int kind = -1;
    public IlrUnaryOperatorImpl(int kind, IlrPredefinedUnaryEvaluator tester) {
        this.tester = tester;
        this.kind = kind;
    }
    public System.Type GetResultType() {
	return IlrUnaryEvaluator.GetResultType(tester);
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
    public object Evaluate(object obj) {
        return tester.Invoke(obj);
    }
    /// <summary>
    /// Equal when the wrapped evaluators are equal, whatever the kind; IlrCastOperatorImpl
    /// overrides this to compare result types instead.
    /// </summary>
    public override bool Equals(object arg) {
        IlrUnaryOperatorImpl cls = arg as IlrUnaryOperatorImpl;
        if (cls == null) {
            return false;
        }
        return cls.tester.Equals(tester);
    }
}
}
