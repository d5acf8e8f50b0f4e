using System;
using System.ComponentModel;

namespace ILOG.Rules
{
    /// <summary>
    /// A decision table whose rows are rules of a <see cref="RuleSet"/>, with the identity (uuid, package, name) of
    /// its artifact.
    /// </summary>
    public class DecisionTable
    {
        private readonly string[] artifact;

        public DecisionTable(RuleSet ruleset, ICustomTypeDescriptor properties)
        {
            this.artifact = RuleSet.DescribeArtifact(properties);
        }

        internal DecisionTable(RuleSet ruleset, Guid uuid)
        {
            this.artifact = new string[] { uuid.ToString(), "", "" };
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
