namespace Ilog.Rules.Model.Signature
{
    /// <summary>
    /// What identifies an artifact on the server and tells whether it changed.
    /// </summary>
    public interface IArtifactSignature
    {
        string Uuid { get; }

        /// <summary>
        /// The type the server files the artifact under.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// The kind of artifact, the class name of its model.
        /// </summary>
        string BaseType { get; }

        string QualifiedName { get; }

        string ProjectName { get; }

        /// <summary>
        /// The digest of the artifact's content, empty when unknown.
        /// </summary>
        string Checksum { get; }
    }
}
