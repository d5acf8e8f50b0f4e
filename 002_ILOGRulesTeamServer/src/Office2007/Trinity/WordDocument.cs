using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.IO.Packaging;

using ILOG.Rules.Xml;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Blx.Office;
using ILOG.Rules.TeamServer.Office2007.Word;

namespace ILOG.Rules.TeamServer.Office2007.Trinity
{
    /// <summary>
    /// Represents an Office Word document. In this document, rules can be stored.
    /// A rule can be a business action rule or a ruleflow.
    /// </summary>
    public class WordDocument : OfficeDocument
    {
        /// <summary>
        /// The Default rule format style tag name.
        /// </summary>
        public const string DefaultRuleStyleTag = "DefaultRuleFormat";
        /// <summary>
        /// The uri of the Ruleflow xml part.
        /// </summary>
        public const string RuleFlowLocationUri = "/customxml/RuleFlows";
        /// <summary>
        /// The uri of the png image part template combine with Word.
        /// </summary>
        public const string PngImageUriTemplateWithWord = "/word/media/{0}.png";
        /// <summary>
        /// The uri of the png image part template.
        /// </summary>
        public const string PngImageUriTemplate = "media/{0}.png";

        private const string _ruleFlowNameSpaceUri = "http://schemas.ilog.com/Rules/7.0/Ruleflow";
        private const string _uuid = "Uuid";

        private List<XmlElement> _addedBlxNodes;
        private List<XmlElement> _addedRfxNodes;
        private List<Guid> _removedBlxNodes;
        private List<Guid> _removedRfxNodes;
        private Dictionary<Guid, XmlElement> _replacedBlxNodes;
        private Dictionary<Guid, XmlElement> _replacedRfxNodes;
        private XmlDocument _rfxContent;
        private RuleItemContainerMediator _ruleItemContainerMediator;

        /// <summary>
        /// Handler for LoadRuleParserFromContext.
        /// </summary>
        public LoadRuleParserFromContextHandler LoadRuleParserFromContext;

        /// <summary>
        /// Handler for SaveRuleParserIntoContext.
        /// </summary>
        public SaveRuleParserIntoContextHandler SaveRuleParserIntoContext;

