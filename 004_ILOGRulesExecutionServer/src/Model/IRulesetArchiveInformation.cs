namespace ILOG.Rules.ExecutionServer.Model
{
    /// <summary>
    /// A deployed ruleset as the persistence service delivers it: its archive, properties, display name and
    /// description.
    /// </summary>
    public interface IRulesetArchiveInformation
    {
        /// <summary>
        /// The archive of the ruleset, a <see cref="ILOG.Rules.Engine.Archive.RulesetArchive"/>.
        /// </summary>
        object GetRulesetArchive();

        IRulesetArchiveProperties GetProperties();

        string GetDisplayName();

        string GetDescription();
    }
}
