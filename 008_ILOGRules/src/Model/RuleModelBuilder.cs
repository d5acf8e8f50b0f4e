/*
 * Turns rule source XML into rule artifacts of a rule model, for three artifact kinds identified
 * by the root namespace. Rule language files may hold several Rule elements, while decision table
 * and ruleflow files hold one artifact at the root. Read methods only create artifacts, import
 * methods also add them to the model, and update methods deserialize properties into artifacts
 * that already exist. DOM-based paths first convert the document to the latest namespace URIs,
 * while the streaming XmlReader path accepts the older URIs directly. Model changes run between
 * BeginUpdate and EndUpdate, and an artifact whose Uuid matches a template GUID or an existing
 * artifact gets a fresh identity.
 */
using ILOG.Rules.Xml;
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace ILOG.Rules.Model
{
    /// <summary>
    /// Builds the rule and elements defined in the sources.
    /// </summary>
    public class RuleModelBuilder
    {
        /// <summary>
        /// Uuid values that mark a source as a template. An artifact carrying one of them gets new
        /// default properties and a name taken from its file, instead of keeping the template's
        /// identity.
        /// </summary>
        public readonly static Guid RuleTemplateGuid = new Guid("3f7ea9a3-ba14-4d16-b776-c69387ed8a6c");
        public readonly static Guid RuleFlowTemplateGuid = new Guid("{D77A5BA7-ECF1-4b36-9269-DFC9DA6EB214}");
        public readonly static Guid DecisionTableTemplateGuid = new Guid("{AB6BC558-5231-43b3-A6C1-2B0252287D5C}");

        /// <summary>
        /// Threshold for RemoveArtifactsFromFile: when there are more GUIDs than this, removal runs
        /// inside one BeginUpdate/EndUpdate bracket. For example, 6 GUIDs are batched, while 5 are
        /// removed without a bracket.
        /// </summary>
        private const int RefreshElementCount = 5;

        /// <summary>
        /// The streaming reader accepts all three URI generations of each kind. The DOM-based
        /// methods compare only against the latest URIs, after ConvertToLatestNamespaceURI.
        /// </summary>
        private const string RuleLanguageNamespaceURI1_1 = "http://schemas.ilog.com/Rules/1.1/RuleLanguage";
        private const string RuleLanguageNamespaceURI3_0 = "http://schemas.ilog.com/Rules/3.0/RuleLanguage";
        private const string RuleLanguageNamespaceURI = "http://schemas.ilog.com/Rules/7.0/RuleLanguage";
        private const string DecisionTableNamespaceURI1_1 = "http://schemas.ilog.com/Rules/1.1/DecisionTable";
        private const string DecisionTableNamespaceURI3_0 = "http://schemas.ilog.com/Rules/3.0/DecisionTable";
        private const string DecisionTableNamespaceURI = "http://schemas.ilog.com/Rules/7.0/DecisionTable";
        private const string RuleflowNamespaceURI1_1 = "http://schemas.ilog.com/Rules/1.1/Ruleflow";
        private const string RuleflowNamespaceURI3_0 = "http://schemas.ilog.com/Rules/3.0/Ruleflow";
        private const string RuleflowNamespaceURI = "http://schemas.ilog.com/Rules/7.0/Ruleflow";

        /// <summary>
        /// Local names of the root element that the streaming reader expects for each kind.
        /// </summary>
        private const string RuleElement = "Rule";
        private const string DecisionTableElement = "DecisionTable";
        private const string RuleflowElement = "Ruleflow";

        /// <summary>
        /// Model that creates, finds, adds and removes artifacts; every operation here works
        /// against it.
        /// </summary>
        private readonly RuleModel _model;

        /// <summary>
        /// Constructs a <c>RuleModelBuilder</c> instance.
        /// </summary>
        /// <param name="model">The rule model.</param>
        public RuleModelBuilder(RuleModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Reads the file through the streaming path without adding anything to the model.
        /// CloseInput makes disposing the reader also release the input it opened.
        /// </summary>
        public RuleArtifactCollection ReadArtifacts(string ruleFile)
        {
            RuleArtifactCollection artifacts;
            XmlReaderSettings ruleReaderSettings = new XmlReaderSettings();
            ruleReaderSettings.CloseInput = true;
            using (XmlReader reader = XmlReader.Create(ruleFile, ruleReaderSettings))
            {
                artifacts = ReadArtifacts(reader, ruleFile);
            }
            return artifacts;
        }

        public RuleArtifactCollection ImportFileContents(string ruleFile)
        {
            // Defaults to the streaming path rather than loading a DOM.
            return ImportFileContents(ruleFile, false);
        }

        /// <summary>
        /// With useDOM, the whole file is loaded into an XmlDocument with whitespace preserved and
        /// imported through the namespace-converting DOM path. Otherwise the file is streamed
        /// through ReadArtifacts and then imported. One BeginUpdate/EndUpdate bracket wraps both
        /// paths, and EndUpdate runs even when parsing throws.
        /// </summary>
        public RuleArtifactCollection ImportFileContents(string ruleFile, bool useDOM)
        {
            RuleArtifactCollection artifacts;
            try
            {
                _model.BeginUpdate();
                XmlReaderSettings ruleReaderSettings = new XmlReaderSettings();
                ruleReaderSettings.CloseInput = true;
                using (XmlReader reader = XmlReader.Create(ruleFile, ruleReaderSettings))
                {
                    if (useDOM)
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.PreserveWhitespace = true;
                        xmlDoc.Load(reader);
                        artifacts = ImportArtifacts(xmlDoc, ruleFile);
                    }
                    else
                    {
                        artifacts = ImportArtifacts(reader, ruleFile);
                    }
                }
            }
            finally
            {
                _model.EndUpdate();
            }
            return artifacts;
        }

        /// <summary>
        /// The default accessor looks each Guid up in the model's artifact table, so only artifacts
        /// already in the model are updated.
        /// </summary>
        public void UpdateRuleArtifacts(string ruleFile)
        {
            UpdateRuleArtifacts(ruleFile, delegate(Guid guid)
            {
                return _model.AllArtifacts[guid];
            });
        }

        public void UpdateRuleArtifacts(string ruleFile, Func<Guid, RuleArtifact> artifactAccessor)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A null XmlResolver stops Load from resolving external resources such as DTDs or
                // external entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(ruleFile);
                // Conversion is needed because the XmlDocument overload compares only against the
                // latest namespace URIs.
                xmlDoc = XmlRuleUtilities2.ConvertToLatestNamespaceURI(xmlDoc);
                UpdateRuleArtifacts(xmlDoc, artifactAccessor);
            }
            catch
            {
            }
        }

        public void UpdateRuleArtifacts(XmlDocument document)
        {
            UpdateRuleArtifacts(document, delegate(Guid guid)
            {
                return _model.AllArtifacts[guid];
            });
        }

        /// <summary>
        /// Updates the type and properties of existing artifacts in place, without creating or
        /// adding any. The accessor maps each Uuid to an artifact, and a null result skips that
        /// element. Documents in any other namespace, including older URIs, change nothing.
        /// </summary>
        public void UpdateRuleArtifacts(XmlDocument document, Func<Guid, RuleArtifact> artifactAccessor)
        {
            try
            {
                _model.BeginUpdate();
                String nsUri = document.DocumentElement.NamespaceURI;
                if (RuleLanguageNamespaceURI.Equals(nsUri))
                {
                    XmlSimpleElementList list = new XmlSimpleElementList(document.DocumentElement, RuleElement);
                    foreach (XmlElement ruleElt in list)
                    {
                        Guid uuid = XmlRuleUtilities.GetRuleArtifactGuid(ruleElt);
                        RuleArtifact ruleArtifact = artifactAccessor(uuid);
                        if (ruleArtifact != null)
                        {
                            // The type is reset from the ArtifactType attribute before
                            // UpdateProperties runs, so the property set is updated for the type's
                            // namespace before Deserialize reads values into it.
                            ruleArtifact.ArtifactType = GetRuleArtifactType(ruleElt, RuleArtifactType.BalRule);
                            _model.PropertiesBuilder.UpdateProperties(ruleArtifact.Properties, ruleArtifact.ArtifactType.Namespace);
                            ruleArtifact.Properties.Deserialize(ruleElt);
                        }
                    }
                }
                else if (DecisionTableNamespaceURI.Equals(nsUri) || RuleflowNamespaceURI.Equals(nsUri))
                {
                    // Decision table and Ruleflow share the same structure
                    RuleArtifactType defaultType = DecisionTableNamespaceURI.Equals(nsUri) ?
                      RuleArtifactType.DecisionTable : RuleArtifactType.Ruleflow;

                    // Decision table and ruleflow documents carry their single artifact on the
                    // root element itself.
                    XmlElement ruleElt = document.DocumentElement;
                    Guid uuid = XmlRuleUtilities.GetRuleArtifactGuid(ruleElt);
                    RuleArtifact ruleArtifact = artifactAccessor(uuid);
                    if (ruleArtifact != null)
                    {
                        ruleArtifact.ArtifactType = GetRuleArtifactType(ruleElt, defaultType);
                        _model.PropertiesBuilder.UpdateProperties(ruleArtifact.Properties, ruleArtifact.ArtifactType.Namespace);
                        ruleArtifact.Properties.Deserialize(ruleElt);
                    }
                }
            }
            finally
            {
                _model.EndUpdate();
            }
        }

        /// <summary>
        /// Converts the namespaces, then creates artifacts and adds them to the model. Returns
        /// null, not an empty collection, when the root namespace is none of the three kinds.
        /// </summary>
        public RuleArtifactCollection ImportArtifacts(System.Xml.XmlDocument xmlDocument, String sourcePath)
        {
            xmlDocument = XmlRuleUtilities2.ConvertToLatestNamespaceURI(xmlDocument);
            RuleArtifactCollection artifacts = null;

            try
            {
                _model.BeginUpdate();
                String nsUri = xmlDocument.DocumentElement.NamespaceURI;

                if (RuleLanguageNamespaceURI.Equals(nsUri))
                {
                    artifacts = ImportBlx(xmlDocument, sourcePath);
                }
                else if (DecisionTableNamespaceURI.Equals(nsUri))
                {
                    // Decision table and ruleflow documents give at most one artifact, wrapped in
                    // a new collection.
                    RuleArtifact artifact = ImportDtx(xmlDocument, sourcePath);
                    if (artifact != null)
                    {
                        artifacts = new RuleArtifactCollection();
                        artifacts.Add(artifact);
                    }
                }
                else if (RuleflowNamespaceURI.Equals(nsUri))
                {
                    RuleArtifact artifact = ImportRfx(xmlDocument, sourcePath);
                    if (artifact != null)
                    {
                        artifacts = new RuleArtifactCollection();
                        artifacts.Add(artifact);
                    }
                }
            }
            finally
            {
                _model.EndUpdate();
            }

            return artifacts;
        }

        /// <summary>
        /// Reads all rule artifacts from an XML document without adding them to the model.
        /// </summary>
        /// <param name="xmlDocument">The XML document to read.</param>
        /// <param name="sourcePath">The source path of the document.</param>
        public RuleArtifactCollection ReadArtifacts(XmlDocument xmlDocument, String sourcePath)
        {
            // Same dispatch as ImportArtifacts, but artifacts are not added to the model, and an
            // unknown namespace yields an empty collection instead of null.
            xmlDocument = XmlRuleUtilities2.ConvertToLatestNamespaceURI(xmlDocument);
            String namespaceName = xmlDocument.DocumentElement.NamespaceURI;
            if (RuleLanguageNamespaceURI.Equals(namespaceName))
            {
                return ReadBlx(xmlDocument, sourcePath);
            }
            else if (DecisionTableNamespaceURI.Equals(namespaceName))
            {
                RuleArtifact artifact = ReadDT(xmlDocument.DocumentElement, sourcePath);
                if (artifact != null)
                {
                    RuleArtifactCollection artifacts = new RuleArtifactCollection();
                    artifacts.Add(artifact);
                    return artifacts;
                }
            }
            else if (RuleflowNamespaceURI.Equals(namespaceName))
            {
                RuleArtifact artifact = ReadRuleflow(xmlDocument.DocumentElement, sourcePath);
                if (artifact != null)
                {
                    RuleArtifactCollection artifacts = new RuleArtifactCollection();
                    artifacts.Add(artifact);
                    return artifacts;
                }
            }
            return new RuleArtifactCollection();
        }

        /// <summary>
        /// Picks the reader from the element's own namespace, which must already be a latest URI;
        /// any other namespace returns null.
        /// </summary>
        public RuleArtifact ReadArtifact(XmlElement artifactElt, String sourcePath)
        {
            String ns = artifactElt.NamespaceURI;
            if (RuleLanguageNamespaceURI.Equals(ns))
            {
                return ReadBrlRule(artifactElt, sourcePath);
            }
            if (DecisionTableNamespaceURI.Equals(ns))
            {
                return ReadDT(artifactElt, sourcePath);
            }
            if (RuleflowNamespaceURI.Equals(ns))
            {
                return ReadRuleflow(artifactElt, sourcePath);
            }
            return null;
        }

        private RuleArtifactCollection ReadBlx(XmlDocument xmlDocument, String sourcePath)
        {
            RuleArtifactCollection artifacts = new RuleArtifactCollection();
            // One artifact per Rule element found by Elements under the root, each read with
            // ReadBrlRule.
            foreach (XmlElement ruleElt in xmlDocument.DocumentElement.Elements("Rule")) //$NON-NLS-1$
            {
                artifacts.Add(ReadBrlRule(ruleElt, sourcePath));
            }
            return artifacts;
        }

        /// <summary>
        /// Creates the artifact and initializes it from the element, including template and
        /// duplicate-Uuid handling, but does not add it to the model. ReadDT and ReadRuleflow
        /// differ only in the default type and the template GUID.
        /// </summary>
        public RuleArtifact ReadBrlRule(XmlElement elt, String sourcePath)
        {
            RuleArtifactType type = GetRuleArtifactType(elt, RuleArtifactType.BalRule);
            RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
            InitializeRuleArtifact(artifact, elt, sourcePath, RuleTemplateGuid);
            return artifact;
        }

        public RuleArtifact ReadDT(XmlElement elt, String sourcePath)
        {
            RuleArtifactType type = GetRuleArtifactType(elt, RuleArtifactType.DecisionTable);
            RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
            InitializeRuleArtifact(artifact, elt, sourcePath, DecisionTableTemplateGuid);
            return artifact;
        }

        public RuleArtifact ReadRuleflow(XmlElement elt, String sourcePath)
        {
            RuleArtifactType type = GetRuleArtifactType(elt, RuleArtifactType.Ruleflow);
            RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
            InitializeRuleArtifact(artifact, elt, sourcePath, RuleFlowTemplateGuid);
            return artifact;
        }

        /// <summary>
        /// Same per-element steps as ReadBlx, except that each artifact is also added to the model
        /// right after it is initialized.
        /// </summary>
        private RuleArtifactCollection ImportBlx(XmlDocument xmlDocument, String sourcePath)
        {
            RuleArtifactCollection artifacts = new RuleArtifactCollection();
            foreach (XmlElement ruleElt in xmlDocument.DocumentElement.Elements("Rule")) //$NON-NLS-1$
            {
                RuleArtifactType type = GetRuleArtifactType(ruleElt, RuleArtifactType.BalRule);
                RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
                InitializeRuleArtifact(artifact, ruleElt, sourcePath, RuleTemplateGuid);

                artifacts.Add(artifact);
                _model.AddRuleArtifact(artifact);
            }
            return artifacts;
        }

        private RuleArtifact ImportDtx(XmlDocument xmlDocument, String sourcePath)
        {
            RuleArtifactType type = GetRuleArtifactType(xmlDocument.DocumentElement, RuleArtifactType.DecisionTable);
            RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
            InitializeRuleArtifact(artifact, xmlDocument.DocumentElement, sourcePath, DecisionTableTemplateGuid);

            _model.AddRuleArtifact(artifact);
            return artifact;
        }

        private RuleArtifact ImportRfx(XmlDocument xmlDocument, String sourcePath)
        {
            RuleArtifactType type = GetRuleArtifactType(xmlDocument.DocumentElement, RuleArtifactType.Ruleflow);
            RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
            InitializeRuleArtifact(artifact, xmlDocument.DocumentElement, sourcePath, RuleFlowTemplateGuid);

            _model.AddRuleArtifact(artifact);
            return artifact;
        }

        /// <summary>
        /// An ArtifactType attribute selects a type from the model definition. A missing or empty
        /// attribute, or an ID the definition does not know, falls back to the given default.
        /// </summary>
        private RuleArtifactType GetRuleArtifactType(XmlElement artifactElt, RuleArtifactType defaultType)
        {
            String artifactTypeID = artifactElt.GetAttribute("ArtifactType");//$NON-NLS-1$
            if (!String.IsNullOrEmpty(artifactTypeID))
            {
                RuleArtifactType ar = _model.ModelDefinition.GetArtifactType(artifactTypeID);
                if (ar != null)
                {
                    return ar;
                }
            }
            return defaultType;
        }

        private void InitializeRuleArtifact(RuleArtifact ruleArtifact, XmlElement xmlElt,
            String sourcePath, Guid templateGuid)
        {
            // Deserialize must come first, because the Uuid checked below is read from the
            // deserialized properties; new Guid(string) throws if that value is missing or
            // malformed.
            ruleArtifact.Properties.Deserialize(xmlElt);
            Guid uuid = new Guid((string)ruleArtifact.Properties["Uuid"]); //$NON-NLS-1$
            // For a template, all properties are replaced with the model's defaults and the name
            // becomes the file name without extension. For example, a source path ending in
            // Pricing.xml gives Pricing, which the package, when found, makes unique.
            if (uuid == templateGuid)
            {
                // we're reading from a template, so
                // generate new identification for the new artifact
                ruleArtifact.SetProperties(_model.CreateDefaultProperties(xmlElt.NamespaceURI, sourcePath));

                RulePackage pkg = _model.FindPackage(ruleArtifact.PackageName);
                String name = Path.GetFileNameWithoutExtension(sourcePath);
                if (pkg != null)
                {
                    name = pkg.GenerateUniqueRuleName(name, true);
                }
                ruleArtifact.Properties["Name"] = name; //$NON-NLS-1$
            }
            else
            {
                if (_model.AllArtifacts[uuid] != null)
                {
                    // this indicates that an XML file has been copied wholesale; 
                    // we dont want two artifacts with the same GUID
                    String newGuid = Guid.NewGuid().ToString();
                    // The copy keeps all its other deserialized properties and gets only a new
                    // random Uuid.
                    ruleArtifact.Properties["Uuid"] = newGuid; //$NON-NLS-1$
                }
            }
            ruleArtifact.SourcePath = sourcePath;
        }

        /// <summary>
        /// Reads through the streaming path and imports the result. Any exception from reading or
        /// importing is caught and yields an empty collection.
        /// </summary>
        public RuleArtifactCollection ImportArtifacts(XmlReader reader, String sourcePath)
        {
            try
            {
                return ImportArtifacts(ReadArtifacts(reader, sourcePath), sourcePath);
            }
            catch
            {
                return new RuleArtifactCollection();
            }
        }

        /// <summary>
        /// Imports artifacts that were already read. Each Uuid is compared with the template GUID
        /// for its kind; a template match gets default properties and a unique name. Any other
        /// artifact gets a new Uuid if one with the same Uuid is already in the model. Every
        /// artifact in the collection is then added to the model, and the same collection is
        /// returned.
        /// </summary>
        public RuleArtifactCollection ImportArtifacts(RuleArtifactCollection artifacts, String sourcePath)
        {

            try
            {
                _model.BeginUpdate();
                foreach (RuleArtifact artifact in artifacts)
                {
                    bool madeFromTemplate = false;
                    Guid uuid = new Guid((string)artifact.Properties["Uuid"]);
                    // The kind's default name, such as New Rule, is kept for a template only when
                    // sourcePath is null; otherwise the file name replaces it.
                    String name = null;
                    if (artifact.IsA(RuleArtifactType.BrlRule))
                    {
                        madeFromTemplate = (uuid == RuleTemplateGuid);
                        name = "New Rule"; //$NON-NLS-1$
                    }
                    else if (artifact.IsA(RuleArtifactType.DecisionTable))
                    {
                        madeFromTemplate = (uuid == DecisionTableTemplateGuid);
                        name = "New Decision Table";
                    }
                    else if (artifact.IsA(RuleArtifactType.Ruleflow))
                    {
                        madeFromTemplate = (uuid == RuleFlowTemplateGuid);
                        name = "New Ruleflow";
                    }

                    if (madeFromTemplate)
                    {
                        // we're reading from a template, so
                        // generate new identification for the new artifact
                        artifact.SetProperties(_model.CreateDefaultProperties(artifact.ArtifactType.Namespace, sourcePath));

                        RulePackage pkg = _model.FindPackage(artifact.PackageName);
                        name = (sourcePath != null) ? Path.GetFileNameWithoutExtension(sourcePath) : name;
                        if (pkg != null)
                        {
                            name = pkg.GenerateUniqueRuleName(name, true);
                        }
                        // A name longer than one character gets only its first letter upper-cased,
                        // so pricing becomes Pricing. A one-character or empty name is upper-cased
                        // whole, so p becomes P and an empty name stays empty.
                        if (name.Length > 1)
                        {
                            // In English, capitalize the first letter of the rule name
                            name = Char.ToUpper(name[0], CultureInfo.InvariantCulture) + name.Substring(1);
                        }
                        else
                        {
                            name = name.ToUpper(CultureInfo.InvariantCulture);
                        }
                        artifact.Properties["Name"] = name; //$NON-NLS-1$
                    }
                    else
                    {
                        // Guard to make sure we don't create two artifacts with the same guid
                        if (_model.AllArtifacts[uuid] != null)
                        {
                            string newGuid = Guid.NewGuid().ToString();
                            artifact.Properties["Uuid"] = newGuid; //$NON-NLS-1$
                        }
                    }

                    _model.AddRuleArtifact(artifact);
                }

            }
            finally
            {
                // EndUpdate closes the update bracket opened at the start of this method.
                _model.EndUpdate();
            }
            return artifacts;
        }

        /// <summary>
        /// Reads all artifacts from a reader.
        /// </summary>
        /// <returns>
        /// The artifacts.
        /// </returns>
        /// <exception cref="XmlException">In case of a parsing error.</exception>
        public RuleArtifactCollection ReadArtifacts(XmlReader reader, String sourcePath)
        {
            // MoveToContent skips the declaration, comments and whitespace to reach the root
            // element; None means the input had no content, which yields an empty collection.
            if (reader.MoveToContent() ==
                XmlNodeType.None)
            {
                return new RuleArtifactCollection();
            }
            // The root element's namespace decides the kind, and an unrecognized namespace yields
            // an empty collection rather than an error.
            String ns = reader.NamespaceURI;
            if (RuleLanguageNamespaceURI1_1.Equals(ns)
                || RuleLanguageNamespaceURI3_0.Equals(ns)
                || RuleLanguageNamespaceURI.Equals(ns))
            {
                return ReadBlx(reader, sourcePath);
            }
            if (DecisionTableNamespaceURI1_1.Equals(ns)
                || DecisionTableNamespaceURI3_0.Equals(ns)
                || DecisionTableNamespaceURI.Equals(ns))
            {
                return ReadDtx(reader, sourcePath);
            }
            if (RuleflowNamespaceURI1_1.Equals(ns)
                || RuleflowNamespaceURI3_0.Equals(ns)
                || RuleflowNamespaceURI.Equals(ns))
            {
                return ReadRfx(reader, sourcePath);
            }
            return new RuleArtifactCollection();
        }

        /// <summary>
        /// When the reader stands on a Rule element, that element is read as the only artifact.
        /// Otherwise MoveToNextBlRuleElement advances to each Rule element in turn. Artifacts get a
        /// type, properties and SourcePath here, but no template or duplicate-Uuid handling, which
        /// ImportArtifacts applies afterwards.
        /// </summary>
        private RuleArtifactCollection ReadBlx(XmlReader reader, String sourcePath)
        {
            RuleArtifactCollection artifacts = new RuleArtifactCollection();
            if (XmlReaderUtilities.IsStartElement(reader, RuleElement,
                reader.NamespaceURI))
            {
                RuleArtifactType type = GetRuleArtifactType(reader, RuleArtifactType.BalRule);
                RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
                artifact.Properties.Deserialize(reader);
                artifact.SourcePath = sourcePath;
                artifacts.Add(artifact);
            }
            else
            {
                while (XmlRuleReaderUtilities.MoveToNextBlRuleElement(reader))
                {
                    RuleArtifactType type2 = GetRuleArtifactType(reader, RuleArtifactType.BalRule);
                    RuleArtifact artifact2 = _model.CreateNewRuleArtifact(type2, true);
                    artifact2.Properties.Deserialize(reader);
                    artifact2.SourcePath = sourcePath;
                    artifacts.Add(artifact2);
                }
            }
            return artifacts;
        }

        /// <summary>
        /// A decision table file holds its artifact on the root element; any other root element
        /// yields an empty collection. ReadRfx follows the same rule for ruleflows.
        /// </summary>
        private RuleArtifactCollection ReadDtx(XmlReader reader, String sourcePath)
        {
            RuleArtifactCollection artifacts = new RuleArtifactCollection();
            if (XmlReaderUtilities.IsStartElement(reader, DecisionTableElement,
                reader.NamespaceURI))
            {
                RuleArtifactType type = GetRuleArtifactType(reader, RuleArtifactType.DecisionTable);
                RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
                artifact.Properties.Deserialize(reader);
                artifact.SourcePath = sourcePath;
                artifacts.Add(artifact);
            }
            return artifacts;
        }

        private RuleArtifactCollection ReadRfx(XmlReader reader, String sourcePath)
        {
            RuleArtifactCollection artifacts = new RuleArtifactCollection();
            if (XmlReaderUtilities.IsStartElement(reader, RuleflowElement, reader.NamespaceURI))
            {
                RuleArtifactType type = GetRuleArtifactType(reader, RuleArtifactType.Ruleflow);
                RuleArtifact artifact = _model.CreateNewRuleArtifact(type, true);
                artifact.Properties.Deserialize(reader);
                artifact.SourcePath = sourcePath;
                artifacts.Add(artifact);
            }
            return artifacts;
        }

        /// <summary>
        /// MoveToAttribute places the reader on the attribute, and ReadAttributeValue moves it onto
        /// the value. MoveToElement then returns the reader to the element, so the following
        /// Deserialize starts at the element. A missing attribute leaves the reader where it was.
        /// </summary>
        private RuleArtifactType GetRuleArtifactType(XmlReader reader, RuleArtifactType defaultType)
        {
            String artifactTypeID = null;
            if (reader.MoveToAttribute("ArtifactType") &&//$NON-NLS-1$
                reader.ReadAttributeValue())
            {
                artifactTypeID = reader.Value;
                reader.MoveToElement();
            }

            if (!String.IsNullOrEmpty(artifactTypeID))
            {
                RuleArtifactType ar = _model.ModelDefinition.GetArtifactType(artifactTypeID);
                if (ar != null)
                {
                    return ar;
                }
            }
            return defaultType;
        }

        /// <summary>
        /// Removes each model artifact whose Guid appears in the file; Guids with no artifact in
        /// the model are skipped.
        /// </summary>
        public void RemoveArtifactsFromFile(string ruleFile)
        {
            Guid[] guids = null;
            try
            {
                guids = XmlRuleReaderUtilities.CollectRuleArtifactGuids(ruleFile);
                if (guids.Length > RefreshElementCount)
                {
                    _model.BeginUpdate();
                }
                for (int i = 0; i < guids.Length; i++)
                {
                    RuleArtifact artifact = _model.AllArtifacts[guids[i]];
                    if (artifact != null)
                    {
                        _model.RemoveRuleArtifact(artifact);
                    }
                }
            }
            finally
            {
                // The same length test guards EndUpdate, so it runs only when BeginUpdate was
                // called. If collecting the GUIDs throws, guids stays null and no EndUpdate
                // occurs.
                if (guids != null && guids.Length > RefreshElementCount)
                {
                    _model.EndUpdate();
                }
            }
        }
    }
}
