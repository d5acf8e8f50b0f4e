using System;
using System.ComponentModel;

namespace ILOG.Rules
{
    /// <summary>
    /// A rule of a <see cref="RuleSet"/>, with the identity (uuid, package, name) of the rule it was compiled from.
    /// </summary>
    public class Rule
    {
        private readonly string[] artifact;
        private DecisionTable decisionTable;

        internal Rule(RuleSet ruleset, RuleBase rule)
        {
            this.artifact = RuleSet.DescribeArtifact(ruleset, rule.GetName(), rule.GetShortName(), rule.definitionPackage, rule.GetPropertyValue("Uuid"));
            object dtUuid = rule.GetPropertyValue("DtUuid");
            if (dtUuid != null)
                this.decisionTable = new DecisionTable(ruleset, new Guid(dtUuid.ToString()));
        }

        /// <summary>
        /// A rule described by the properties of its artifact (read by their names "Uuid", "Package" and "Name", or
        /// names ending with ":Uuid", ...), as a compiler knows it.
        /// </summary>
        public Rule(RuleSet ruleset, ICustomTypeDescriptor properties)
        {
            this.artifact = RuleSet.DescribeArtifact(properties);
        }

        /// <summary>
        /// A rule known by its uuid only, such as a row of a decision table.
        /// </summary>
        public Rule(RuleSet ruleset, Guid uuid)
        {
            this.artifact = new string[] { uuid.ToString(), "", "" };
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

        /// <summary>
        /// Gets the decision table the rule is a row of; null for any other rule.
        /// </summary>
        public DecisionTable DecisionTable
        {
            get { return decisionTable; }
        }

        public void SetDecisionTable(DecisionTable table)
        {
            decisionTable = table;
        }
    }
}
