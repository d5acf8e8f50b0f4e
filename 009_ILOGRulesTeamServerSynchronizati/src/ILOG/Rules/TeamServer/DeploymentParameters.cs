namespace ILOG.Rules.TeamServer
{
    public class DeploymentParameters
    {
        /// <summary>
        /// Indicates whether or not the rule properties must be serialized in the Ruleset artifact.
        /// </summary>
        public bool EmbedRuleProperties
        {
            get { return _embedRuleProperties; }
            set { _embedRuleProperties = value; }
        }
        /// <summary>
        /// Defaults to true, so rule properties are embedded unless a caller turns it off.
        /// </summary>
        private bool _embedRuleProperties = true;


    }
}
