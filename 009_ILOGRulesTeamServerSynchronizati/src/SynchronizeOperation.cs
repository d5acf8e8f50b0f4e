/*
 * Kind of synchronization run: first publish, publish, or update.
 */
namespace ILOG.Rules.TeamServer.Synchronization
{
    public enum SynchronizeOperation
    {
        FirstPublish = 0,
        Publish = 1,
        Update = 2
    }
}
