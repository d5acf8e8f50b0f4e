namespace ILOG.Rules
{
    /// <summary>
    /// Handles the ruleflow and task events of a <see cref="RuleEngine"/>.
    /// </summary>
    public delegate void RuleflowEventHandler(object sender, RuleflowEventArgs args);
}
