/*
 * Actions synchronization can apply to an artifact; the default value zero is None.
 */
namespace ILOG.Rules.TeamServer.Synchronization
{
    public enum RuleArtifactSynchronizeAction
    {
        None = 0,
        Synchronize = 1,
        Delete = 2,
        Copy = 3,
        Deactivate = 4,
        Duplicate = 5
    }
}
