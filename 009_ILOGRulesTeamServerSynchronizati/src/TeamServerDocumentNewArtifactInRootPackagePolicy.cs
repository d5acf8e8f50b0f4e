using System;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization {
    /// <summary>
    /// This policy class builds a document based on the root package.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TeamServerDocumentNewArtifactInRootPackagePolicy : TeamServerDocumentNewArtifactPolicyBase {

        /// <summary>
        /// The serialization name.
        /// </summary>
        public const string SerializationName = "RootPackages";

        /// <summary>
        /// Initializes a new instance of the <see cref="TeamServerDocumentNewArtifactInRootPackagePolicy"/> class.
        /// </summary>
        /// <param name="defaultName">The default artifact name.</param>
        [CLSCompliant(false)]
        public TeamServerDocumentNewArtifactInRootPackagePolicy(string defaultName) : base(defaultName) {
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
            // One document per top-level package, always directly under RootPath. Example: a
            // normalized package "loan.pricing.rates" gives "loan.docx", or "loan.xlsx" for a
            // decision table, so all its subpackages share that document.
            RuleArtifactContainerType type;
            string suffix = GetSuffix(descriptor, out type);
            string fileName;
            string package = driver.NormalizeFolderName(descriptor.Package);
            if (string.IsNullOrEmpty(package)) {
                fileName = driver.NormalizeDocumentName(_defaultName) + suffix;
            } else {
                string subpackage = package.Replace(".", driver.Separator);
                int index = subpackage.IndexOf(driver.Separator);
                fileName = (index != -1 ? subpackage.Substring(0, index) : subpackage) + suffix;
            }
            // The full package is kept as the default package even though only its first segment
            // names the file.
            return new RuleArtifactContainerDescriptor(driver.RootPath, fileName, type, descriptor.Package);
        }
    }
}
