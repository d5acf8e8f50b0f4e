/*
 * Reads and writes spreadsheet packages in which each decision table is stored twice: as a
 * worksheet part, and as an entry in a custom XML "workbook data" part keyed by the table's UUID.
 * That entry holds the table's start cell, a copy of its decision table XML and two hashes. On
 * load, the workbook data is parsed into _workbookGlobalDataDocument, and each decision table in
 * the rule model is rebuilt from its entry into a DTDocument. Add, remove and update events do not
 * touch the package; they only record a SynchroStatus per table in _dtContainers. Save then
 * applies those statuses. For a new package it creates sheet parts, workbook entries, app
 * properties and the workbook data part. For an existing one it rewrites, deletes or adds sheets,
 * prunes the calc chain and writes back the workbook data. Finally it reopens the output to
 * rebuild artifacts and signatures, and clears the pending state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Office2007;
using ILOG.Rules.Model;
using ILOG.Rules.TeamServer.Office2007.Excel;
using ILOG.Rules.TeamServer.Office2007.Properties;
using ILOG.Rules.Xml;

namespace ILOG.Rules.TeamServer.Office2007
{
    public class ExcelDocument : OfficeDocument
    {
        /// <summary>
        /// Main SpreadsheetML namespace, bound to the "xl" or "xlns" prefix in every XPath query
        /// over the workbook and calc chain parts.
        /// </summary>
        private const string _spreadsheetMl =
            "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

        /// <summary>
        /// Namespace of the r:id attribute on workbook sheet elements; GetSheetRelationId reads it
        /// and AddWorksheetInWorkbook writes it.
        /// </summary>
        private const string _relationIdNamespace =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>
        /// Content type given to every worksheet part this class creates, both decision table
        /// sheets and the default empty sheet.
        /// </summary>
        private const string _worksheetContentType =
            "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml";

        private const string _sharedStringsContentType =
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml";

        /// <summary>
        /// Element name of the decision table copy kept inside each sheet entry of the workbook
        /// data.
        /// </summary>
        internal static readonly string DecisionTableTag = "DecisionTable";
        internal static readonly string BodyTag = "Body";
        internal static readonly string StructureTag = "Structure";
        internal static readonly string PreconditionsTag = "Preconditions";
        internal static readonly string DTContentsTag = "Contents";
        internal static readonly string ResourcesTag = "Resources";
        /// <summary>
        /// Namespace of decision table XML, used for built documents and for the stored copies;
        /// GetDecisionTableNode also falls back to an older 1.1 namespace when reading.
        /// </summary>
        internal static readonly string DTNsUri = "http://schemas.ilog.com/Rules/7.0/DecisionTable";

        /**
         * Path of the sheets once they are put in the store.
         */

        private const string _sheetLocationUri = "/xl/worksheets/";

        /**
         * The uri for the parts of the excel document. (Parts are understood as file (xml basically) in the Office documents.)
         */

        private const string _xlWorkbookUri = "/xl/";

        /// <summary>
        /// Relationship id of each sheet part created during the current save, keyed by table UUID.
        /// CreateSheetPart fills it and AddWorksheetInWorkbook reads it, so a sheet part must exist
        /// before its workbook entry is added. Adding the same UUID twice throws, and Save clears
        /// it at the end.
        /// </summary>
        private SortedList<Guid, string> _relationIds = new SortedList<Guid, string>();

        /// <summary>
        /// The sheetId given to each new table by AddWorksheetInWorkbook.
        /// AddWorksheetInWorkbookGlobalData writes the same value as the entry's id attribute,
        /// which later lookups by id rely on. Dictionary.Add throws if a UUID is assigned twice.
        /// </summary>
        private Dictionary<Guid, int> _sheetIds = new Dictionary<Guid, int>();

        /// <summary>
        /// In-memory copy of the workbook data part. It is null until a package has been loaded,
        /// and every lookup below returns null or a default while it is null. OnUpdatingElement and
        /// UpdateSheetsPart edit it in place, and SaveWorkbookGlobalData writes it back.
        /// </summary>
        private XmlDocument _workbookGlobalDataDocument;
        /// <summary>
        /// Pending changes per table since the last save, created lazily by
        /// GetDecisionTableContainer and cleared by Save after the output is written.
        /// </summary>
        private Dictionary<Guid, DecisionTableContainer> _dtContainers =
            new Dictionary<Guid, DecisionTableContainer>();

        /// <summary>
        /// Style table used while writing sheets. It starts fresh for a new package, and
        /// UpdateDocument replaces it with the styles read from an existing package.
        /// </summary>
        private Styles _styles = new Styles(true);

        /// <summary>
        /// To hide the method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ExcelDocument(string name, string folder, BomModel model, string rulesetParameters, string userSchemas) : 
            base(name, folder, model, rulesetParameters, userSchemas, RuleArtifactContainerType.ExcelDocument)
        { 
        }

        public ExcelDocument(string name, string folder, Stream documentStream, bool useSchemasAndParameters) : 
            base(name, folder, documentStream, useSchemasAndParameters, RuleArtifactContainerType.ExcelDocument) 
        {
        }

        public ExcelDocument(RuleArtifactContainerDescriptor descriptor, Stream documentStream, bool useSchemasAndParameters)
            : 
            base(descriptor, documentStream, useSchemasAndParameters)
        {
        }

        public ExcelDocument(RuleArtifactContainerDescriptor descriptor, BomModel model, string rulesetParameters, string userSchemas)
            : 
            base(descriptor, model, rulesetParameters, userSchemas)
        {
        }

        protected override bool MustSaveExternalReference
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the base load first, then rebuilds every decision table the rule model lists,
        /// taking the content from the workbook data. A table whose rebuild throws, for example
        /// because it has no sheet entry, is skipped and does not appear in RuleArtifacts.
        /// </summary>
        protected override void LoadRuleArtifactsFromStore(Package package, PackagePart rulesXmlPart)
        {
            base.LoadRuleArtifactsFromStore(package, rulesXmlPart);

            // Must come before the loop, because CreateDtxDocument finds each table's stored XML
            // through this document.
            _workbookGlobalDataDocument = GetWorkbookGlobalData(package);

            foreach (ILOG.Rules.Model.RuleArtifact artifact in RuleModel.SelectArtifacts(RuleArtifactType.DecisionTable,  true))
            {
                try
                {
                    DTDocument dtxDocument = CreateDtxDocument(artifact);
                    RuleArtifact ra = new DecisionTableArtifact(dtxDocument, artifact, Descriptor);
                    AddRuleArtifact(ra);
                    RuleArtifactDescriptor ad = ra.Descriptor;

                    // Copies the synchronization state onto the new descriptor only when the base
                    // class has a status recorded for it.
                    SynchronizationStatus syncStatus = GetStatus(ad);
                    if (syncStatus != null)
                    {
                        ad.SynchronizationStatus = syncStatus.State;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Updates Hashes after saving the document.
        /// </summary>
        private void UpdateSignatures(Stream output)
        {
            // Rebuilds the artifact list from the package just written, so that descriptors and
            // signatures describe the saved content and not the in-memory edits. Both collections
            // are emptied first, otherwise every table would be listed twice.
            RuleArtifacts.Clear();
            Descriptor.RuleArtifactDescriptors.Clear();
            
            using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
            {
                // Reloaded from the output package, because the save may have added or removed
                // sheet entries.
                _workbookGlobalDataDocument = GetWorkbookGlobalData(package);
                
                foreach (ILOG.Rules.Model.RuleArtifact artifact in RuleModel.SelectArtifacts(RuleArtifactType.DecisionTable, true))
                {
                    try
                    {
                        DTDocument document = CreateDtxDocument(artifact);
                        RuleArtifact ra = new DecisionTableArtifact(document, artifact, Descriptor);
                        // The signature is computed on the rebuilt artifact before the artifact is
                        // added and its descriptor read.
                        ComputeSignature(ra);
                        AddRuleArtifact(ra);
                        RuleArtifactDescriptor ad = ra.Descriptor;

                        SynchronizationStatus syncStatus = GetStatus(ad);
                        if (syncStatus != null)
                        {
                            ad.SynchronizationStatus = syncStatus.State;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Assembles a standalone decision table document from four sources, in this order: a root
        /// element in DTNsUri, a Properties element declaring the brprop prefix, the model's
        /// default properties, copies of every child of the stored DecisionTable element, and
        /// finally the artifact's own properties. It then hands the result to the other overload to
        /// parse.
        /// </summary>
        private DTDocument CreateDtxDocument(ILOG.Rules.Model.RuleArtifact ruleArtifact)
        {
            Guid dtUuid = ruleArtifact.Guid;

            XmlDocument innerDoc = new XmlDocument();

            XmlElement root = innerDoc.CreateElement(null, "DecisionTable", DTNsUri);

            innerDoc.AppendChild(root);
            
            XmlElement dtElement = innerDoc.DocumentElement;

            XmlNode propsesN = dtElement.AppendChild(innerDoc.CreateElement("", "Properties", DTNsUri));
            // Declares the brprop prefix for the XmlNSRp namespace on the Properties element.
            XmlAttribute xmlnsRpN = propsesN.Attributes.Append(innerDoc.CreateAttribute("xmlns:brprop"));
            xmlnsRpN.Value = XmlNSRp;

            RuleProperties properties = RuleModel.CreateDefaultProperties(DTNsUri);
            properties.Serialize(dtElement);

            XmlElement dtNode = GetDecisionTableNode(dtUuid);
            foreach (XmlNode node in dtNode.ChildNodes)
            {
                XmlElement dtEltN = (XmlElement) innerDoc.ImportNode(node, true);
                // Drops any explicit xmlns attribute copied along with the node; the element keeps
                // its namespace, because in the DOM that is part of its name.
                dtEltN.RemoveAttribute("xmlns");
                dtElement.AppendChild(dtEltN);
            }

            ruleArtifact.Properties.Serialize(dtElement);
            return CreateDtxDocument(innerDoc.DocumentElement);
        }

        /// <summary>
        /// The culture is read from the element itself, and the environment binds the document to
        /// this container's business object model and rule model. The resource manager has to be
        /// assigned to the document before SetDisplayLocale is called, because that call goes
        /// through dt.ResourceManager.
        /// </summary>
        private DTDocument CreateDtxDocument(XmlElement docElt)
        {
            CultureInfo culture = XmlRuleUtilities.GetRuleArtifactLocale(docElt);
            DTEnvironment environment = new DTEnvironment(BusinessObjectModel, RuleModel, culture);
            DTDocument dt = new DTDocument(environment);

            dt.LoadXml(docElt.OuterXml);
            DTResourceManager rm = new DTResourceManager(dt);
            rm.LoadResources(dt, false);
            dt.ResourceManager = rm;
            dt.ResourceManager.SetDisplayLocale(dt.Culture);
            return dt;
        }


        /// <summary>
        /// Reads the StartRow and StartCol children of the table's sheet entry. Each defaults to 1
        /// when the entry or the child is missing, or when its text is not an int. X carries the
        /// row and Y the column. For example, an entry with a StartRow of 4 and no StartCol gives
        /// Point(4, 1).
        /// </summary>
        private Point GetStartPointSheet(Guid guid)
        {
            XmlElement sheetNode = GetSheetNode(guid);
            int row = 1; int col = 1;
            if (sheetNode != null)
            {
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(_workbookGlobalDataDocument.NameTable);
                nsMgr.AddNamespace("wbd", "http://schemas.ilog.com/Rules/3.0/WorkbookData");

                string xPath = String.Format("./wbd:{0}", Worksheet.StartRowEltTag);
                XmlElement startRow = sheetNode.SelectSingleNode(xPath, nsMgr) as XmlElement;
                if (startRow != null)
                {
                    try
                    {
                        // Convert.ToInt32 throws on text that is not a number or is out of range;
                        // the catch keeps the default of 1.
                        row = System.Convert.ToInt32(startRow.InnerText);
                    }
                    catch
                    {
                    }
                }

                xPath = String.Format("./wbd:{0}", Worksheet.StartColEltTag);
                XmlElement startCol = sheetNode.SelectSingleNode(xPath, nsMgr) as XmlElement;
                if (startCol != null)
                {
                    try
                    {
                        col = System.Convert.ToInt32(startCol.InnerText);
                    }
                    catch
                    {
                    }
                }
            }

            return new Point(row, col);
        }

        /// <summary>
        /// Returns -1 when the table has no sheet entry; otherwise returns the entry's id
        /// attribute.
        /// </summary>
        private int GetSheetIndex(Guid guid)
        {
            XmlNode sheetNode = GetSheetNode(guid);
            if (sheetNode == null) return -1;
            return GetSheetIndex(sheetNode);
        }

        /// <summary>
        /// Returns an empty string when the table has no sheet entry; otherwise returns the entry's
        /// name attribute.
        /// </summary>
        private string GetSheetName(Guid dt)
        {
            XmlNode sheetNode = GetSheetNode(dt);
            if (sheetNode == null) return string.Empty;
            return sheetNode.Attributes["name"].Value;
        }

        /// <summary>
        /// Parses the id attribute as an int. Throws if the attribute is absent or not numeric.
        /// </summary>
        private static int GetSheetIndex(XmlNode sheetNode)
        {
            if (sheetNode == null) return -1;
            return System.Convert.ToInt32(sheetNode.Attributes["id"].Value);
        }

        /// <summary>
        /// Finds the sheet entry whose brprops:Uuid child text equals the GUID in hyphenated,
        /// lowercase, 36-character form. XPath string equality is case-sensitive, so a UUID stored
        /// in another case or format is not found.
        /// </summary>
        private XmlElement GetSheetNode(Guid guid)
        {
            if (_workbookGlobalDataDocument == null) return null;
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(_workbookGlobalDataDocument.NameTable);
            nsMgr.AddNamespace("wbd", "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            nsMgr.AddNamespace("brprops", XmlNSRp);

            string xPath = string.Format("//wbd:workbookData/wbd:sheets/{0}:{1}[{2}:{3}='{4}']", 
                "wbd", Worksheet.SheetEltTag, "brprops", "Uuid",
                guid.ToString("D", CultureInfo.InvariantCulture).ToLowerInvariant());

            return _workbookGlobalDataDocument.SelectSingleNode(xPath, nsMgr) as XmlElement;
        }

        /// <summary>
        /// Looks for the DecisionTable child in DTNsUri first and then in the 1.1 namespace,
        /// returning null if neither exists. The sheet entry itself has to exist for the lookup to
        /// run.
        /// </summary>
        private XmlElement GetDecisionTableNode(Guid guid)
        {
            if (_workbookGlobalDataDocument == null) return null;
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(_workbookGlobalDataDocument.NameTable);
            nsMgr.AddNamespace("dt", DTNsUri);
            nsMgr.AddNamespace("dt11", "http://schemas.ilog.com/Rules/1.1/DecisionTable");

            XmlElement sheetNode = GetSheetNode(guid);
            XmlElement decisionTableNode = (XmlElement)sheetNode.SelectSingleNode("./dt:DecisionTable", nsMgr) ??
                (XmlElement)sheetNode.SelectSingleNode("./dt11:DecisionTable", nsMgr);
            return decisionTableNode;
        }


#region Methods redefined for the specific case of ExcelDocument

        /// <summary>
        /// Left empty: for this document type, sheets and workbook data are built along the Save
        /// path instead.
        /// </summary>
        public override void CreateContent()
        {
        }

        #region Save/Generate

        /// <summary>
        /// Produces the Excel Document on the 'output' stream.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        public override void Save(Stream input, Stream output, CultureInfo currentCulture)
        {
            // The base class writes the output first. Only after that is the package read back for
            // signatures, and only then are the pending containers and relationship ids cleared,
            // because the save steps read them.
            base.Save(input, output, currentCulture);

            UpdateSignatures(output);
            // Clearing here means the next save starts with no pending statuses; every status
            // recorded before this point has now been applied.
            _dtContainers.Clear();
            _relationIds.Clear();
        }

        /// <summary>
        /// For a new workbook, only the first created sheet is selected, and the default template
        /// sheets are deleted. The sheet parts must be created before UpdateWorkbookPart, because
        /// that reads _relationIds. A failure is passed on to the caller, since the output may then be
        /// partly written.
        /// </summary>
        protected override void SaveNewDocument(Stream output)
        {
            // The base class writes the package first; it is then reopened from position 0 to add
            // the decision table parts.
            base.SaveNewDocument(output);

            try
            {
                output.Seek(0, SeekOrigin.Begin);
                using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
                {
                    // Passed null because a new package has no existing workbook document from
                    // which to seed sheet names.
                    Worksheet.InitializeSheetName(null);
                    PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);
                    // Only the first Created table in enumeration order gets a selected sheet.
                    // With three created tables, the first is written with true and the other two
                    // with false.
                    bool sheetSelected = true;
                    foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
                    {
                        if ((pair.Value != null) && (pair.Value.Status == SynchroStatus.Created))
                        {
                            CreateSheetPart(documentPart, pair.Key, sheetSelected);
                            sheetSelected = false;
                        }
                    }
                    // Written after every sheet, so the part reflects the _styles used while
                    // writing them.
                    XLUtilities.UpdateStylePart(package, _styles);
                    UpdateWorkbookPart(package);
                    UpdateAppPart(package);
                    // Must follow UpdateWorkbookPart: it reads _sheetIds, which
                    // AddWorksheetInWorkbook fills. It also reads the sheet hash that
                    // CreateSheetPart stored.
                    AddWorkbookGlobalData(package);
                }
            }
            catch (Exception)
            {
                throw;
            }        
        }

        protected override void UpdateDocument(Stream input, Stream output)
        {
            // The base class writes first; the output is then reopened and patched in place.
            base.UpdateDocument(input, output);

            output.Seek(0, SeekOrigin.Begin);
            using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
            {
                // Styles are read before any sheet is rewritten, so rewritten sheets share the
                // package's existing style table.
                _styles = XLUtilities.InitializeStyles(package);
                UpdateSheetsPart(package);
                foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
                {
                    if ((pair.Value != null) && ((pair.Value.Status == SynchroStatus.Created) ||
                        (pair.Value.Status == SynchroStatus.Updated)))
                    {
                        // One write is enough however many tables changed, hence the break after
                        // the first Created or Updated table.
                        XLUtilities.UpdateStylePart(package, _styles);
                        break;
                    }
                }
                // The calc chain is pruned after the sheets are rewritten. The workbook data is
                // saved last, so it includes the entries UpdateSheetsPart added or removed.
                UpdateExcelFormula(package);
                SaveWorkbookGlobalData(package);
            }
        }

        /// <summary>
        /// Removes the calc-chain entries whose i attribute equals sheetId, together with the run
        /// of siblings right after each that have no i attribute. Those siblings carry no sheet index of their
        /// own and belong to the sheet named by the last entry before them. The removal is done per
        /// matched node, so a run shared by two matched entries is only removed once from the
        /// parent.
        /// </summary>
        private static void RemoveCalcChainNodes(XmlDocument document, XmlNamespaceManager nsMgr, int sheetId)
        {
            string xpath = string.Format("//xl:calcChain/xl:c[@i='{0}']", sheetId);
            XmlNodeList list = document.SelectNodes(xpath, nsMgr);
            if ((list != null) && (list.Count > 0))
            {
                // Example: children c[i=2], c, c, c[i=3], c with sheetId 2 removes the first three
                // and keeps c[i=3] and its follower.
                XmlNode parent = list[0].ParentNode;
                foreach (XmlNode node in list)
                {
                    XmlElement sibling = node.NextSibling as XmlElement;
                    while ((sibling != null) && !sibling.HasAttribute("i"))
                    {
                        XmlElement next = sibling.NextSibling as XmlElement;
                        parent.RemoveChild(sibling);
                        sibling = next;
                    }
                    parent.RemoveChild(node);
                }
            }
        }

        /// <summary>
        /// Calc chain entries name sheets by the spreadsheet's own index, so each tracked
        /// SheetIndex is mapped through excelSheetIds before matching. Only tables that already had
        /// a sheet (SheetIndex &gt; 0) and are Removed or Updated are pruned; Created tables have
        /// no old entries. A missing map key or any other exception leaves the calc chain part
        /// unchanged.
        /// </summary>
        private void UpdateExcelFormula(Package package)
        {
            try
            {
                PackagePart calcChainPart = XLUtilities.GetCalcChainPart(package);
                if (null == calcChainPart)
                {
                    return;
                }
                IDictionary<int, int> excelSheetIds = XLUtilities.GetExcelSheetId(package);
                DecisionTableContainer container;
                XmlDocument document = new XmlDocument();
                // With no resolver, no external DTDs or entities are fetched while the part is
                // parsed.
                document.XmlResolver = null;
                document.Load(calcChainPart.GetStream());
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(document.NameTable);
                nsMgr.AddNamespace("xl", _spreadsheetMl);
                foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
                {
                    if (pair.Value != null)
                    {
                        container = pair.Value;
                        int sheetIndex = container.SheetIndex;
                        if (sheetIndex > 0)
                        {
                            if ((container.Status == SynchroStatus.Removed) || (container.Status == SynchroStatus.Updated))
                            {
                                RemoveCalcChainNodes(document, nsMgr, excelSheetIds[container.SheetIndex]);
                            }
                        }
                    }
                }
                using (Stream stream = calcChainPart.GetStream(FileMode.Open, FileAccess.Write))
                {
                    // The part is opened for writing over its old bytes. Truncating first stops a
                    // shorter new document from leaving trailing old XML behind.
                    stream.SetLength(0L);
                    using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
                    {
                        document.Save(writer);
                        writer.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region On modification events

        /// <summary>
        /// Marks the table Created once it has been added, so that the save adds its
        /// sheet, workbook entry and workbook data. The content is read again after the DT document
        /// is set, because setting it may rebuild the content.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void OnAddingElement(RuleArtifact artifact)
        {
            // Non-decision-table artifacts are ignored. The rule model entry takes its properties
            // from the content read after DTDocument is set, and AddRuleElementToRuleModel is
            // passed a localized message string.
            DecisionTableArtifact dtArtifact = artifact as DecisionTableArtifact;
            if (dtArtifact == null)
            {
                return;
            }
            XmlElement elt = dtArtifact.Content;
            DTDocument documentN = CreateDtxDocument(elt);
            dtArtifact.DTDocument = documentN;
            elt = dtArtifact.Content;
            ILOG.Rules.Model.RuleArtifact ad = RuleModel.CreateNewRuleArtifact(RuleArtifactType.DecisionTable);
            ad.Properties.Deserialize(elt);
            AddRuleElementToRuleModel(ad, TeamServerResources.GetString("ExcelDocumentDTAlreadyIxbeLixModel"));

            AddRuleArtifact(artifact);
            // A new table has no sheet entry, so its container is created with SheetIndex -1.
            RegisterDTStatus(dtArtifact.Descriptor.Uuid, SynchroStatus.Created);
        }

        /// <summary>
        /// Creates the container on first use and caches it. The sheet index is captured once, from
        /// the workbook data as it stands at that moment, and never changes afterwards. For
        /// example, an entry with id "4" gives SheetIndex 4, and a table with no entry gives -1.
        /// </summary>
        private DecisionTableContainer GetDecisionTableContainer(Guid dtGuid)
        {
            DecisionTableContainer container = _dtContainers.ContainsKey(dtGuid) ? _dtContainers[dtGuid] : null;
            if (container == null)
            {
                XmlNode sheetNode = GetSheetNode(dtGuid);
                int sheetIndex = sheetNode != null ? GetSheetIndex(dtGuid) : -1;
                container = new DecisionTableContainer(sheetIndex);
                _dtContainers[dtGuid] = container;
            }
            return container;
        }

        /// <summary>
        /// Overwrites any earlier status, so a table marked Updated and then removed ends up
        /// Removed.
        /// </summary>
        private void RegisterDTStatus(Guid dtGuid, SynchroStatus status)
        {
            DecisionTableContainer container = GetDecisionTableContainer(dtGuid);
            container.Status = status;
        }

        /// <summary>
        /// Hash of the sheet part's bytes, later written into the table's workbook data entry by
        /// AddWorksheetInWorkbookGlobalData.
        /// </summary>
        private void RegisterSheetHash(Guid dtGuid, byte[] hash)
        {
            GetDecisionTableContainer(dtGuid).SheetHash = hash;
        }

        /// <summary>
        /// Hash of the stored DecisionTable XML, later written into the workbook data entry next to
        /// the sheet hash.
        /// </summary>
        private void RegisterDtxHash(Guid dtGuid, byte[] hash)
        {
            GetDecisionTableContainer(dtGuid).DtHash = hash;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor)
        {

            // Does nothing when the UUID is unknown or the artifact is not a decision table.
            RuleArtifact artifact = Find(artifactDescriptor.Uuid);
            if (artifact != null)
            {
                DecisionTableArtifact dtArtifact = artifact as DecisionTableArtifact;
                if (dtArtifact == null)
                {
                    return;
                }

                ILOG.Rules.Model.RuleArtifact ruleArtifact = RuleModel.FindRuleArtifact(artifact.FullName);
                XmlElement elt = dtArtifact.Content;

                if (ruleArtifact != null)
                {
                    RuleModel.RemoveRuleArtifact(ruleArtifact);
                }
                // A table added since the last save and then removed becomes Removed with
                // SheetIndex -1. UpdateSheetsPart removes only entries with SheetIndex > 0 and
                // creates only Created ones, so no sheet is written or deleted for it.
                RegisterDTStatus(dtArtifact.Uuid, SynchroStatus.Removed);
                // Detaches the content element from its parent document; this requires the element
                // to have a parent.
                elt.ParentNode.RemoveChild(elt);

                RemoveRuleArtifact(artifact);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void OnUpdatingElement(RuleArtifact artifact)
        {
            RuleArtifact dtArtifact = artifact;
            if (dtArtifact == null)
            {
                return;
            }

            // Find returns -1 for an artifact not held by this document, and the update is then
            // skipped. The cast below throws for anything other than a DecisionTableArtifact.
            int dtIndex = Find(dtArtifact);
            if (dtIndex != -1)
            {
                DecisionTableArtifact dtxArtifact = (DecisionTableArtifact)dtArtifact;
                // Update the DTX Document.
                DTDocument dtXDocument = CreateDtxDocument(dtArtifact.Content);
                dtxArtifact.DTDocument = dtXDocument;

                // A table added since the last save has no sheet or workbook data yet. It stays
                // Created, and its sheet is written from the current content on save.
                DecisionTableContainer pending;
                if (_dtContainers.TryGetValue(dtArtifact.Descriptor.Uuid, out pending) && (pending != null) &&
                    (pending.Status == SynchroStatus.Created))
                {
                    FindRule(RuleModel, artifact.Uuid).Properties.Deserialize(artifact.Content);
                    GetRuleArtifact(dtIndex).Content = dtArtifact.Content;
                    return;
                }

                // Update the WorkbookData.
                XmlElement dtXElt = (XmlElement)_workbookGlobalDataDocument.ImportNode(dtArtifact.Content, true);

                // Update the Rule Model.
                XmlElement xmlDtElt = artifact.Content;
                // The rule model keeps the table's properties, refreshed here from the new
                // content.
                ILOG.Rules.Model.RuleArtifact ruleArtifact = FindRule(RuleModel, artifact.Uuid);
                ruleArtifact.Properties.Deserialize(xmlDtElt);

                // Remove duplicate Properties.
                XmlElement propsElt = XmlUtilities.GetChildElement(dtXElt, "Properties", DTNsUri);
                // The stored copy holds no Properties element, matching AddDecisionTableElement,
                // which copies only Body and Resources.
                if (propsElt != null)
                {
                    propsElt.ParentNode.RemoveChild(propsElt);
                }

                Guid dtUuid = dtArtifact.Descriptor.Uuid;

                XmlNode sheetNode = GetSheetNode(dtUuid);
                RegisterDTStatus(dtUuid, SynchroStatus.Updated);
                // The hash is taken of the stripped copy, the same XML that replaces the stored
                // node below.
                RegisterDtxHash(dtUuid, HashUtilities.GetHash(dtXElt.OuterXml));
                XmlElement decisionTableNode = GetDecisionTableNode(dtUuid);
                // Both nodes come from the same sheet entry in _workbookGlobalDataDocument, so the
                // old DecisionTable node is a child of sheetNode as ReplaceChild requires.
                sheetNode.ReplaceChild(dtXElt, decisionTableNode);
                RuleArtifact decisionTable = GetRuleArtifact(dtIndex);
                decisionTable.Content = dtArtifact.Content;
            }
        }

#endregion

        #region Work methods
       
        /// <summary>
        /// Appends a DecisionTable element to elt and copies in only the Body and Resources
        /// children of the table's root; a missing child is simply left out. The dtx hash is then
        /// taken over the whole appended element. Any exception leaves the element partly built and
        /// no hash registered.
        /// </summary>
        private void AddDecisionTableElement(XmlDocument doc, XmlNode elt, DecisionTableArtifact dtArtifact)
        {
            try
            {
                DTDocument artifactContent = dtArtifact.DTDocument;
                XmlElement artifactElement = artifactContent.DocumentElement;
                XmlElement dtNode = doc.CreateElement(DecisionTableTag, DTNsUri);
                elt.AppendChild(dtNode);

                XmlElement docEltN = XmlUtilities.GetChildElement(artifactElement, BodyTag, DTNsUri);
                XmlElement dtEltN;
                if (docEltN != null)
                {
                    dtEltN = (XmlElement) doc.ImportNode(docEltN, true);
                    dtEltN.RemoveAttribute("xmlns");
                    dtNode.AppendChild(dtEltN);
                }

                docEltN = XmlUtilities.GetChildElement(artifactElement, ResourcesTag, DTNsUri);
                if (docEltN != null)
                {
                    dtEltN = (XmlElement) doc.ImportNode(docEltN, true);
                    dtEltN.RemoveAttribute("xmlns");
                    dtNode.AppendChild(dtEltN);
                }
                RegisterDtxHash(dtArtifact.Descriptor.Uuid, HashUtilities.GetHash(dtNode.OuterXml));
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Applies the pending statuses in three passes: it rewrites Updated sheets, deletes
        /// Removed sheets with their workbook and workbook data entries, then adds Created ones. If
        /// no sheet is left afterwards, it adds a default empty sheet so the workbook keeps at
        /// least one. The workbook part is always rewritten at the end.
        /// </summary>
        private void UpdateSheetsPart(Package xlPackage)
        {
            PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(xlPackage);
            PackagePart sheetPart;
            PackagePart documentRelsPart = OpenXmlUtilities.GetMainDocumentPart(xlPackage);

            PackagePart mainworkbookPart = XLUtilities.GetWorkbookPart(xlPackage);

            XmlDocument mainworkbookDocument = new XmlDocument();
            mainworkbookDocument.XmlResolver = null;
            mainworkbookDocument.Load(mainworkbookPart.GetStream());
            // Seeds Worksheet's sheet-name registry from the existing workbook before names are
            // registered or created below.
            Worksheet.InitializeSheetName(mainworkbookDocument);

            //Update existing document part.
            foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
            {
                // Every tracked table's name is registered. A table without a sheet entry
                // registers an empty string.
                string sheetName = GetSheetName(pair.Key);
                Worksheet.RegisterName(sheetName, pair.Key);
                DecisionTableContainer container = pair.Value;
                if (container.Status == SynchroStatus.Updated)
                {
                    int sheetIndex = GetSheetIndex(pair.Key);
                    XmlElement decisionTableNode = GetDecisionTableNode(pair.Key);
                    // Rebuilt from the stored DecisionTable node, which OnUpdatingElement has
                    // already replaced with the new content.
                    DTDocument docElt = CreateDtxDocument(decisionTableNode);

                    string relationId = GetSheetRelationId(xlPackage, sheetIndex);

                    PackageRelationship rel = documentPart.GetRelationship(relationId);
                    Uri targetUri = PackUriHelper.ResolvePartUri(rel.SourceUri, rel.TargetUri);
                    sheetPart = xlPackage.GetPart(targetUri);

                    // The hash is taken of the part as it stands, before it is truncated and
                    // rewritten.
                    RegisterSheetHash(pair.Key, HashUtilities.GetHash(sheetPart.GetStream()));
                    Stream sheetStream = sheetPart.GetStream(FileMode.Open, FileAccess.ReadWrite);
                    sheetStream.SetLength(0);
                    using (XmlTextWriter writerS = new XmlTextWriter(sheetStream, Encoding.UTF8))
                    {
                        Worksheet worksheet = new Worksheet("", docElt, Culture, _styles);
                        // Only the sheet whose workbook data id is 1 is written as selected.
                        worksheet.SheetSelected = (sheetIndex == 1) ? true : false;
                        Point startPoint = GetStartPointSheet(pair.Key);
                        worksheet.WriteExcelSheet(writerS, System.Convert.ToInt32(startPoint.X), System.Convert.ToInt32(startPoint.Y));
                        writerS.Close();
                    }
                }
            }

            foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
            {
                // Only tables that had a sheet when first tracked are removed; a SheetIndex of -1
                // means there is nothing in the package to delete.
                if ((pair.Value.Status == SynchroStatus.Removed) && (pair.Value.SheetIndex > 0))
                {
                    RemoveSheetPart(documentRelsPart, pair.Key);
                    RemoveWorksheetInWorkbook(mainworkbookDocument, pair.Key);
                    RemoveWorksheetInWorkbookGlobalData(_workbookGlobalDataDocument, pair.Key);
                }
            }

            foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
            {
                if (pair.Value.Status == SynchroStatus.Created)
                {
                    // The order matters. CreateSheetPart records the relationship id,
                    // AddWorksheetInWorkbook reads it and assigns the sheetId, and
                    // AddWorksheetInWorkbookGlobalData reads that sheetId.
                    CreateSheetPart(documentRelsPart, pair.Key, false);
                    AddWorksheetInWorkbook(mainworkbookDocument, pair.Key);
                    AddWorksheetInWorkbookGlobalData(_workbookGlobalDataDocument, pair.Key);
                }
            }

            // Counted after the removals and additions above. A workbook emptied by removals gets
            // a fresh default sheet.
            int countSheets = GetSheetCount(mainworkbookDocument);
            if (countSheets == 0)
            {
                PackageRelationship rel = documentRelsPart.CreateRelationship(new Uri("/xl/worksheets/sheet1.xml",
                        UriKind.Relative), TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet");

                PackagePart sheetPartN = documentRelsPart.Package.CreatePart(new Uri("/xl/worksheets/sheet1.xml",
                        UriKind.Relative), _worksheetContentType);

                using (Stream sheetStream = sheetPartN.GetStream())
                {
                    string docEmpty = Resources.DefaultEmptySheet;
                    using (StreamWriter writerS = new StreamWriter(sheetStream))
                    {
                        writerS.Write(docEmpty);
                        writerS.Close();
                    }
                }

                // The default sheet is named "sheet1", with sheetId 1 and the relationship just
                // created.
                AddDefaultWorksheetInWorkbook(mainworkbookDocument, rel.Id);
                Stream workbookStreamOut = mainworkbookPart.GetStream(FileMode.Open, FileAccess.Write); 
                // Truncated before saving so no old workbook bytes remain after the new XML; the
                // else branch does the same.
                workbookStreamOut.SetLength(0);
                using (XmlTextWriter writerMWB = new XmlTextWriter(workbookStreamOut, Encoding.UTF8))
                {
                    mainworkbookDocument.Save(writerMWB);
                    writerMWB.Close();
                }
            }
            else
            {
                //Update the main worbook.
                Stream inputStream = mainworkbookPart.GetStream(FileMode.Open, FileAccess.Write);
                inputStream.SetLength(0);
                using (XmlTextWriter writerMWB = new XmlTextWriter(inputStream, Encoding.UTF8))
                {
                    mainworkbookDocument.Save(writerMWB);
                    writerMWB.Close();
                }
            }            
        }

        /// <summary>
        /// Treats sheetIndex as a 1-based position among the sheets children and returns that
        /// element's r:id. It falls back to "rId" + sheetIndex when the sheets element, the child
        /// or the attribute is missing. For example, index 3 gives the third sheet's r:id, or
        /// "rId3". The workbook is re-read from the package, not from any in-memory copy.
        /// </summary>
        private static string GetSheetRelationId(Package xlPackage, int sheetIndex)
        {
            PackagePart mainworkbookPart = XLUtilities.GetWorkbookPart(xlPackage);
            XmlDocument mainworkbookDocument = new XmlDocument();
            mainworkbookDocument.XmlResolver = null;
            mainworkbookDocument.Load(mainworkbookPart.GetStream());
            string retStr = "rId" + sheetIndex;
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(mainworkbookDocument.NameTable);
            nsMgr.AddNamespace("xlns", _spreadsheetMl);
            nsMgr.AddNamespace("rns", _relationIdNamespace);
            XmlElement sheetsNode =
                mainworkbookDocument.DocumentElement.SelectSingleNode("//xlns:workbook/xlns:sheets", nsMgr) as XmlElement;
            if (sheetsNode != null)
            {
                XmlElement sheetNode = sheetsNode.ChildNodes[sheetIndex - 1] as XmlElement;
                if (sheetNode != null)
                {
                    XmlAttribute relationAtt = sheetNode.Attributes["id", _relationIdNamespace];
                    if (relationAtt != null)
                    {
                        retStr = relationAtt.Value;
                    }
                }
            }
            return retStr;
        }

        /// <summary>
        /// The target is resolved relative to the workbook part, then the relationship is deleted
        /// before the part it points to.
        /// </summary>
        private void RemoveSheetPart(PackagePart docPart, Guid dtGuid)
        {
            int index = GetSheetIndex(dtGuid);
            string relId = GetSheetRelationId(docPart.Package, index);
            PackageRelationship rel = docPart.GetRelationship(relId);
            Uri targetUri = PackUriHelper.ResolvePartUri(docPart.Uri, rel.TargetUri);
            docPart.DeleteRelationship(relId);
            docPart.Package.DeletePart(targetUri);
        }

        /// <summary>
        /// The part name is the table's GUID with its hyphens removed, for example /xl/worksheets/
        /// followed by 32 hex digits and .xml. The relationship is created and its id recorded
        /// before any sheet XML is written.
        /// </summary>
        private void CreateSheetPart(PackagePart documentPart, Guid dtGuid, bool sheetSelected)
        {
            DecisionTableArtifact artifact = (DecisionTableArtifact) Find(dtGuid);
            DTDocument docElt = artifact.DTDocument;

            // Generate the URI of the Sheet,
            string sheetName = dtGuid.ToString().Replace("-", "");
            string sheetUri = _sheetLocationUri + sheetName + ".xml";

            PackageRelationship rel = documentPart.CreateRelationship(new Uri(sheetUri, UriKind.Relative),
                                                                      TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet");
            _relationIds.Add(dtGuid, rel.Id);
            PackagePart sheetPart =
                documentPart.Package.CreatePart(new Uri(sheetUri, UriKind.Relative), _worksheetContentType);

            try
            {
                // Closing the writer closes the part stream. The hash below re-opens the part and
                // so reads the finished XML.
                using (XmlTextWriter writerS = new XmlTextWriter(sheetPart.GetStream(), Encoding.UTF8))
                {
                    Worksheet worksheet = new Worksheet(artifact.Name, docElt, Culture, _styles);
                    worksheet.SheetSelected = sheetSelected;
                    Point startPoint = GetStartPointSheet(dtGuid);
                    worksheet.WriteExcelSheet(writerS, System.Convert.ToInt32(startPoint.X), System.Convert.ToInt32(startPoint.Y));
                    writerS.Close();
                }

                RegisterSheetHash(dtGuid, HashUtilities.GetHash(sheetPart.GetStream()));
            }
            catch (Exception)
            {
            }
        }

        protected override void AddSpecificRuleDocumentSettingsInStore(XmlWriter writer)
        {

        }

        /// <summary>
        /// Adds a relationship from the workbook part to /xl/sharedStrings.xml and creates that
        /// part from the SharedString_xml resource. CreatePart throws if a part with that name
        /// already exists.
        /// </summary>
        private static void CreateSharedStringPart(PackagePart workbookPart)
        {
            PackageRelationship rel =
                workbookPart.CreateRelationship(new Uri("/xl/sharedStrings.xml", UriKind.Relative),
                                                TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings");
            PackagePart sheetPartN = workbookPart.Package.CreatePart(new Uri("/xl/sharedStrings.xml",
                                                                             UriKind.Relative), _sharedStringsContentType);
            XmlDocument docEmpty = new XmlDocument();
            docEmpty.LoadXml(Resources.SharedString_xml);
            docEmpty.Save(sheetPartN.GetStream());
        }

        /// <summary>
        /// Deletes template sheets by name, adds workbook entries for Created tables, resets the
        /// fileVersion attributes and points activeTab at the first tab, then adds the shared
        /// strings part. Setting activeTab to 0 matches SaveNewDocument, where only the first
        /// created sheet is selected.
        /// </summary>
        private void UpdateWorkbookPart(Package package)
        {
            PackagePart workbookPart = XLUtilities.GetWorkbookPart(package);


            XLUtilities.XLDeleteSheet(package, "Sheet1");       
            XLUtilities.XLDeleteSheet(package, "Sheet2");  
            XLUtilities.XLDeleteSheet(package, "Sheet3");
            XLUtilities.XLDeleteSheet(package, "Sheet4");
            XLUtilities.XLDeleteSheet(package, "Sheet1 Name");

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(workbookPart.GetStream());
            foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
            {
                if (pair.Value.Status == SynchroStatus.Created)
                {
                    AddWorksheetInWorkbook(document, pair.Key);
                }
            }
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(document.NameTable);
            nsMgr.AddNamespace("xl", _spreadsheetMl);
            XmlElement fileVersionNode =
                document.DocumentElement.SelectSingleNode(@"/xl:workbook/xl:fileVersion", nsMgr) as XmlElement;
            if (fileVersionNode != null)
            {
                fileVersionNode.SetAttribute("lastEdited", "0");
                fileVersionNode.SetAttribute("lowestEdited", "0");
            }
            XmlElement workbookViewNode =
                document.DocumentElement.SelectSingleNode(@"/xl:workbook/xl:bookViews/xl:workbookView", nsMgr) as
                XmlElement;
            if (workbookViewNode != null)
            {
                workbookViewNode.SetAttribute("activeTab", "0");
            }
            document.Save(workbookPart.GetStream());


            CreateSharedStringPart(workbookPart);
        }

        /// <summary>
        /// Counts the sheet elements under workbook/sheets, giving 0 when there are none.
        /// </summary>
        private static int GetSheetCount(XmlDocument workbookDocument)
        {
            int count = 0;
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(workbookDocument.NameTable);
            nsMgr.AddNamespace("xl", _spreadsheetMl);
            XmlNodeList sheetList = workbookDocument.DocumentElement.SelectNodes("/xl:workbook/xl:sheets/xl:sheet", nsMgr);
            if (sheetList != null)
            {
                count = sheetList.Count;
            }
            return count;
        }

        /// <summary>
        /// Removes the name from Worksheet's registry, then deletes the workbook sheet whose
        /// sheetId equals the table's workbook data id. This works because both ids were written
        /// from the same _sheetIds value. Throws if no sheet matches.
        /// </summary>
        private void RemoveWorksheetInWorkbook(XmlDocument workbookDocument, Guid dtGuid)
        {
            Worksheet.RemoveDT(dtGuid);
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(workbookDocument.NameTable);
            nsMgr.AddNamespace("xl", _spreadsheetMl);
            int sheetId = GetSheetIndex(dtGuid);
            string xpath = string.Format("/xl:workbook/xl:sheets/xl:sheet[@sheetId='{0}']", sheetId);
            XmlNode node = workbookDocument.DocumentElement.SelectSingleNode(xpath, nsMgr);
            node.ParentNode.RemoveChild(node);
        }

        /// <summary>
        /// Does nothing when the workbook has no sheets element.
        /// </summary>
        private static void AddDefaultWorksheetInWorkbook(XmlDocument workbookDocument, string relationId)
        {
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(workbookDocument.NameTable);
            nsMgr.AddNamespace("xl", _spreadsheetMl);
            
            XmlNode sheetsNode = workbookDocument.DocumentElement.SelectSingleNode("/xl:workbook/xl:sheets", nsMgr);
            if (sheetsNode == null) return;
            
            XmlElement sheetNode = workbookDocument.CreateElement("sheet", _spreadsheetMl);
            sheetNode.SetAttribute("name", "sheet1");
            sheetNode.SetAttribute("sheetId", "1");            
            sheetNode.SetAttribute("id", _relationIdNamespace, relationId);
            sheetNode.RemoveAttribute("xmlns");
            sheetsNode.AppendChild(sheetNode);
        }

        /// <summary>
        /// The new sheetId is one more than the larger of the child count and the highest existing
        /// sheetId. Ids 1, 2 and 5 give max(3, 5) + 1 = 6; an empty sheets element gives 1. Throws
        /// KeyNotFoundException if CreateSheetPart has not recorded a relationship for this table.
        /// </summary>
        private void AddWorksheetInWorkbook(XmlDocument workbookDocument, Guid dtGuid)
        {
            DecisionTableArtifact dtArtifact = (DecisionTableArtifact)Find(dtGuid);
            Worksheet.CreateSheetName(dtArtifact.Name, dtGuid);
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(workbookDocument.NameTable);
            nsMgr.AddNamespace("xl", _spreadsheetMl);

            XmlNode sheetsNode = workbookDocument.DocumentElement.SelectSingleNode("/xl:workbook/xl:sheets", nsMgr);
            if (sheetsNode != null)
            {
                // Starting from the child count keeps the new id above the number of sheets, even
                // when existing ids are low.
                int id = sheetsNode.ChildNodes.Count;
                foreach (XmlNode sheetInfo in sheetsNode.ChildNodes)
                {
                    id = Math.Max(System.Convert.ToInt32(sheetInfo.Attributes["sheetId"].Value), id);
                }
                int numSheet = id + 1;

                XmlElement sheetNode = workbookDocument.CreateElement("sheet", _spreadsheetMl);
                sheetNode.SetAttribute("name", Worksheet.GetSheetName(dtGuid));
                _sheetIds.Add(dtGuid, numSheet);
                sheetNode.SetAttribute("sheetId", _sheetIds[dtGuid].ToString());
                sheetNode.SetAttribute("id", _relationIdNamespace, _relationIds[dtGuid]);
                sheetNode.RemoveAttribute("xmlns");
                sheetsNode.AppendChild(sheetNode);
            }    
        }       

        /// <summary>
        /// Appends one title per Created table to TitlesOfParts and adds the same count to the
        /// vector's size and to the first i4 count under HeadingPairs. For example, size 3 with two
        /// new tables becomes 5. A missing size attribute reads as an empty string, which
        /// Convert.ToInt32 rejects.
        /// </summary>
        private void UpdateAppPart(Package package)
        {
            PackagePart appPart = OpenXmlUtilities.GetAppPart(package);

            XmlDocument document = new XmlDocument();
            using (XmlTextReader reader = new XmlTextReader(appPart.GetStream(FileMode.Open, FileAccess.Read)))
            {
                reader.XmlResolver = null;
                document.Load(reader);
            }
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(document.NameTable);
            nsMgr.AddNamespace("xlExtProps", "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties");
            nsMgr.AddNamespace("vt", "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes");
            XmlElement docPartList =
                document.DocumentElement.SelectSingleNode(@"/xlExtProps:Properties/xlExtProps:TitlesOfParts/vt:vector", nsMgr) as
                XmlElement;
            int sizeOfDesc = 0;
            if (docPartList != null)
            {
                docPartList.SetAttribute("baseType", "lpstr");
                foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
                {
                    if ((pair.Value != null) && (pair.Value.Status == SynchroStatus.Created))
                    {
                        XmlElement docPart = document.CreateElement("vt:lpstr", "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes");
                        docPart.InnerText = Find(pair.Key).Name;
                        docPartList.AppendChild(docPart);
                        sizeOfDesc++;
                    }
                }
                int sizeOfTitle = System.Convert.ToInt32(docPartList.GetAttribute("size")) + sizeOfDesc;
                docPartList.SetAttribute("size", sizeOfTitle.ToString());
            }
            XmlElement forDocPartList =
                document.DocumentElement.SelectSingleNode(@"/xlExtProps:Properties/xlExtProps:HeadingPairs/vt:vector/vt:variant/vt:i4", nsMgr) as
                XmlElement;
            if (forDocPartList != null)
            {
                int sizeOfFormat = System.Convert.ToInt32(forDocPartList.InnerText) + sizeOfDesc;
                forDocPartList.InnerText = sizeOfFormat.ToString();
            }

            // FileMode.Create replaces the old part content entirely, so no truncation is needed
            // here.
            using (XmlTextWriter writerEXP = new XmlTextWriter(appPart.GetStream(FileMode.Create, FileAccess.Write), null))
            {
                document.Save(writerEXP);
            }
        }

        protected override bool AddRuleArtifactsInStore(PackagePart rulesXmlPart)
        {
            // Declares the decision table namespace on the rules part before the base class writes
            // artifacts into it.
            OpenXmlUtilities.AddXmlns(rulesXmlPart, DTNsUri);
            ILOG.Rules.Model.RuleModel rm = new ILOG.Rules.Model.RuleModel();
            rm.BeginUpdate();
            rm.Clear();
            RuleModelBuilder builder = new RuleModelBuilder(rm);
            foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
            {
                if (pair.Value.Status == SynchroStatus.Created)
                {
                    DecisionTableArtifact artifact = (DecisionTableArtifact)Find(pair.Key);
                    builder.ImportArtifacts(artifact.DTDocument, artifact.Name);
                }
            }
            rm.EndUpdate();
            return base.AddRuleArtifactsInStore(rulesXmlPart);
        }

        /// <summary>
        /// Builds a fresh workbookData/sheets document containing only the Created tables and
        /// inserts it as a custom XML part. It needs _sheetIds and the sheet hashes from the
        /// earlier steps of SaveNewDocument.
        /// </summary>
        private void AddWorkbookGlobalData(Package xlPackage)
        {
            XmlDocument globalDataDocument = new XmlDocument();
            XmlElement globalData =
                globalDataDocument.CreateElement("workbookData", "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            globalDataDocument.AppendChild(globalData);
            XmlElement sheetsNodeN =
                globalDataDocument.CreateElement("sheets", "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            globalData.AppendChild(sheetsNodeN);
            foreach (KeyValuePair<Guid, DecisionTableContainer> pair in _dtContainers)
            {
                if (pair.Value.Status == SynchroStatus.Created)
                {
                    AddWorksheetInWorkbookGlobalData(globalDataDocument, pair.Key);
                }
            }
            XLUtilities.XLInsertCustomXml(xlPackage, globalDataDocument);
        }

        /// <summary>
        /// Deletes the entry whose id attribute equals the table's stored id; throws if no entry
        /// matches.
        /// </summary>
        private void RemoveWorksheetInWorkbookGlobalData(XmlDocument globalDataDocument, Guid dtGuid)
        {
            int sheetId = GetSheetIndex(dtGuid);
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(globalDataDocument.NameTable);
            nsMgr.AddNamespace("ns", "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            string xpath = string.Format("//ns:workbookData/ns:sheets/ns:sheet[@id='{0}']", sheetId);
            XmlNode node = globalDataDocument.SelectSingleNode(xpath, nsMgr);
            node.ParentNode.RemoveChild(node);
        }

        /// <summary>
        /// Entry layout: id and name attributes, StartCol and StartRow both 1, the Uuid, the
        /// DecisionTable copy, then the sheet hash and the dtx hash. Requires _sheetIds and a
        /// container for dtGuid.
        /// </summary>
        private void AddWorksheetInWorkbookGlobalData(XmlDocument globalDataDocument, Guid dtGuid)
        {

            DecisionTableArtifact dtArtifact = (DecisionTableArtifact)Find(dtGuid);
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(globalDataDocument.NameTable);
            nsMgr.AddNamespace("ns", "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            XmlNode workbookDataNode = globalDataDocument.SelectSingleNode("//ns:workbookData/ns:sheets", nsMgr);

            XmlElement sheetNodeN = globalDataDocument.CreateElement(Worksheet.SheetEltTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData");

            workbookDataNode.AppendChild(sheetNodeN);

            sheetNodeN.SetAttribute("id", _sheetIds[dtGuid].ToString());
            sheetNodeN.SetAttribute("name", Worksheet.GetSheetName(dtGuid));

            XmlElement startCol = globalDataDocument.CreateElement(Worksheet.StartColEltTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            startCol.InnerXml = "1";
            sheetNodeN.AppendChild(startCol);

            XmlElement startRow = globalDataDocument.CreateElement(Worksheet.StartRowEltTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            startRow.InnerXml = "1";
            sheetNodeN.AppendChild(startRow);

            XmlElement uuid = globalDataDocument.CreateElement("Uuid", XmlNSRp);
            // The Uuid text is copied from the table's properties. GetSheetNode later matches it
            // as a lowercase hyphenated string.
            uuid.InnerText = dtArtifact.DTDocument.PropertiesElement["Uuid", XmlNSRp].InnerText;
            sheetNodeN.AppendChild(uuid);

            // Must run before the dtx hash is read below, because this call computes and registers
            // it.
            AddDecisionTableElement(globalDataDocument, sheetNodeN, dtArtifact);

            XmlElement hash = globalDataDocument.CreateElement(Worksheet.SheetHashTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            hash.InnerXml = HashUtilities.HashToString(_dtContainers[dtGuid].SheetHash);
            sheetNodeN.AppendChild(hash);

            hash = globalDataDocument.CreateElement(Worksheet.DtxHashTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            hash.InnerXml = HashUtilities.HashToString(_dtContainers[dtGuid].DtHash);
            sheetNodeN.AppendChild(hash);
        }

        /// <summary>
        /// Finds the custom XML part with the workbook data namespace through the main document
        /// part and parses it with no external resolution.
        /// </summary>
        private static XmlDocument GetWorkbookGlobalData(Package xlPackage)
        {
            XmlDocument retStr = new XmlDocument();
            retStr.XmlResolver = null;
            PackagePart r_xlPart = OpenXmlUtilities.GetMainDocumentPart(xlPackage);
            PackagePart globalDataPart = OpenXmlUtilities.GetCustomXmlPart(r_xlPart, "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            retStr.Load(globalDataPart.GetStream(FileMode.Open, FileAccess.Read));
            return retStr;
        }

        private void SaveWorkbookGlobalData(Package xlPackage)
        {
            PackagePart r_xlPart = OpenXmlUtilities.GetMainDocumentPart(xlPackage);
            PackagePart globalDataPart = OpenXmlUtilities.GetCustomXmlPart(r_xlPart, "http://schemas.ilog.com/Rules/3.0/WorkbookData");
            using (Stream globalDataStream = globalDataPart.GetStream(FileMode.Open, FileAccess.Write))
            {
                // Truncated so the saved document fully replaces the old part content.
                globalDataStream.SetLength(0);
                using (XmlTextWriter writer = new XmlTextWriter(globalDataStream, Encoding.UTF8))
                {
                    _workbookGlobalDataDocument.Save(writer);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// This document supplies no streams of this kind.
        /// </summary>
        protected override List<Stream> GetBlxStreams(PackagePart artifactStorePackage)
        {
            return new List<Stream>();
        }

        /// <summary>
        /// One stream per decision table artifact, holding its whole owner document. Each stream is
        /// rewound to 0 so the reader starts at the beginning; the caller owns the returned
        /// streams.
        /// </summary>
        protected override List<Stream> GetDtxStreams(PackagePart artifactStorePackage)
        {
            List<Stream> list = new List<Stream>();
            foreach (RuleArtifact ruleArtifact in RuleArtifacts)
            {
                if (!ruleArtifact.Descriptor.Type.IsA(RuleArtifactType.DecisionTable))
                {
                    continue;
                }
                XmlDocument docEltN = ruleArtifact.Content.OwnerDocument;
                MemoryStream stream = new MemoryStream();
                docEltN.Save(stream);
                stream.Flush();
                stream.Seek(0, SeekOrigin.Begin);
                list.Add(stream);
            }
            return list;
        }

        protected override List<Stream> GetRfxStreams(PackagePart artifactStorePackage)
        {
            return new List<Stream>();
        }

        #endregion


#endregion 

#region Public methods & properties

        /// <summary>
        /// Checks whether it is a valid Excel Document.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static bool IsValid(Stream stream)
        {
            // Delegates to the base check, passing the application name string.
            return IsValid(stream, "Microsoft Excel");
        }

        public DecisionTableArtifact NewDecisionTable 
        {
            get { 
                // Each read builds a new, separate table: a new rule model entry and an empty
                // decision table document filled by FillEmptyDTDocument. Properties are copied
                // from the document root, and the creation date is set to local now.
                ILOG.Rules.Model.RuleArtifact model = RuleModel.CreateNewRuleArtifact(RuleArtifactType.DecisionTable);
                DTDocument dt = DTDocument.CreateEmptyDocument(new DTEnvironment(BusinessObjectModel, RuleModel));
                DTUtilities.FillEmptyDTDocument(dt, 3, 2, 5);
                model.Properties.Deserialize(dt.DocumentElement);
                model.Properties["CreationDate", XmlNSRp] = DateTime.Now;
                return new DecisionTableArtifact(dt, model);
            }
        }        
#endregion 

        /// <summary>
        /// Created tables get a sheet and entries on save; Removed tables lose them; Updated tables
        /// have their sheet rewritten and their calc chain entries dropped.
        /// </summary>
        private enum SynchroStatus
        {
            Created,
            Removed,
            Updated
        }

        /// <summary>
        /// Pending state of one table between saves. Because Created is the enum's first value, a
        /// container made only by RegisterSheetHash or RegisterDtxHash starts with Status Created.
        /// </summary>
        private class DecisionTableContainer
        {
            /// <summary>
            /// The workbook data id at the time the container was made, or -1 if the table had no
            /// entry then.
            /// </summary>
            readonly int _sheetIndex;

            SynchroStatus _status;
            internal DecisionTableContainer(int sheetIndex)
            {
                _sheetIndex = sheetIndex;
            }

            internal int SheetIndex
            {
                get
                {
                    return _sheetIndex;
                }
            }

            internal SynchroStatus Status
            {
                get
                {
                    return _status;
                }
                set
                {
                    _status = value;
                }
            }
            /// <summary>
            /// Both hashes stay null until registered during a save or update.
            /// </summary>
            internal byte[] SheetHash { get; set; }
            internal byte[] DtHash { get; set; }
        }
    }
}
