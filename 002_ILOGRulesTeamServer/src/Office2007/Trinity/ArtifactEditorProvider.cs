/*
 * Two paired delegates: one receives a RuleParser to save, the other returns one.
 */
namespace ILOG.Rules.TeamServer.Office2007.Trinity
{
    public delegate void SaveRuleParserIntoContextHandler(ILOG.Rules.Parser.RuleParser parser);
    public delegate ILOG.Rules.Parser.RuleParser LoadRuleParserFromContextHandler();
}
