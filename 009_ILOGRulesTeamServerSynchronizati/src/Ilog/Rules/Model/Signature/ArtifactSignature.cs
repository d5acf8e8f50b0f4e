namespace Ilog.Rules.Model.Signature
{
    /// <summary>
    /// The signature of a local artifact; the display name is the name of its type for people.
    /// </summary>
    public class ArtifactSignature : BaseArtifactSignature
    {
        public ArtifactSignature(string uuid, string checksum, string qualifiedName, string projectName, string displayName, string type)
            : base(uuid, checksum, qualifiedName, projectName, type, type)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; private set; }
    }
}
