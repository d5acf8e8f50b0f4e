namespace ILOG.Rules.ExecutionServer.Model
{
    /// <summary>
    /// Keys and values of the ruleset properties.
    /// </summary>
    public static class IRulesetArchivePropertiesFields
    {
        public const string KEY_STATUS = "status";

        public const string VALUE_STATUS_DISABLED = "disabled";
    }
}
