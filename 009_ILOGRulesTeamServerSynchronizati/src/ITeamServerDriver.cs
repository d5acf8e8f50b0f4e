/*
 * A repository driver extended with Team Server checks. It adds user permission flags, an
 * existence flag, an emptiness flag, a name, and an initialization call that returns a string.
 */
using System;

namespace ILOG.Rules.TeamServer.Synchronization
{
    public interface ITeamServerDriver : IRepositoryDriver, IDisposable
    {
        bool CanUserAddItemsToTeamServer { get; }
        bool CanUserCreateTeamServer { get; }
        bool CanUserEditItemsInTeamServer { get; }
        bool CanUserReadItemsInTeamServer { get; }
        bool DoesTeamServerExist { get; }
        string InitializeTeamServer();

        bool IsEmpty { get; }
        string Name { get;}
    }
}
