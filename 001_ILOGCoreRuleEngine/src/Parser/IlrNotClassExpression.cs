/*
 * Turns a negated class pattern into a not-condition on the given class, marking it as an event
 * condition when the event keyword was present. Tests are explored inside a class-condition scope
 * and a block. The BeginClassCondition/EndClassCondition and EnterBlock/ExitBlock calls are nested
 * and must close in reverse order. When parentheses were written, a code block wraps the tests and
 * declares the matched object value, plus the event time for event objects.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Parser
{
	
	using IlrNotCondition = ILOG.CoreRuleEngine.Factory.IlrNotCondition;
	using IlrCondition = ILOG.CoreRuleEngine.Factory.IlrCondition;
	using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;
	
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrNotClassExpression : IlrClassExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrNotClassExpression(IlrTypeExpression type, IlrAndExpression selector)
            : base(type, selector)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrCondition Explore(IlrRuleExplorer explorer, IlrReflectClass clazz)
        {
            IlrNotCondition condition = new IlrNotCondition(clazz);
            condition.SetEventCondition(eventKeyword != null);
            // explore enumerator if exist
            ExploreEnumerator(explorer, condition);
            // explore local variables if exist
            explorer.BeginClassCondition(condition);
            explorer.EnterBlock();

            if (opar != null)
            {
                // Without a closing parenthesis, the opening one serves as both ends, and the last
                // argument tells the parser that the block is not closed.
                explorer.parser.DeclareCodeBlock(opar, cpar != null ? cpar : opar, cpar != null);
                var ov = explorer.GetObjectValue();
                explorer.parser.DeclareObjectValue(ov);
                if (ov.IsEvent())
                    explorer.parser.DeclareTimeValue(explorer.GetEventTimeValue());
            }
            // explore all tests of this group of sibbling tests
            ExploreTests(explorer);

            // The code block is ended before leaving the block and the class condition, matching
            // the order in which they were opened.
            if (opar != null)
            {
                explorer.parser.EndCodeBlock();
            }
            explorer.ExitBlock();
            explorer.EndClassCondition();
            return condition;
        }
    }
}
#pragma warning restore 1591
