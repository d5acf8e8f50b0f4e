/*
 * States of a rule artifact; the default value zero is DoesNotExist.
 */
namespace ILOG.Rules.TeamServer.Synchronization
{
    public enum RuleArtifactState
    {
        DoesNotExist = 0,
        Created = 1,
        Deleted = 2,
        Modified = 3,
        Unchanged = 4
    }
}
