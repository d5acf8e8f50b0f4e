using Ilog.Rules.Model.Dataaccess;

namespace Ilog.Rules.Synchronization.Remote
{
    /// <summary>
    /// Carries messages to the server and brings back its answers.
    /// </summary>
    public interface IRemoteAccessProvider
    {
        bool IsConnected();

        bool Connect(SyncConfiguration configuration);

        bool Disconnect();

        SyncConfiguration Configuration { get; set; }

        /// <summary>
        /// Sends a message and returns the answer, or null when the server could not be reached.
        /// </summary>
        string Invoke(string message, ITaskNotification monitor);
    }
}
