/*
 * Loads decision tables stored in a workbook's custom XML part (the WorkbookData global data) into
 * DTX documents and rule artifacts, and writes edits made to those tables back into the
 * spreadsheet package on save. LoadRuleArtifactsFromStore parses the global data once into
 * _workbookGlobalDataDocument, which every sheet lookup then reads by table Uuid. OnAddingElement,
 * OnRemovingElement and OnUpdatingElement record a Created, Removed or Updated status and hashes
 * per table in _dtContainers. UpdateDocument replays that state on the package: it regenerates
 * updated sheets, deletes removed ones, adds created ones, inserts a placeholder sheet when none
 * remain, writes styles, prunes the calc chain and saves the global data last. When a sheet is
 * added, CreateSheetPart fills _relationIds and the sheet hash, AddWorksheetInWorkbook then fills
 * _sheetIds, and AddWorksheetInWorkbookGlobalData reads both, so these three must run in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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

namespace ILOG.Rules.TeamServer.Office2007.Trinity {
    /// <summary>
    /// This class represents an Excel document containing decision tables.
    /// </summary>
    public class ExcelDocument : OfficeDocument {

        #region Fields

        /// <summary>
        /// Element names used when building DecisionTable elements inside the global data; Body and
        /// Resources are the only children AddDecisionTableElement copies.
        /// </summary>
        internal static readonly string BodyTag = "Body";
        internal static readonly string DecisionTableTag = "DecisionTable";
        internal static readonly string StructureTag = "Structure";
        internal static readonly string PreconditionsTag = "Preconditions";
        internal static readonly string DTContentsTag = "Contents";
        internal static readonly string ResourcesTag = "Resources";
        /// <summary>
        /// Namespace of the current decision table format; GetDecisionTableNode also accepts the
        /// 1.1 namespace when reading existing sheets.
        /// </summary>
        internal static readonly string DTNsUri = "http://schemas.ilog.com/Rules/7.0/DecisionTable";

        /// <summary>
        /// Synchronization state per decision table Uuid. GetDecisionTableContainer creates entries
        /// lazily, OnRemovingElement may drop them, and UpdateDocument, UpdateSheetsPart and
        /// UpdateExcelFormula iterate them at save time.
        /// </summary>
        private readonly Dictionary<Guid, DecisionTableContainer> _dtContainers = new Dictionary<Guid, DecisionTableContainer>();
        /// <summary>
        /// Relationship id of each sheet part created during the save. CreateSheetPart writes it
        /// and AddWorksheetInWorkbook reads it; SortedList.Add throws on a second entry for the
        /// same Guid within one instance.
        /// </summary>
        private readonly SortedList<Guid, string> _relationIds = new SortedList<Guid, string>();
        /// <summary>
        /// Workbook sheetId given to each new sheet, keyed by the artifact name rather than its
        /// Uuid. AddWorksheetInWorkbook writes it and AddWorksheetInWorkbookGlobalData reads it
        /// back; Add throws if two created tables share a name.
        /// </summary>
        private readonly Dictionary<string, int> _sheetIds = new Dictionary<string, int>();
        /// <summary>
        /// Only an initial value; UpdateDocument replaces it with the styles read from the package
        /// before any Worksheet is written with it.
        /// </summary>
        private Styles _styles = new Styles( true );
        private const string _relationIdNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        /// <summary>
        /// Folder for new sheet parts; CreateSheetPart appends the table Uuid and ".xml".
        /// </summary>
        private const string _sheetLocationUri = "/xl/worksheets/";
        private const string _spreadsheetMl = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private const string _worksheetContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml";
        /// <summary>
        /// Parsed WorkbookData part. It is null until LoadRuleArtifactsFromStore runs, and while it
        /// is null GetSheetNode and GetDecisionTableNode return null. The update, add and remove
        /// methods edit it in memory, and SaveWorkbookGlobalData writes it back.
        /// </summary>
        private XmlDocument _workbookGlobalDataDocument;

        #endregion

        #region Constructors

        /// <summary>
        /// Loads the specified stream as an Excel file.
        /// </summary>
        /// <param name="name">The name of the rule artifact container for the new document.</param>
        /// <param name="folder">The folder of the rule artifact container for the new document.</param>
        /// <param name="documentStream">The stream containing the binary data of the Excel file.</param>
        /// <param name="useSchemasAndParameters"><c>true</c> if schemas and parameters from base sheets are used; <c>false</c> if they are ignored.</param>
        public ExcelDocument(string name, string folder, Stream documentStream,
                             bool useSchemasAndParameters)
            : base(name, folder, documentStream, useSchemasAndParameters, RuleArtifactContainerType.ExcelDocument) {
        }

        /// <summary>
        /// Loads the specified stream as an Excel file.
        /// </summary>
        /// <param name="descriptor">The descriptor of the rule artifact container for the new document.</param>
        /// <param name="documentStream">The stream containing the binary data of the Excel file.</param>
        /// <param name="useSchemasAndParameters"><c>true</c> if schemas and parameters from base sheets are used; <c>false</c> if they are ignored.</param>
        public ExcelDocument(RuleArtifactContainerDescriptor descriptor, Stream documentStream,
                             bool useSchemasAndParameters)
            : base(descriptor, documentStream, useSchemasAndParameters) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelDocument"/> class.
        /// </summary>
        /// <param name="descriptor">The descriptor for the rule artifact container to create.</param>
        /// <param name="model">The BOM model.</param>
        /// <param name="rulesetParameters">A string that represents the ruleset parameters.</param>
        /// <param name="userSchemas">A string that represents the user schemas.</param>
        public ExcelDocument(RuleArtifactContainerDescriptor descriptor, BomModel model, string rulesetParameters, string userSchemas)
            : base(descriptor, model, rulesetParameters, userSchemas) {
        }

        #endregion

        #region OfficeDocument

        /// <summary>
        /// Lets the base class load the rule model, then turns every decision table artifact of
        /// that model into a DecisionTableArtifact. Each one is built from the DecisionTable node
        /// stored under its sheet in the global data, and the model's own properties are serialized
        /// over the defaults.
        /// </summary>
        protected override void LoadRuleArtifactsFromStore(Package package,
                                                           PackagePart rulesXmlPart) {
            base.LoadRuleArtifactsFromStore(package, rulesXmlPart);
            // Must come before the loop: CreateDtxDocument(Guid) locates each table's node through
            // this document.
            _workbookGlobalDataDocument = GetWorkbookGlobalData(package);
            foreach ( var ra in RuleModel.SelectArtifacts( RuleArtifactType.DecisionTable, true ) ) {
                try {
                    XmlDocument docDT = CreateDtxDocument((Guid)ra.Guid);
                    DTDocument artifactDocument = CreateDtxDocument((Guid)ra.Guid);
                    // The second document is loaded with the first one's XML, so both hold the
                    // same content.
                    artifactDocument.LoadXml(docDT.OuterXml);
                    // Writes the rule model artifact's properties into the document element over
                    // the default properties that CreateDtxDocument serialized.
                    ra.Properties.Serialize(artifactDocument.DocumentElement);
                    RuleArtifact artifact = new DecisionTableArtifact(artifactDocument, ra,
                                                                      Descriptor);
                    AddRuleArtifact(artifact);

                    // Update descriptor status
                    RuleArtifactDescriptor desc = artifact.Descriptor;
                    // When no stored status exists for the descriptor, GetStatus returns null and
                    // the descriptor keeps the status it was created with.
                    SynchronizationStatus ss = GetStatus(desc);
                    if (ss != null) {
                        desc.SynchronizationStatus = ss.State;
                    }
                } catch (Exception ex) {
                    string message = ex.Message;
                    // Any failure propagates unchanged, so one table that cannot be built aborts
                    // loading of the whole document.
                    throw;
                }
            }
        }

        #region Excel part management

        /// <summary>
        /// Builds a standalone DecisionTable XML for one table. It holds a root in DTNsUri, a
        /// Properties element declaring the brprop prefix, the default rule properties, and deep
        /// copies of every child of the table's DecisionTable node from the global data. The result
        /// then goes to the XmlNode overload. If no global data is loaded, dtNode is null and the
        /// foreach throws.
        /// </summary>
        private DTDocument CreateDtxDocument(IFormattable ruleArtifactGuid) {
            // Create an empty document
            XmlDocument doc = new XmlDocument();

            // Create the DT element
            XmlElement root = doc.CreateElement( null, "DecisionTable", DTNsUri );
            doc.AppendChild(root);

            XmlElement docElt = doc.DocumentElement;
            XmlNode properties = docElt.AppendChild( doc.CreateElement( "", "Properties", DTNsUri ) );
            // Declares the brprop prefix on Properties so that the serialized rule properties can
            // use it.
            XmlAttribute propNS = properties.Attributes.Append( doc.CreateAttribute( "xmlns:brprop" ) );
            propNS.Value = XmlNSRp;

            // Add RuleProperties
            RuleProperties rp = RuleModel.CreateDefaultProperties( DTNsUri );
            // Default properties only; LoadRuleArtifactsFromStore serializes the real ones on top
            // afterwards.
            rp.Serialize( docElt );

            XmlElement dtNode = GetDecisionTableNode( ruleArtifactGuid );  // DecisionTable in workbookData
            foreach ( XmlNode node in dtNode.ChildNodes ) {
                XmlElement theNode = (XmlElement)doc.ImportNode( node, true );
                // Drops an explicit xmlns declaration carried over by the import; the element
                // keeps its namespace URI in the DOM.
                theNode.RemoveAttribute( "xmlns" );
                docElt.AppendChild( theNode );
            }

            // The built element goes through the XmlNode overload, which parses its OuterXml again
            // into a DTDocument.
            return CreateDtxDocument( doc.DocumentElement );
        }

        /// <summary>
        /// Wraps XML in a DTDocument bound to the current business object model and rule model. The
        /// node is parsed from its OuterXml, so the result never shares nodes with docElt.
        /// Resources are loaded and attached before the display locale is set from the document
        /// culture, because SetDisplayLocale is called through the attached ResourceManager.
        /// </summary>
        private DTDocument CreateDtxDocument( XmlNode docElt ) {
            DTEnvironment env = new DTEnvironment(BusinessObjectModel, RuleModel);
            DTDocument doc = new DTDocument(env);
            doc.LoadXml(docElt.OuterXml);
            DTResourceManager resourceManager = new DTResourceManager( doc );
            resourceManager.LoadResources( doc, false );
            doc.ResourceManager = resourceManager;
            doc.ResourceManager.SetDisplayLocale(doc.Culture);
            return doc;
        }

        /// <summary>
        /// Get the sheet node corresponding to the sheet attached to a specific decision table.
        /// </summary>
        /// <param name="guid"><c>Uuid</c> of the decision table</param>
        private XmlElement GetSheetNode( IFormattable guid ) {
            // No global data loaded means no sheet can be found; callers treat null as "table has
            // no sheet".
            if ( _workbookGlobalDataDocument == null )
                return null;

            XmlNamespaceManager nsm = new XmlNamespaceManager( _workbookGlobalDataDocument.NameTable );
            nsm.AddNamespace( "wbd", "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
            nsm.AddNamespace( "brprops", XmlNSRp );
            // Selects the sheet element whose brprops:Uuid child equals the Guid in hyphenated "D"
            // form, lowercased because XPath string equality is case-sensitive. For example, a
            // Guid yields [brprops:Uuid='0f8fad5b-d9cb-469f-a165-70867728950e'] under
            // wbd:workbookData/wbd:sheets.
            string sheetNodeXPath =
                string.Format(
                    "//wbd:workbookData/wbd:sheets/{0}:{1}[{2}:{3}='{4}']",
                    new object[] {
                        "wbd", Worksheet.SheetEltTag, "brprops", "Uuid",
                        guid.ToString("D", CultureInfo.InvariantCulture)
                                .ToLowerInvariant()
                    });

            // Only the first match is returned; the as-cast yields null when nothing matches.
            return _workbookGlobalDataDocument.SelectSingleNode( sheetNodeXPath, nsm ) as XmlElement;
        }

        // Warning : this index is the Excel sheet Id, which starts from one.
        // Use the map ExcelSheetId instead of the internal List<DecisionTableContainer>
        // index to access the right decision table in the list.
        private int GetSheetIndex( IFormattable guid ) {
            XmlNode sheetElt = GetSheetNode( guid );
            if ( sheetElt == null ) {
                // -1 signals that the table has no sheet yet. This is the case for tables added in
                // this session, and UpdateExcelFormula skips such indices.
                return - 1;
            }
            return GetSheetIndex( sheetElt );
        }

        private static int GetSheetIndex( XmlNode sheetNode ) {
            if ( sheetNode == null ) {
                return - 1;
            }
            // Reads the sheet's id attribute, which holds the Excel sheetId that
            // AddWorksheetInWorkbookGlobalData wrote. A missing attribute throws
            // NullReferenceException and non-numeric text throws FormatException.
            return Convert.ToInt32(sheetNode.Attributes["id"].Value);
        }

        /// <summary>
        /// Returns where the table starts in its sheet, defaulting to row 1, column 1 when there is
        /// no sheet node or no readable value. X carries the row and Y the column, and both callers
        /// pass them to WriteExcelSheet in that order.
        /// </summary>
        private Point GetStartPointSheet( IFormattable guid ) {
            XmlElement sheet = GetSheetNode( guid );
            int row = 1;
            int col = 1;
            if ( sheet != null ) {
                XmlNamespaceManager nsm = new XmlNamespaceManager( _workbookGlobalDataDocument.NameTable );
                nsm.AddNamespace( "wbd", "http://schemas.ilog.com/Rules/3.0/WorkbookData" );

                string rowXPath = string.Format( "./wbd:{0}", Worksheet.StartRowEltTag );
                XmlNode startRowNode = sheet.SelectSingleNode( rowXPath, nsm ) as XmlElement;
                if ( startRowNode != null ) {
                    try {
                        // Empty or non-numeric text throws here and is swallowed, so the row stays
                        // at 1.
                        row = Convert.ToInt32(startRowNode.InnerText);
                    } catch {
                    }
                }

                // The same variables are reused for the start column lookup.
                rowXPath = string.Format( "./wbd:{0}", Worksheet.StartColEltTag );
                startRowNode = sheet.SelectSingleNode( rowXPath, nsm ) as XmlElement;
                if ( startRowNode != null ) {
                    try {
                        col = Convert.ToInt32(startRowNode.InnerText);
                    } catch {
                    }
                }
            }
            return new Point( row, col );
        }

        /// <summary>
        /// Returns the DecisionTable child of the table's sheet node, looking first in the current
        /// namespace and then in the 1.1 namespace. It returns null without global data. When
        /// global data exists but no sheet matches the Guid, sheet is null and the SelectSingleNode
        /// call throws.
        /// </summary>
        private XmlElement GetDecisionTableNode( IFormattable guid ) {
            if ( _workbookGlobalDataDocument == null )
                return null;

            XmlNamespaceManager nsm = new XmlNamespaceManager( _workbookGlobalDataDocument.NameTable );
            nsm.AddNamespace( "dt", DTNsUri );
            nsm.AddNamespace( "dt11", "http://schemas.ilog.com/Rules/1.1/DecisionTable" );

            XmlElement sheet = GetSheetNode( guid );
            // Checking for the current DecisionTable namespace or 1.1
            XmlElement dtElt = sheet.SelectSingleNode( "./dt:DecisionTable", nsm ) as XmlElement;
            // Falls back to the 1.1 namespace, so tables saved in the older format are still
            // found.
            dtElt = dtElt ?? sheet.SelectSingleNode( "./dt11:DecisionTable", nsm ) as XmlElement;
            return dtElt;
        }

        /// <summary>
        /// Removes every calcChain c entry with attribute i equal to sheetId, together with the
        /// following siblings that lack i. In SpreadsheetML an entry without i belongs to the same
        /// sheet as the entry before it. Example: entries (i=2), (no i), (no i), (i=3) with sheetId
        /// 2 lose the first three and keep the fourth. All matches share the single calcChain
        /// parent taken from the first match.
        /// </summary>
        private static void RemoveCalcChainNodes( XmlNode document, XmlNamespaceManager nsMgr, int sheetId ) {
            string xpath = string.Format( "//xl:calcChain/xl:c[@i='{0}']", sheetId );
            XmlNodeList nodes = document.SelectNodes( xpath, nsMgr );
            if ( nodes != null && nodes.Count > 0 ) {
                XmlNode parent = nodes[0].ParentNode;

                // 1) Remove nodes with attribute 'i' equal to target value '_sheetId'.
                // 2) Remove nodes with wrong nodes (without the 'i' attribute) included in the previous removed nodes.

                // Remove nodes with attribute 'i' equal to target value '_sheetId'.
                foreach ( XmlNode node in nodes ) {
                    // Remove the siblings following node, up to the next one with a 'i' attribute
                    XmlElement brokenNode = node.NextSibling as XmlElement;
                    // The sweep stops at the next entry carrying i, at the end of the list, or at
                    // a sibling that is not an element.
                    while ( brokenNode != null && !brokenNode.HasAttribute( "i" ) ) {
                        XmlElement next = brokenNode.NextSibling as XmlElement;
                        parent.RemoveChild( brokenNode );
                        brokenNode = next;
                    }

                    // Remove target node
                    parent.RemoveChild( node );
                }
            }
        }

        /// <summary>
        /// Rewrites the calcChain part after sheets have changed. It returns early when the package
        /// has no calc chain. For each Removed or Updated table with a positive sheet index, it
        /// maps that index to an Excel sheetId through XLUtilities.GetExcelSheetId and removes that
        /// sheet's entries. Every exception is swallowed, so on failure the part is left as it was
        /// or as far as it got.
        /// </summary>
        private void UpdateExcelFormula( Package package ) {
            try {
                PackagePart cachePart = XLUtilities.GetCalcChainPart( package );
                if ( cachePart == null ) {
                    return;
                }

                Dictionary<int, int> sheetIds = XLUtilities.GetExcelSheetId( package );

                XmlDocument document = new XmlDocument();
                document.Load( cachePart.GetStream() );

                XmlNamespaceManager nsManager = new XmlNamespaceManager( document.NameTable );
                nsManager.AddNamespace( "xl", _spreadsheetMl );

                foreach ( KeyValuePair<Guid, DecisionTableContainer> kvp in _dtContainers ) {
                    if ( kvp.Value == null ) {
                        continue;
                    }
                    DecisionTableContainer dt = kvp.Value;
                    int mainSheetId = dt.SheetIndex;
                    if ( mainSheetId <= 0 ) {
                        // Tables added in this session have index -1 and never had calc chain
                        // entries, so they are skipped.
                        continue;
                    }

                    // Unfortunately there seems to be up to two uses of the sheetIds.
                    //  - On one hand : the excel sheetId is hashed upon the sheet rank
                    // (from 1 to number of sheets) and is used internally. See GetSheetCount.
                    // - On the other hand : the '@i' node attribute of the calcChain
                    // requires the Excel sheetId (from 1 to 255).
                    // So we need an extra update here to make compatible the rank of sheets
                    // and the excel id.

                    // Here we find the excel sheetId corresponding to the decision table.
                    if ( dt.Status == SynchroStatus.Removed || dt.Status == SynchroStatus.Updated ) {
                        // A sheet index missing from sheetIds throws KeyNotFoundException; the
                        // outer catch swallows it, and then the calc chain is not saved at all.
                        RemoveCalcChainNodes( document, nsManager, sheetIds[dt.SheetIndex] );
                    }
                }

                using ( Stream xlPackageStream = cachePart.GetStream( FileMode.Open, FileAccess.Write ) ) {
                    // Opening with FileMode.Open does not shrink the part, so it is truncated
                    // first; otherwise a shorter document would leave old trailing bytes.
                    xlPackageStream.SetLength( 0 );
                    using ( XmlTextWriter xlPackageWriter = new XmlTextWriter( xlPackageStream, System.Text.Encoding.UTF8 ) ) {
                        document.Save( xlPackageWriter );
                        xlPackageWriter.Close();
                    }
                }
            } catch ( Exception ) {
            }
        }

        /// <summary>
        /// Handles a decision table added by the client; other artifact types are ignored. The
        /// table is marked Created so that UpdateSheetsPart will add a sheet for it. It gets a
        /// fresh DTDocument built from its content, and a matching rule model artifact is created
        /// with its properties before the artifact joins this container.
        /// </summary>
        public override void OnAddingElement( RuleArtifact artifact ) {
            if ( !( artifact is DecisionTableArtifact ) )
                return;

            // Adds a status.
            RegisterDTStatus( artifact.Descriptor.Uuid, SynchroStatus.Created );

            XmlElement artifactElement = artifact.Content;

            DTDocument artifactDocument = CreateDtxDocument( artifactElement );
            ( (DecisionTableArtifact)artifact ).DTDocument = artifactDocument;
            artifactElement = artifact.Content;

            // Add artifact to RuleArtifactContainer
            ILOG.Rules.Model.RuleArtifact newRa = RuleModel.CreateNewRuleArtifact(RuleArtifactType.DecisionTable);
            // Copies the properties held in the artifact's content into the new rule model
            // artifact.
            newRa.Properties.Deserialize(artifactElement);
            AddRuleElementToRuleModel( newRa, TeamServerResources.GetString( "ExcelDocumentDTAlreadyIxbeLixModel" ) );
            AddRuleArtifact(artifact);
        }

        /// <summary>
        /// Handles a decision table deleted by the client; non-table artifacts are ignored. The
        /// table leaves the rule model and this container. A table created in this session only
        /// loses its container, since the workbook holds nothing for it yet; any other table is
        /// marked Removed so that UpdateSheetsPart deletes its sheet at save time.
        /// </summary>
        public override void OnRemovingElement( RuleArtifactDescriptor artifactDescriptor ) {
            RuleArtifact artifact = Find( artifactDescriptor.Uuid );
            if ( artifact != null ) {
                DecisionTableArtifact dtArtifact = artifact as DecisionTableArtifact;
                if ( dtArtifact == null ) {
                    return;
                }
                ILOG.Rules.Model.RuleArtifact decisionTableArtifact = RuleModel.FindRuleArtifact(artifact.FullName);
                XmlElement artifactElement = dtArtifact.Content;

                if ( decisionTableArtifact != null ) {
                    // Removes it
                    RuleModel.RemoveRuleArtifact(decisionTableArtifact);
                }

                // Example: a table added and then removed before saving leaves no container, so
                // the save touches no sheet for it.
                if ( _dtContainers.ContainsKey( dtArtifact.Uuid ) && _dtContainers[dtArtifact.Uuid].Status == SynchroStatus.Created ) {
                    _dtContainers.Remove( dtArtifact.Uuid );
                } else {
                    // For a table that has no container yet, this creates one with the sheet index
                    // read from the global data and then sets Removed.
                    RegisterDTStatus( dtArtifact.Uuid, SynchroStatus.Removed );
                }

                // Removes element from DOM
                artifactElement.ParentNode.RemoveChild(artifactElement);
                // The element is detached from its DOM first, then the artifact is dropped from
                // this container's list.
                RemoveRuleArtifact(artifact);
            }
        }

        /// <summary>
        /// Applies new content to a known artifact; unknown artifacts are ignored. It rebuilds the
        /// DTDocument, copies the properties into the rule model artifact, and imports the content
        /// into the global data document with the Properties element stripped. For a table that
        /// already existed on load, it marks the table Updated, hashes the stripped copy as the DTX
        /// hash, and swaps it in for the sheet's DecisionTable node.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public override void OnUpdatingElement( RuleArtifact artifact ) {
            RuleArtifact artifactElement = artifact;
            if ( artifactElement == null )
                return;

            // Find artifact in list
            int index = Find( artifactElement );
            if ( index != -1 ) {
                // Find master copy in DOM and update it
                DecisionTableArtifact dtArtifact = (DecisionTableArtifact)artifactElement;
                // Create a new DTX document associated to this DT from new content
                DTDocument dtxDoc = CreateDtxDocument( artifact.Content );
                dtArtifact.DTDocument = dtxDoc;
                // The copy is imported into the global data document so that it can replace the
                // sheet's DecisionTable node there.
                XmlElement newElement = (XmlElement)_workbookGlobalDataDocument.ImportNode( artifact.Content, true );

                // First copy properties into the rule model artifact.
                XmlElement newBody = artifact.Content;
                ILOG.Rules.Model.RuleArtifact ruleArtifact = FindRule( RuleModel, artifact.Uuid );
                ruleArtifact.Properties.Deserialize(newBody);
                // Properties are stripped only from the imported copy. The global data keeps the
                // table without them, and artifact.Content is left intact.
                XmlElement prop = XmlUtilities.GetChildElement( newElement, "Properties", DTNsUri );
                if ( prop != null )
                    prop.ParentNode.RemoveChild( prop );

                Guid guid = artifact.Descriptor.Uuid;
                XmlNode sheetNode = GetSheetNode( guid );

                bool createdInSession = _dtContainers.ContainsKey( guid ) && _dtContainers[guid].Status == SynchroStatus.Created;
                if ( !createdInSession ) {
                    // Changes dt status and recomputes artifact hashes.
                    RegisterDTStatus( guid, SynchroStatus.Updated );
                    // This hash is taken from the copy without Properties, the same shape that
                    // ends up stored under the sheet.
                    RegisterDtxHash( guid, HashUtilities.GetHash( newElement.OuterXml ) );

                    XmlElement dtNode = GetDecisionTableNode( guid );
                    // This assumes the sheet already has a DecisionTable node. A table created in this
                    // session has none yet and keeps its Created status.
                    sheetNode.ReplaceChild( newElement, dtNode );
                }

                // The stored artifact at the found index is given the new content.
                RuleArtifact newArtifact = GetRuleArtifact( index );
                // Replace with a new element
                newArtifact.Content = artifact.Content;
            }
        }

        #endregion

        #region Excel Document management

        /// <summary>
        /// Nothing is built here; Excel parts are written from _dtContainers in UpdateDocument.
        /// </summary>
        public override void CreateContent() {
        }

        /// <summary>
        /// Returns the container for a Uuid, creating and storing one on first use. A new container
        /// starts as Created, with the sheet index from the global data or -1 when the table has no
        /// sheet. The Register methods therefore create a Created entry for any Uuid not seen
        /// before.
        /// </summary>
        private DecisionTableContainer GetDecisionTableContainer( Guid dtGuid ) {
            DecisionTableContainer dtContainer = _dtContainers.ContainsKey( dtGuid )
                                                     ? _dtContainers[dtGuid]
                                                     : null;
            if ( dtContainer == null ) {
                XmlNode sheet = GetSheetNode( dtGuid );
                int sheetIndex = sheet != null ? GetSheetIndex( dtGuid ) : - 1;

                dtContainer = new DecisionTableContainer( sheetIndex );
                _dtContainers[dtGuid] = dtContainer;
            }
            return dtContainer;
        }

        /// <summary>
        /// Overwrites the status; callers use it to move a table to Created, Updated or Removed.
        /// </summary>
        private void RegisterDTStatus( Guid dtGuid, SynchroStatus status ) {
            DecisionTableContainer dtContainer = GetDecisionTableContainer( dtGuid );
            dtContainer.Status = status;
        }

        /// <summary>
        /// Stores the hash of the table's DecisionTable XML, later written to the DtxHash element
        /// of the global data.
        /// </summary>
        private void RegisterDtxHash( Guid dtGuid, byte[] hash ) {
            DecisionTableContainer dtContainer = GetDecisionTableContainer( dtGuid );
            dtContainer.DtHash = hash;
        }

        /// <summary>
        /// Stores the hash of the worksheet part, later written to the SheetHash element of the
        /// global data.
        /// </summary>
        private void RegisterSheetHash( Guid dtGuid, byte[] hash ) {
            DecisionTableContainer dtContainer = GetDecisionTableContainer( dtGuid );
            dtContainer.SheetHash = hash;
        }

        /// <summary>
        /// Lets the base class write the document to output, then reopens output as a package and
        /// applies the session's changes. It loads the package styles, updates the sheets, writes
        /// the style part when any table was created or updated, prunes the calc chain, and saves
        /// the global data.
        /// </summary>
        protected override void UpdateDocument( Stream input, Stream output ) {
            base.UpdateDocument( input, output );

            // The base call may leave the stream positioned at the end; Package.Open needs the
            // stream read from its start.
            output.Seek( 0, SeekOrigin.Begin );

            using ( Package package = Package.Open( output, FileMode.Open, FileAccess.ReadWrite ) ) {
                // Must come before UpdateSheetsPart, because every Worksheet built there is given
                // _styles.
                _styles = XLUtilities.InitializeStyles( package );

                // Updated worksheets.
                UpdateSheetsPart( package );

                foreach ( KeyValuePair<Guid, DecisionTableContainer> kvp in _dtContainers ) {
                    if ( kvp.Value == null ) {
                        continue;
                    }
                    if ( ( kvp.Value.Status == SynchroStatus.Created ) || ( kvp.Value.Status == SynchroStatus.Updated ) ) {
                        XLUtilities.UpdateStylePart( package, _styles );
                        // One Created or Updated table is enough; the break keeps the style part
                        // from being written more than once.
                        break;
                    }
                }

                // Update the calcChain item to remove the references to the removed dt sheet.
                // Unfortunately MSExcel does not regenerate it.
                UpdateExcelFormula( package );

                // Voluntarily updated after updating worksheets as worksheets creation sets
                // hash values in the global data.
                SaveWorkbookGlobalData( package );
            }
        }

        /// <summary>
        /// Appends a DecisionTable element to elt holding copies of the Body and Resources children
        /// from the artifact's DTDocument. Other children, such as Properties, are not copied. It
        /// then registers the hash of the new element as the table's DTX hash. Any exception is
        /// swallowed, and then the element may be partly built and no hash is registered.
        /// </summary>
        private void AddDecisionTableElement( XmlDocument doc, XmlNode elt, DecisionTableArtifact dtArtifact ) {

            try {
                DTDocument content = dtArtifact.DTDocument;

                // Create DecisionTable
                XmlElement dtRoot = content.DocumentElement;
                XmlElement dt = doc.CreateElement( DecisionTableTag, DTNsUri );
                elt.AppendChild( dt );

                // Copy Body
                XmlElement body = XmlUtilities.GetChildElement( dtRoot, BodyTag, DTNsUri );
                if ( body != null ) {
                    XmlElement newBody = (XmlElement)doc.ImportNode( body, true );
                    newBody.RemoveAttribute( "xmlns" );
                    dt.AppendChild( newBody );
                }

                // Copy Resources
                body = XmlUtilities.GetChildElement( dtRoot, ResourcesTag, DTNsUri );
                if ( body != null ) {
                    XmlElement newRes = (XmlElement)doc.ImportNode( body, true );
                    newRes.RemoveAttribute( "xmlns" );
                    dt.AppendChild( newRes );
                }

                RegisterDtxHash( dtArtifact.Descriptor.Uuid, HashUtilities.GetHash( dt.OuterXml ) );
            } catch ( Exception ) {
            }
        }

        /// <summary>
        /// No Excel-specific settings are written to the store.
        /// </summary>
        protected override void AddSpecificRuleDocumentSettingsInStore( XmlWriter writer ) {
        }

        /// <summary>
        /// Adds a new worksheet part for a created table. The part is linked from the workbook part
        /// by a worksheet relationship whose id goes into _relationIds. The sheet is written by a
        /// Worksheet from the table's DTDocument, and the hash of the written part is registered.
        /// The start point comes from GetStartPointSheet, which gives row 1, column 1 because a new
        /// table has no sheet node yet.
        /// </summary>
        private void CreateSheetPart( PackagePart documentPart, Guid dtGuid, bool sheetSelected ) {
            DecisionTableArtifact artifact = (DecisionTableArtifact)Find(dtGuid);
            DTDocument dt = artifact.DTDocument;

            // Uses the Uuid without hyphens as the part name. Example:
            // 0f8fad5b-d9cb-469f-a165-70867728950e becomes
            // /xl/worksheets/0f8fad5bd9cb469fa16570867728950e.xml.
            string sheetId = dtGuid.ToString().Replace("-", "");
            string partUri = _sheetLocationUri + sheetId + ".xml";
            PackageRelationship relationShip = documentPart.CreateRelationship(new Uri(partUri, UriKind.Relative),TargetMode.Internal,"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet");
            _relationIds.Add( dtGuid, relationShip.Id );
            PackagePart sheetPart = documentPart.Package.CreatePart(new Uri(partUri, UriKind.Relative),_worksheetContentType);

            try {
                using ( XmlTextWriter writer = new XmlTextWriter( sheetPart.GetStream(), System.Text.Encoding.UTF8) ) {

                    Worksheet worksheet = new Worksheet( artifact.Name, dt, Culture, _styles )
                                              { SheetSelected = sheetSelected };

                    Point pStart = GetStartPointSheet( dtGuid );
                    worksheet.WriteExcelSheet( writer, Convert.ToInt32( pStart.X ),
                                               Convert.ToInt32( pStart.Y ) );
                    writer.Close();
                }
                // A fresh stream is opened on the part so that the hash covers the bytes just
                // written.
                RegisterSheetHash( dtGuid, HashUtilities.GetHash( sheetPart.GetStream() ) );
            } catch ( Exception e ) {
                // A failure while writing leaves the part in place, possibly empty, and no sheet
                // hash registered. The failure is passed on to the caller.
                string str = e.Message;
                // The exception is rethrown unchanged to the caller.
                throw;
            }
        }

        /// <summary>
        /// Returns the relationship id (r:id) of the sheet at position sheetIndex (1-based) among
        /// the workbook's sheets children. When the sheets node or that child is missing, it
        /// returns "rId" plus the index. Example: index 3 reads the third sheet element. Index 0 or
        /// -1 falls outside the list, XmlNodeList returns null, and the fallback "rId-1" is
        /// returned for -1.
        /// </summary>
        private static string GetSheetRelationId( Package xlPackage, int sheetIndex ) {
            PackagePart workbookPart = XLUtilities.GetWorkbookPart( xlPackage );

            XmlDocument workbookDocument = new XmlDocument();
            workbookDocument.Load( workbookPart.GetStream() );

            // Default value, just in case.
            string relationId = "rId" + sheetIndex;

            // Find correct sheet node
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( workbookDocument.NameTable );
            nsMgr.AddNamespace( "xlns", _spreadsheetMl );
            nsMgr.AddNamespace( "rns", _relationIdNamespace );
            XmlElement sheetsNode =
                workbookDocument.DocumentElement.SelectSingleNode( "//xlns:workbook/xlns:sheets", nsMgr ) as XmlElement;
            if ( sheetsNode != null ) {
                // The index is used as a position in the sheets list, not compared with any
                // sheetId attribute.
                XmlElement sheetNode = sheetsNode.ChildNodes[sheetIndex - 1] as XmlElement;
                if ( sheetNode != null ) {
                    XmlAttribute rIdAttr = sheetNode.Attributes["id", _relationIdNamespace];
                    if ( rIdAttr != null ) {
                        relationId = rIdAttr.Value;
                    }
                }
            }
            return relationId;
        }

        /// <summary>
        /// Deletes a removed table's worksheet part. The table's sheet index is found through the
        /// global data and turned into a relationship id. The part URI is resolved from that
        /// relationship before the relationship is deleted, and then the part itself is deleted.
        /// GetRelationship throws if the id is unknown.
        /// </summary>
        private void RemoveSheetPart( PackagePart docPart, IFormattable dtGuid ) {
            int sheetIndex = GetSheetIndex( dtGuid );

            string id = GetSheetRelationId( docPart.Package, sheetIndex );

            // We only need the part name to remove the part
            PackageRelationship partRel = docPart.GetRelationship( id );
            Uri partUri = PackUriHelper.ResolvePartUri( docPart.Uri, partRel.TargetUri );

            // Remove the relation between the document and the sheet
            docPart.DeleteRelationship( id );

            // Remove the sheet part
            docPart.Package.DeletePart( partUri );
        }

        /// <summary>
        /// Applies the session's changes to the workbook part, in order. First it regenerates
        /// updated sheets in place and refreshes their names and hashes; then it deletes removed
        /// sheets and adds created ones. A placeholder sheet is added when none remain, and the
        /// workbook XML is saved. Updates and removals find their sheets through indices read from
        /// the global data, so they run before any global data node is removed or added.
        /// </summary>
        private void UpdateSheetsPart( Package xlPackage ) {
            PackagePart packagePart = OpenXmlUtilities.GetMainDocumentPart( xlPackage );

            // Open the Workbook part of the Excel Workbook document.
            PackagePart workbookPart = XLUtilities.GetWorkbookPart( xlPackage );

            // Load all sheets we want to update from the workbook.
            XmlDocument workbookDocument = new XmlDocument();
            workbookDocument.Load( workbookPart.GetStream() );

            Worksheet.InitializeSheetName( workbookDocument );

            // Update modified worksheets.
            foreach ( KeyValuePair<Guid, DecisionTableContainer> kvp in _dtContainers ) {
                // Only Updated tables are rewritten in this pass; the other statuses are handled
                // by the later loops.
                if ( kvp.Value.Status != SynchroStatus.Updated ) {
                    continue;
                }

                int sheetIndex = GetSheetIndex( kvp.Key );

                XmlElement dtNode = GetDecisionTableNode( kvp.Key );

                // Can raise exception if there is a problem with the dt
                DTDocument content = CreateDtxDocument( dtNode );

                // sheetIndex is the id stored in the global data, used here as a position in the
                // workbook's sheets list.
                string id = GetSheetRelationId( xlPackage, sheetIndex );

                // We only need the part name to remove the part
                PackageRelationship partRel = packagePart.GetRelationship(id);

                // Resolve the sheet part uri
                Uri partUri = PackUriHelper.ResolvePartUri( partRel.SourceUri,partRel.TargetUri );

                // Search for the content part.
                PackagePart contentPart = xlPackage.GetPart( partUri );

                // Updated sheet hash is changed from sheet creation
                RegisterSheetHash( kvp.Key, HashUtilities.GetHash( contentPart.GetStream() ) );

                // The sheet hash above is taken from the part before this stream truncates it and
                // writes the regenerated sheet.
                using ( Stream stream = contentPart.GetStream( FileMode.Open, FileAccess.ReadWrite ) ) {
                    stream.SetLength( 0 );
                    using ( XmlTextWriter writer = new XmlTextWriter( stream, System.Text.Encoding.UTF8 ) ) {
                        // Updated sheets are written with an empty name, and only the sheet whose
                        // index is 1 is marked selected.
                        Worksheet worksheet = new Worksheet( "", content, Culture, _styles ) {
                                                                                                 SheetSelected =
                                                                                                     ( sheetIndex == 1 )
                                                                                                 }; // Only the first sheet is visible.
                        // Keeps the start row and column recorded for this sheet in the global
                        // data.
                        Point pStart = GetStartPointSheet( kvp.Key );
                        worksheet.WriteExcelSheet( writer, Convert.ToInt32( pStart.X ),
                                                   Convert.ToInt32( pStart.Y ) );
                        writer.Close();
                    }
                }
            }

            PackagePart mainDocumentPart = OpenXmlUtilities.GetMainDocumentPart( xlPackage );

            // Update the XML global workbook data
            foreach ( KeyValuePair<Guid, DecisionTableContainer> kvp in _dtContainers ) {
                if ( kvp.Value.Status == SynchroStatus.Updated ) {
                    // The renamed sheet entries get the hashes registered earlier: DtHash from
                    // OnUpdatingElement and SheetHash from the first loop above.
                    UpdateWorksheetInWorkbook( workbookDocument, kvp.Key );
                    UpdateWorksheetInWorkbookGlobalData( _workbookGlobalDataDocument,
                                                         kvp.Key );
                }
            }

            // Then remove the sheets
            foreach ( KeyValuePair<Guid, DecisionTableContainer> kvp in _dtContainers ) {
                if ( kvp.Value.Status == SynchroStatus.Removed ) {
                    // RemoveSheetPart and RemoveWorksheetInWorkbook both find the sheet through
                    // the global data node, so RemoveWorksheetInWorkbookGlobalData must run last;
                    // after it, GetSheetIndex returns -1 for this table.
                    RemoveSheetPart( mainDocumentPart, kvp.Key );
                    RemoveWorksheetInWorkbook( workbookDocument, kvp.Key );
                    RemoveWorksheetInWorkbookGlobalData( _workbookGlobalDataDocument, kvp.Key );
                }
            }

            // Finally add new sheets
            foreach ( KeyValuePair<Guid, DecisionTableContainer> kvp in _dtContainers ) {
                if ( kvp.Value.Status == SynchroStatus.Created ) {
                    // New sheets are never marked selected. CreateSheetPart must come first, since
                    // it records the relationship id and sheet hash that the next two calls read.
                    CreateSheetPart( mainDocumentPart, kvp.Key, false );
                    // Modify the Workboox part of the Excel Workbook document.
                    AddWorksheetInWorkbook( workbookDocument, kvp.Key );
                    // Needs the sheetId that AddWorksheetInWorkbook just stored in _sheetIds for
                    // this table's name.
                    AddWorksheetInWorkbookGlobalData( _workbookGlobalDataDocument,
                                                      kvp.Key );
                }
            }

            // Counts the sheet elements left after updates, removals and additions.
            int sheetCount = GetSheetCount( workbookDocument );

            // Create an empty sheet to prevent erros in Excel if there is no sheet left for
            // now.
            if ( sheetCount == 0 ) {
                PackageRelationship rid =
                    mainDocumentPart.CreateRelationship(
                        new Uri( "/xl/worksheets/sheet1.xml", UriKind.Relative ),
                        TargetMode.Internal,
                        "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet" );
                // The placeholder part always goes to /xl/worksheets/sheet1.xml, filled with the
                // DefaultEmptySheet resource text.
                PackagePart sheetPart =
                    mainDocumentPart.Package.CreatePart( new Uri( "/xl/worksheets/sheet1.xml", UriKind.Relative ),
                                                         _worksheetContentType );
                using ( Stream stm = sheetPart.GetStream() ) {
                    string content = Properties.Resources.DefaultEmptySheet;
                    using ( StreamWriter srw = new StreamWriter( stm ) ) {
                        srw.Write( content );
                        srw.Close();
                    }
                }

                // Registers the placeholder in the workbook under the relationship just created.
                AddDefaultWorksheetInWorkbook( workbookDocument, rid.Id );
            }

            // Save new workbook.
            using ( Stream xlPackageStream = workbookPart.GetStream( FileMode.Open, FileAccess.Write ) ) {
                // The part is truncated before saving so that no stale bytes remain past the new
                // end.
                xlPackageStream.SetLength( 0 );
                using (XmlTextWriter xlPackageWriter = new XmlTextWriter(xlPackageStream,Encoding.UTF8))
                {
                    workbookDocument.Save( xlPackageWriter );
                    xlPackageWriter.Close();
                }
            }
        }

        /// <summary>
        /// Appends a sheet element named "sheet1" with sheetId 1 and the given relationship id to
        /// the workbook's sheets list. Nothing happens when the sheets node is absent.
        /// </summary>
        private static void AddDefaultWorksheetInWorkbook( XmlDocument workbookDocument,
                                                           string relationId ) {
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( workbookDocument.NameTable );
            nsMgr.AddNamespace( "xl", _spreadsheetMl );

            XmlNode sheetsNode = workbookDocument.DocumentElement
                                                 .SelectSingleNode(
                                                     "/xl:workbook/xl:sheets",
                                                     nsMgr );
            if ( sheetsNode != null ) {
                XmlElement defaultSheetNode =
                    workbookDocument.CreateElement( "sheet", _spreadsheetMl );
                defaultSheetNode.SetAttribute( "name", "sheet1" );
                defaultSheetNode.SetAttribute( "sheetId", "1" );
                // Sets id in the relationships namespace, which serializes as the relationship
                // attribute that ties the entry to its part.
                defaultSheetNode.SetAttribute( "id", _relationIdNamespace, relationId );
                defaultSheetNode.RemoveAttribute( "xmlns" );
                sheetsNode.AppendChild( defaultSheetNode );
            }
        }

        /// <summary>
        /// Appends a workbook sheet entry for a created table, with a new sheetId one above the
        /// larger of the sheet count and the highest existing sheetId. Example: existing sheetIds
        /// 1, 2 and 5 give a count of 3 and a maximum of 5, so the new id is 6; an empty list gives
        /// 1. Every existing entry must carry a sheetId attribute, or the loop throws.
        /// </summary>
        private void AddWorksheetInWorkbook( XmlDocument workbookDocument, Guid dtGuid ) {
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( workbookDocument.NameTable );
            nsMgr.AddNamespace( "xl", _spreadsheetMl );

            XmlNode sheetsNode = workbookDocument.DocumentElement
                                                 .SelectSingleNode(
                                                     "/xl:workbook/xl:sheets",
                                                     nsMgr );
            if ( sheetsNode != null ) {
                // Get highest sheet id.
                int highestSheetNumber = sheetsNode.ChildNodes.Count;
                foreach ( XmlNode n in sheetsNode.ChildNodes ) {
                    highestSheetNumber = Math.Max(
                        Convert.ToInt32( n.Attributes["sheetId"].Value ), highestSheetNumber );
                }

                // Increment and add a new sheet
                int index = highestSheetNumber + 1;
                DecisionTableArtifact dtArtifact = (DecisionTableArtifact)Find(dtGuid);
                XmlElement workbookSheetNode = workbookDocument.CreateElement(
                    "sheet", _spreadsheetMl );
                workbookSheetNode.SetAttribute( "name", Worksheet.GetSheetName( dtGuid ) );
                _sheetIds.Add( dtArtifact.Name, index );
                // The sheetId is stored by artifact name so that AddWorksheetInWorkbookGlobalData
                // can write the same value as the id of the global data sheet.
                workbookSheetNode.SetAttribute( "sheetId", _sheetIds[dtArtifact.Name].ToString());
                // Needs the relationship id recorded by CreateSheetPart; without it the indexer
                // throws KeyNotFoundException.
                workbookSheetNode.SetAttribute( "id", _relationIdNamespace,
                                                _relationIds[dtGuid] );
                workbookSheetNode.RemoveAttribute( "xmlns" );
                sheetsNode.AppendChild( workbookSheetNode );
            }
        }

        /// <summary>
        /// Adds a sheet node for a created table to the global data. It holds an id equal to the
        /// workbook sheetId, the sheet name, a start row and column of 1, the table Uuid, the
        /// DecisionTable body and resources, and both hashes. The id written here is what
        /// GetSheetIndex reads on later loads. Both AddWorksheetInWorkbook and CreateSheetPart must
        /// have run first for this table.
        /// </summary>
        private void AddWorksheetInWorkbookGlobalData( XmlDocument globalDataDocument,
                                                       Guid dtGuid ) {
            DecisionTableArtifact dt = (DecisionTableArtifact)Find(dtGuid);

            string dtName = dt.Name;

            XmlNamespaceManager nsMgr = new XmlNamespaceManager( globalDataDocument.NameTable );
            nsMgr.AddNamespace( "ns", "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
            XmlNode sheetsNode = globalDataDocument.SelectSingleNode( "//ns:workbookData/ns:sheets", nsMgr );

            XmlElement wbDataSheetNode = globalDataDocument.CreateElement( Worksheet.SheetEltTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
            sheetsNode.AppendChild( wbDataSheetNode );
            wbDataSheetNode.SetAttribute( "id", _sheetIds[dtName].ToString() );
            wbDataSheetNode.SetAttribute( "name", Worksheet.GetSheetName( dtGuid ) );

            XmlElement colSheetNode = globalDataDocument.CreateElement( Worksheet.StartColEltTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
            colSheetNode.InnerXml = "1";
            wbDataSheetNode.AppendChild( colSheetNode );

            XmlElement rowSheetNode = globalDataDocument.CreateElement( Worksheet.StartRowEltTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
            rowSheetNode.InnerXml = "1";
            wbDataSheetNode.AppendChild( rowSheetNode );

            // Write Decision Table Uuid.
            XmlElement ruleArtifactUuidNode = globalDataDocument.CreateElement( "Uuid", XmlNSRp );

            // The Uuid text is copied from the table's own properties; GetSheetNode later matches
            // sheets by this element.
            ruleArtifactUuidNode.InnerText = dt.DTDocument.PropertiesElement["Uuid", XmlNSRp].InnerText;
            wbDataSheetNode.AppendChild( ruleArtifactUuidNode );

            // Also registers the DTX hash that is read a few lines below, so it must run before
            // that read.
            AddDecisionTableElement( globalDataDocument, wbDataSheetNode, dt );

            // SheetHash is a hash of the sheet since it is built once and used only to
            // know whether we shall reload or not.
            XmlElement sheetHashNode = globalDataDocument.CreateElement( Worksheet.SheetHashTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
            // SheetHash was registered by CreateSheetPart for this table.
            sheetHashNode.InnerXml = HashUtilities.HashToString( _dtContainers[dtGuid].SheetHash );
            wbDataSheetNode.AppendChild( sheetHashNode );

            // DtxHash is a hash of the DT. It is used to retrieve changes in Excel and might
            // be recomputed a lot of times.
            XmlElement dtxHashNode = globalDataDocument.CreateElement( Worksheet.DtxHashTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
            dtxHashNode.InnerXml = HashUtilities.HashToString( _dtContainers[dtGuid].DtHash );
            wbDataSheetNode.AppendChild( dtxHashNode );
        }

        /// <summary>
        /// Counts the sheet elements in the workbook XML; returns 0 when there are none.
        /// </summary>
        private static int GetSheetCount( XmlDocument workbookDocument ) {
            int sheetCount = 0;
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( workbookDocument.NameTable );
            nsMgr.AddNamespace( "xl", _spreadsheetMl );
            XmlNodeList sheetNodes =
                workbookDocument.DocumentElement.SelectNodes( "/xl:workbook/xl:sheets/xl:sheet",
                                                              nsMgr );
            if ( sheetNodes != null ) {
                sheetCount = sheetNodes.Count;
            }
            return sheetCount;
        }

        /// <summary>
        /// Deletes the workbook sheet entry whose sheetId equals the id stored for this table in
        /// the global data. It throws when no entry matches, and it must run before the table's
        /// global data node is removed.
        /// </summary>
        private void RemoveWorksheetInWorkbook( XmlDocument workbookDocument, IFormattable dtGuid ) {
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( workbookDocument.NameTable );
            nsMgr.AddNamespace( "xl", _spreadsheetMl );

            int sheetIndex = GetSheetIndex( dtGuid );
            string xpathSheetNodeToRemove =
                string.Format( "/xl:workbook/xl:sheets/xl:sheet[@sheetId='{0}']",
                                  sheetIndex );
            XmlNode sheetNodeToRemove =
                workbookDocument.DocumentElement.SelectSingleNode( xpathSheetNodeToRemove,
                                                                   nsMgr );
            sheetNodeToRemove.ParentNode.RemoveChild( sheetNodeToRemove );
        }

        /// <summary>
        /// Deletes the table's sheet node from the global data by matching its id attribute. After
        /// this, GetSheetIndex and GetSheetNode find nothing for the Uuid.
        /// </summary>
        private void RemoveWorksheetInWorkbookGlobalData( XmlDocument globalDataDocument,
                                                          IFormattable dtGuid ) {
            int sheetIndex = GetSheetIndex( dtGuid );
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( globalDataDocument.NameTable );
            nsMgr.AddNamespace( "ns", "http://schemas.ilog.com/Rules/3.0/WorkbookData" );

            string xpathSheetNodeToRemove =
                string.Format(
                    "//ns:workbookData/ns:sheets/ns:sheet[@id='{0}']", sheetIndex );
            
            XmlNode sheetNodeToRemove =
                globalDataDocument.SelectSingleNode( xpathSheetNodeToRemove, nsMgr );
            sheetNodeToRemove.ParentNode.RemoveChild( sheetNodeToRemove );
        }

        /// <summary>
        /// Renames the workbook sheet entry whose sheetId equals the table's stored id to the
        /// current name from Worksheet.GetSheetName; it throws when no entry matches.
        /// </summary>
        private void UpdateWorksheetInWorkbook( XmlDocument workbookDocument, Guid dtGuid ) {
            int sheetIndex = GetSheetIndex( dtGuid );
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( workbookDocument.NameTable );
            nsMgr.AddNamespace( "xl", _spreadsheetMl );

            string xpathSheetNodeToUpdate =
                string.Format( "/xl:workbook/xl:sheets/xl:sheet[@sheetId='{0}']",
                                 sheetIndex );
            XmlElement sheetNodeToUpdate = (XmlElement) workbookDocument.DocumentElement
                       .SelectSingleNode( xpathSheetNodeToUpdate, nsMgr );
            sheetNodeToUpdate.GetAttributeNode( "name" ).InnerText =
                Worksheet.GetSheetName(dtGuid);
        }

        /// <summary>
        /// Renames the table's global data sheet node and writes the current SheetHash and DtxHash
        /// from its container, appending either hash element when it is missing. Both hashes must
        /// already be registered in _dtContainers for this Uuid.
        /// </summary>
        private void UpdateWorksheetInWorkbookGlobalData( XmlDocument globalDataDocument, Guid dtGuid ) {
            int sheetIndex = GetSheetIndex( dtGuid );
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( globalDataDocument.NameTable );
            nsMgr.AddNamespace( "ns", "http://schemas.ilog.com/Rules/3.0/WorkbookData" );

            string xpathSheetNodeToUpdate =
                string.Format(
                    "//ns:workbookData/ns:sheets/ns:sheet[@id='{0}']",
                    sheetIndex );
            XmlElement sheetNodeToUpdate =
                (XmlElement) globalDataDocument.SelectSingleNode( xpathSheetNodeToUpdate, nsMgr );

            sheetNodeToUpdate.GetAttributeNode( "name" ).InnerText =
                Worksheet.GetSheetName(dtGuid);

            // We also update hash values if present... but also create them if not.
            XmlElement hashElt =
                sheetNodeToUpdate.SelectSingleNode(
                    string.Format( "./ns:{0}", Worksheet.SheetHashTag ),
                    nsMgr ) as XmlElement;
            if ( hashElt == null ) {
                hashElt = globalDataDocument.CreateElement( Worksheet.SheetHashTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
                sheetNodeToUpdate.AppendChild( hashElt );
            }
            hashElt.InnerText = HashUtilities.HashToString( _dtContainers[dtGuid].SheetHash );

            hashElt =
                sheetNodeToUpdate.SelectSingleNode(
                    string.Format( "./ns:{0}", Worksheet.DtxHashTag ),
                    nsMgr ) as XmlElement;
            if ( hashElt == null ) {
                hashElt = globalDataDocument.CreateElement( Worksheet.DtxHashTag, "http://schemas.ilog.com/Rules/3.0/WorkbookData" );
                sheetNodeToUpdate.AppendChild( hashElt );
            }
            hashElt.InnerText = HashUtilities.HashToString( _dtContainers[dtGuid].DtHash );
        }

        #endregion

        /// <summary>
        /// Loads, read-only, the custom XML part attached to the main document part that carries
        /// the WorkbookData namespace.
        /// </summary>
        private static XmlDocument GetWorkbookGlobalData( Package xlPackage ) {
            var doc = new XmlDocument();

            PackagePart mainDocPart = OpenXmlUtilities.GetMainDocumentPart( xlPackage );
            PackagePart ruleTableCustomXmlPart =
                OpenXmlUtilities.GetCustomXmlPart( mainDocPart,
                                                   "http://schemas.ilog.com/Rules/3.0/WorkbookData" );

            doc.Load( ruleTableCustomXmlPart.GetStream( FileMode.Open,
                                                        FileAccess.Read ) );
            return doc;
        }

        /// <summary>
        /// No BLX streams come from an Excel document.
        /// </summary>
        protected override List<Stream> GetBlxStreams(PackagePart artifactStorePackage) {
            return new List<Stream>();
        }

        /// <summary>
        /// Returns one stream per decision table artifact, holding the whole XmlDocument that owns
        /// its content. Each MemoryStream is rewound to position 0 and left open for the caller to
        /// read.
        /// </summary>
        protected override List<Stream> GetDtxStreams( PackagePart artifactStorePackage ) {
            var streams = new List<Stream>();
            foreach (RuleArtifact artifact in RuleArtifacts) {
                if ( artifact.Descriptor.Type.IsA( RuleArtifactType.DecisionTable ) ) {
                    XmlDocument decisionTableDocument = artifact.Content.OwnerDocument;

                    var memStream = new MemoryStream();
                    decisionTableDocument.Save(memStream);
                    memStream.Flush();
                    memStream.Seek(0, SeekOrigin.Begin);

                    streams.Add( memStream );
                }
            }
            return streams;
        }

        /// <summary>
        /// No RFX streams come from an Excel document.
        /// </summary>
        protected override List<Stream> GetRfxStreams(PackagePart artifactStorePackage) {
            return new List<Stream>();
        }

        /// <summary>
        /// Writes the in-memory global data back over the same custom XML part, truncating it first
        /// so that a shorter document leaves no old bytes.
        /// </summary>
        private void SaveWorkbookGlobalData( Package xlPackage ) {
            PackagePart mainDocPart = OpenXmlUtilities.GetMainDocumentPart( xlPackage );
            PackagePart ruleTableCustomXmlPart =
                OpenXmlUtilities.GetCustomXmlPart( mainDocPart,
                                                   "http://schemas.ilog.com/Rules/3.0/WorkbookData" );

            using ( Stream xlPackageStream =
                ruleTableCustomXmlPart.GetStream( FileMode.Open, FileAccess.Write ) ) {
                xlPackageStream.SetLength( 0 );
                using (XmlTextWriter xlPackageWriter = new XmlTextWriter(xlPackageStream,Encoding.UTF8))
                {
                    _workbookGlobalDataDocument.Save( xlPackageWriter );
                    xlPackageWriter.Close();
                }
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Returns <c>true</c> if <paramref name="stream"/> contains an Excel file; <c>false</c> otherwise.
        /// </summary>
        /// <param name="stream">The stream to check for.</param>
        /// <returns><c>true</c> if <paramref name="stream"/> contains an Excel file; <c>false</c> otherwise.</returns>
        public static bool IsValid(Stream stream) {
            // Checks the stream against the application name "Microsoft Excel" via the base
            // IsValid overload.
            return IsValid(stream, "Microsoft Excel");
        }

        #endregion

        #region SynchroStatus enumeration

        /// <summary>
        /// Represents the status of modified decision tables
        /// </summary>
        private enum SynchroStatus {
            /// <summary>
            /// Created marks a table with no sheet in the workbook yet, Removed a sheet to delete
            /// at save, and Updated a sheet to regenerate at save.
            /// </summary>
            Created = 0,
            Removed = 1,
            Updated = 2
        }

        #endregion

        #region DT Container class
        /// <summary>
        /// Class contining informations for synchronisation between rules and excel sheet
        /// </summary>
        private class DecisionTableContainer {
            #region Constructor

            /// <summary>
            /// Every new container starts as Created; RegisterDTStatus changes the status
            /// afterwards.
            /// </summary>
            internal DecisionTableContainer( int sheetIndex ) {
                _sheetIndex = sheetIndex;
                Status = SynchroStatus.Created;
            }

            #endregion

            #region Internal properties
            /// <summary>
            /// Hash of the table's DecisionTable XML as stored in the global data; it is null until
            /// registered.
            /// </summary>
            internal byte[] DtHash { get;set; }

            /// <summary>
            /// Hash of the worksheet part bytes; it is null until a sheet is written or read for
            /// the table.
            /// </summary>
            internal byte[] SheetHash { get; set; }

            /// <summary>
            /// The id read from the global data when the container was made, or -1 when the table
            /// had no sheet; it does not change afterwards.
            /// </summary>
            internal int SheetIndex {
                get { return _sheetIndex; }
            }

            internal SynchroStatus Status { get; set; }
            
            #endregion
            
            #region Private members
            private readonly int _sheetIndex;
            #endregion
        }

        #endregion
    }
}
