using System;
using System.Runtime.InteropServices;
using ILOG.Rules.TeamServer.Synchronization;

namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    /// <summary>
    /// Base result returned by synchronization requests
    /// </summary>
    [ComVisible(false)]
    public class SynchronizationRequestResult
    {
        public string Error { set; get; }
        public Exception ErrorCause { set; get; }
    }

    /// <summary>
    /// Result of a call to InitializeTeamServer
    /// </summary>
    [ComVisible(false)]
    public class InitializeTeamServerResult : SynchronizationRequestResult, ITeamServerInitializationResult
    {
        /// <summary>
        /// Starts at None, so a result whose Permission is never set grants no publish, create or
        /// update rights.
        /// </summary>
        TeamServerPermision _permission = TeamServerPermision.None;

        /// <summary>
        /// Publishing needs FullAccess or ReadAndContribute, creating a document library needs
        /// FullAccess, and updating needs any permission other than None.
        /// </summary>
        public bool CanPublish { get { return _permission == TeamServerPermision.FullAccess || _permission == TeamServerPermision.ReadAndContribute; } }
        public bool CanCreateNewDocLib { get { return _permission == TeamServerPermision.FullAccess; } }
        public bool CanUpdate { get { return !(_permission == TeamServerPermision.None); } }

        public bool TeamServerRepositoryExists { get; set; }
        public TeamServerPermision Permission { get { return _permission; } set { _permission = value; } }

        /// <summary>
        /// Name of the document library or the team server repository 
        /// </summary>
        public string TargetName { get; set; }
    }

    /// <summary>
    /// Result of a call to PerformFirstPublishAction
    /// </summary>
    [ComVisible(false)]
    public class FirstPublishActionResult : SynchronizationRequestResult
    {
        public bool Cancelled { get; set; }
    }

    /// <summary>
    /// Base result returned by synchronization requests
    /// </summary>
    [ComVisible(false)]
    public class SynchronizeOperationResult : SynchronizationRequestResult
    {
        public SynchronizeOperationResult(string summary)
        {
            this.Summary = summary;
            // A new result reports no restart and no cancellation until the caller sets these
            // flags.
            this.MustRestart = false;
            this.Cancelled = false;
        }

        public string Summary { get; private set; }
        public bool MustRestart { get; set; }
        public bool Cancelled { get; set; }
    }
}
