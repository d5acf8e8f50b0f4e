using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Parts of a rule: its conditions, its actions and its else actions. They are the kinds of the
    /// rule code blocks and the place of errors found in them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class RuleParameterHandler
    {
        internal const int RULE_PART = IlrParserError.CONDITION_PART;
        internal const int ACTION_PART = IlrParserError.ACTION_PART;
        internal const int ELSE_PART = 2;
    }
}
