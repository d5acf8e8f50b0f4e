/*
 * Base for control actions made of a keyword and a closing semicolon, such as break. The two
 * tokens bound both the action zone it records for source support and the zone of any error it
 * reports.
 */
using ILOG.CoreRuleEngine.Data;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <exclude></exclude>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal abstract class IlrControlExpression : IlrActionExpression
  {
    /// <summary>
    /// First token of the action; it starts both the action zone and the zone of any error.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token keyword;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token semiColon;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrControlExpression(Token keyword, Token semiColon)
    {
      this.keyword = keyword;
      this.semiColon = semiColon;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetBeginToken()
    {
      return keyword;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetEndToken()
    {
      return semiColon;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
    {
      Token begin = keyword;
      Token end = semiColon;
      support.AddActionZone(parser.MakeSourceZone(begin, end));
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void NotifyError(IlrRuleExplorer explorer, string message)
    {
      IlrRulesetParser parser = explorer.parser;
      // The error covers the whole action and is tagged with the current definition and the parsed
      // section before the reporter stores it.
      IlrSourceZone zone = parser.MakeSourceZone(GetBeginToken(), GetEndToken());
      IlrParserError error = new IlrParserError(zone, message, parser.support, parser.currentDefinition);
      error.errorPlace = parser.currentParsedSection;
      parser.reporter.InsertError(error);
    }
  }
}
