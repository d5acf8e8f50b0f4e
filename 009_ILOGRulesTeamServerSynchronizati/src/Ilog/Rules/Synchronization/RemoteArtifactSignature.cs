using Ilog.Rules.Model.Signature;

namespace Ilog.Rules.Synchronization
{
    /// <summary>
    /// The signature of an artifact as the server lists it.
    /// </summary>
    public class RemoteArtifactSignature : BaseArtifactSignature
    {
        public RemoteArtifactSignature(string uuid, string checksum, string qualifiedName, string projectName, string type, string baseType)
            : base(uuid, checksum, qualifiedName, projectName, type, baseType)
        {
        }
    }
}
