namespace Ilog.Rules.Model.Signature
{
    /// <summary>
    /// A signature held as values.
    /// </summary>
    public abstract class BaseArtifactSignature : IArtifactSignature
    {
        /// <summary>
        /// Values are set only here, and the private setters keep them fixed afterwards. Nulls are
        /// taken as given.
        /// </summary>
        protected BaseArtifactSignature(string uuid, string checksum, string qualifiedName, string projectName, string type, string baseType)
        {
            Uuid = uuid;
            Checksum = checksum;
            QualifiedName = qualifiedName;
            ProjectName = projectName;
            Type = type;
            BaseType = baseType;
        }

        public string Uuid { get; private set; }

        public string Checksum { get; private set; }

        public string QualifiedName { get; private set; }

        public string ProjectName { get; private set; }

        public string Type { get; private set; }

        public string BaseType { get; private set; }
    }
}
