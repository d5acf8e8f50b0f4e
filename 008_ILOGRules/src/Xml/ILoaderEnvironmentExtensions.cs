/*
 * Overloads of GetRuleParser that fill in the defaults for an ILoaderEnvironment: the
 * environment's current culture and a fixed default definition path. Each overload passes its
 * values to the environment's two-argument GetRuleParser.
 */
using System.Globalization;
using ILOG.Rules.Parser;

namespace ILOG.Rules.Xml
{
    /// <include file='Documentation/ILOG.Rules.Xml.API.xml' path='ILOG.Rules.Xml.ILoaderEnvironmentExtensions/Overview/*'/>
    public static class ILoaderEnvironmentExtensions
    {
        /// <include file='Documentation/ILOG.Rules.Xml.API.xml' path='ILOG.Rules.Xml.ILoaderEnvironmentExtensions/Methods/GetRuleParser/*'/>
        public static RuleParser GetRuleParser(this ILoaderEnvironment env)
        {
            // Uses the environment's current culture together with the default definition path.
            return env.GetRuleParser(env.CurrentCulture, "ILOG/Rules/Brl/Bal60/bal");
        }

        /// <include file='Documentation/ILOG.Rules.Xml.API.xml' path='ILOG.Rules.Xml.ILoaderEnvironmentExtensions/Methods/GetRuleParser/*'/>
        public static RuleParser GetRuleParser(this ILoaderEnvironment env, CultureInfo ci)
        {
            // Keeps the default definition path but uses the culture given by the caller.
            return env.GetRuleParser(ci, "ILOG/Rules/Brl/Bal60/bal");
        }

        /// <include file='Documentation/ILOG.Rules.Xml.API.xml' path='ILOG.Rules.Xml.ILoaderEnvironmentExtensions/Methods/GetRuleParser/*'/>
        public static RuleParser GetRuleParser(this ILoaderEnvironment env, string definition)
        {
            // Keeps the environment's current culture but uses the definition path given by the
            // caller.
            return env.GetRuleParser(env.CurrentCulture, definition);
        }
    }
}
