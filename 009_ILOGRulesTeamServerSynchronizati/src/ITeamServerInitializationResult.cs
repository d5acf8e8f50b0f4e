using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization
{
    /// <summary>
    /// Outcome of connecting: whether the repository exists, the user's permission, and the target
    /// name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ITeamServerInitializationResult
    {
        /// <summary>
        /// Informs whether the repository exists
        /// </summary>
        bool TeamServerRepositoryExists { get; set; }
        /// <summary>
        /// Retrieves the permissions on the Team Server 
        /// </summary>
        TeamServerPermision Permission { get; set; }
        /// <summary>
        /// The name of the Team Server to be connected to
        /// </summary>
        string TargetName { get; set; }
    }
}
