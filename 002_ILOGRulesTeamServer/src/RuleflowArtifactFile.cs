namespace ILOG.Rules.TeamServer
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Xml;
    using ILOG.Rules.Model;

    /// <summary>
    /// The rule flow artifact file.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class RuleflowArtifactFile : RuleArtifactStore
    {
        #region Constants

        /// <summary>
        /// The extension.
        /// </summary>
        public const string Extension = ".rfx";

        #endregion

        #region Fields

        /// <summary>
        /// The _content.
        /// </summary>
        private XmlDocument _content;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleflowArtifactFile"/> class.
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
        /// <param name="content">
        /// The content.
        /// </param>
        [CLSCompliant(false)]
        public RuleflowArtifactFile(string name, string folder, RuleModel ruleModel, XmlDocument content)
            : base(name, folder, RuleArtifactContainerType.RuleFlowArtifactStore)
        {
            // The schema check runs before anything is stored, so a document from another Ruleflow
            // namespace fails construction before _content is set.
            CheckVersionCompatibility(content.DocumentElement, "http://schemas.ilog.com/Rules/7.0/Ruleflow");
            _content = content;
            // The rule model is set before Initialize, so it is in place when the artifact is
            // registered in the store.
            ChangeRuleModel(ruleModel);
            Initialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public RuleflowArtifactFile(string name, string folder, RuleModel ruleModel)
            : base(name, folder, RuleArtifactContainerType.RuleFlowArtifactStore)
        {
            // This constructor leaves _content unset. CreateContent must assign it before any
            // method reads the document.
            ChangeRuleModel(ruleModel);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleflowArtifactFile"/> class.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        /// <param name="ruleModel">
        /// The rule model.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public RuleflowArtifactFile(RuleArtifactContainerDescriptor descriptor, RuleModel ruleModel)
            : base(descriptor)
        {
            ChangeRuleModel(ruleModel);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The initialize.
        /// </summary>
        private void Initialize()
        {
            // The rule element is read from the root of the loaded document, and the artifact is
            // built on that same XmlDocument instance.
            var ruleArtifact = GetRuleElement(_content.DocumentElement);
            AddRuleArtifact(new RuleflowArtifact(_content, ruleArtifact, Descriptor));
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
            // Only RuleflowArtifact instances are accepted here; any other artifact type throws
            // InvalidCastException.
            var ruleflowArtifact = (RuleflowArtifact)artifact;
            var content = ruleflowArtifact.Content;
            // ImportNode makes a deep copy because the node belongs to another document. In a
            // document that starts with an XML declaration, LastChild is the root element, so the
            // whole ruleflow is replaced.
            _content.ReplaceChild(_content.ImportNode(content, true), _content.LastChild);
            // A matching rule artifact is created in the model, its properties are read from the
            // incoming content, and its source path is set to this container.
            var ruleArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
            ruleArtifact.Properties.Deserialize(content);
            ruleArtifact.SourcePath = artifact.ContainerDescriptor.FullName;
            RuleModel.AddRuleArtifact(ruleArtifact);
            // The artifact is added to the store only after the model has been updated.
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
            // Find returns -1 when the artifact is not in this store, and the stored document is
            // then left unchanged.
            var index = Find(artifact);
            if (index != -1)
            {
                var ruleflowArtifact = (RuleflowArtifact)artifact;
                var insertNode = _content.ImportNode(ruleflowArtifact.Content, true);
                // The root element is swapped as a whole, so every child of the old root is
                // discarded.
                _content.ReplaceChild(insertNode, _content.DocumentElement);
            }
        }

        /// <summary>
        /// Makes an inactive copy of an artifact, with a new uuid and the first free copy name. The
        /// file holds a single ruleflow, so the copy becomes the content that Save writes.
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
            var ruleArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
            ruleArtifact.Properties.Deserialize(newElement);
            ruleArtifact.Properties[ActiveProperty, "http://schemas.ilog.com/Rules/1.1/Properties"] = false;
            ruleArtifact.Properties["Uuid", "http://schemas.ilog.com/Rules/1.1/Properties"] = Guid.NewGuid().ToString(GuidFormat);
            ruleArtifact.Name = ComputeDuplicatedName(descriptor);
            ruleArtifact.SourcePath = descriptor.ContainerDescriptor.FullName;

            var document = new XmlDocument();
            var artifactElement = (XmlElement)document.AppendChild(document.ImportNode(newElement, true));
            ruleArtifact.Properties.Serialize(artifactElement);
            _content = document;

            var artifact = new RuleflowArtifact(document, ruleArtifact, Descriptor);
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
            _content = new XmlDocument();
            // The default ruleflow has one start task, one stop task and one transition between
            // them. Each Resources entry is keyed as "identifier#Key", so the identifiers must
            // match those in Body, or the layout data no longer applies to any node.
            _content.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Ruleflow xmlns=\"http://schemas.ilog.com/Rules/7.0/Ruleflow\"><Properties></Properties><Body><TaskList><StartTask Identifier=\"StartTask\"/><StopTask Identifier=\"StopTask\"/></TaskList><NodeList><TaskNode Task=\"StartTask\" Identifier=\"startTaskNode1\"/><TaskNode Task=\"StopTask\" Identifier=\"stopTaskNode1\"/></NodeList><TransitionList><Transition Identifier=\"transition9\" Source=\"startTaskNode1\" Target=\"stopTaskNode1\"/></TransitionList></Body><Resources DefaultLocale=\"en_US\"><ResourceSet Locale=\"en_US\"><Data Name=\"startTaskNode1#Rectangle\">1.023155,1.023117,31.99998,31.99998</Data><Data Name=\"startTaskNode1#TaskAnchors\">{{boundsAnchor1;-0.0002579267,0.0005007269;Bottom}}</Data><Data Name=\"startTaskNode1#ZOrder\">0</Data><Data Name=\"stopTaskNode1#Rectangle\">1.020882,122.023,31.99997,31.99997</Data><Data Name=\"stopTaskNode1#TaskAnchors\">{{boundsAnchor6;-0.2503751,0.0009994507;Top};{boundsAnchor12;0,0;Center};{boundsAnchor16;0,0;Center};{boundsAnchor20;-0.0008750856,0.001000166;Top};{boundsAnchor24;-0.0003750321,0.0009994507;Top}}</Data><Data Name=\"stopTaskNode1#ZOrder\">1</Data><Data Name=\"transition9#EndAnchorName\"><![CDATA[boundsAnchor20]]></Data><Data Name=\"transition9#LinkPoints\">{17.01928,34.04229;17.01928,122.0585}</Data><Data Name=\"transition9#LinkShapeType\">Orthogonal</Data><Data Name=\"transition9#StartAnchorName\"><![CDATA[boundsAnchor1]]></Data><Data Name=\"transition9#ZOrder\">2</Data></ResourceSet><ResourceSet/></Resources></Ruleflow>");
            var rule = RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
            // The rule created here takes its properties from the new root but is not added to the
            // rule model.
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
            // Indented output makes the saved file readable. WriteContentTo also writes the XML
            // declaration. Closing an XmlTextWriter closes the TextWriter passed in as well.
            var writer = new XmlTextWriter(output) { Formatting = Formatting.Indented };
            _content.WriteContentTo(writer);
            writer.Close();
        }

        #endregion
    }
}
