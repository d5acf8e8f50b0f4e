/*
 * Represents a negated test. Simplification passes through the negation by calling the opposite
 * form on the inner test, and exploration wraps the inner result in an IlrNotTest.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>Represents a parsed 'not' test.</summary>
    /// <remarks>Represents a parsed 'not' test.</remarks>
    /// <exclude></exclude>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrFalseTestExpression : IlrTestExpression
    {
        /// <summary>The not token.</summary>
        /// <remarks>The not token.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token notToken;

        /// <summary>The test to negate.</summary>
        /// <remarks>The test to negate.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTestExpression expression;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFalseTestExpression(IlrTestExpression expr)
        {
            // This constructor leaves notToken null, so the begin token comes from the inner test.
            this.expression = expr;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFalseTestExpression(Token t, IlrTestExpression expr)
        {
            this.notToken = t;
            this.expression = expr;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void Simplify(IlrAndExpression expr)
        {
            // Simplifying a negation asks the inner test for its negated form, and SimplifyNot
            // does the reverse. For not(not(x)).Simplify, the calls go to not(x).SimplifyNot and
            // then to x.Simplify.
            this.expression.SimplifyNot(expr);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void Simplify(IlrOrExpression expr)
        {
            this.expression.SimplifyNot(expr);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SimplifyNot(IlrAndExpression expr)
        {
            this.expression.Simplify(expr);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SimplifyNot(IlrOrExpression expr)
        {
            this.expression.Simplify(expr);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken()
        {
            // A negation without its own token starts where the inner test starts.
            if (this.notToken == null)
            {
                return expression.GetBeginToken();
            }
            return notToken;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return expression.GetEndToken();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override ILOG.CoreRuleEngine.Factory.IlrTest Explore(IlrRuleExplorer explorer)
        {
            ILOG.CoreRuleEngine.Factory.IlrTest term = this.expression.Explore(explorer);
            // A null inner result gives a null here too, so no negation of a failed test is built.
            if (term == null)
            {
                return null;
            }
            ILOG.CoreRuleEngine.Factory.IlrTest notTest = new ILOG.CoreRuleEngine.Factory.IlrNotTest(term);
            // The zone set here is the negation's own span, from the not token when present to the
            // inner test's end.
            this.SetSourceZone(explorer, notTest);
            return notTest;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool HasError()
        {
            // A missing inner expression reports no error here; otherwise the inner test decides.
            return expression != null && expression.HasError();
        }
    }
}
