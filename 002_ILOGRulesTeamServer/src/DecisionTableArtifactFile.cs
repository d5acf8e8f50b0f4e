namespace ILOG.Rules.TeamServer
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Xml;
    using ILOG.Rules.BusinessModel;
    using ILOG.Rules.Dtx;
    using ILOG.Rules.Model;

    /// <summary>
    /// Pair is an immutable value type whose two readonly fields are set only by the constructor.
    /// </summary>
    public struct Pair<T1, T2>
    {
        public readonly T1 First;
        public readonly T2 Second;

        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }

    /// <summary>
    /// The decision table artifact file.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class DecisionTableArtifactFile : RuleArtifactStore
    {
        #region Constants

        /// <summary>
        /// The extension.
        /// </summary>
        public const string Extension = ".dtx";

        #endregion

        #region Fields

        /// <summary>
        /// The _bom.
        /// </summary>
        private readonly BomModel _bom;

        /// <summary>
        /// The _content.
        /// </summary>
        private DTDocument _content;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionTableArtifactFile"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="folder">
        /// The folder.
        /// </param>
        /// <param name="ruleModel">
        /// The rule model.
        /// </param>
        /// <param name="businessObjectModel">
        /// The bom.
        /// </param>
        /// <param name="content">
        /// The content.
        /// </param>
        [CLSCompliant(false)]
        public DecisionTableArtifactFile(string name, string folder, RuleModel ruleModel, BomModel businessObjectModel, DTDocument content)
            : base(name, folder, RuleArtifactContainerType.DecisionTableArtifactStore)
        {
            // The schema check runs before _bom and the rule model are assigned, so incompatible
            // content fails construction early.
            CheckVersionCompatibility(content.DocumentElement, "http://schemas.ilog.com/Rules/7.0/DecisionTable");
            _bom = businessObjectModel;
            ChangeRuleModel(ruleModel);
            // Initialize runs last, because building the artifact relies on the rule model set
            // just above.
            Initialize(content);
        }

        /// <summary>
        /// _content stays null with this constructor. Save creates the default content on demand.
        /// </summary>
        [CLSCompliant(false)]
        public DecisionTableArtifactFile(string name, string folder, RuleModel ruleModel, BomModel businessObjectModel)
            : base(name, folder, RuleArtifactContainerType.DecisionTableArtifactStore)
        {
            _bom = businessObjectModel;
            ChangeRuleModel(ruleModel);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionTableArtifactFile"/> class.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        /// <param name="businessObjectModel">
        /// The business Object Model.
        /// </param>
        /// <param name="ruleModel">
        /// The rule Model.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public DecisionTableArtifactFile(RuleArtifactContainerDescriptor descriptor, BomModel businessObjectModel, RuleModel ruleModel)
            : base(descriptor)
        {
            _bom = businessObjectModel;
            ChangeRuleModel(ruleModel);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The initialize.
        /// </summary>
        /// <param name="dtDocument">
        /// The dt document.
        /// </param>
        private void Initialize(DTDocument dtDocument)
        {
            var ruleArtifact = GetRuleElement(dtDocument.DocumentElement);
            // The artifact wraps the given DTDocument, which is also the content that Save writes.
            AddRuleArtifact(new DecisionTableArtifact(dtDocument, ruleArtifact, Descriptor));
            _content = dtDocument;
        }

        /// <summary>
        /// The on adding element.
        /// </summary>
        /// <param name="artifact">
        /// The artifact.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnAddingElement(RuleArtifact artifact)
        {
            // Only DecisionTableArtifact instances are accepted; any other type throws
            // InvalidCastException.
            var dtArtifact = (DecisionTableArtifact)artifact;
            var content = dtArtifact.Content;
            // ImportNode deep-copies the incoming node into _content, and the copy replaces the
            // last top-level node.
            _content.ReplaceChild(_content.ImportNode(content, true), _content.LastChild);
            // A decision-table rule is registered in the model, taking its properties and source
            // path from the added artifact.
            var ruleArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.DecisionTable);
            ruleArtifact.Properties.Deserialize(content);
            ruleArtifact.SourcePath = artifact.ContainerDescriptor.FullName;
            RuleModel.AddRuleArtifact(ruleArtifact);
            AddRuleArtifact(artifact);
        }

        /// <summary>
        /// The on removing element.
        /// </summary>
        /// <param name="artifactDescriptor">
        /// The artifact descriptor.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor)
        {
        }

        /// <summary>
        /// The on updating element.
        /// </summary>
        /// <param name="artifact">
        /// The artifact.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnUpdatingElement(RuleArtifact artifact)
        {
            var index = Find(artifact);
            if (index != -1)
            {
                var dtArtifact = (DecisionTableArtifact)artifact;
                // Unlike the ruleflow store, this keeps a reference to the artifact's DTDocument
                // instead of importing a copy.
                _content = dtArtifact.DTDocument;
            }
        }

        /// <summary>
        /// Makes an inactive copy of an artifact, with a new uuid and the first free copy name. The
        /// file holds a single decision table, so the copy becomes the content that Save writes.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor of the artifact to copy.
        /// </param>
        /// <param name="newElement">
        /// The content to copy.
        /// </param>
        /// <returns>
        /// The copy, added to this file and to the rule model.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override RuleArtifact Duplicate(RuleArtifactDescriptor descriptor, XmlElement newElement)
        {
            var ruleArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.DecisionTable);
            ruleArtifact.Properties.Deserialize(newElement);
            ruleArtifact.Properties[ActiveProperty, "http://schemas.ilog.com/Rules/1.1/Properties"] = false;
            ruleArtifact.Properties["Uuid", "http://schemas.ilog.com/Rules/1.1/Properties"] = Guid.NewGuid().ToString(GuidFormat);
            ruleArtifact.Name = ComputeDuplicatedName(descriptor);
            ruleArtifact.SourcePath = descriptor.ContainerDescriptor.FullName;

            var document = new DTDocument(new DTEnvironment(_bom, RuleModel));
            var artifactElement = (XmlElement)document.AppendChild(document.ImportNode(newElement, true));
            ruleArtifact.Properties.Serialize(artifactElement);
            _content = document;

            var artifact = new DecisionTableArtifact(document, ruleArtifact, Descriptor);
            RuleModel.AddRuleArtifact(ruleArtifact);
            AddRuleArtifact(artifact);
            return artifact;
        }

        /// <summary>
        /// The create content.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CreateContent()
        {
            // The environment is built from _bom and RuleModel, and every constructor sets both.
            _content = DTDocument.CreateEmptyDocument(new DTEnvironment(_bom, RuleModel));
            var rule = RuleModel.CreateNewRuleArtifact(RuleArtifactType.DecisionTable);
            // The document is filled before Deserialize, so the properties are read from the
            // populated root.
            DTUtilities.FillEmptyDTDocument(_content, 3, 2, 5);
            rule.Properties.Deserialize(_content.DocumentElement);
        }

        /// <summary>
        /// The save.
        /// </summary>
        /// <param name="output">
        /// The output.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Save(TextWriter output)
        {
            // Content is created lazily, so saving a store built without content writes the
            // default table.
            if (_content == null)
                CreateContent();

            // WriteContentTo includes the declaration. Close also closes the output TextWriter.
            var writer = new XmlTextWriter(output) { Formatting = Formatting.Indented };
            _content.WriteContentTo(writer);
            writer.Close();
        }

        #endregion
    }
}
