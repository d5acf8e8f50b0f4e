using Ilog.Rules.Model.Dataaccess;
using Ilog.Rules.Model.Signature;
using Ilog.Rules.Synchronization.Remote;

namespace Ilog.Rules.Synchronization.Subscriber
{
    /// <summary>
    /// The local side of a synchronization with the server: its providers and the access to the
    /// server.
    /// </summary>
    public interface ISubscriberDelegate
    {
        bool IsSupervised(IArtifactSignature signature);

        ISignatureVariantTreeCache<BaseArtifactSignature> BuildBaseVariantTreeCache();

        ISignaturesProvider LocalSignaturesProvider { get; }

        IDataProvider LocalDataProvider { get; }

        IExtensionModelProvider LocalExtensionModelProvider { get; }

        IRemoteRuleModelDataAccess RemoteRuleModelDataAccess { get; }

        IBaseSignatureVariantStore BaseVariantTreeStore { get; }
    }
}
