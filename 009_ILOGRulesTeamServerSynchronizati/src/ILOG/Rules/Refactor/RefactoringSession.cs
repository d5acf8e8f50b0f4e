using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.Parser;

namespace ILOG.Rules.Refactor
{
  /// <summary>
  /// The rule parsers of a session, by culture.
  /// </summary>
  public class RefactoringSession
  {
    readonly Dictionary<string, RuleParser> _parsers = new Dictionary<string, RuleParser>();

    /// <summary>
    /// True when the parsers are kept past the end of the session that made them.
    /// </summary>
    public bool Maintained { get; private set; }

    public void AddToCache(RuleParser[] parsers)
    {
      foreach (RuleParser parser in parsers)
      {
        _parsers[parser.Culture.Name] = parser;
      }
    }

    public void MaintainRuleParserCache()
    {
      Maintained = true;
    }

    /// <summary>
    /// The parser of the culture; null without one.
    /// </summary>
    public RuleParser GetRuleParser(CultureInfo culture)
    {
      RuleParser parser;
      return _parsers.TryGetValue(culture.Name, out parser) ? parser : null;
    }
  }
}
