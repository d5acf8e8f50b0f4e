/*
 * Builds an IlrEvaluateCondition from a parsed eval condition. Each of its tests is explored
 * between the explorer's BeginEvaluateCondition and EndEvaluateCondition calls, inside a code
 * block declared on its parentheses. If at least one test is produced but the rule has no simple
 * condition, it reports a message at the eval keyword.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>Represents a parsed evaluate condition.</summary>
    /// <remarks>Represents a parsed evaluate condition.</remarks>
    /// <exclude></exclude>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrEvaluateExpression : IlrConditionExpression
    {
        /// <summary>The 'eval' token.</summary>
        /// <remarks>The 'eval' token.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token evaluateToken;

        /// <summary>The expression selection.</summary>
        /// <remarks>The expression selection.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrAndExpression selector;

        /// <summary>Optional left parenthesis.</summary>
        /// <remarks>Optional left parenthesis.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token opar;

        /// <summary>Optional right parenthesis.</summary>
        /// <remarks>Optional right parenthesis.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token cpar;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrEvaluateExpression(Token t, IlrAndExpression selector_0)
        {
            // The selector may be null here and replaced later through SetTests.
            this.evaluateToken = t;
            this.selector = selector_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetTests(IlrAndExpression tests)
        {
            this.selector = tests;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override ILOG.CoreRuleEngine.Factory.IlrCondition Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            ILOG.CoreRuleEngine.Data.IlrSourceSupport sourceSupport = parser.support;
            IlrErrorReporter reporter = parser.reporter;
            ILOG.CoreRuleEngine.Factory.IlrEvaluateCondition condition = new ILOG.CoreRuleEngine.Factory.IlrEvaluateCondition(parser.reflect);
            bool hasTest = false;
            if (this.selector != null)
            {
                // Simplify is called before tests.Count is read, so the loop walks the simplified
                // list.
                this.selector.Simplify();
                int n = selector.tests.Count;
                {
                    // Without a closing parenthesis the block runs from opar to opar, and the last
                    // argument is false.
                    parser.DeclareCodeBlock(this.opar, (this.cpar != null) ? this.cpar : this.opar, this.cpar != null);
                    explorer.BeginEvaluateCondition(condition);
                    for (int i = 0; i < n; i++)
                    {
                        IlrTestExpression tst = (IlrTestExpression)this.selector.tests[i];
                        // A test that explores to null is skipped; if every test is skipped,
                        // hasTest stays false and no message is reported.
                        ILOG.CoreRuleEngine.Factory.IlrTest cond = tst.Explore(explorer);
                        if (cond != null)
                        {
                            explorer.AddTest(cond);
                            hasTest = true;
                        }
                    }
                    explorer.EndEvaluateCondition();
                    // Blocks close in reverse order of opening: the evaluate condition first, then
                    // the code block.
                    parser.EndCodeBlock();
                }
            }
            // If eval condition without conditions, bring warning
            if (hasTest)
            {
                // The scan stops at the first IlrSimpleCondition found among the rule's
                // conditions.
                ILOG.J2CsMapping.Collections.IIterator iterator = explorer.rule.EnumerateConditions();
                bool hasSimpleCondition = false;
                while (iterator.HasNext())
                {
                    if (iterator.Next() is ILOG.CoreRuleEngine.Factory.IlrSimpleCondition)
                    {
                        hasSimpleCondition = true;
                        break;
                    }
                }
                if (!hasSimpleCondition)
                {
                    Token tkn = this.evaluateToken;
                    string msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("messages.Rule.14");
                    ILOG.CoreRuleEngine.Data.IlrSourceZone sourceZone = parser.MakeSourceZone(tkn);
                    IlrParserError warning = new IlrParserError(sourceZone, msg, sourceSupport, parser.currentDefinition);
                    // The entry records the section being parsed and is added through InsertError
                    // at the eval token's zone.
                    warning.errorPlace = parser.currentParsedSection;
                    reporter.InsertError(warning);
                }
            }
            // The condition is returned even when it received no tests.
            return condition;
        }
    }
}
