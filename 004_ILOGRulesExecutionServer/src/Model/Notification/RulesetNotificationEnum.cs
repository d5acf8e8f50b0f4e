namespace ILOG.Rules.ExecutionServer.Model.Notification
{
    /// <summary>
    /// The changes of the deployed rulesets that the execution unit is told of.
    /// </summary>
    public enum RulesetNotificationEnum
    {
        INVALIDATE_ALL,
        ADD,
        REMOVE,
        UPDATE,
        UPDATE_PROPERTIES
    }
}
