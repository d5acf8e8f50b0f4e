using Ilog.Rules.Model;

namespace Ilog.Rules.Synchronization
{
    /// <summary>
    /// An artifact read from the server, with the signature the server gives it.
    /// </summary>
    public class RemoteArtifact
    {
        public RemoteArtifact(IArtifact artifact, RemoteArtifactSignature signature)
        {
            Artifact = artifact;
            Signature = signature;
        }

        public IArtifact Artifact { get; private set; }

        public RemoteArtifactSignature Signature { get; private set; }
    }
}
