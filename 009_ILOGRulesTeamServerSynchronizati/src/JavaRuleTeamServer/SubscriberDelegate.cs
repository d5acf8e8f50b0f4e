/*
 * Hands a synchronization subscriber the local signature, data and extension-model providers given
 * to the constructor. It also builds a message-based remote data access object over a new
 * RemoteProvider. It reports no artifact as supervised.
 */
namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer {
  using System;
  using Ilog.Rules.Synchronization.Subscriber;
  using Ilog.Rules.Model.Dataaccess;
  using Ilog.Rules.Model.Signature;
  using Ilog.Rules.Synchronization;
  using Ilog.Rules.Synchronization.Remote;

  public class SubscriberDelegate : ISubscriberDelegate {
    private readonly IDataProvider _localDataProvider;

    private readonly IExtensionModelProvider _localExtensionModelProvider;
    private readonly ISignaturesProvider _localSignaturesProvider;

    public SubscriberDelegate(ISignaturesProvider localSignaturesProvider, IDataProvider localDataProvider,
                               IExtensionModelProvider localExtensionModelProvider) {
      _localDataProvider = localDataProvider;
      _localSignaturesProvider = localSignaturesProvider;
      _localExtensionModelProvider = localExtensionModelProvider;
    }

    #region SubscriberDelegate Members

    /// <summary>
    /// Returns false for every signature, whatever its content.
    /// </summary>
    public bool IsSupervised(IArtifactSignature signature) {
      return false;
    }

    public ISignatureVariantTreeCache<BaseArtifactSignature> BuildBaseVariantTreeCache() {
      throw new NotImplementedException();
    }


    public ISignaturesProvider LocalSignaturesProvider {
      get {
        return _localSignaturesProvider;
      }
    }


    public IDataProvider LocalDataProvider {
      get {
        return _localDataProvider;
      }
    }


    public IExtensionModelProvider LocalExtensionModelProvider {
      get {
        return _localExtensionModelProvider;
      }
    }


    /// <summary>
    /// Each read builds a new RemoteProvider and a new access object, so two reads give two
    /// separate instances. Both share the extension model provider that was passed to the
    /// constructor.
    /// </summary>
    public IRemoteRuleModelDataAccess RemoteRuleModelDataAccess {
      get {
        RemoteProvider provider = new RemoteProvider();
        MessageBasedRemoteDataAccess remoteAccess = new MessageBasedRemoteDataAccess(provider, LocalExtensionModelProvider);
        return remoteAccess;
      }
    }


    public IBaseSignatureVariantStore BaseVariantTreeStore {
      get {
        throw new NotImplementedException();
      }
    }

    #endregion
  }
}
