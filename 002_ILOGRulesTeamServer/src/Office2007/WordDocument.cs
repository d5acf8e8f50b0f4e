/*
 * Treats a Word .docx package as a container of business rules and rule flows. On load, rule texts
 * are read from the main document markup by guid and rebuilt into a BLX document of Rule elements,
 * and the Ruleflow elements are loaded from a custom XML part into _rfxContent. Edits made through
 * OnAddingElement, OnUpdatingElement and OnRemovingElement change the in-memory documents and are
 * queued in the added, replaced and removed fields. Save first lets the base class write the
 * store, then rewrites the rule flow part, and then has UpdateWordMarkup apply the queues to
 * document.xml, adding, replacing or deleting EMF images. UpdateWordMarkup may reload the
 * artifacts, and Save finally clears the queues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using ILOG.Rules.Blx.Office;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.TeamServer.Office2007.Properties;
using ILOG.Rules.TeamServer.Office2007.Word;
using ILOG.Rules.Xml;
using XName = System.Xml.Linq.XName;

namespace ILOG.Rules.TeamServer.Office2007 {
  /// <summary>
  /// Handle Rule Word documents.
  /// </summary>
  public class WordDocument 
    : OfficeDocument {

    #region Constructors and destructors
    /// <summary>
    /// Constructs a WordDocument.
    /// </summary>
    public WordDocument() : base("wordDocument.docx", "C:\\tmp\\", RuleArtifactContainerType.WordDocument) {
    }

    /// <remarks/>
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal WordDocument(string name, string folder, ILOG.Rules.BusinessModel.BomModel model, string rulesetParameters, string userSchemas) : base(name, folder, model, rulesetParameters, userSchemas, RuleArtifactContainerType.WordDocument) {
      // Only the constructors that take a model create an empty rfx document here; with a stream,
      // _rfxContent is set by InitializeRuleFlows when LoadRuleArtifactsFromStore runs.
      _rfxContent = new XmlDocument();
    }

    /// <summary>
    /// Creates a WordDocument from a RuleArtifactContainerDescriptor.
    /// </summary>
    /// <param name="descriptor">The descriptor of the rule artifact
    /// container to be created.</param>
    /// <param name="documentStream">The stream used to feed the new 
    /// WordDocument.</param>
    public WordDocument(RuleArtifactContainerDescriptor descriptor, Stream documentStream, bool useSchemasAndParameters) : base (descriptor, documentStream, useSchemasAndParameters) {
    }

    /// <summary>
    /// Creates a new WordDocument from a stream.
    /// </summary>
    /// <param name="name">The name of the new WordDocument.</param>
    /// <param name="folder">The folder of the new WordDocument.</param>
    /// <param name="documentStream">The stream used to feed the new 
    /// WordDocument.</param>
    public WordDocument(string name, string folder, Stream documentStream, bool useSchemasAndParameters) : base (name, folder, documentStream, useSchemasAndParameters, RuleArtifactContainerType.WordDocument) {
    }

    /// <remarks/>
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [CLSCompliant(false)]
    public WordDocument(RuleArtifactContainerDescriptor descriptor, ILOG.Rules.BusinessModel.BomModel model, string rulesetParameters, string userSchemas) : base(descriptor, model, rulesetParameters, userSchemas) {
      _rfxContent = new XmlDocument();
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Gets or sets the Rule Format used by this document.
    /// </summary>
    public string DefaultFormat {
      // Save sets this from the input package's settings part.
      // AddSpecificRuleDocumentSettingsInStore falls back to the culture default when it is still
      // empty.
      get;
      set;
    }

    #endregion

    #region Load from store methods

    /// <summary>
    /// Returns the text of the first DefaultRuleStyleTag element in the rule document settings
    /// part, or the culture's default rule format when there is no package, no settings part or no
    /// value. In either case the store item id in the text is set to this document's own.
    /// </summary>
    string GetDefaultFormat(Package package) {
      PackagePart partSettings = null;
      if (package != null) {
        // With a null package the settings lookup is skipped, so the culture default is used.
        partSettings = GetRuleDocumentSettingsStore(package);
      }
      string result = string.Empty;
      if (partSettings == null) {
        result = WordDocumentUtilities.GetDefaultRuleFormat(Culture);
      }
      else {
        // XmlResolver is null, so the reader resolves no external resources while reading the
        // settings part.
        using (XmlReader reader = new XmlTextReader(partSettings.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null }) {
          bool notfound = false;
          while (!notfound && reader.Read()) {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == DefaultRuleStyleTag) {
              // Moves from the start tag to its content node, whose Value is the format text. If
              // the element is empty, the next node carries no value and the fallback below
              // applies.
              reader.Read();
              result = reader.Value;
              // Setting this flag ends the loop, so only the first matching element counts.
              notfound = true;
            }
          }
        }
      }
      if (string.IsNullOrEmpty(result)) {
        result = WordDocumentUtilities.GetDefaultRuleFormat(Culture);
      }
      // The fixed storeItemID in the format text is replaced by _dataStoreItemId written in "B"
      // form (braces) and upper case, the same form DataStoreItemId returns.
      result = result.Replace("w:storeItemID=\"{19CC875E-5871-4E9B-B433-A7B11DBD7225}\"", 
        "w:storeItemID=\"" + this._dataStoreItemId.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant() + "\"");
      return result;
    }

    /// <summary>
    /// Writes nothing to the writer. It only makes sure DefaultFormat is set, taking the culture
    /// default because the package is null.
    /// </summary>
    protected override void AddSpecificRuleDocumentSettingsInStore(XmlWriter writer) {
      if (string.IsNullOrEmpty(DefaultFormat)) {
        DefaultFormat = GetDefaultFormat(null);
      }
    }

    protected override bool MustSaveExternalReference { get { return true; } }

    /// <summary>
    /// The base load runs first so that RuleModel holds the rules before their texts are matched to
    /// them. The texts come from document.xml keyed by guid, are joined to the model properties in
    /// CreateBlxDocument, and each resulting Rule element goes through LoadRule; rule flows come
    /// last.
    /// </summary>
    protected override void LoadRuleArtifactsFromStore(Package package, PackagePart rulesXmlPart) {
      base.LoadRuleArtifactsFromStore(package, rulesXmlPart);
      WordMlSerializer serializer = new WordMlSerializer();

      PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);
      Dictionary<Guid, string> ruleText;
      using (XmlReader reader = new XmlTextReader(documentPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null }) {
        ruleText = serializer.Read(reader);
      }

      XmlDocument blxDocument = CreateBlxDocument(ruleText);
      this.RuleItemContainerMediator.InitializeRules(blxDocument, new RuleItemContainerMediator.LoadRuleAction(LoadRule));

      InitializeRuleFlows(package);
    }

    /// <summary>
    /// Builds a Rules root in the XmlNSRl namespace with one Rule per model artifact of type
    /// BrlRule that is not an external reference. Each Rule holds a Properties element, the
    /// serialized model properties and a Body holding the rule text.
    /// </summary>
    XmlDocument CreateBlxDocument(IDictionary<Guid, string> ruleText) {
      XmlDocument document = new XmlDocument();
      XmlElement root = document.CreateElement("Rules", XmlNSRl);
      document.AppendChild(root);

      IEnumerable<ILOG.Rules.Model.RuleArtifact> rules = RuleModel.SelectArtifacts(RuleArtifactType.BrlRule, true).Where(a => !a.IsExternalRef);
      foreach (ILOG.Rules.Model.RuleArtifact rule in rules) {

        XmlElement ruleElementNew = document.CreateElement("Rule", XmlNSRl);
        root.AppendChild(ruleElementNew);
        ruleElementNew.AppendChild(ILOG.Rules.Xml.XmlUtilities.CreateElement(ruleElementNew, "Properties"));
        rule.Properties.Serialize(ruleElementNew);

        // Every selected model rule must have text in the markup; a missing guid makes the
        // dictionary indexer throw KeyNotFoundException.
        string txt = ruleText[rule.Guid];
        XmlElement elementText = ILOG.Rules.Xml.XmlUtilities.CreateElement(ruleElementNew, "Body");
        // A CDATA section keeps the rule text unchanged, including characters that would otherwise
        // need escaping.
        elementText.AppendChild(document.CreateCDataSection(txt));
        ruleElementNew.AppendChild(elementText);
      }
      return document;
    }

    /// <summary>
    /// The new artifact is used only to read the node's properties, mainly its Guid. The rule
    /// actually used is looked up in RuleModel by that guid, and an unknown guid throws with the
    /// rule name and its upper-case "D" form guid.
    /// </summary>
    BalArtifact LoadRule(XmlElement node) {
      ILOG.Rules.Model.RuleArtifact a = RuleModel.CreateNewRuleArtifact(RuleArtifactType.BalRule);
      a.Properties.Deserialize(node);

      ILOG.Rules.Model.RuleArtifact artifactIxbeLixModel = RuleModel.AllArtifacts[a.Guid];
      if (artifactIxbeLixModel == null) {
        throw new RuleArtifactDescriptor.Exception(string.Format(
          TeamServerResources.GetString("WordDocumentRuleElementNotFound"), a.FullName, a.Guid.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant()));
      }

      BalArtifact ruleArtifact = new BalArtifact(node, artifactIxbeLixModel, Descriptor);
      RuleArtifactDescriptor ruleArtifactDescriptor = ruleArtifact.Descriptor;

      // The synchronization state is copied only when GetStatus finds one for the descriptor.
      SynchronizationStatus status = GetStatus(ruleArtifactDescriptor);
      if (status != null) {
        ruleArtifactDescriptor.SynchronizationStatus = status.State;
      }

      return ruleArtifact;
    }

    /// <summary>
    /// Returns the data of the CDATA section that is the first child of the first Body element, or
    /// an empty string when that child is not CDATA. Without a Body, list[0] is null and the
    /// exception goes to OnException before the empty string is returned.
    /// </summary>
    static string GetBlxRuleText(XmlElement element) {
      try {
        XmlNodeList list = element.GetElementsByTagName("Body");
        XmlNode n = list[0];
        XmlCDataSection data = n.FirstChild as XmlCDataSection;
        string result = data != null ? data.Data : "";
        return result;
      }
      catch (Exception exc) {
        OnException(exc);
      }
      return string.Empty;
    }

    /// <summary>
    /// Applies the queued edits to the main document markup in two serializer passes. The first
    /// pass writes added, removed and updated rules and rule flows into a string. The second pass,
    /// with ProcessIds set, writes that string into document.xml and returns the text of every rule
    /// by guid, which ReLoadArtifacts uses.
    /// </summary>
    void UpdateWordMarkup(Package package, XmlReader reader, CultureInfo culture) {
      WordMlSerializer serializer = new WordMlSerializer();
      bool reloadNeeded = false;
      // Each added rule is passed on by guid with its Body text; additions require a reload
      // afterwards.
      if (_addedBlxNodes != null) {
        foreach (XmlElement element in _addedBlxNodes) {
          Guid guid = XmlRuleUtilities.GetRuleArtifactGuid(element);
          string txt = GetBlxRuleText(element);
          serializer.RulesToAdd.Add(guid, txt);
        }
        reloadNeeded = true;
      }
      // Removals only hand their guids to the serializer and do not by themselves trigger a
      // reload.
      if (_removedBlxNodes != null) {
        foreach (Guid guid in _removedBlxNodes) {
          serializer.RulesToRemove.Add(guid);
        }
      }
      if (_replacedBlxNodes != null) {
        foreach (Guid guid in _replacedBlxNodes.Keys) {
          string txt = GetBlxRuleText(_replacedBlxNodes[guid]);
          serializer.RulesToUpdate.Add(guid, txt);
        }
        reloadNeeded = true;
      }

      // For each added rule flow, the diagram is rendered to an EMF metafile and stored as an
      // image part with a relationship from document.xml. A content control fragment whose picture
      // points at that relationship id is then built.
      if (_addedRfxNodes != null) {
        RuleParser parser = GetParser(culture);
        RuleParser selectParser = GetSelectParser(culture);
        foreach (XmlElement element in _addedRfxNodes) {
          Guid guid = XmlRuleUtilities.GetRuleArtifactGuid(element);
          Pair<byte[], Size> metafileData = RuleFlowUtilities.GetDiagramMetafile(element, RuleModel, parser, selectParser);
          KeyValuePair<string, Size> imageInfo = AddImage(guid, package, metafileData);
          // The format is read from the package again for each rule flow.
          string format = GetDefaultFormat(package);
          string txt = CreateRuleFlowXmlFragment(format, imageInfo.Key, imageInfo.Value, element, Culture, ref _ruleFlowId);
          serializer.RuleFlowsToAdd.Add(guid, txt);
        }
        // The parser environment is released once, after every added rule flow has been rendered.
        _ruleParserEnvironment.Release();
        reloadNeeded = true;
      }
      if (_removedRfxNodes != null) {
        // The picture of a removed rule flow is the one of its content control in the markup.
        Dictionary<Guid, string> imageIds = GetRuleflowIds(package);
        foreach (Guid guid in _removedRfxNodes) {
          // A rule flow whose content control has no picture is still removed from the markup,
          // only without deleting an image.
          if (imageIds.ContainsKey(guid)) {
            RemoveImage(imageIds[guid], package);
          }
          serializer.RuleFlowsToRemove.Add(guid);
        }
      }
      if (_replacedRfxNodes != null) {
        RuleParser parser = GetParser(culture);
        RuleParser selectParser = GetSelectParser(culture);
        // Current image URIs are taken from the markup and its relationships, so a replaced
        // diagram overwrites its existing part instead of going to a new file name.
        Dictionary<Guid, Uri> imgIds = GetRfImageUris(package);
        foreach (Guid guid in _replacedRfxNodes.Keys) {
          Pair<byte[], Size> metafileData = RuleFlowUtilities.GetDiagramMetafile(_replacedRfxNodes[guid], RuleModel, parser, selectParser);
          ReplaceImage(guid, package, metafileData.First, imgIds);
        }
        _ruleParserEnvironment.Release();
        reloadNeeded = true;
      }

      // The serializer settings are applied after the queues are filled, before the first pass
      // writes.
      serializer.Culture = Culture;
      serializer.RuleFormat = GetDefaultFormat(package);
      serializer.DataStoreItemId = DataStoreItemId;

      // CloseOutput makes disposing each writer also close the stream it writes to, including the
      // main document part stream in the second pass.
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.ConformanceLevel = ConformanceLevel.Document;
      settings.Indent = true;
      settings.CloseOutput = true;

      StringBuilder builder = new StringBuilder();
      using (XmlWriter tempWriter = XmlWriter.Create(builder, settings)) {
        serializer.Write(reader, tempWriter);
      }

      // The second pass reads the first pass's output from memory, so no stream on document.xml is
      // open for reading while it is recreated.
      XmlReader tempReader = XmlReader.Create(new StringReader(builder.ToString()));
      serializer = new WordMlSerializer();
      serializer.ProcessIds = true;

      PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);
      Dictionary<Guid, string> ruleText;
      // FileMode.Create replaces the whole content of the main document part.
      using (XmlWriter writer = XmlWriter.Create(documentPart.GetStream(FileMode.Create, FileAccess.Write), settings)) {
        ruleText = serializer.Write(tempReader, writer);
      }

      // Reload happens only after additions or replacements of rules or rule flows, because only
      // those change artifact content.
      if (reloadNeeded) {
        ReLoadArtifacts(package, ruleText);
      }
    }

    /// <summary>
    /// The environment is created on first use with the culture given then; later calls reuse it
    /// whatever culture they pass.
    /// </summary>
    RuleParser GetParser(CultureInfo culture) {
      if (_ruleParserEnvironment == null) {
        _ruleParserEnvironment = new RuleParserEnvironment(BusinessObjectModel, RuleModel, culture);
      }
      return _ruleParserEnvironment.GetRuleParser();
    }

    /// <summary>
    /// Same lazy creation as GetParser, using a separate environment built with the select grammar
    /// path string.
    /// </summary>
    RuleParser GetSelectParser(CultureInfo culture) {
      if (_selectParserEnvironment == null) {
        _selectParserEnvironment = new RuleParserEnvironment(BusinessObjectModel, RuleModel, culture, "ILOG/Rules/Rf/Balselect/select");
      }
      return _selectParserEnvironment.GetRuleParser();
    }

    /// <summary>
    /// Stores the metafile at /word/media/&lt;id&gt;.emf in lower case and links it from the main
    /// document. Returns the new relationship id together with the diagram size in pixels.
    /// </summary>
    static KeyValuePair<string, Size> AddImage(IFormattable id, Package package, Pair<byte[], Size> metafileData) {
      Uri imageUri = GetImageUri(null, id, true);
      InsertMetafileIntoPackage(metafileData.First, imageUri, package);
      PackageRelationship relationship = CreateRelationship(imageUri, package);
      return new KeyValuePair<string, Size>(relationship.Id, metafileData.Second);
    }

    /// <summary>
    /// Makes sure the rfx document has its Ruleflows root, overwrites the part with the serialized
    /// rule flows, and loads the part back into _rfxContent. addToList is false so that artifacts
    /// already known are not added again.
    /// </summary>
    void AddRuleFlowsInStore(PackagePart rulesXmlPart) {
      EnsureRootElementCreation();

      using (XmlWriter writer = new XmlTextWriter(rulesXmlPart.GetStream(FileMode.Create, FileAccess.Write), null)) {
        SerializeRuleFlows(writer);
      }

      CreateRfxDocument(rulesXmlPart, false);
    }

    /// <summary>
    /// The target is made relative to /word/document.xml. For example, /word/media/abc.emf becomes
    /// media/abc.emf.
    /// </summary>
    static PackageRelationship CreateRelationship(Uri imageUri, Package package) {
      PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);
      return documentPart.CreateRelationship(
        PackUriHelper.GetRelativeUri(new Uri("/word/document.xml", UriKind.Relative), imageUri),
        TargetMode.Internal,
        _imageRelationshipType);
    }

    /// <summary>
    /// Creates the custom XML part at RuleFlowLocationUri under the main document part, declaring
    /// the namespaces listed in Xmlns.
    /// </summary>
    PackagePart CreateRuleFlowStore(Package package) {
      PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);

      PackagePart part = OpenXmlUtilities.CreateCustomXmlPart(documentPart, RuleFlowLocationUri, Xmlns.ToArray());
      return part;
    }

    /// <summary>
    /// Builds the Word fragment for one rule flow picture. ruleFlowId is advanced twice, first for
    /// the drawing properties id and then for the visual properties id. From 0 these give 1 and 2,
    /// and the next rule flow gets 3 and 4.
    /// </summary>
    static string CreateRuleFlowXmlFragment(string format, string relationshipId, Size size, XmlElement element, CultureInfo ci, ref int ruleFlowId) {
      Guid uuid = XmlRuleUtilities.GetRuleArtifactGuid(element);
      string strId = uuid.ToString("D", CultureInfo.InvariantCulture).ToLowerInvariant();
      string strPictureId = "Picture " + strId;
      string strFileName = XmlRuleUtilities.GetRuleArtifactFullName(element) + ".emf";
      ruleFlowId++;
      string strDocPrId = ruleFlowId.ToString(CultureInfo.InvariantCulture);
      ruleFlowId++;
      string strVisualPropsId = ruleFlowId.ToString(CultureInfo.InvariantCulture);
      // The width is widened to long before multiplying. A 200 by 100 pixel diagram gives
      // 1,905,000 by 952,500 EMU.
      long emuWidth = (long)size.Width * _pixelToEMU;
      string strEmuWidth = emuWidth.ToString(CultureInfo.InvariantCulture);
      long emuHeight = (long)size.Height * _pixelToEMU;
      string strEmuHeight = emuHeight.ToString(CultureInfo.InvariantCulture);

      // The order of this array fixes the placeholders {0} to {6} in Resources.ImageXmlFragment:
      // visual props id, width, height, docPr id, picture name, file name, relationship id.
      string[] strParams = new string[] { strVisualPropsId, strEmuWidth, strEmuHeight, strDocPrId, strPictureId, strFileName, relationshipId };
      string imageXml = string.Format(CultureInfo.InvariantCulture, Resources.ImageXmlFragment, strParams);
      return WordDocumentUtilities.CreateNewRuleflowFragment(format, uuid, RuleArtifactType.Ruleflow, ci, imageXml);
    }

    /// <summary>
    /// id must format as a guid in "D" form, otherwise the Guid constructor throws FormatException.
    /// A URI found in imgIds is returned as it is; otherwise the template is filled with the id and
    /// the result is lower-cased, e.g. /word/media/&lt;guid&gt;.emf.
    /// </summary>
    static Uri GetImageUri(IDictionary<Guid, Uri> imgIds, IFormattable id, bool startWithMedia) {
      Guid key = new Guid(id.ToString("D", CultureInfo.InvariantCulture));
      if (imgIds != null && imgIds.ContainsKey(key)) {
        return imgIds[key];
      }
      else {
        string imagePath = string.Format(CultureInfo.InvariantCulture,
          startWithMedia ? EmfImageUriTemplateWithWord : EmfImageUriTemplate,
          id.ToString("D", CultureInfo.InvariantCulture)).ToLowerInvariant();
        return new Uri(imagePath, UriKind.Relative);
      }
    }

    /// <summary>
    /// Maps each rule flow guid to the relationship id of its picture. A rule flow content control
    /// is a w:sdt whose w:tag value starts with the Ruleflow urn prefix, compared ignoring case.
    /// Its guid is the rest of the tag, and its picture is the r:embed attribute of its first
    /// DrawingML blip.
    /// </summary>
    static Dictionary<Guid, string> GetRuleflowIds(Package package) {
      Dictionary<Guid, string> result = new Dictionary<Guid, string>();
      XDocument xDocument;
      using (XmlReader reader = XmlReader.Create(OpenXmlUtilities.GetMainDocumentPart(package).GetStream(FileMode.Open, FileAccess.Read))) {
        xDocument = XDocument.Load(reader);
      }
      XName sdtTag = XName.Get("sdt", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
      XName sdtPrTag = XName.Get("sdtPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
      XName tagTag = XName.Get("tag", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
      XName valAttr = XName.Get("val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
      var rfNodes = from p in xDocument.Descendants(sdtTag)
                    where (
                             p.Element(sdtPrTag) != null &&
                             p.Element(sdtPrTag).Element(tagTag) != null &&
                             p.Element(sdtPrTag).Element(tagTag).Attribute(valAttr) != null &&
                             !string.IsNullOrEmpty(p.Element(sdtPrTag).Element(tagTag).Attribute(valAttr).Value) &&
                             p.Element(sdtPrTag).Element(tagTag).Attribute(valAttr).Value.StartsWith("urn:ILOG.RuleDoc.3:Ruleflow_", StringComparison.OrdinalIgnoreCase)
                          )
                    select p;
      if (rfNodes.Any()) {
        XName blipTag = XName.Get("blip", _drawingMlNs);
        XName embedAttr = XName.Get("embed", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");

        // Content controls without a blip or without an embed id are skipped. A guid that appears
        // twice makes Add throw ArgumentException.
        foreach (var node in rfNodes) {
          XElement blipEl = node.Descendants(blipTag).FirstOrDefault();
          if (blipEl != null) {
            string id = blipEl.Attribute(embedAttr) != null ? blipEl.Attribute(embedAttr).Value : null;
            if (!string.IsNullOrEmpty(id)) {
              string tag = node.Element(sdtPrTag).Element(tagTag).Attribute(valAttr).Value;
              Guid uuid = new Guid(tag.Substring("urn:ILOG.RuleDoc.3:Ruleflow_".Length));
              result.Add(uuid, id);
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Joins rule flow guids to image URIs in two steps: guid to relationship id from the markup,
    /// then relationship id to target. The target's file name is then rebuilt under /word/media, so
    /// a target of media/Abc.emf gives /word/media/Abc.emf with its case kept.
    /// </summary>
    static Dictionary<Guid, Uri> GetRfImageUris(Package package) {
      Dictionary<Guid, Uri> result = new Dictionary<Guid, Uri>();

      Dictionary<Guid, string> ids = GetRuleflowIds(package);
      Dictionary<string, Uri> rels = OpenXmlUtilities.GetRelationships(package, _imageRelationshipType);
      if (ids.Any()) {
        foreach (var guidAndId in ids) {
          // A picture whose relationship id is not among the image relationships is left out of
          // the map.
          if (rels.ContainsKey(guidAndId.Value)) {
            string path = rels[guidAndId.Value].OriginalString;
            Uri imgUri = new Uri(string.Format(EmfImageUriTemplateWithWord, Path.GetFileNameWithoutExtension(path)), UriKind.Relative);
            result.Add(guidAndId.Key, imgUri);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the custom XML part identified by the rule flow namespace, or null when the package
    /// has none.
    /// </summary>
    static PackagePart GetRuleFlowPart(Package package) {
      PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);
      PackagePart part = OpenXmlUtilities.GetCustomXmlPart(documentPart, _ruleFlowNameSpaceUri);
      return part;
    }

    /// <summary>
    /// Without a rule flow part, _rfxContent stays an empty document with no root;
    /// EnsureRootElementCreation adds one when needed.
    /// </summary>
    void InitializeRuleFlows(Package package) {
      this._rfxContent = new XmlDocument();
      PackagePart rfxPart = GetRuleFlowPart(package);
      if (rfxPart == null) {
        return;
      }
      CreateRfxDocument(rfxPart, true);
    }

    /// <summary>
    /// Loads the part into _rfxContent, replacing what it held. For each Ruleflow whose Properties
    /// Uuid is a guid in RuleModel, the model properties are serialized into the node and the node
    /// is wrapped in a RuleflowArtifact. Nodes without Properties, without a Uuid or with an
    /// unknown guid are skipped.
    /// </summary>
    void CreateRfxDocument(PackagePart ruleFlowPart, bool addToList) {
      using (XmlReader reader = new XmlTextReader(ruleFlowPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null }) {
        _rfxContent.Load(reader);
      }

      XmlNamespaceManager mgr = new XmlNamespaceManager(_rfxContent.NameTable);
      mgr.AddNamespace("ns", _ruleFlowNameSpaceUri);

      XmlNodeList nodeList = _rfxContent.SelectNodes("/ns:Ruleflows/ns:Ruleflow", mgr);
      if (nodeList != null) {
        int count = nodeList.Count;
        for (int i = 0; i < count; i++) {
          XmlNode node = nodeList[i];
          XmlNode properties = node["Properties"];
          if (properties != null) {
            XmlNode uuidNode = properties[_uuid];
            if (uuidNode != null) {
              // A Uuid text that is not a guid makes the constructor throw FormatException.
              Guid uuid = new Guid(uuidNode.InnerText);
              ILOG.Rules.Model.RuleArtifact ar = RuleModel.AllArtifacts[uuid];
              if (ar != null) {
                //Remove the uuid element that is no longer needed as it is
                //the in the store content (and the uuid in the rfx is different)
                properties.RemoveChild(uuidNode);

                ar.Properties.Serialize(node as XmlElement);
                RuleflowArtifact artifact = new RuleflowArtifact(node as XmlElement, ar, Descriptor);
                if (addToList) {
                  AddRuleArtifact(artifact);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Package.CreatePart throws if a part with this URI already exists, so each new image needs a
    /// URI not used yet.
    /// </summary>
    static void InsertMetafileIntoPackage(byte[] metafileData, Uri imageUri, Package package) {
      PackagePart part = package.CreatePart(imageUri, "image/x-emf");
      using (Stream s = part.GetStream(FileMode.Create, FileAccess.Write)) {
        s.Write(metafileData, 0, metafileData.Length);
      }
    }

    static void RemoveImage(string id, Package package) {
      // The relationship is removed first because its target URI, relative to the main document
      // part, names the image part to delete.
      Uri imgUri = OpenXmlUtilities.RemoveRelationship(package, id);
      package.DeletePart(PackUriHelper.ResolvePartUri(OpenXmlUtilities.GetMainDocumentPart(package).Uri, imgUri));
    }

    /// <summary>
    /// Overwrites an existing image part with the new metafile bytes. SetLength(0) makes sure no
    /// tail of a longer old image is left. If the part can't be found or written, the error is
    /// ignored and the old picture stays.
    /// </summary>
    static void ReplaceImage(IFormattable id, Package package, byte[] metafileData, IDictionary<Guid, Uri> imgIds) {
      Uri imageUri = GetImageUri(imgIds, id, true);
      try {
        PackagePart imagePart = package.GetPart(imageUri);
        using (Stream stream = imagePart.GetStream(FileMode.Create, FileAccess.Write)) {
          stream.SetLength(0);
          stream.Write(metafileData, 0, metafileData.Length);
        }
      }
      catch { /*Ignore*/ }
    }

    /// <summary>
    /// Every top-level node except the Ruleflows element, such as the XML declaration, is copied as
    /// is. The finally block flushes the writer even when serialization throws.
    /// </summary>
    void SerializeRuleFlows(XmlWriter writer) {
      try {
        for (XmlNode aNode = _rfxContent.FirstChild; aNode != null; aNode = aNode.NextSibling) {
          if (aNode.LocalName != "Ruleflows") {
            aNode.WriteTo(writer);
          }
          else {
            SerializeRuleFlowsNode(aNode, writer);
          }
        }
      }
      finally {
        writer.Flush();
      }
    }

    /// <summary>
    /// Rewrites the root with its prefix, local name and namespace. Children other than Ruleflow
    /// are copied unchanged; the names compared are local names, so namespaces are not checked.
    /// </summary>
    static void SerializeRuleFlowsNode(XmlNode ruleFlowsNode, XmlWriter writer) {
      writer.WriteStartElement(ruleFlowsNode.Prefix, ruleFlowsNode.LocalName, ruleFlowsNode.NamespaceURI);

      for (XmlNode aNode = ruleFlowsNode.FirstChild; aNode != null; aNode = aNode.NextSibling) {
        if (aNode.LocalName != "Ruleflow") {
          aNode.WriteTo(writer);
        }
        else {
          SerializeRuleFlowNode(aNode, writer);
        }
      }

      writer.WriteEndElement();
    }

    /// <summary>
    /// Copies every child of a Ruleflow except Properties, which is reduced to its Uuid element.
    /// That Uuid must be in the XmlNSRp namespace, because it is read through the two-part indexer.
    /// </summary>
    static void SerializeRuleFlowNode(XmlNode ruleFlowNode, XmlWriter writer) {
      writer.WriteStartElement(ruleFlowNode.Prefix, ruleFlowNode.LocalName, ruleFlowNode.NamespaceURI);

      for (XmlNode aNode = ruleFlowNode.FirstChild; aNode != null; aNode = aNode.NextSibling) {
        if (aNode.LocalName != "Properties") { //Do not write the original Properties node
          aNode.WriteTo(writer);
        }
        else {
          //Write the new Properties node containing only the Uuid element. It must
          //be consistent with the uuid inside the store content.
          writer.WriteStartElement(aNode.Prefix, aNode.LocalName, aNode.NamespaceURI);
          writer.WriteElementString(aNode.Prefix, _uuid, aNode.NamespaceURI, aNode[_uuid, XmlNSRp].InnerText);
          writer.WriteEndElement();
        }
      }
      writer.WriteEndElement();
    }
    #endregion

    #region Save to store methods

    /// <summary>
    /// Saves a WordDocument to a stream.
    /// This method detects if we do a Save or a SaveAs.
    /// To do this, I verify that first parameter is not null.
    /// In a Save, both parameters are non-null
    /// In a SaveAs, the first parameter is null and the second is non-null.
    /// </summary>
    /// <param name="input">The input stream holding the current document.</param>
    /// <param name="output">The output stream used to save this document.</param>
    /// <param name="currentCulture">The current culture.</param>
    public override void Save(Stream input, Stream output, CultureInfo currentCulture) {
      // In a Save, the current default format is read from the input before base.Save. The input
      // is rewound afterwards so that base.Save reads the package from its start.
      if (input != null) {
        input.Seek(0L, SeekOrigin.Begin);

        using (Package package = Package.Open(input, FileMode.Open, FileAccess.Read)) {
          this.DefaultFormat = GetDefaultFormat(package);
        }

        input.Seek(0L, SeekOrigin.Begin);
      }

      base.Save(input, output, currentCulture);

      // The queues are cleared only when every step below succeeds; on an exception, OnException
      // receives it and the queued edits remain.
      try {
        output.Seek(0L, SeekOrigin.Begin);

        using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite)) {
          // The existing rule flow part is reused, and one is created only when the package has
          // none.
          PackagePart rulesXmlPart = GetRuleFlowPart(package) ?? CreateRuleFlowStore(package);
          if (rulesXmlPart != null) {
            AddRuleFlowsInStore(rulesXmlPart);
          }

          if (input == null) {
            // In a SaveAs, the markup is first copied into a string, so UpdateWordMarkup reads
            // from memory while it recreates the same part.
            string wordml;
            PackagePart mainDocPart = OpenXmlUtilities.GetMainDocumentPart(package);
            using (StreamReader sr = new StreamReader(mainDocPart.GetStream(FileMode.Open, FileAccess.Read))) {
              wordml = sr.ReadToEnd();
            }
            UpdateWordMarkup(package, new XmlTextReader(new StringReader(wordml)) { XmlResolver = null }, currentCulture);
          }
          else {
            // In a Save, the markup is read through a second, read-only Package over the same
            // output stream while the writable package is still open.
            using (Package p = Package.Open(output, FileMode.Open, FileAccess.Read)) {
              PackagePart mainDocPart = OpenXmlUtilities.GetMainDocumentPart(p);
              using (XmlTextReader reader = new XmlTextReader(mainDocPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null }) {
                UpdateWordMarkup(package, reader, currentCulture);
              }
            }
          }
        }

        // Reset document nodes.
        this._removedBlxNodes = null;
        this._removedRfxNodes = null;
        this._replacedBlxNodes = null;
        this._replacedRfxNodes = null;
        this._addedBlxNodes = null;
        this._addedRfxNodes = null;
      }
      catch (Exception exc) {
        OnException(exc);
      }
    }
    #endregion

    #region Creating content methods

    /// <summary>
    /// Creates the content of a Document document using its DOM.
    /// </summary>
    public override void CreateContent() {
      // Content creation is delegated entirely to the mediator, which owns the BLX document.
      this.RuleItemContainerMediator.CreateContent();
    }
    #endregion

    #region Node actions

    #region BLX

    /// <summary>
    /// Added rules are kept as whole elements, since UpdateWordMarkup needs their Body text; adding
    /// the same element twice queues it twice.
    /// </summary>
    void AddBlxNode(XmlElement newElement) {
      if (_addedBlxNodes == null) {
        _addedBlxNodes = new List<XmlElement>();
      }

      _addedBlxNodes.Add(newElement);
    }

    void ReplaceBlxNode(XmlElement newElement) {
      if (_replacedBlxNodes == null) {
        _replacedBlxNodes = new Dictionary<Guid, XmlElement>();
      }

      // A rule updated twice before a save keeps only its latest element.
      _replacedBlxNodes[XmlRuleUtilities.GetRuleArtifactGuid(newElement)] = newElement;
    }

    /// <summary>
    /// Only the guid is kept, since removing a rule from the markup needs nothing else.
    /// </summary>
    void RemoveBlxNode(XmlElement element) {
      if (_removedBlxNodes == null) {
        _removedBlxNodes = new List<Guid>();
      }

      _removedBlxNodes.Add(XmlRuleUtilities.GetRuleArtifactGuid(element));
    }
    #endregion

    #region RF

    /// <summary>
    /// Added rule flows are kept as elements so that their diagrams can be rendered when saving.
    /// </summary>
    void AddRfxNode(XmlElement newElement) {
      if (_addedRfxNodes == null) {
        _addedRfxNodes = new List<XmlElement>();
      }

      _addedRfxNodes.Add(newElement);
    }

    void ReplaceRfxNode(XmlElement newElement) {
      if (_replacedRfxNodes == null) {
        _replacedRfxNodes = new Dictionary<Guid, XmlElement>();
      }

      // As with rules, a second update of the same rule flow before saving keeps only the latest
      // element.
      _replacedRfxNodes[XmlRuleUtilities.GetRuleArtifactGuid(newElement)] = newElement;
    }

    /// <summary>
    /// Unlike replacements, repeated removals of one guid are all kept in the list.
    /// </summary>
    void RemoveRfxNode(XmlElement element) {
      if (_removedRfxNodes == null) {
        _removedRfxNodes = new List<Guid>();
      }
      _removedRfxNodes.Add(XmlRuleUtilities.GetRuleArtifactGuid(element));
    }
    #endregion

    #region Implementation of IOfficeAssistant

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void OnAddingElement(RuleArtifact artifact) {
      // Uuids are normalized before any type dispatch. Artifacts that are neither BalArtifact nor
      // RuleflowArtifact are then ignored.
      NomalizeUuid(artifact);
      if (artifact is BalArtifact) {
        AddBalArtifact(artifact);
      }
      else if (artifact is RuleflowArtifact) {
        AddRuleflowArtifact(artifact);
      }
    }

    /// <summary>
    /// Strips surrounding braces from Uuid texts, e.g. "{abc}" becomes "abc", and leaves other
    /// texts unchanged. The // path is absolute, so it covers every Uuid in the owner document, not
    /// only those under this artifact.
    /// </summary>
    static void NomalizeUuid(RuleArtifact artifact) {
      XmlNamespaceManager mgr = new XmlNamespaceManager(artifact.Content.OwnerDocument.NameTable);
      mgr.AddNamespace("brprops", XmlNSRp);

      XmlNodeList list = artifact.Content.SelectNodes("//brprops:Uuid", mgr);
      if (list != null) {
        foreach (XmlNode node in list) {
          string id = node.InnerText;
          if (id.StartsWith("{") && id.EndsWith("}")) {
            node.InnerText = id.Substring(1, id.Length - 2);
          }
        }
      }
    }

    void AddRuleflowArtifact(RuleArtifact artifact) {
      RuleflowArtifact ruleFlowArtifact = (RuleflowArtifact)artifact;
      XmlElement element = ruleFlowArtifact.Content;
      EnsureRootElementCreation();

      // A rule flow is copied into the rfx document and the artifact takes that copy, while the
      // original element is queued for the markup update.
      if (_rfxContent.DocumentElement != null) {
        ruleFlowArtifact.Content = (XmlElement)_rfxContent.DocumentElement.AppendChild(_rfxContent.ImportNode(element, true));
      }
      AddRfxNode(element);

      // The model artifact is built from the original element, not the imported copy. An
      // ArgumentException from RuleModel.AddRuleArtifact is rethrown as a TeamServerException
      // naming the guid, the rule flow and this document.
      ILOG.Rules.Model.RuleArtifact ruleArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
      ruleArtifact.Properties.Deserialize(element);
      try {
        RuleModel.AddRuleArtifact(ruleArtifact);
        AddRuleArtifact(artifact);
      }
      catch (ArgumentException exc) {
        throw new TeamServerException(string.Format(CultureInfo.CurrentUICulture,
          TeamServerResources.GetString("WordDocumentRulesAlreadyIxbeLixModel"),
          new object[] {ruleArtifact.Guid, ruleArtifact.FullName, FullName}),
          exc);
      }
    }

    /// <summary>
    /// Adds an XML 1.0 declaration and an unprefixed Ruleflows root in the rule flow namespace,
    /// only when the document has no root yet.
    /// </summary>
    void EnsureRootElementCreation() {
      if (_rfxContent.DocumentElement == null) {
        _rfxContent.AppendChild(_rfxContent.CreateXmlDeclaration("1.0", null, null));
        XmlElement root1 = _rfxContent.CreateElement("", "Ruleflows", _ruleFlowNameSpaceUri);
        _rfxContent.AppendChild(root1);
      }
    }

    /// <summary>
    /// The mediator adds the element and queues it through AddBlxNode. The model rule found by uuid
    /// then takes its properties from the element before the body text is normalized.
    /// </summary>
    void AddBalArtifact(RuleArtifact artifact) {
      this.RuleItemContainerMediator.AddElement(artifact, new RuleItemContainerMediator.NodeAction(AddBlxNode));
      AddRuleArtifact(artifact);

      XmlElement element = artifact.Content;
      ILOG.Rules.Model.RuleArtifact artifactIxbeLixModel = FindRule(RuleModel, artifact.Uuid);
      artifactIxbeLixModel.Properties.Deserialize(element);
      UpdateBalElementText(element);
    }

    /// <summary>
    /// Turns CRLF into LF in the first Body's CDATA, e.g. "a\r\nb" becomes "a\nb". If the first
    /// child is not CDATA, the cast throws and the exception goes to OnException.
    /// </summary>
    static void UpdateBalElementText(XmlElement element) {
      try {
        XmlNodeList list = element.GetElementsByTagName("Body");
        if (list.Count > 0) {
          XmlElement n = (XmlElement)list[0];
          XmlCDataSection data = (XmlCDataSection)n.FirstChild;
          if (data != null) {
            //Make Office and non Office rule texts consistent
            string txt = data.Data.Replace("\r\n", "\n");
            n.ReplaceChild(element.OwnerDocument.CreateCDataSection(txt), data);
          }
        }
      }
      catch (Exception exc) {
        OnException(exc);
      }
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor) {
      // An unknown uuid leaves everything unchanged.
      RuleArtifact artifact = Find(artifactDescriptor.Uuid);
      if (artifact != null) {
        if (artifact is BalArtifact) {
          this.RuleItemContainerMediator.RemoveElement(artifact, new RuleItemContainerMediator.NodeAction(RemoveBlxNode));
          RemoveRuleArtifact(artifact);
        }
        else {
          RuleflowArtifact ruleflowArtifact = (RuleflowArtifact)artifact;
          // The model rule flow is found by full name, not by guid; when none matches, only the
          // document side is updated.
          ILOG.Rules.Model.RuleArtifact rm = RuleModel.FindRuleArtifact(artifact.FullName);
          XmlElement element = ruleflowArtifact.Content;

          if (rm != null) {
            RuleModel.RemoveRuleArtifact(rm);
          }

          RemoveRfxNode(element);
          // The rule flow is queued before its element is detached from the rfx document.
          element.ParentNode.RemoveChild(element);
          RemoveRuleArtifact(artifact);
        }
      }
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void OnUpdatingElement(RuleArtifact artifact) {
      NomalizeUuid(artifact);
      // For a rule, the text is normalized before the model properties are read and the mediator
      // queues the change through ReplaceBlxNode.
      if (artifact is BalArtifact) {
        XmlElement element = artifact.Content;
        UpdateBalElementText(element);

        ILOG.Rules.Model.RuleArtifact artifactIxbeLixModel = FindRule(RuleModel, artifact.Uuid);
        artifactIxbeLixModel.Properties.Deserialize(element);
        this.RuleItemContainerMediator.UpdateElement(artifact, new RuleItemContainerMediator.NodeAction(ReplaceBlxNode));
      }
      else {
        RuleflowArtifact ruleFlowArtifact = (RuleflowArtifact)artifact;
        // Find gives the artifact's index or -1; a rule flow that isn't listed is not updated.
        int i = Find(ruleFlowArtifact);
        if (i != -1) {
          XmlElement element = artifact.Content;
          ILOG.Rules.Model.RuleArtifact artifactIxbeLixModel = FindRule(RuleModel, artifact.Uuid);
          artifactIxbeLixModel.Properties.Deserialize(element);

          // The imported copy replaces the old node in the rfx document and becomes the artifact's
          // content.
          XmlElement newElement = _rfxContent.ImportNode(ruleFlowArtifact.Content, true) as XmlElement;
          RuleflowArtifact oldartifact = (RuleflowArtifact)GetRuleArtifact(i);
          XmlElement old = oldartifact.Content;
          // The queue keeps the incoming element, while the rfx document and the listed artifact
          // take the imported copy.
          ReplaceRfxNode(ruleFlowArtifact.Content);
          if (newElement != null) {
            old.ParentNode.ReplaceChild(newElement, old);
          }
          oldartifact.Content = newElement;
        }
      }
    }
    #endregion
    #endregion

    #region Implementation of OfficeDocument
    /// <summary>
    /// Gets the contents of the artifact container as an array of streams.
    /// </summary>
    /// <remarks>
    /// A stream is created for each artifact type.
    /// A stream is created for each resource.
    /// </remarks>
    /// <param name="artifactStorePackage">The artifact store package.</param>
    /// <returns>The list of streams.</returns>
    protected override List<Stream> GetBlxStreams(PackagePart artifactStorePackage) {
      // Gives one stream per distinct owner document among artifacts whose type is a BrlRule, so
      // rules sharing a document are saved once. Each stream is rewound to position 0 and handed
      // to the caller.
      List<Stream> result = new List<Stream>();
      List<XmlDocument> docsCreated = new List<XmlDocument>();
      foreach (RuleArtifact artifact in RuleArtifacts) {
        if (artifact.Descriptor.Type.IsA(RuleArtifactType.BrlRule)) {
          XmlElement rule = artifact.Content;
          XmlDocument doc = rule.OwnerDocument;
          if (!docsCreated.Contains(doc)) {
            MemoryStream stream = new MemoryStream();
            doc.Save(stream);
            stream.Flush();
            stream.Seek(0, SeekOrigin.Begin);
            result.Add(stream);
            docsCreated.Add(doc);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Gets the contents of the artifact container as an array of streams.
    /// </summary>
    /// <remarks>
    /// DTX is not supported.
    /// </remarks>
    /// <param name="artifactStorePackage">The artifact store package.</param>
    /// <returns>The list of streams.</returns>
    protected override List<Stream> GetDtxStreams(PackagePart artifactStorePackage) {
      // Always empty; this container produces no DTX streams.
      return new List<Stream>();
    }

    /// <summary>
    /// Gets the contents of the artifact container as an array of streams.
    /// A stream is created for each artifact type.
    /// </summary>
    /// <remarks>
    /// A stream is created for each artifact type.
    /// A stream is created for each resource.
    /// </remarks>
    /// <param name="artifactStorePackage">The artifact store package.</param>
    /// <returns>The list of streams.</returns>
    protected override List<Stream> GetRfxStreams(PackagePart artifactStorePackage) {
      // Gives a single stream of the whole rfx document, only when its Ruleflows root holds at
      // least one Ruleflow. Otherwise the list is empty.
      List<Stream> result = new List<Stream>();

      if (_rfxContent == null) {
        return result;
      }

      XmlNamespaceManager mgr = new XmlNamespaceManager(_rfxContent.NameTable);
      mgr.AddNamespace("ns", _ruleFlowNameSpaceUri);
      XmlNodeList list = _rfxContent.SelectNodes("/ns:Ruleflows/ns:Ruleflow", mgr);
      if (list != null && list.Count > 0) {
        MemoryStream stream = new MemoryStream();
        _rfxContent.Save(stream);
        stream.Flush();
        stream.Seek(0, SeekOrigin.Begin);
        result.Add(stream);
      }
      return result;
    }
    #endregion

    /// <summary>
    /// Reload artifacts.
    /// </summary>
    /// <param name="package">The Word document contents</param>
    /// <param name="ruleText">The texts of all rules indexed by guid after the save operation.</param>
    void ReLoadArtifacts(Package package, IDictionary<Guid, string> ruleText) {
      // Clears the artifacts and descriptors, then rebuilds rules from the texts written by the
      // save and rule flows from the package. Signatures are computed only once both kinds are
      // loaded again.
      RuleArtifacts.Clear();
      Descriptor.RuleArtifactDescriptors.Clear();

      ReLoadBlxContent(ruleText);

      ReLoadRuleflowContent(package);

      foreach (RuleArtifact artifact in RuleArtifacts) {
        ComputeSignature(artifact);
      }
    }

    void ReLoadBlxContent(IDictionary<Guid, string> ruleText) {
      XmlDocument blxDocument = CreateBlxDocument(ruleText);
      // The mediator takes the new BLX document, so later edits work on the reloaded rule
      // elements.
      this.RuleItemContainerMediator.Content = blxDocument;

      XmlNodeList list = blxDocument.GetElementsByTagName("Rule");
      foreach (XmlNode node in list) {
        AddRuleArtifact(LoadRule(node as XmlElement));
      }
    }

    void ReLoadRuleflowContent(Package package) {
      // The rfx document is replaced even when the package has no rule flow part, leaving it
      // empty.
      this._rfxContent = new XmlDocument();
      PackagePart rfxPart = GetRuleFlowPart(package);
      if (rfxPart == null) {
        return;
      }
      CreateRfxDocument(rfxPart, true);
    }

    internal string DataStoreItemId {
      // Uses the "B" format in upper case, i.e. the guid in braces, the same form that
      // GetDefaultFormat puts into the format text.
      get { return _dataStoreItemId.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant(); }
    }

    /// <summary>
    /// Determines if a stream has the right format for a WordDocument.
    /// </summary>
    /// <param name="stream">The tested stream.</param>
    /// <returns>True if the stream has the right format, false otherwise.</returns>
    public static bool IsValid(Stream stream) {
      // Delegates to the base check with the Word application name.
      return OfficeDocument.IsValid(stream, "Microsoft Office Word");
    }

    /// <summary>
    /// Creates a new rule element.
    /// </summary>
    /// <param name="doc">The owner document.</param>
    /// <param name="ruleModel">The rule model.</param>
    /// <returns>The new rule element.</returns>
    public static XmlElement CreateXmlRule(XmlDocument doc, RuleModel ruleModel) {
      // Builds a detached Rule element with a Properties child declaring the brprop prefix, then
      // the default model properties. Creation and last modification dates both get the same local
      // time, and the Body is left empty.
      XmlElement ruleElementNew = doc.CreateElement("", "Rule", XmlNSRl);
      XmlNode properties = ruleElementNew.AppendChild(doc.CreateElement("", "Properties", XmlNSRl));
      XmlAttribute a = properties.Attributes.Append(doc.CreateAttribute("xmlns:brprop"));
      a.Value = XmlNSRp;
      RuleProperties prop = ruleModel.CreateDefaultProperties(XmlNSRl);
      DateTime now = DateTime.Now;
      prop["LastModificationDate", XmlNSRp] = now;
      prop["CreationDate", XmlNSRp] = now;
      prop.Serialize(ruleElementNew);
      ruleElementNew.AppendChild(doc.CreateElement("Body", XmlNSRl));
      return ruleElementNew;
    }

    /// <summary>
    /// Gets a new rule that can be used with input controls.
    /// </summary>
    public BalArtifact NewRule {
      get {
        // Reading the property creates the mediator, so the field used below is never null;
        // content is created only when the mediator has none.
        if (this.RuleItemContainerMediator.Content == null) {
          _ruleItemContainerMediator.CreateContent();
        }

        // Each read builds a new rule element that is not appended to the mediator's document.
        XmlElement element = CreateXmlRule(_ruleItemContainerMediator.Content, RuleModel);
        ILOG.Rules.Model.RuleArtifact ruleArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.BalRule);
        try {
          // Setting Locale may throw when that property isn't defined; the rule is then built
          // without it.
          ruleArtifact.Properties["Locale"] = Culture;
        }
        catch { /*Locale not defined, ignore.*/ }
        ruleArtifact.Properties.Deserialize(element);
        return new BalArtifact(element, ruleArtifact);
      }
    }

    RuleItemContainerMediator RuleItemContainerMediator {
      get {
        if (_ruleItemContainerMediator == null) {
          // The mediator is created on first access, so the constructors need not build it.
          _ruleItemContainerMediator = new RuleItemContainerMediator(this, true);
        }
        return _ruleItemContainerMediator;
      }
    }

    const string _imageRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";

    #region Public Constants
    /// <summary>
    /// The URI of the location where we can put rule flows in a .docx file.
    /// </summary>
    public const string RuleFlowLocationUri = "/customxml/RuleFlows";

    /// <summary>
    /// A template URI that must contain '{0}' to locate metafile data with the id of 
    /// a rule flow.
    /// </summary>
    public const string EmfImageUriTemplateWithWord = "/word/media/{0}.emf";

    /// <summary>
    /// A template URI that must contain '{0}' to locate metafile data with the id of 
    /// a rule flow.
    /// </summary>
    public const string EmfImageUriTemplate = "media/{0}.emf";

    /// <summary>
    /// The default rule style used if not sepcified hen inserting.
    /// </summary>
    public const string DefaultRuleStyleTag = "DefaultRuleFormat";
    #endregion

    #region private fields
    const string _ruleFlowNameSpaceUri = "http://schemas.ilog.com/Rules/7.0/Ruleflow";
    const string _drawingMlNs = "http://schemas.openxmlformats.org/drawingml/2006/main";
    const string _uuid = "Uuid";
    /// <summary>
    /// EMU per pixel: 914,400 EMU per inch divided by 96 pixels per inch.
    /// </summary>
    const long _pixelToEMU = 9525L;
    #endregion

    #region private fields for blx modification operation
    /// <summary>
    /// The edit queues stay null until the first edit after a save, and Save sets them back to null
    /// once it succeeds.
    /// </summary>
    List<XmlElement> _addedBlxNodes;
    List<Guid> _removedBlxNodes = null;
    Dictionary<Guid, XmlElement> _replacedBlxNodes = null;
    #endregion

    #region private fields for Ruleflow modification operation
    XmlDocument _rfxContent;
    List<XmlElement> _addedRfxNodes = null;
    List<Guid> _removedRfxNodes = null;
    Dictionary<Guid, XmlElement> _replacedRfxNodes = null;
    /// <summary>
    /// Counter for drawing ids in the rule flow picture fragments, advanced by two per added rule
    /// flow; Save does not reset it.
    /// </summary>
    int _ruleFlowId = 0;
    #endregion

    RuleItemContainerMediator _ruleItemContainerMediator;
    /// <summary>
    /// Both parser environments are created lazily by GetParser and GetSelectParser.
    /// </summary>
    RuleParserEnvironment _ruleParserEnvironment;
    RuleParserEnvironment _selectParserEnvironment;

  }
}
