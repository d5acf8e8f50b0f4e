using System;
using ILOG.Rules.Model;

namespace ILOG.Rules.Query
{
    public static class RuleQueryUtilities
    {
        /// <summary>
        /// The artifacts whose properties meet the criteria.
        /// </summary>
        public static RuleArtifactCollection FindRuleArtifacts(RuleArtifactCollection artifacts, RuleQueryCriteriaCollection criteria, bool matchAnyCriteria)
        {
            // A new collection: artifacts keep their input order, and the input is left unchanged.
            RuleArtifactCollection result = new RuleArtifactCollection();
            foreach (RuleArtifact artifact in artifacts)
            {
                // matchAnyCriteria is passed through to the criteria's own Validate.
                if (criteria.Validate(artifact.Properties, matchAnyCriteria))
                {
                    result.Add(artifact);
                }
            }
            return result;
        }
    }
}
