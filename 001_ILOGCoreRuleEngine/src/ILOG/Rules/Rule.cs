using System;

namespace ILOG.Rules
{
    /// <summary>
    /// A rule of a <see cref="RuleSet"/>, with the identity (uuid, package, name) of the rule it was compiled from.
    /// </summary>
    public class Rule
    {
        private readonly string[] artifact;

        internal Rule(RuleSet ruleset, RuleBase rule)
        {
            this.artifact = RuleSet.DescribeArtifact(ruleset, rule.GetName(), rule.GetShortName(), rule.definitionPackage, rule.GetPropertyValue("Uuid"));
        }

        /// <summary>
        /// Gets the rule of a rule instance.
        /// </summary>
        public static Rule GetRule(RuleInstance instance)
        {
            return new Rule(instance.RuleEngine.RuleSet as RuleSet, instance.GetRule());
        }

        public Guid Uuid
        {
            get { return new Guid(artifact[0]); }
        }

        public string Package
        {
            get { return artifact[1]; }
        }

        public string Name
        {
            get { return artifact[2]; }
        }
    }
}
