namespace Ilog.Rules.Model
{
    /// <summary>
    /// A ruleset parameter of a rule project.
    /// </summary>
    public interface IRulesetParameter
    {
        string Name { get; }

        string Type { get; }

        /// <summary>
        /// IN, OUT or IN_OUT.
        /// </summary>
        string Direction { get; }
    }
}