        /// <summary>
        /// Initializes a new instance of <see cref="WordDocument"/>.
        /// </summary>
        public WordDocument()
            : base("wordDocument.docx", @"C:\tmp\", RuleArtifactContainerType.WordDocument)
        {
            _rfxContent = new XmlDocument();
        }

        /// <summary>
        /// Builds a simplified Office document with name <paramref name="name"/>
        /// and a file name that contains only invariant characters and no extension.
        /// <para>This name will be used to generate the strong name of the document.</para>
        /// </summary>
        /// <param name="name">The simplified Office document name.</param>
        /// <param name="folder">The map directory.</param>
        /// <param name="model">The Bom model to use with this document.</param>
        /// <param name="rulesetParameters">The rule set parameters.</param>
        /// <param name="userSchemas">The user schemas.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal WordDocument(string name, string folder, BomModel model, string rulesetParameters, string userSchemas)
            : base(name, folder, model, rulesetParameters, userSchemas, RuleArtifactContainerType.WordDocument)
        {
            // The ruleflow document is created here so that adding a ruleflow before any load has
            // a document to append to.
            _rfxContent = new XmlDocument();
        }

        /// <summary>
        /// Builds and initializes a document from an existing simplified Office document.
        /// </summary>
        /// <param name="descriptor">The document descriptor.</param>
        /// <param name="documentStream">The Office document.</param>
        /// <param name="useSchemasAndParameters"> If it's true
        /// use the user schemas and the rulset parameters of the simplified document.</param>
        public WordDocument(RuleArtifactContainerDescriptor descriptor, Stream documentStream, bool useSchemasAndParameters)
            : base(descriptor, documentStream, useSchemasAndParameters)
        {
        }
        
        /// <summary>
        /// Builds and initializes a document from an existing simplified Office document.
        /// </summary>
        /// <param name="name">The document name.</param>
        /// <param name="folder">The document folder.</param>
        /// <param name="documentStream">The Office document.</param>
        /// <param name="useSchemasAndParameters"> If it's true
        /// use the user schemas and the rulset parameters of the simplified document.</param>
        public WordDocument(String name, String folder, Stream documentStream, bool useSchemasAndParameters)
            : base(name, folder, documentStream, useSchemasAndParameters, RuleArtifactContainerType.WordDocument)
        {
        }

        /// <summary>
        /// Builds a simplified Office document with name <paramref name="name"/>
        /// and a file name that contains only invariant characters and no extension.
        /// <para>This name will be used to generate the strong name of the document.</para>
        /// </summary>
        /// <param name="descriptor">The simplified Office document descriptor.</param>
        /// <param name="model">The Bom model to use with this document.</param>
        /// <param name="rulesetParameters">The rule set parameters.</param>
        /// <param name="userSchemas">The user schemas.</param>
        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public WordDocument(RuleArtifactContainerDescriptor descriptor, BomModel model, string rulesetParameters, string userSchemas)
            : base(descriptor, model, rulesetParameters, userSchemas)
        {
            _rfxContent = new XmlDocument();
        }

        /// <summary>
        /// Gets or sets the default rule format for the simplified Office document.
        /// </summary>
        public string DefaultFormat { get; set; }

        /// <summary>
        /// With a null package, or a package that has no settings part, the invariant-culture
        /// default format is returned.
        /// </summary>
        string GetDefaultFormat(Package package)
        {
            PackagePart ruleDocumentSettingsStore = null;
            if (package != null)
                ruleDocumentSettingsStore = GetRuleDocumentSettingsStore(package);
            string defaultText = string.Empty;
            if (ruleDocumentSettingsStore == null)
                return WordDocumentUtilities.GetDefaultRuleFormat(CultureInfo.InvariantCulture);

            // External entities are not resolved because the resolver is null; only the first
            // DefaultRuleFormat element is used.
            using (XmlReader reader = new XmlTextReader(ruleDocumentSettingsStore.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
            {
                bool finished = false;
                while (!finished && reader.Read())
                    if (reader.NodeType == XmlNodeType.Element &&
                        reader.LocalName == DefaultRuleStyleTag)
                    {
                        // The text node right after the start tag holds the format; an empty
                        // element yields an empty value, and the invariant-culture default is used
                        // instead.
                        reader.Read();
                        defaultText = reader.Value;
                        finished = true;
                    }
            }
            if (String.IsNullOrEmpty(defaultText))
                defaultText = WordDocumentUtilities.GetDefaultRuleFormat(CultureInfo.InvariantCulture);

            // The default format carries a fixed data store item id; it is rewritten to this
            // document's own DataStoreItemId, in upper-case braced form, so content controls in
            // the inserted rule bind to this document's store.
            return defaultText.Replace("w:storeItemID=\"{19CC875E-5871-4E9B-B433-A7B11DBD7225}\"",
                "w:storeItemID=\"" + DataStoreItemId.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant() + "\"");
        }

        /// <inheritdoc/>
        protected override void AddSpecificRuleDocumentSettingsInStore(XmlWriter writer)
        {
            // When no format was ever set, the default is written so the settings part always has
            // a DefaultRuleFormat element.
            if (String.IsNullOrEmpty(DefaultFormat))
                DefaultFormat = GetDefaultFormat(null);
            writer.WriteStartElement(DefaultRuleStyleTag, RuleDocumentSettingsNamespaceUri);
            // CDATA keeps the WordprocessingML markup of the format as one text value instead of
            // child elements.
            writer.WriteCData(DefaultFormat);
            writer.WriteEndElement();
        }

        /// <inheritdoc/>
        protected override void LoadRuleArtifactsFromStore(Package package, PackagePart rulesXmlPart)
        {
            // The base load must run first, because the rule model it fills is what
            // CreateBlxDocument and InitializeRuleFlows look artifacts up in.
            base.LoadRuleArtifactsFromStore(package, rulesXmlPart);
            WordMlSerializer wordMlSerializer = new WordMlSerializer();
            PackagePart serializedRules = OpenXmlUtilities.GetMainDocumentPart(package);
            Dictionary<Guid, string> ruleTexts;
            // The main document part is read to get each rule's text keyed by its Guid.
            using (XmlReader reader = new XmlTextReader(serializedRules.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
                ruleTexts = wordMlSerializer.Read(reader);
            XmlDocument brl = CreateBlxDocument(ruleTexts);
            RuleItemContainerMediator.InitializeRules(brl, LoadRule);
            // Ruleflows are loaded after the rules, from their own custom XML part.
            InitializeRuleFlows(package);
        }

        /// <summary>
        /// Builds a Rules document with one Rule element per BRL artifact in the rule model,
        /// holding its properties, its text tagged with the culture's LCID, and the markup
        /// converted from that text.
        /// </summary>
        XmlDocument CreateBlxDocument(IDictionary<Guid, string> ruleText)
        {
            XmlDocument blxContent = new XmlDocument();
            XmlElement rulesElement = blxContent.CreateElement("Rules", XmlNSRl);
            blxContent.AppendChild(rulesElement);
            RuleParser parser = GetParser(Culture, true);

            IEnumerable<ILOG.Rules.Model.RuleArtifact> artifacts = RuleModel.SelectArtifacts(RuleArtifactType.BrlRule, true);
            foreach (ILOG.Rules.Model.RuleArtifact artifact in artifacts)
            {
                XmlElement ruleElement = blxContent.CreateElement("Rule", XmlNSRl);
                rulesElement.AppendChild(ruleElement);
                ruleElement.AppendChild(XmlUtilities.CreateElement(ruleElement, "Properties"));
                artifact.Properties.Serialize(ruleElement);
                // Every BRL artifact in the model must have text in the document; a missing Guid
                // throws KeyNotFoundException, which is not caught here.
                string rt = ruleText[artifact.Guid];
                XmlElement bodyElement = XmlUtilities.CreateElement(ruleElement, "Text");
                bodyElement.SetAttribute("Lcid", Culture.LCID.ToString());
                bodyElement.AppendChild(blxContent.CreateCDataSection(rt));
                ruleElement.AppendChild(bodyElement);

                // A parse or conversion failure is reported and the loop goes on, so the rule
                // keeps its properties and text but has no converted markup.
                try
                {
                    BlxConverter converter = BlxConverter.Create(Culture, BusinessObjectModel, RuleModel);
                    SimpleParserInput input = new SimpleParserInput(rt, true);
                    // The syntax tree is read from the input after parsing, so conversion depends
                    // on this call having run first.
                    parser.Parse(input, true);
                    converter.FromSyntaxTree(input.SyntaxTree, ruleElement);
                }
                catch (Exception e)
                {
                    OfficeDocument.OnException(e);
                }
            }

            return blxContent;
        }

        /// <summary>
        /// Converts the given XmlElement to a RuleArtifact.
        /// </summary>
        /// <param name="node">The xml element.</param>
        /// <returns>A business action artifact.</returns>        
        BalArtifact LoadRule(XmlElement node)
        {
            // The temporary artifact exists only to deserialize the properties and read the Guid;
            // the artifact actually used comes from the model.
            ILOG.Rules.Model.RuleArtifact artifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.BalRule);
            artifact.Properties.Deserialize(node);
            ILOG.Rules.Model.RuleArtifact ra = RuleModel.AllArtifacts[artifact.Guid];
            // An element whose Guid is not in the model throws with the rule name and upper-case
            // Guid.
            if (ra == null)
                throw new RuleArtifactDescriptor.Exception(String.Format(TeamServerResources.GetString("WordDocumentRuleElementNotFound"),
                    artifact.FullName, artifact.Guid.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant()));
            BalArtifact result = new BalArtifact(node, ra, Descriptor);
            RuleArtifactDescriptor descriptor = result.Descriptor;
            SynchronizationStatus status = GetStatus(descriptor);
            // A stored synchronization status, when present, replaces the descriptor's default
            // state.
            if (status != null)
                descriptor.SynchronizationStatus = status.State;
            return result;
        }

        /// <summary>
        /// Returns the rule parser for the given culture.
        /// </summary>
        /// <param name="culture">The culture for which we need a rule parser.</param>
        /// <returns>The rule parser.</returns>
        RuleParser GetParser(CultureInfo culture, bool needParser)
        {
            // A parser cached in the context is reused; a new one is created only when needParser
            // is true and none was found, and is then saved back.
            RuleParser result = null;
            if (LoadRuleParserFromContext != null)
                result = LoadRuleParserFromContext();
            if (needParser && result == null)
            {
                result = RuleParser.Create(BusinessObjectModel, RuleModel, culture);
                if (result != null && SaveRuleParserIntoContext != null)
                    SaveRuleParserIntoContext(result);
            }
            return result;
        }

        /// <summary>
        /// Returns ruleflow part of the given package.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns>The ruleflow part.</returns>
        static PackagePart GetRuleFlowPart(Package package)
        {
            PackagePart mainDocPart = OpenXmlUtilities.GetMainDocumentPart(package);
            PackagePart result = OpenXmlUtilities.GetCustomXmlPart(mainDocPart, _ruleFlowNameSpaceUri);
            return result;
        }

        /// <summary>
        /// Initializes ruleflow fields.
        /// </summary>
        /// <param name="package">The package.</param>
        void InitializeRuleFlows(Package package)
        {
            // The ruleflow document is reset on each load so ruleflows from an earlier load do not
            // remain.
            _rfxContent = new XmlDocument();
            PackagePart rulesXmlPart = GetRuleFlowPart(package);
            // A document without a ruleflow part simply has no ruleflows.
            if (rulesXmlPart == null)
                return;

            CreateRfxDocument(rulesXmlPart, true);
        }

        void CreateRfxDocument(PackagePart ruleFlowPart, bool addToList)
        {
            using (XmlReader reader = new XmlTextReader(ruleFlowPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
                _rfxContent.Load(reader);
            XmlNamespaceManager nsm = new XmlNamespaceManager(_rfxContent.NameTable);
            nsm.AddNamespace("ns", _ruleFlowNameSpaceUri);
            XmlNodeList ruleFlows = _rfxContent.SelectNodes("/ns:Ruleflows/ns:Ruleflow", nsm);
            if (ruleFlows != null)
            {
                int count = ruleFlows.Count;
                for (int i = 0; i < count; i++)
                {
                    XmlNode ruleFlowNode = ruleFlows[i];
                    XmlNode properties = ruleFlowNode["Properties"];
                    if (properties != null)
                    {
                        XmlNode uuidnode = properties[_uuid];
                        if (uuidnode != null)
                        {
                            // The Guid constructor throws on text that is not a valid Guid.
                            Guid guid = new Guid(uuidnode.InnerText);
                            ILOG.Rules.Model.RuleArtifact artifact = RuleModel.AllArtifacts[guid];
                            // Ruleflows whose Guid is not in the rule model are skipped and stay
                            // in the XML without an artifact.
                            if (artifact != null)
                            {
                                // The raw Uuid node is removed before the model properties are
                                // serialized in, so the element does not end up with two Uuid
                                // entries.
                                properties.RemoveChild(uuidnode);
                                artifact.Properties.Serialize(ruleFlowNode as XmlElement);
                                RuleflowArtifact ra = new RuleflowArtifact(ruleFlowNode as XmlElement, artifact, Descriptor);
                                if (addToList)
                                    AddRuleArtifact(ra);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures that the object is adding in the team server.
        /// </summary>
        /// <param name="artifact">The artifact to be added.</param>
        public override void OnAddingElement(RuleArtifact artifact)
        {
            // Braces are stripped from Uuid values before add and update, so the Guid lookups
            // below see one form.
            NomalizeUuid(artifact);
            if (artifact is BalArtifact)
            {
                AddBalArtifact(artifact);
            }
            else if (artifact is RuleflowArtifact)
            {
                AddRuleflowArtifact(artifact);
            }
        }

        /// <summary>
        /// Ensures that the object is removing in the team server.
        /// </summary>
        /// <param name="artifactDescriptor">The artifact to be removed.</param>
        public override void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor)
        {
            RuleArtifact artifact = Find(artifactDescriptor.Uuid);
            if (artifact != null)
            {
                if (artifact is BalArtifact)
                {
                    RuleItemContainerMediator.RemoveElement(artifact, RemoveBlxNode);
                    RemoveRuleArtifact(artifact);
                }
                else
                {
                    RuleflowArtifact ruleflowArtifact = (RuleflowArtifact)artifact;
                    // The ruleflow is found in the rule model by full name, not by Uuid; when it
                    // is absent only the XML and the artifact list are cleaned up.
                    ILOG.Rules.Model.RuleArtifact model = RuleModel.FindRuleArtifact(artifact.FullName);
                    XmlElement node = ruleflowArtifact.Content;
                    if (model != null)
                        RuleModel.RemoveRuleArtifact(model);
                    RemoveRfxNode(node);
                    // The node is detached from its parent after its Guid is recorded, because
                    // RemoveRfxNode reads the Guid from the element.
                    node.ParentNode.RemoveChild(node);
                    RemoveRuleArtifact(artifact);
                }
            }
        }

        /// <summary>
        /// Ensures that the object is updating in the team server.
        /// </summary>
        /// <param name="artifact">The artifact to be updated.</param>
        public override void OnUpdatingElement(RuleArtifact artifact)
        {
            NomalizeUuid(artifact);
            if (artifact is BalArtifact)
            {
                XmlElement node = artifact.Content;
                UpdateBalElementText(node);
                ILOG.Rules.Model.RuleArtifact ruleArtifact = FindRule(RuleModel, artifact.Uuid);
                ruleArtifact.Properties.Deserialize(node);
                RuleItemContainerMediator.UpdateElement(artifact, ReplaceBlxNode);
            }
            else
            {
                RuleflowArtifact ruleflowArtifact = (RuleflowArtifact)artifact;
                // An update for a ruleflow not in the artifact list does nothing.
                int index = Find(ruleflowArtifact);
                if (index != -1)
                {
                    XmlElement node = artifact.Content;
                    ILOG.Rules.Model.RuleArtifact ruleArtifact = FindRule(RuleModel, artifact.Uuid);
                    ruleArtifact.Properties.Deserialize(node);
                    // The incoming content is imported into the ruleflow document first, so it can
                    // replace the saved element in that document's tree.
                    XmlElement previousRfxElement = _rfxContent.ImportNode(ruleflowArtifact.Content, true) as XmlElement;
                    RuleflowArtifact saved = (RuleflowArtifact)GetRuleArtifact(index);
                    XmlElement oldDiagramPath = saved.Content;
                    ReplaceRfxNode(ruleflowArtifact.Content);
                    if (previousRfxElement != null)
                        oldDiagramPath.ParentNode.ReplaceChild(previousRfxElement, oldDiagramPath);
                    // The saved artifact then points at the imported copy held by the ruleflow
                    // document.
                    saved.Content = previousRfxElement;
                }
            }
        }

        void AddBalArtifact(RuleArtifact artifact)
        {
            // The mediator must add the element before the model lookup, because FindRule needs
            // the artifact to be present there.
            RuleItemContainerMediator.AddElement(artifact, AddBlxNode);
            AddRuleArtifact(artifact);
            XmlElement node = artifact.Content;
            ILOG.Rules.Model.RuleArtifact ruleArtifact = FindRule(RuleModel, artifact.Uuid);
            ruleArtifact.Properties.Deserialize(node);
            // The body text is set last, after the properties have been deserialized into the
            // model.
            UpdateBalElementText(node);
        }

        /// <summary>
        /// Adds the new element node in the storage tree.
        /// </summary>
        /// <param name="newElement">The previous element node.</param>
        void AddBlxNode(XmlElement newElement)
        {
            if (_addedBlxNodes == null)
                _addedBlxNodes = new List<XmlElement>();
            _addedBlxNodes.Add(newElement);
        }

        /// <summary>
        /// Adds the new element node in the storage tree.
        /// </summary>
        /// <param name="newElement">The previous element node.</param>
        void AddRfxNode(XmlElement newElement)
        {
            if (_addedRfxNodes == null)
                _addedRfxNodes = new List<XmlElement>();
            _addedRfxNodes.Add(newElement);
        }

        void AddRuleflowArtifact(RuleArtifact artifact)
        {
            RuleflowArtifact ruleFlowArtifact = (RuleflowArtifact)artifact;
            XmlElement node = ruleFlowArtifact.Content;
            EnsureRootElementCreation();
            if (_rfxContent.DocumentElement != null)
                ruleFlowArtifact.Content = (XmlElement)_rfxContent.DocumentElement.AppendChild(_rfxContent.ImportNode(node, true));
            AddRfxNode(node);
            ILOG.Rules.Model.RuleArtifact ruleArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
            ruleArtifact.Properties.Deserialize(node);
            try
            {
                // Adding a Guid already in the rule model throws ArgumentException, which is
                // turned into an error naming the Guid, the rule and this document; the artifact
                // is then not added to the list.
                RuleModel.AddRuleArtifact(ruleArtifact);
                AddRuleArtifact(artifact);
            }
            catch (ArgumentException e)
            {
                throw new TeamServerException(String.Format(CultureInfo.CurrentUICulture,
                    TeamServerResources.GetString("WordDocumentRulesAlreadyIxbeLixModel"),
                    ruleArtifact.Guid, ruleArtifact.FullName, FullName), e);
            }
        }

        string ConvertToText(XmlElement element)
        {
            BlxConverterService converterService = new BlxConverterService(Culture)
            {
                BusinessObjectModel = BusinessObjectModel,
                RuleModel = RuleModel,
                Parser = GetParser(Culture, true)
            };
            ConversionResult result = converterService.ConvertRule(element);
            // When the converted text is not valid, the plain text is used with CRLF turned into
            // LF, and a null text becomes empty.
            string conversionText = result.IsBlxTextValid ? result.BlxText : (result.Text ?? "").Replace("\r\n", "\n");
            return conversionText;
        }

        /// <summary>
        /// Saves the document as the base does, then the ruleflows in their custom XML part and
        /// the rules added, changed or removed since the last save in the Word markup, each rule
        /// as a content control holding its text.
        /// </summary>
        /// <param name="input">The current document, or null for a new one.</param>
        /// <param name="output">The stream the document is saved to.</param>
        /// <param name="currentCulture">The current culture.</param>
        public override void Save(Stream input, Stream output, CultureInfo currentCulture)
        {
            base.Save(input, output, currentCulture);
            output.Seek(0, SeekOrigin.Begin);
            using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
            {
                PackagePart mainPart = OpenXmlUtilities.GetMainDocumentPart(package);
                if (_rfxContent != null && _rfxContent.DocumentElement != null)
                {
                    PackagePart ruleFlowPart = GetRuleFlowPart(package) ?? OpenXmlUtilities.CreateCustomXmlPart(mainPart, RuleFlowLocationUri, new[] { _ruleFlowNameSpaceUri });
                    using (XmlWriter writer = new XmlTextWriter(ruleFlowPart.GetStream(FileMode.Create, FileAccess.Write), null))
                        _rfxContent.Save(writer);
                }
                WordMlSerializer serializer = new WordMlSerializer
                {
                    Culture = Culture,
                    RuleFormat = GetDefaultFormat(package),
                    DataStoreItemId = DataStoreItemId.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant()
                };
                if (_addedBlxNodes != null)
                    foreach (XmlElement element in _addedBlxNodes)
                        serializer.RulesToAdd.Add(XmlRuleUtilities.GetRuleArtifactGuid(element), GetBodyText(element));
                if (_replacedBlxNodes != null)
                    foreach (KeyValuePair<Guid, XmlElement> replaced in _replacedBlxNodes)
                        serializer.RulesToUpdate.Add(replaced.Key, GetBodyText(replaced.Value));
                if (_removedBlxNodes != null)
                    serializer.RulesToRemove.AddRange(_removedBlxNodes);
                // The markup is read whole first, since the part is truncated before it is written.
                string markup;
                using (StreamReader reader = new StreamReader(mainPart.GetStream(FileMode.Open, FileAccess.Read)))
                    markup = reader.ReadToEnd();
                using (XmlWriter writer = XmlWriter.Create(mainPart.GetStream(FileMode.Create, FileAccess.Write)))
                    serializer.Write(new XmlTextReader(new StringReader(markup)) { XmlResolver = null }, writer);
            }
            _addedBlxNodes = null;
            _replacedBlxNodes = null;
            _removedBlxNodes = null;
            _addedRfxNodes = null;
            _replacedRfxNodes = null;
            _removedRfxNodes = null;
        }

        static string GetBodyText(XmlElement element)
        {
            XmlNodeList bodies = element.GetElementsByTagName("Body");
            return bodies.Count > 0 ? bodies[0].InnerText : string.Empty;
        }

        /// <summary>
        /// Creates the main content for a <c> simplified Office Document </c>.
        /// </summary>
        public override void CreateContent()
        {
            RuleItemContainerMediator.CreateContent();
        }

        /// <summary>
        /// Initializes the content of the ruleflow document.
        /// </summary>
        void EnsureRootElementCreation()
        {
            if (_rfxContent.DocumentElement == null)
            {
                // The root is created only once, with an XML declaration and a Ruleflows element
                // in the ruleflow namespace with no prefix.
                _rfxContent.AppendChild(_rfxContent.CreateXmlDeclaration("1.0", null, null));
                XmlElement rfx = _rfxContent.CreateElement("", "Ruleflows", _ruleFlowNameSpaceUri);
                _rfxContent.AppendChild(rfx);
            }
        }

        /// <inheritdoc/>
        protected override List<Stream> GetBlxStreams(PackagePart artifactStorePackage)
        {
            List<Stream> ruleStreams = new List<Stream>();
            List<XmlDocument> writtenDocuments = new List<XmlDocument>();
            foreach (RuleArtifact artifact in RuleArtifacts)
            {
                if (artifact.Descriptor.Type.IsA(RuleArtifactType.BrlRule))
                {
                    XmlElement node = artifact.Content;
                    XmlDocument doc = node.OwnerDocument;
                    // Several rules can share one owner document; each document is saved only
                    // once.
                    if (!writtenDocuments.Contains(doc))
                    {
                        MemoryStream rulesStream = new MemoryStream();
                        doc.Save(rulesStream);
                        rulesStream.Flush();
                        // Streams are rewound so the caller reads from the start; the caller owns
                        // and must dispose them.
                        rulesStream.Seek(0, SeekOrigin.Begin);
                        ruleStreams.Add(rulesStream);
                        writtenDocuments.Add(doc);
                    }
                }
            }
            return ruleStreams;
        }

        /// <inheritdoc/>
        protected override List<Stream> GetDtxStreams(PackagePart artifactStorePackage)
        {
            return new List<Stream>();
        }

        /// <inheritdoc/>
        protected override List<Stream> GetRfxStreams(PackagePart artifactStorePackage)
        {
            List<Stream> ruleFlowStreams = new List<Stream>();
            if (_rfxContent == null)
                return ruleFlowStreams;
            XmlNamespaceManager nsm = new XmlNamespaceManager(_rfxContent.NameTable);
            nsm.AddNamespace("ns", _ruleFlowNameSpaceUri);
            XmlNodeList ruleFlows = _rfxContent.SelectNodes("/ns:Ruleflows/ns:Ruleflow", nsm);
            // Nothing is written when there are no ruleflows, even if the root element exists.
            if (ruleFlows != null && ruleFlows.Count > 0)
            {
                MemoryStream rfxStream = new MemoryStream();
                _rfxContent.Save(rfxStream);
                rfxStream.Flush();
                rfxStream.Seek(0, SeekOrigin.Begin);
                ruleFlowStreams.Add(rfxStream);
            }
            return ruleFlowStreams;
        }

        static void NomalizeUuid(RuleArtifact artifact)
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(artifact.Content.OwnerDocument.NameTable);
            xnm.AddNamespace("brprops", XmlNSRp);
            XmlNodeList uuidNodes = artifact.Content.SelectNodes("//brprops:Uuid", xnm);
            if (uuidNodes != null)
                foreach (XmlNode uuidNode in uuidNodes)
                {
                    string uuid = uuidNode.InnerText;
                    // Only a value wrapped in braces on both ends is changed: "{AB-12}" becomes
                    // "AB-12".
                    if (uuid.StartsWith("{", StringComparison.Ordinal) &&
                        uuid.EndsWith("}", StringComparison.Ordinal))
                        uuidNode.InnerText = uuid.Substring(1, uuid.Length - 2);
                }
        }

        /// <summary>
        /// Removes the previous old element node in the storage tree.
        /// </summary>
        /// <param name="element">The previous old element node.</param>
        void RemoveBlxNode(XmlElement element)
        {
            if (_removedBlxNodes == null)
                _removedBlxNodes = new List<Guid>();
            _removedBlxNodes.Add(XmlRuleUtilities.GetRuleArtifactGuid(element));
        }

        /// <summary>
        /// Removes the previous old element node in the storage tree.
        /// </summary>
        /// <param name="element">The previous old element node.</param>
        void RemoveRfxNode(XmlElement element)
        {
            if (_removedRfxNodes == null)
                _removedRfxNodes = new List<Guid>();
            _removedRfxNodes.Add(XmlRuleUtilities.GetRuleArtifactGuid(element));
        }

        /// <summary>
        /// Replaces the old element node in the storage tree with the new one.
        /// </summary>
        /// <param name="newElement">The new element node.</param>
        void ReplaceBlxNode(XmlElement newElement)
        {
            if (_replacedBlxNodes == null)
                _replacedBlxNodes = new Dictionary<Guid, XmlElement>();
            // A Guid replaced twice before these pending changes are cleared keeps only its latest
            // element.
            _replacedBlxNodes[XmlRuleUtilities.GetRuleArtifactGuid(newElement)] = newElement;
        }

        /// <summary>
        /// Replaces the old element node in the storage tree with the new one.
        /// </summary>
        /// <param name="newElement">The new element node.</param>
        void ReplaceRfxNode(XmlElement newElement)
        {
            if (_replacedRfxNodes == null)
                _replacedRfxNodes = new Dictionary<Guid, XmlElement>();
            _replacedRfxNodes[XmlRuleUtilities.GetRuleArtifactGuid(newElement)] = newElement;
        }

        /// <summary>
        /// Sets or updates the Body element.
        /// </summary>
        /// <param name="element">The element.</param>
        void UpdateBalElementText(XmlElement element)
        {
            // Set or update the Body element
            try
            {
                XmlNodeList list = element.GetElementsByTagName("Body");
                if (list.Count > 0)
                {
                    XmlElement text = (XmlElement)list[0];
                    XmlCDataSection data = text.FirstChild as XmlCDataSection;
                    if (data != null)
                    {
                        CultureInfo culture = XmlRuleUtilities.GetRuleArtifactLocale(element);
                        // Text already in this document's culture only has its line ends
                        // normalized; text in another culture is converted again.
                        string ruleText = Object.ReferenceEquals(Culture, culture) ?
                            data.Data.Replace("\r\n", "\n") : ConvertToText(element);
                        text.ReplaceChild(element.OwnerDocument.CreateCDataSection(ruleText), data);
                    }
                }
                else
                {
                    // With no Body yet, one is built from the converted markup and placed right
                    // after Properties; without a Properties element InsertAfter with null puts it
                    // first.
                    string rt = ConvertToText(element);
                    XmlElement text = XmlUtilities.CreateElement(element, "Body");
                    text.AppendChild(element.OwnerDocument.CreateCDataSection(rt));
                    // We create a new element so we have to add it
                    // after the properties element
                    list = element.GetElementsByTagName("Properties");
                    XmlElement properties = list[0] as XmlElement;
                    element.InsertAfter(text, properties);
                }
            }
            catch (Exception e)
            {
               // Failures are reported and not rethrown, so the element may keep its old body.
               OfficeDocument.OnException(e);
            }
        }

        /// <summary>
        /// Determines whether the specified open flux has the expected document extention.
        /// </summary>
        /// <param name="stream">The open flux.</param>
        /// <returns>
        /// 	<c>True</c> if the specified stream the expected document extention; otherwise, <c>False</c>.
        /// </returns>
        public static new bool IsValid(Stream stream)
        {
            return OfficeDocument.IsValid(stream, "Microsoft Office Word");
        }

        /// <summary>
        /// Creates a new rule from <paramref name="doc"/> and <paramref name="ruleModel"/>.
        /// </summary>
        /// <param name="doc">The Xml document.</param>
        /// <param name="ruleModel">The rule model.</param>
        public static XmlElement CreateXmlRule(XmlDocument doc, RuleModel ruleModel)
        {
            XmlElement rule = doc.CreateElement(String.Empty, "Rule", XmlNSRl);
            XmlNode curNode = rule.AppendChild(doc.CreateElement(String.Empty, "Properties", XmlNSRl));
            // The brprop prefix is declared on Properties so the property elements serialized
            // below can use it.
            XmlAttribute props = curNode.Attributes.Append(doc.CreateAttribute("xmlns:brprop"));
            props.Value = XmlNSRp;
            RuleProperties curProp = ruleModel.CreateDefaultProperties(XmlNSRl);
            // Creation and last modification get the same local time.
            DateTime now = DateTime.Now;
            curProp["LastModificationDate", XmlNSRp] = now;
            curProp["CreationDate", XmlNSRp] = now;
            curProp.Serialize(rule);
            return rule;
        }

        RuleItemContainerMediator RuleItemContainerMediator
        {
            get
            {
                // The mediator is created on first use.
                if (_ruleItemContainerMediator == null)
                    _ruleItemContainerMediator = new RuleItemContainerMediator(this, true);
                return _ruleItemContainerMediator;
            }
        }
    }
}
