/*
 * Wraps a test so it can be used where a value is expected. GetValue returns the inner
 * expression's value unchanged when the test is an IlrTrueTestExpression; any other test is
 * explored into a core IlrTest and wrapped in an IlrTestValue.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrTestValueExpression:IlrExpression {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTestExpression test;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token token;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTestValueExpression(IlrTestExpression test_0) {
            test = test_0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetBeginToken() {
            return test.GetBeginToken();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetEndToken() {
            return test.GetEndToken();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrValue GetValue(IlrRuleExplorer explorer) {
            IlrRulesetParser parser = explorer.parser;
            IlrReflect reflect = parser.reflect;
            // A true-test holds a plain expression, so its value is returned directly rather than
            // wrapped; if it fails, that expression's errors are copied onto this one and null is
            // returned.
            if (test is IlrTrueTestExpression) {
                IlrExpression expression = ((IlrTrueTestExpression) test).expression;
                IlrValue result0 = expression.GetValue(explorer);
                if (result0 == null) {
                    AddErrors(expression);
                    return null;
                }
                return result0;
            }
            IlrTest coreTest = test.Explore(explorer);
            // A failed exploration reports a parsing error on this expression and yields null
            // instead of a wrapped value.
            if (coreTest == null) {
                System.String message = IlrMessages.GetMessage("messages.Parsing.15");
                MakeError(parser, message);
                return null;
            }
            return new IlrTestValue(reflect, coreTest);
        }
    }
}
