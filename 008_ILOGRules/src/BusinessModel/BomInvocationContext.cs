namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Represents an invocation context for executing rules. An invocation context
    /// contains arguments needed for executing self-invocation xml rules
    /// which are written directly from the BOM.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The rule set parameter style is 'DefaultParameterStyle', or 'RuleInstancePlusName'.
    /// </para>
    /// </remarks>
    public class BomInvocationContext
    {
        string _ruleEngineArg;
        string _ruleInstanceArg;
        string _instanceName;
        string[] _args;

        /// <summary>
        /// Creates a new instance of <see cref="BomInvocationContext"/>.
        /// </summary>
        /// <param name="ruleEngineArg">Name of the rule engine argument.</param>
        /// <param name="ruleInstanceArg">Name of the rule instance argument.</param>
        /// <param name="instanceName">Name of the BOM variable containing the rule instance.</param>
        /// <param name="args">All the rule set parameters whose name is different of ruleSetargName and ruleInstanceArg. Can be null.</param>
        public BomInvocationContext(string ruleEngineArg,
                                    string ruleInstanceArg,
                                    string instanceName,
                                    params string[] args)
        {
            _ruleEngineArg = ruleEngineArg;
            _ruleInstanceArg = ruleInstanceArg;
            _instanceName = instanceName;
            // The parameter array is stored without copying, so changes by the caller are visible
            // through Args.
            _args = args;
        }

        /// <summary>
        /// Gets the name of the rule engine argument.
        /// </summary>
        /// <value>The name of the rule engine argument, or null.</value>
        public string RuleEngineArg
        {
            get { return _ruleEngineArg; }
        }

        /// <summary>
        /// Gets the name of the rule instance argument.
        /// </summary>
        /// <value>The name of the rule instance argument, or null.</value>
        public string RuleInstanceArg
        {
            get { return _ruleInstanceArg; }
        }

        /// <summary>
        /// Gets the name of the variable holding the rule instance.
        /// </summary>
        /// <value>The name of the variable holding the rule instance, or null.</value>
        public string InstanceName
        {
            get { return _instanceName; }
        }

        /// <summary>
        /// Gets the rule set parameters at the end of the signature of
        /// the self-invocation rule. Can be null.
        /// </summary>
        /// <remarks>Rule set parameters can be object variables, verbalization metadata with variable.</remarks>
        public string[] Args
        {
            get { return _args; }
        }
    }
}
