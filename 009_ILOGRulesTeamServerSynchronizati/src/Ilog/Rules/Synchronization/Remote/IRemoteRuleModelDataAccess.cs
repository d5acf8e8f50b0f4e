using System.Collections.Generic;
using System.Xml.Schema;
using Ilog.Rules.Model;
using Ilog.Rules.Model.Dataaccess;
using Ilog.Rules.Model.Signature;

namespace Ilog.Rules.Synchronization.Remote
{
    /// <summary>
    /// The rule projects of the server: listed, read and written. A null notification means
    /// nobody watches the task.
    /// </summary>
    public interface IRemoteRuleModelDataAccess
    {
        bool Connect(SyncConfiguration configuration);

        bool IsConnected();

        bool Disconnect();

        SyncConfiguration Configuration { get; }

        ICollection<string> AllProjectNames(ITaskNotification notification);

        ICollection<RemoteArtifactSignature> CollectSignatures(IArtifactsSelector selector, ITaskNotification notification);

        ICollection<RemoteArtifact> Update(IArtifactsSelector selector, ITaskNotification notification);

        /// <summary>
        /// Stores the added and modified artifacts and removes the others; returns the new
        /// signatures of the stored ones.
        /// </summary>
        ICollection<RemoteArtifactSignature> Publish(ICollection<IArtifact> added, ICollection<IArtifact> modified,
            ICollection<IArtifactSignature> removed, ITaskNotification notification);

        /// <summary>
        /// Creates a project with its properties and first artifacts; returns their signatures.
        /// </summary>
        ICollection<RemoteArtifactSignature> CheckinProject(string projectName, IDictionary<string, string> properties,
            ICollection<IArtifact> artifacts, ITaskNotification notification);

        /// <summary>
        /// The locale in which the server keeps its artifacts, such as en_US.
        /// </summary>
        string GetPersistenceLocale(ITaskNotification notification);

        XmlSchemaSet FetchExtensionModel(ITaskNotification notification);

        /// <summary>
        /// Sends the extension schemas; false when the server refuses them, with the differences
        /// as messages.
        /// </summary>
        bool PushExtensionModel(XmlSchemaSet schemas, ITaskNotification notification);
    }
}
