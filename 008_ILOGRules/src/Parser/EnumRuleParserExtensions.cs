/*
 * Filters RuleParser sequences by definition name, by culture, or by both.
 */
using System.Globalization;
using System.Linq;
using System.Collections.Generic;

namespace ILOG.Rules.Parser
{
    public static class EnumRuleParserExtensions
    {
        public static IEnumerable<RuleParser> Parsers(this IEnumerable<RuleParser> parsers, string definition)
        {
            return parsers.Where(p => p.BrlParser.GetDefinition().GetName() == definition);
        }

        public static IEnumerable<RuleParser> Parsers(this IEnumerable<RuleParser> parsers, CultureInfo ci)
        {
            // Cultures are compared by LCID, so two distinct CultureInfo objects for the same
            // culture match.
            return parsers.Where(p => p.Culture.LCID == ci.LCID);
        }

        public static RuleParser FirstOrDefault(this IEnumerable<RuleParser> parsers, CultureInfo ci, string definition)
        {
            // The extra arguments keep this from hiding LINQ's FirstOrDefault. The call inside
            // uses LINQ's predicate overload and returns the default value when nothing matches.
            return parsers.FirstOrDefault(p => p.Culture.LCID == ci.LCID && p.BrlParser.GetDefinition().GetName() == definition);
        }

        public static bool Any(this IEnumerable<RuleParser> parsers, CultureInfo ci, string definition)
        {
            return parsers.Any(p => p.Culture.LCID == ci.LCID && p.BrlParser.GetDefinition().GetName() == definition);
        }
    }
}
