/*
 * Permission levels; FullAccess equals Create (0) and ReadAndContribute equals Write (1).
 */
namespace ILOG.Rules.TeamServer.Synchronization
{
    public enum TeamServerPermision
    {
        Create = 0,
        Write = 1,
        Read = 2,
        None = 3,
        FullAccess = Create,
        ReadAndContribute = Write
    }
}
