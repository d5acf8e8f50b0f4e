/*
 * Builds a test for whether a field value is known or unknown, with the unknown flag choosing
 * which form. Explore accepts only an evaluated value that is an IlrFieldValue and wraps it with
 * the flag in an IlrUnknownTest. A value that cannot be evaluated, or a value of any other kind,
 * gives an error and null. The Simplify overloads add the test unchanged to the enclosing and/or
 * expression's list, and the SimplifyNot overloads add it negated through IlrFalseTestExpression.
 * The source span runs from the value's first token to the predicate token.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using Debug = System.Diagnostics.Debug;
namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrUnknownTestExpression : IlrTestExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression value_ren;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token pred;

        /// <summary>
        /// Whether it's a 'known' or 'unknown'
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool unknown;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrUnknownTestExpression(IlrExpression value_ren, Token pred, bool unknown)
        {
            this.value_ren = value_ren;
            this.pred = pred;
            this.unknown = unknown;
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
            return value_ren.GetBeginToken();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return pred;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrTest Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrErrorReporter reporter = parser.reporter;
            IlrValue value_ren = this.value_ren.GetValue(explorer);
            if (value_ren == null)
            {
                this.value_ren.InsertErrors(parser);
            }
            if (value_ren == null)
            {
                return null;
            }
            // Any value other than an IlrFieldValue is rejected. The message is Expr.14 when
            // unknown is true and Expr.15 when it is false, and it is placed over the value
            // expression's own tokens.
            if (!(value_ren is IlrFieldValue))
            {
                String msg = null;
                if (unknown)
                {
                    msg = IlrMessages.GetMessage("messages.Expr.14");
                }
                else
                {
                    msg = IlrMessages.GetMessage("messages.Expr.15");
                }
                Token begin = this.value_ren.GetBeginToken();
                Token end = this.value_ren.GetEndToken();
                IlrSourceZone zone = parser.MakeSourceZone(begin, end);
                reporter.InsertError(new IlrParserError(zone, msg, parser.support, parser.currentDefinition));
                return null;
            }
            // The unknown flag is passed through unchanged, so the same test type serves both the
            // known and the unknown form.
            IlrTest @out = new IlrUnknownTest(value_ren, unknown);
            SetSourceZone(explorer, @out);
            return @out;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override bool HasError()
        {
            // Only errors counted on the value expression are considered, and a null value
            // expression gives false.
            return value_ren != null && value_ren.GetErrorCount() > 0;
        }
    }
}
