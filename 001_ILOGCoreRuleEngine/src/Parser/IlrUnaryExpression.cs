/*
 * Builds the value of a unary operator applied to one operand expression, with kind choosing how
 * the operand is read. For kinds 10, 11 and 12 the operand is evaluated as an ordinary value, and
 * the rule explorer's helper may supply a value in place of the default. Every other kind needs
 * the operand as an assignable value. The default result is an IlrUnaryValue, which is rejected
 * with Expr.10 when it has no operator. GetValueAsStatement reuses GetValue and accepts its result
 * only when that result is itself a statement and kind is not 12.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Reflect;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using Debug = System.Diagnostics.Debug;
namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrUnaryExpression : IlrExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token operat;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int kind;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression first;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrUnaryExpression(Token operat, int kind, IlrExpression expr)
        {
            this.operat = operat;
            this.kind = kind;
            first = expr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetBeginToken()
        {
            return operat;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return first.GetEndToken();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrValue GetValue(IlrRuleExplorer explorer)
        {
            IlrValue valueExpr = null;
            if (kind == 12 || kind == 10 || kind == 11)
            {
                valueExpr = first.GetValue(explorer);
            }
            else
            {
                // Other kinds read the operand through GetValueAsAssignable, so an operand that
                // yields no assignable value ends in null here and takes the error path below.
                valueExpr = (IlrValue)first.GetValueAsAssignable(explorer);
            }
            if (valueExpr == null)
            {
                AddErrors(first);
                return null;
            }
            IlrFactoryHelper helper = explorer.helper;
            // A missing helper, or a helper that returns null for the kind, falls through to the
            // default IlrUnaryValue.
            if (helper != null)
            {
                if (kind == 12 || kind == 10 || kind == 11)
                {
                    IlrValue valueExprMin = helper.GetUnaryValue(kind, valueExpr);
                    if (valueExprMin != null)
                    {
                        return valueExprMin;
                    }
                }
            }
            IlrUnaryValue @out = new IlrUnaryValue(kind, valueExpr);
            // An IlrUnaryValue without an operator is reported with Expr.10, and null is returned
            // instead of the value.
            if (@out.GetOperator() == null)
            {
                IlrRulesetParser parser = explorer.parser;
                String msg = IlrMessages.GetMessage("messages.Expr.10");
                MakeError(parser, msg);
                return null;
            }
            return @out;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrStatement GetValueAsStatement(IlrRuleExplorer explorer)
        {
            IlrValue valueAssign = GetValue(explorer);
            if (valueAssign == null)
            {
                return null;
            }
            // For example, a kind 12 result is always rejected with Lang.30, even when the value
            // is an IlrStatement, and for other kinds a helper-supplied value that is not an
            // IlrStatement is rejected the same way.
            if (valueAssign is IlrStatement && kind != 12)
            {
                return (IlrStatement)valueAssign;
            }
            String msg = IlrMessages.GetMessage("messages.Lang.30");
            MakeError(explorer.parser, msg);
            return null;
        }
    }
}
