/*
 * Adapts a predefined binary tester to the tester interface. Evaluate forwards both operands, plus
 * the reflection model captured at construction, to the tester and returns its boolean. No custom
 * operator or reflect type is reported.
 */
using System;
namespace ILOG.CoreRuleEngine.Factory {
internal class IlrBinaryTesterImpl : IlrBinaryTester {
    private IlrPredefinedBinaryTester tester;
    private IlrReflect reflect;
    private int kind = -1;
    public IlrBinaryTesterImpl(int kind, 
                               IlrPredefinedBinaryTester tester,
                               IlrReflect reflect) {
        this.tester = tester;
        this.kind = kind;
        this.reflect = reflect;
    }
    public int GetKind() {
        return kind;
    }
    public IlrReflectMethod GetCustomOperator() {
        return null;
    }
    public IlrReflectClass GetReflectType() {
        return null;
    }
    public bool Evaluate(object obj,
                         object arg) {
        return tester.Invoke(obj, arg, reflect);
    }
    /// <summary>
    /// Equality compares only the wrapped testers and ignores kind and reflect.
    /// </summary>
    public override bool Equals(object arg) {
        IlrBinaryTesterImpl cls = arg as IlrBinaryTesterImpl;
        if (cls == null) {
            return false;
        }
        return cls.tester.Equals(tester);
    }
}
}
