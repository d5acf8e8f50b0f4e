using System;
using ILOG.Rules.Model;
using ILOG.Rules.TeamServer.Office2007;

namespace ILOG.Rules.TeamServer.Synchronization {

    /// <summary>
    /// The abstract base class for new folder artifact policies.
    /// </summary>
    public abstract class TeamServerDocumentNewArtifactPolicyBase : INewArtifactPolicy {
        #region Constants and fields

        /// <summary>
        /// The Office 2007 excel extension.
        /// </summary>
        protected const string _ExcelSuffix = ".xlsx";
        /// <summary>
        /// The Office 2007 word extension.
        /// </summary>
        protected const string _WordSuffix = ".docx";
        /// <summary>
        /// The default name to generate when the root package is not specified.
        /// </summary>
        protected string _defaultName;

        #endregion

        /// <summary>
        /// Gets the serialization name.
        /// </summary>
        /// <value>The serialization name.</value>
        public abstract string Name { get; }

        /// <summary>
        /// Computes the artifact container name associated with a project artifact.
        /// </summary>
        /// <param name="descriptor">The rule artifact descriptor.</param>
        /// <param name="driver">The driver used to compute the artifact file.</param>
        /// <returns>The container name.</returns>
        public abstract RuleArtifactContainerDescriptor ComputeArtifactContainerDescriptor(RuleArtifactDescriptor descriptor, IRepositoryDriver driver);

        /// <summary>
        /// Initializes a new instance of the <see cref="TeamServerDocumentNewArtifactPolicyBase"/> class.
        /// </summary>
        /// <param name="defaultName">The default artifact name.</param>
        [CLSCompliant(false)]
        protected TeamServerDocumentNewArtifactPolicyBase(string defaultName) {
            // Defaults split documents after 10 artifacts per Excel workbook and 500 per Word
            // document; both can be overridden through the setters.
            _defaultName = defaultName;
            ExcelThreshold = 10;
            WordThreshold = 500;
        }

        /// <summary>
        /// Gets or sets the maximum number of artifacts in an Excel document.
        /// </summary>
        /// <value>The maximum number of artifacts in an Excel document.</value>
        public int ExcelThreshold { get; set; }

        /// <summary>
        /// Gets or sets the publishing language.
        /// </summary>
        /// <value>The publishing language.</value>
        public string PublishingLanguage { get; set; }

        /// <summary>
        /// Gets or sets the repository rule model.
        /// </summary>
        /// <value>The repository rule model.</value>
        public RuleModel RepositoryRuleModel { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of artifacts in a Word document.
        /// </summary>
        /// <value>The maximum number of artifacts in a Word document.</value>
        public int WordThreshold { get; set; }

        /// <summary>
        /// Creates a new artifact container.
        /// </summary>
        /// <param name="containerDescriptor">The container descriptor.</param>
        /// <param name="manager">The manager used to build the container.</param>
        /// <returns>The artifact container.</returns>
        [CLSCompliant(false)]
        public RuleArtifactContainer CreateNewArtifactContainer(RuleArtifactContainerDescriptor containerDescriptor, RuleArtifactContainerManager manager) {
            OfficeDocument doc = null;
            // The manager must be a RuleArtifactDocumentManager, or the cast throws. The business
            // model, parameters and schemas it holds are pushed into every new document.
            RuleArtifactDocumentManager actual = (RuleArtifactDocumentManager)manager;
            switch (containerDescriptor.Type) {
                case RuleArtifactContainerType.WordDocument:
                    doc = new WordDocument(containerDescriptor, actual.BusinessObjectModel, actual.RuleSetParameters, actual.UserSchemas);
                    break;
                case RuleArtifactContainerType.ExcelDocument:
                    doc = new ExcelDocument(containerDescriptor, actual.BusinessObjectModel, actual.RuleSetParameters, actual.UserSchemas);
                    break;
            }
            // Container types other than Word and Excel give a null result, but the descriptor
            // still receives the publishing language.
            if (doc != null) {
                doc.CreateContent();
                doc.RepositoryRuleModel = RepositoryRuleModel;
            }
            containerDescriptor.PublishingLanguage = PublishingLanguage;
            return doc;
        }

        /// <summary>
        /// Get the suffix associated with descriptor.
        /// Compute the container type from the descriptor.
        /// </summary>
        /// <param name="descriptor">The descriptor to build the container from.</param>
        /// <param name="type">The container type to fill in.</param>
        /// <returns>The suffix to use.</returns>
        protected static string GetSuffix(RuleArtifactDescriptor descriptor, out RuleArtifactContainerType type) {
            string suffix;
            // Decision tables go to an Excel workbook; every other artifact type goes to a Word
            // document.
            if (descriptor.Type.IsA(RuleArtifactType.DecisionTable)) {
                type = RuleArtifactContainerType.ExcelDocument;
                suffix = _ExcelSuffix;
            } else {
                type = RuleArtifactContainerType.WordDocument;
                suffix = _WordSuffix;
            }
            return suffix;
        }
    }
}
