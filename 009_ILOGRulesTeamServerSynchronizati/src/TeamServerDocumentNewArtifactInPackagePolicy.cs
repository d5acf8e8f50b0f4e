using System;
using System.ComponentModel;
using System.IO;

namespace ILOG.Rules.TeamServer.Synchronization {

    /// <summary>
    /// This policy class builds a document based on the specified package.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TeamServerDocumentNewArtifactInPackagePolicy : TeamServerDocumentNewArtifactPolicyBase {

        /// <summary>
        /// The serialization name.
        /// </summary>
        public const string SerializationName = "Packages";

        /// <summary>
        /// Initializes a new instance of the <see cref="TeamServerDocumentNewArtifactInPackagePolicy"/> class.
        /// </summary>
        /// <param name="defaultName">The default artifact name.</param>
        [CLSCompliant(false)]
        public TeamServerDocumentNewArtifactInPackagePolicy(string defaultName) : base(defaultName) {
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
            // One document per full package path. Example with separator "/": a normalized package
            // "loan.pricing" gives the folder RootPath combined with "loan/" and the file
            // "pricing.docx", or "pricing.xlsx" for a decision table. An empty package uses the
            // normalized default name directly under RootPath.
            RuleArtifactContainerType type;
            string suffix = GetSuffix(descriptor, out type);
            string folder, fileName;
            string package = driver.NormalizeFolderName(descriptor.Package);
            if (string.IsNullOrEmpty(package)) {
                folder = driver.RootPath;
                fileName = driver.NormalizeDocumentName(_defaultName) + suffix;
            } else {
                // Dots become path separators so each package level becomes a folder.
                string subpackage = package.Replace(".", driver.Separator);
                int index = subpackage.LastIndexOf(driver.Separator);
                if (index != -1) {
                    // The folder keeps the trailing separator because the substring runs to index
                    // + 1.
                    folder = Path.Combine(driver.RootPath, subpackage.Substring(0, index + 1));
                    fileName = subpackage.Substring(index + 1);
                } else {
                    folder = driver.RootPath;
                    fileName = subpackage;
                }
                fileName = Path.GetFileNameWithoutExtension(fileName) + suffix;
            }
            return new RuleArtifactContainerDescriptor(folder, fileName, type, descriptor.Package);
        }
    }
}
