/*
 * Represents a condition made of a single expression that must evaluate to a boolean, and turns it
 * into an IlrUnaryTest. The Simplify overloads add the test unchanged to the enclosing and/or
 * expression's test list, while the SimplifyNot overloads add it wrapped in an
 * IlrFalseTestExpression. Explore evaluates the wrapped expression and accepts a boolean result
 * directly. It also accepts a boxed boolean, unboxed when the reflect allows autoboxing, and
 * reports a typing error otherwise. Begin and end tokens come from the wrapped expression.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using Debug = System.Diagnostics.Debug;
namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrTrueTestExpression : IlrTestExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression expression;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTrueTestExpression(IlrExpression expr)
        {
            expression = expr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Simplify(IlrAndExpression expr)
        {
            expr.tests.Add(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override void Simplify(IlrOrExpression expr)
        {
            expr.tests.Add(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override void SimplifyNot(IlrAndExpression expr)
        {
            expr.tests.Add(new IlrFalseTestExpression(this));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SimplifyNot(IlrOrExpression expr)
        {
            expr.tests.Add(new IlrFalseTestExpression(this));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override Token GetBeginToken()
        {
            return expression.GetBeginToken();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override Token GetEndToken()
        {
            return expression.GetEndToken();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override IlrTest Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrValue value_ren = expression.GetValue(explorer);
            if (value_ren == null)
            {
                // A value that cannot be evaluated passes the expression's own errors to the
                // parser and produces no test.
                expression.InsertErrors(parser);
                return null;
            }
            IlrReflectClass cl = value_ren.GetReflectType();
            // The type check compares by reference against the reflect's boolean type, so only
            // that exact type object passes without conversion.
            if (ReferenceEquals(cl, parser.reflect.BooleanType()) == false)
            {
                // With autoboxing on and a type whose unboxed type is boolean, the value is
                // replaced by its unboxed form; any other type, or such a type with autoboxing
                // off, reports Typing.10 and returns null.
                if (parser.reflect.IsAutoboxing() && ReferenceEquals(IlrValue.UnboxType(cl), parser.reflect.BooleanType()))
                {
                    value_ren = value_ren.Unbox();
                }
                else
                {
                    String msg = IlrMessages.GetMessage("messages.Typing.10");
                    parser.reporter.InsertError(expression.GetError(parser, msg));
                    return null;
                }
            }
            IlrTest unary = new IlrUnaryTest(value_ren);
            SetSourceZone(explorer, unary);
            return unary;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override bool HasError()
        {
            // Only errors counted on the wrapped expression make this true, and a null expression
            // reports no error.
            return expression != null && expression.GetErrorCount() > 0;
        }
    }
}
