using System;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization {
    /// <summary>
    /// This policy class builds one large document for all packages.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TeamServerDocumentNewArtifactInOneDocumentPolicy : TeamServerDocumentNewArtifactPolicyBase {

        /// <summary>
        /// The serialization name.
        /// </summary>
        public const string SerializationName = "AllInOne";

        /// <summary>
        /// Initializes a new instance of the <see cref="TeamServerDocumentNewArtifactInOneDocumentPolicy"/> class.
        /// </summary>
        /// <param name="defaultName">The default artifact name.</param>
        [CLSCompliant(false)]
        public TeamServerDocumentNewArtifactInOneDocumentPolicy(string defaultName) : base(defaultName) {
        }

        /// <summary>
        /// Gets the serialization name.
        /// </summary>
        /// <value>The serialization name.</value>
        public override string Name { get { return SerializationName; } }

        /// <summary>
        /// Computes the artifact container name associated with a project artifact.
        /// </summary>
        /// <param name="descriptor">The rule artifact descriptor.</param>
        /// <param name="driver">The driver used to compute the artifact file.</param>
        /// <returns>The container name.</returns>
        public override RuleArtifactContainerDescriptor ComputeArtifactContainerDescriptor(RuleArtifactDescriptor descriptor, IRepositoryDriver driver) {
            // Every artifact goes to one file per container type under RootPath, named from the
            // normalized default name. Before any split there is one Word document for rules and
            // one Excel workbook for decision tables.
            RuleArtifactContainerType type;
            string suffix = GetSuffix(descriptor, out type);
            string fileName = driver.NormalizeDocumentName(_defaultName) + suffix;
            // The package is kept as the default package although it does not affect the name.
            return new RuleArtifactContainerDescriptor(driver.RootPath, fileName, type, descriptor.Package);
        }
    }
}
