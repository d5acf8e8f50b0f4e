namespace ILOG.Rules
{
    /// <summary>
    /// <p>
    /// This object represents a rule instance.
    /// <p>
    /// A <code>RuleInstance</code> is activated when the rule evaluates to
    /// true, given the working memory.
    /// </p>
    /// </summary>
    public class RuleInstanceStandAlone
    {
        private RuleEngineBase context;
        private string ruleName;
        /// <summary>
        /// The array is stored as passed and returned by GetObjects without copying.
        /// </summary>
        private object[] objects;
        
        // Prevent the user from using the default constructor
        private RuleInstanceStandAlone()
        {
            this.context = null;
            this.ruleName = null;
            this.objects = null;
        }

        /// <summary>
        /// All arguments are stored as given. GetRule needs a non-null context.
        /// </summary>
        public RuleInstanceStandAlone(RuleEngineBase context, string ruleName, object[] objects)
        {
            this.context = context;
            this.ruleName = ruleName;
            this.objects = objects;
        }

        /// <summary>
        /// Gets the Rule Engine context associated with this rule instance.
        /// </summary>
        /// <returns>The rule engine context.</returns>
        public RuleEngineBase GetContext()
        {
            return context;
        }

        /// <summary>
        /// Gets the name of the rule to which this rule instance refers.
        /// </summary>
        /// <returns>The name of the rule.</returns>
        /// <seealso cref="RuleBase.Name"> 
        /// </seealso>
        public string GetRuleName()
        {
            return ruleName;
        }

        /// <summary>
        /// Returns an array of JRules working memory objects that
        /// caused the rule to fire.
        /// </summary>
        /// <returns> An array of JRules working memory objects
        /// </returns>
        public object[] GetObjects()
        {
            return objects;
        }

        /// <summary>
        /// Returns the JRules rule from which the rule instance is
        /// derived.
        /// A rule is defined by a set of patterns and an action to execute
        /// if the conditions are met given the working memory.
        /// </summary>
        /// <returns> The JRules set of rule.</returns>
        public RuleBase GetRule()
        {
            // The rule is looked up by name in the context's current ruleset on every call, so it
            // reflects that ruleset rather than the one in use when this instance was created.
            RuleSetBase rulesettmp = context.GetRuleset();

            RuleBase tmp = rulesettmp.GetRule(ruleName);

            return tmp;
        }
    }
}
