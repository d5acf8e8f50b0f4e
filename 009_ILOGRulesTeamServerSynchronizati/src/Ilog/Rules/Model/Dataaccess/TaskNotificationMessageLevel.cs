namespace Ilog.Rules.Model.Dataaccess
{
    /// <summary>
    /// The level of a task message.
    /// </summary>
    public enum TaskNotificationMessageLevel
    {
        infos = 0,
        warning = 1,
        error = 2,
        progress = 3
    }
}
