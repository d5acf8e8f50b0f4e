/*
 * Builds an IlrExistsCondition for an exists class pattern. Its enumerator and tests are explored
 * inside paired BeginClassCondition/EndClassCondition and EnterBlock/ExitBlock calls. When an
 * opening parenthesis was parsed, the tests run in a declared code block that exposes the matched
 * object value, plus the event time value for events.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>Represents an "exists class" condition element.</summary>
    /// <remarks>Represents an "exists class" condition element.</remarks>
    /// <exclude></exclude>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrExistsClassExpression : IlrClassExpression
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExistsClassExpression(IlrTypeExpression type, IlrAndExpression selector)
            : base(type, selector)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override ILOG.CoreRuleEngine.Factory.IlrCondition Explore(IlrRuleExplorer explorer, ILOG.CoreRuleEngine.Factory.IlrReflectClass clazz)
        {
            ILOG.CoreRuleEngine.Factory.IlrExistsCondition condition = new ILOG.CoreRuleEngine.Factory.IlrExistsCondition(clazz);
            // The event flag is true only when an event keyword was parsed.
            condition.SetEventCondition(this.eventKeyword != null);
            ExploreEnumerator(explorer, condition);
            explorer.BeginClassCondition(condition);
            explorer.EnterBlock();
            IlrRulesetParser parser = explorer.parser;
            // A missing closing parenthesis makes the block end at opar.
            Token t = (this.cpar != null) ? this.cpar : this.opar;
            if (this.opar != null)
            {
                parser.DeclareCodeBlock(this.opar, t, this.cpar != null);
                ILOG.CoreRuleEngine.Factory.IlrValue val = explorer.GetObjectValue();
                parser.DeclareObjectValue(val);
                if (val.IsEvent())
                {
                    parser.DeclareTimeValue(explorer.GetEventTimeValue());
                }
            }
            ExploreTests(explorer);
            if (this.opar != null)
            {
                // The same opar test as above keeps EndCodeBlock paired with DeclareCodeBlock.
                parser.EndCodeBlock();
            }
            explorer.ExitBlock();
            explorer.EndClassCondition();
            return condition;
        }
    }
}
