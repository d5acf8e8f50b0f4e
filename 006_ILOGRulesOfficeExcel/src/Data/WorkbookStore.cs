/*
 * Keeps each worksheet's decision table in the workbook's custom XML parts and mirrors it onto
 * that sheet's cells. A global part holds one sheet element per table, found by the Excel sheet
 * index, with its start row and column, a Uuid and the table XML. GetMatrix loads that XML once
 * into a cached DTEdit. Setting CurrentSheetIndex, which sheet activation does, computes the
 * table's cell bounds and a grid mapping cells to table coordinates, and the descriptor and range
 * queries rely on both. Expression edits adjust Excel columns and header rows and rewrite cells
 * through CellWriter; before a save the tables go back into the XML, and loading may migrate old
 * tables first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using ILOG.Rules.Dt;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Commands;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.Dtx.Forms.Design;
using DTCellDescriptor = ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor;
using DTColumnDescriptor = ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Dtx.Services.Check;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Excel.Edit;
using ILOG.Rules.Office.Excel.Forms;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Utilities;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Xml;
using ILOG.Rules.Dtx.Office2007;
using Worksheet = ILOG.Rules.Dtx.Office2007.Worksheet;
using Styles = ILOG.Rules.Dtx.Office2007.Styles;
using System.Windows.Forms;

namespace ILOG.Rules.Office.Excel.Data {

   using Excel = Microsoft.Office.Interop.Excel;

   sealed internal partial class WorkbookStore : RsoDataStore, IDTable {

      /// <summary>
      /// Passed for optional COM parameters that are left at their defaults, as in Range.Delete,
      /// Range.Insert and Validation.Add.
      /// </summary>
      readonly object missing = System.Type.Missing;

      // Version 3.0 model
      public const int DataVersion30 = 3;
      /// <summary>
      /// LatestVersion is bound to this 7.0 value; DataVersion30 names the older model.
      /// </summary>
      public const int DataVersion70 = 7;
      public const int LatestVersion = DataVersion70;
      /// <summary>
      /// Names of the elements inside each sheet node that hold the table's first Excel column and
      /// row as text. GetDTSizes, the area getters and the FirstDTRow and FirstDTColumn setters
      /// read or write them.
      /// </summary>
      static readonly string StartRowTag = Worksheet.StartRowEltTag;
      static readonly string StartColumnTag = Worksheet.StartColEltTag;

      /// <summary>
      /// Namespace used to find the part holding the business model, which InitializeDTEnvironment
      /// reads when a migration was performed.
      /// </summary>
      public const string BomNamespaceUri = "http://schemas.ilog.com/Rules/1.1/BusinessModel";
      /// <summary>
      /// Namespace of the global part that lists the sheet elements; WorkbookGlobalDataPart creates
      /// a part with it when none exists.
      /// </summary>
      public const string WorkbookDataNamespaceUri = "http://schemas.ilog.com/Rules/3.0/WorkbookData";

      /// <summary>
      /// Name of the container for properties outside the built-in schemas; it sits inside a rule's
      /// Properties element.
      /// </summary>
      const string ExtendedPropertiesTag = "UserProperties";
      const string WorkbookDataTag = "WorkbookData";
      /// <summary>
      /// Child elements of a DecisionTable that ReplaceDecisionTableElement copies back on save;
      /// CreateInitialDocument strips Resources from new tables.
      /// </summary>
      const string BodyEltTag = "Body";
      const string ResourcesEltTag = "Resources";
      /// <summary>
      /// Row count for new tables: CreateInitialDocument passes it to FillEmptyDTDocument, and
      /// CreateSheetNode's value-less copies add conditions up to it.
      /// </summary>
      const int NewDTRowNumber = 15;

      WorkbookManager _workbookManager;
      /// <summary>
      /// Filled by WorkbookGlobalDataPart on first access, by lookup or by creating the part, and
      /// reused afterwards.
      /// </summary>
      CustomXMLPart _workbookGlobalDataPart;

      /// <summary>
      /// One DTEdit per decision-table sheet, keyed by Excel sheet index. GetMatrix fills it
      /// lazily, UpdateDTEditCollection re-keys it when sheets move and RemoveElement drops an
      /// entry.
      /// </summary>
      Dictionary<int, DTEdit> _dtEditCollection = new Dictionary<int, DTEdit>();

      List<ErrorMessage> _errors = new List<ErrorMessage>();

      // Data relations
      string[][] _matrixRel;

      // Decision Table content
      int _currentSheetIndex;
      /// <summary>
      /// Cell range and inclusive sheet bounds of the current sheet's table. UpdateDTRange sets
      /// them; ReleaseObjects resets them to null and 0, which the range checks and GetHeaderArea
      /// treat as no table.
      /// </summary>
      Range _dtRange;
      int _firstDTColumn, _lastDTColumn, _firstDTRow, _lastDTRow;
      /// <summary>
      /// Kept from base.LoadCore so MigrateRuleDoc can still tell afterwards whether a migration
      /// was performed.
      /// </summary>
      RsoLoadDataResult _loadDataResult;

      /// <summary>
      /// Hooks sheet activation so the current table follows the active sheet; Dispose removes both
      /// handlers again.
      /// </summary>
      public WorkbookStore(WorkbookManager workbookManager) :
         base(workbookManager.AddIn, new WorkbookModel(workbookManager), workbookManager.Workbook.CustomXMLParts) {
         _workbookManager = workbookManager;
         _workbookManager.WorksheetActivated += OnWorksheetActivated;
         _workbookManager.WorksheetDeActivated += OnWorksheetDeActivated;
      }

      public void Dispose() {
         Dispose(true);
      }

      /// <summary>
      /// Runs only for explicit disposal. Any exception while detaching or releasing is swallowed,
      /// so disposal never throws to the caller.
      /// </summary>
      void Dispose(bool disposing) {
         if (!disposing) return;
         try {
            _workbookManager.WorksheetActivated -= OnWorksheetActivated;
            _workbookManager.WorksheetDeActivated -= OnWorksheetDeActivated;
            _workbookManager = null;

            // Bounds and the coordinate grid are cleared before the error list and the environment
            // are dropped.
            ReleaseObjects();

            _errors.Clear();
            _errors = null;
             
            _workbookGlobalDataPart = null;
            Environment = null;
         } catch {

         }
      }

      /// <summary>
      /// Resets every bound to 0, the value the range checks read as no table, and empties the
      /// jagged coordinate grid row by row before dropping it.
      /// </summary>
      void ReleaseObjects() {
         _firstDTColumn =
            _firstDTRow =
            _lastDTColumn =
            _lastDTRow = 0;
         _dtRange = null;

         if (_matrixRel != null) {
            for (int i = 0; i < _matrixRel.Length; i++) {
               for (int j = 0; j < _matrixRel[i].Length; j++) {
                  _matrixRel[i][j] = null;
               }

               _matrixRel[i] = null;
            }

            _matrixRel = null;
         }
      }

      public CultureInfo RuleCulture {
         get {
            return base.Settings.RuleCulture;
         }
      }

      public string DefaultPackage {
         get {
            return base.Settings.DefaultPackage;
         }
      }

      /// <summary>
      /// Set by InitializeDTEnvironment once document data is loaded; every DTDocument built here,
      /// in GetDTDocument, CreateTemplate, CreateSheetNode, CreateInitialDocument and the
      /// migration, is created on it.
      /// </summary>
      internal DTEnvironment Environment {
         get;
         private set;
      }

      /// <summary>
      /// Becomes true only at the end of a DoMigrateRuleDoc pass that reached every sheet; LoadCore
      /// returns it as the migration flag of its result.
      /// </summary>
      internal bool Migrated {
         get;
         private set;
      }

      public CustomXMLPart WorkbookDataPart {
         get {
            return base.DocumentDataPart;
         }
      }

      /// <summary>
      /// Looked up by namespace on first access. When the workbook has no such part, one is added
      /// holding an empty sheets element, so the sheet XPath queries always find a root to search.
      /// </summary>
      public CustomXMLPart WorkbookGlobalDataPart {
         get {
            if (_workbookGlobalDataPart == null) {
               _workbookGlobalDataPart = base.FindPart(WorkbookDataNamespaceUri);
               if (_workbookGlobalDataPart == null) {
                  _workbookGlobalDataPart = _workbookManager.Workbook.CustomXMLParts.Add(string.Empty, missing);
                  _workbookGlobalDataPart.LoadXML("<WorkbookData xmlns=\"" + WorkbookDataNamespaceUri + "\"><sheets/></WorkbookData>");
               }
            }

            return _workbookGlobalDataPart;
         }
      }

      /// <summary>
      /// Read from the application's active window rather than from this workbook's own window
      /// list.
      /// </summary>
      public Excel.Range Selection {
         get {
            return _workbookManager.Workbook.Application.ActiveWindow.RangeSelection;
         }
      }

      /// <summary>
      /// Switching the current sheet rebuilds all derived state: a positive index loads or reuses
      /// the sheet's DTEdit and recomputes bounds and grid, zero or less releases them. Setting the
      /// same value again does nothing, so code that needs a refresh calls UpdateAllData instead.
      /// </summary>
      internal int CurrentSheetIndex {
         get {
            return _currentSheetIndex;
         }
         set {
            if (_currentSheetIndex == value)
               return;

            _currentSheetIndex = value;
            if (_currentSheetIndex > 0) {
               // Cleared before UpdateDTRange, so RemoveOutsideRows, which needs the previous
               // range, deletes nothing on a sheet switch; rows are only trimmed when the range is
               // recomputed for the same sheet.
               _dtRange = null;
               GetMatrix(_currentSheetIndex);

               UpdateDTRange();
               UpdateMatrixRelation();
            } else
               ReleaseObjects();
         }
      }

      /// <summary>
      /// Bounds are the stored start cell plus the table's size. E.g. start column 2 with 5 columns
      /// gives columns 2..6; start row 3 with 2 header rows and 15 data rows gives rows 3..19.
      /// </summary>
      void UpdateDTRange() {
         if (CurrentSheetIndex > 0) {
            Rectangle bounds = GetDTSizes(CurrentSheetIndex);
            _firstDTColumn = bounds.X;
            _firstDTRow = bounds.Y;
            _lastDTColumn = _firstDTColumn - 1 + bounds.Width;
            _lastDTRow = _firstDTRow - 1 + bounds.Height;

            Excel.Worksheet currentSheet = _workbookManager.Application.Worksheets[CurrentSheetIndex] as Excel.Worksheet;
            // Called after the new bounds are set but before _dtRange is replaced, so it can
            // compare the old range's last row with the new _lastDTRow.
            RemoveOutsideRows();
            _dtRange = currentSheet.GetRange(_firstDTRow, _lastDTRow, _firstDTColumn, _lastDTColumn);
         } else
            _dtRange = null;
      }

      /// <summary>
      /// X is the first column and Y the first row, both read from the sheet node; Width is
      /// ColumnsCount and Height is header rows plus data rows. GetMatrix runs first so the sheet's
      /// DTEdit exists.
      /// </summary>
      internal Rectangle GetDTSizes(int sheetIndex) {
         Rectangle bounds = new Rectangle();
         DTEdit dtEdit = GetMatrix(sheetIndex);

         int index = sheetIndex;
          
         CustomXMLNode sheet = GetSheetNode(index);

         CustomXMLNode cn = sheet.Element(StartColumnTag);

         bounds.X = Convert.ToInt32(cn.Text);
         cn = sheet.Element(StartRowTag);
         bounds.Y = Convert.ToInt32(cn.Text);

         bounds.Width = dtEdit.ColumnsCount;
         bounds.Height = dtEdit.HeaderRowSpan + dtEdit.DataSourceCount;

         return bounds;
      }

      /// <summary>
      /// When the table got shorter, deletes the whole sheet rows between the new last row and the
      /// old one. E.g. an old range ending at row 24 with _lastDTRow 22 deletes rows 23 and 24,
      /// together with anything else on them.
      /// </summary>
      void RemoveOutsideRows() {
         if (_dtRange == null || FirstDTColumn == 0 || FirstDTRow == 0)
            return;

         int last = _dtRange.Row + _dtRange.Rows.Count - 1;
         if (last > _lastDTRow) {
            Excel.Worksheet currentSheet = _workbookManager.Application.Worksheets[CurrentSheetIndex] as Excel.Worksheet;
            Excel.Range range = currentSheet.GetRange(_lastDTRow + 1, last, FirstDTColumn, FirstDTColumn);
            range = range.EntireRow;
            range.Delete(missing);
         }
      }

      /// <summary>
      /// Header cells are written before body cells, both through the same writer.
      /// </summary>
      void WriteValues(Worksheet worksheet, Worksheet.IndexedCellWriter writer) {
         WriteColumnHeaderCellValues(worksheet, writer);
         WriteCellValues(worksheet, writer);
      }

      /// <summary>
      /// Header text is formatted with the rule culture and the worksheet's previous culture is put
      /// back afterwards; body cells use the worksheet's own culture.
      /// </summary>
      void WriteColumnHeaderCellValues(Worksheet worksheet, Worksheet.IndexedCellWriter writer) {

         CultureInfo saveCulture = worksheet.CurrentCulture;
         worksheet.CurrentCulture = base.Settings.RuleCulture;

         // The start cell is set so the positions the writer sees are sheet rows and columns,
         // which CellWriter uses directly as addresses.
         worksheet.FirstRow = FirstDTRow;
         worksheet.FirstColumn = FirstDTColumn;

         worksheet.TraverseColumnHeaderCells(new Worksheet.TraversalCellValues(writer, worksheet));

         worksheet.CurrentCulture = saveCulture;
      }

      void WriteCellValues(Worksheet worksheet, Worksheet.IndexedCellWriter writer) {
         worksheet.FirstRow = FirstDTRow;
         worksheet.FirstColumn = FirstDTColumn;

         worksheet.TraverseCells(new Worksheet.TraversalCellValues(writer, worksheet));
      }

      /// <summary>
      /// Rebuilds _matrixRel, a data-rows by columns grid of coordinate strings, by traversing the
      /// body with a RelationCellWriter. A modified DTEdit is refreshed first so the counts match
      /// the document.
      /// </summary>
      void UpdateMatrixRelation() {
         if (DTEdit.IsModified)
            DTEdit.Refresh();

         int rows = DTEdit.DataSourceCount;
         int cols = DTEdit.ColumnsCount;

         _matrixRel = new string[rows][];
         for (int i = 0; i < rows; i++)
            _matrixRel[i] = new string[cols];

         Worksheet worksheet = new Worksheet(DTEdit.Document, System.Globalization.CultureInfo.CurrentUICulture, null);
         // The writer's row offset is the first body row. E.g. a table at row 3 with a 2-row
         // header maps sheet row 5 to grid row 0.
         RelationCellWriter writer = new RelationCellWriter(_matrixRel, FirstDTRow + DTEdit.HeaderRowSpan,
                                                            FirstDTColumn);
         WriteCellValues(worksheet, writer);
      }

      /// <summary>
      /// Always the current sheet's table; null when no decision-table sheet is current.
      /// </summary>
      internal DTEdit DTEdit {
         get {
            return GetMatrix(CurrentSheetIndex);
         }
      }

      internal Excel.Range DTRange {
         get {
            return _dtRange;
         }
      }

      /// <summary>
      /// Moving the start column keeps the width, stores the new start in the sheet node and
      /// recomputes range and grid. E.g. columns 2..6 moved to 4 become 4..8. Ignored when no table
      /// sheet is current.
      /// </summary>
      internal int FirstDTColumn {
         get {
            return _firstDTColumn;
         }
         set {
            if (CurrentSheetIndex > 0) {
               int lg = LastDTColumn - _firstDTColumn;

               _firstDTColumn = value;

               _lastDTColumn = _firstDTColumn + lg;

               CustomXMLNode sheet = GetSheetNode(CurrentSheetIndex);

               CustomXMLNode cn = sheet.Element(StartColumnTag);
               cn.Text = _firstDTColumn.ToString();

               UpdateDTRange();
               UpdateMatrixRelation();
            }
         }
      }

      internal int LastDTColumn {
         get {
            return _lastDTColumn;
         }
      }

      /// <summary>
      /// Works like FirstDTColumn for rows: the height is kept and the new start row is saved to
      /// the sheet node before range and grid are rebuilt.
      /// </summary>
      internal int FirstDTRow {
         get {
            return _firstDTRow;
         }
         set {
            if (CurrentSheetIndex > 0) {
               int ln = LastDTRow - _firstDTRow;

               _firstDTRow = value;

               _lastDTRow = _firstDTRow + ln;

               CustomXMLNode sheet = GetSheetNode(CurrentSheetIndex);

               CustomXMLNode cn = sheet.Element(StartRowTag);
               cn.Text = _firstDTRow.ToString();

               UpdateDTRange();
               UpdateMatrixRelation();
            }
         }
      }

      internal int LastDTRow {
         get {
            return _lastDTRow;
         }
      }

      /// <summary>
      /// First body row: the table's first row plus its header rows, e.g. 3 + 2 = 5.
      /// </summary>
      internal int FirstConditionRow {
         get {
            return _firstDTRow + DTEdit.HeaderRowSpan;
         }
      }

      /// <summary>
      /// First action column: the table's first column plus the Excel columns taken by conditions.
      /// </summary>
      internal int FirstActionColumn {
         get {
            return _firstDTColumn + DTEdit.ConditionColumnsCount;
         }
      }

      internal int SelectedColumn { get; set; }

      /// <summary>
      /// Builds an A1-style address, e.g. row 7 and column 28 give "AB7".
      /// </summary>
      static string ComputeAddress(int row, int column) {
         return ComputeColumnName(column) + row.ToString(CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Converts a 1-based column number to letters. 1..26 give A..Z. Up to 702 there are two
      /// letters: 28 gives q=1 and r=2, "AB"; 702 gives q=26 and r=26, "ZZ". Beyond that three
      /// letters: 703 gives "AAA".
      /// </summary>
      static string ComputeColumnName(int column) {
         if (column < 27)
            return ((char) ('A' + column - 1)).ToString(CultureInfo.InvariantCulture);
         if (column < 703) {
            int q = (column - 1) / 26;
            int r = (column - 1) % 26 + 1;
            return ((char) ('A' + q - 1)).ToString(CultureInfo.InvariantCulture) +
                   ((char) ('A' + r - 1)).ToString(CultureInfo.InvariantCulture);
         }

         int r2 = ((column - 1) / 26 - 1) / 26;
         int q2 = ((column - 1) / 26 - 1) % 26 + 1;
         int r3 = (column - 1) % 26 + 1;

         return ((char) ('A' + r2 - 1)).ToString(CultureInfo.InvariantCulture) +
                ((char) ('A' + q2 - 1)).ToString(CultureInfo.InvariantCulture) +
                ((char) ('A' + r3 - 1)).ToString(CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Tells whether a node is a rule property and returns the owning rule node. A child of
      /// Properties, other than the extended container itself, belongs to Properties' parent. A
      /// child of the extended container belongs to the element two levels up, and counts only when
      /// that element is a DecisionTable.
      /// </summary>
      public static bool IsPropertyNode(CustomXMLNode node, CustomXMLNode parentNode, out CustomXMLNode ruleNode) {
         if (parentNode != null) {
            if (parentNode.BaseName == "Properties" && node.BaseName != ExtendedPropertiesTag) {
               ruleNode = parentNode.ParentNode;
               return true;
            } else if (parentNode.BaseName == ExtendedPropertiesTag) {
               ruleNode = parentNode.ParentNode.ParentNode;
               return ruleNode != null && ruleNode.BaseName == "DecisionTable";

            }
         }
         ruleNode = null;
         return false;
      }

      /// <summary>
      /// Uses the node's own parent; a null node yields false with a null rule node.
      /// </summary>
      public static bool IsPropertyNode(CustomXMLNode node, out CustomXMLNode ruleNode) {
         return IsPropertyNode(node, node != null ? node.ParentNode : null, out ruleNode);
      }

      #region Save part

      /// <summary>
      /// For every loaded table, list validations are removed. If the table or its artifact
      /// changed, the artifact is marked modified, the document's resources are saved and its Body
      /// and Resources are copied into the sheet's XML. Then every modified decision-table artifact
      /// gets the current time and the Excel user name as last modification date and author.
      /// </summary>
      internal void OnDocumentBeforeSave() {

         foreach (int sheetIndex in _dtEditCollection.Keys) {
            bool modified = false;
            DTEdit dtEdit = _dtEditCollection[sheetIndex];
            if (dtEdit != null) {
               // Validation lists come off before the save; OnDocumentAfterSave recreates them for
               // dynamic domains.
               RemoveDataValidation(sheetIndex);
               RuleWorkbookElement element = null;
               Guid guid = GetGuid(sheetIndex);
               if (guid != Guid.Empty)
                  element = _workbookManager.WorkbookModel.AllArtifacts[guid] as RuleWorkbookElement;
               if (dtEdit.IsModified || (element != null && element.IsModified))
                  modified = true;

               if (modified) {
                  if (element != null)
                     element.IsModified = true;

                  // The resource manager writes its resources into the document before the XML is
                  // copied, so the Resources element taken below reflects them.
                  DTBuResourceManager resMgr = dtEdit.Document.ResourceManager as DTBuResourceManager;
                  if (resMgr != null) {
                     resMgr.Save(dtEdit.Document);
                  }

                  XmlElement root = dtEdit.Document.DocumentElement;
                  ReplaceDecisionTableElement(sheetIndex, root);
               }
            }
         }

         DateTime now = DateTime.Now;
         string user = _workbookManager.Application.UserName;

         foreach (RuleWorkbookElement ruleEl in _workbookManager.WorkbookModel.AllArtifacts) {
            if (ruleEl.IsA(RuleArtifactType.DecisionTable) && ruleEl.IsModified) {
               ruleEl.Properties["LastModificationDate"] = now;
               ruleEl.Properties["LastModificationAuthor"] = user;
            }
         }
      }

      /// <summary>
      /// Only the Body and Resources children of the stored DecisionTable are replaced, so its
      /// stored Properties are left as they are. A saved document with zero or several Body or
      /// Resources elements leaves that child unchanged.
      /// </summary>
      void ReplaceDecisionTableElement(int sheetIndex, XmlElement docElement) {
         CustomXMLNode dtNode = GetDecisionTableNode(sheetIndex);

         // Get prefix for the decision table namespace
         string prefix = GetOrCreatePrefix(WorkbookGlobalDataPart.NamespaceManager, "http://schemas.ilog.com/Rules/7.0/DecisionTable");

         // XPaths relative to the DecisionTable node, e.g. "./ns0:Body" when the prefix generated
         // for the table namespace is ns0.
         string xpath = string.Format(CultureInfo.InvariantCulture,
                                      "./{0}:{1}",
                                      prefix, BodyEltTag);
         CustomXMLNode bodyNode = dtNode.SelectSingleNode(xpath);
         xpath = string.Format(CultureInfo.InvariantCulture,
                               "./{0}:{1}",
                               prefix, ResourcesEltTag);
         CustomXMLNode resourceNode = dtNode.SelectSingleNode(xpath);

         XmlNodeList nodes = docElement.GetElementsByTagName(BodyEltTag);
         if (nodes != null && nodes.Count == 1) {
            // Replace former DT with the new one
            dtNode.ReplaceChildSubtree(nodes[0].OuterXml, bodyNode);
         }
         nodes = docElement.GetElementsByTagName(ResourcesEltTag);
         if (nodes != null && nodes.Count == 1) {
            // A table stored without resources (a new one) gets them added.
            if (resourceNode == null) dtNode.AppendChildSubtree(nodes[0].OuterXml);
            else dtNode.ReplaceChildSubtree(nodes[0].OuterXml, resourceNode);
         }
      }

      /// <summary>
      /// Resolves the sheet index from the artifact GUID before replacing.
      /// </summary>
      void ReplaceDecisionTableElement(Guid dtGuid, XmlElement docElement) {
         ReplaceDecisionTableElement(GetSheetIndex(dtGuid), docElement);
      }

      /// <summary>
      /// Recreates the list validations of dynamic domains on each loaded sheet once the save has
      /// finished.
      /// </summary>
      internal void OnDocumentAfterSave() {
         foreach (int sheetIndex in _dtEditCollection.Keys) {
            UpdateDynamicDomains(sheetIndex);
         }
      }

      #endregion

      /// <summary>
      /// Without migration the environment is built on the add-in's vocabulary and rule model. With
      /// migration the business model is read from its own custom XML part under schema validation;
      /// failures are gathered into one message that is reported after the environment exists, so
      /// an environment is created in every case.
      /// </summary>
      void InitializeDTEnvironment(bool migrationPerformed) {
         if (!migrationPerformed) {
            ExcelLoaderEnvironment env = new ExcelLoaderEnvironment(Vocabulary, RuleModel, Settings.RuleCulture);
            Environment = new DTEnvironment(env);
            return;
         }

         // Creates the BOM
         BomModel bom = new BomModel();
         XmlValidator validator = new XmlValidator();

         XmlReaderSettings settings = validator.CreateReaderSettings();
         settings.Schemas.Add(XmlRuleUtilities.GetBmxSchema());
         CustomXMLPart bomDataPart = FindPart(BomNamespaceUri);
         string error = null, ed = null;
         XmlReader reader = null;
         try {
            // With no business model part no reader is created, the model stays empty and no error
            // is raised.
            if (bomDataPart != null)
               reader = XmlReader.Create(new StringReader(bomDataPart.DocumentElement.XML), settings);

            if (reader != null)
               bom.LoadModel(reader);

            // Schema errors do not throw here; the validator collects them, so they are checked
            // once loading is over.
            if (validator.Errors.Count > 0) {
               error = RsoAddInMessages.GetString("RsoInvalidVocabulary.Message");
               ed = validator.GetErrorDetails();
            }
         } catch (BomSerializationException bse) {
            error = RsoAddInMessages.GetString("RsoInvalidVocabulary.Message");
            ed = validator.Errors.Count > 0
                    ? validator.GetErrorDetails()
                    : bse.Message;
            // These two catches report the raw exception at once; the summary message is reported
            // again at the end of the method.
            _workbookManager.AddIn.ReportError(null, bse.Message, string.Empty);
         } catch (Exception ex) {
            error = RsoAddInMessages.GetString("RsoInvalidVocabulary.Message");
            ed = validator.Errors.Count > 0
                    ? validator.GetErrorDetails()
                    : ex.Message;
            _workbookManager.AddIn.ReportError(null, ex.Message, null);
         } finally {
            if (reader != null)
               reader.Close();
         }

         // Localization settings are applied only when the model loaded without errors.
         if (error == null) {
            try {
               bom.Localizable = true;
               bom.Language = Settings.RuleCulture;
            } catch (Exception ex2) {
               error = RsoAddInMessages.GetString("RsoCreateVocabularyError.Message");
               ed = ex2.Message;
            }
         }

         Environment = new DTEnvironment(bom, _workbookManager.WorkbookModel, Settings.RuleCulture);

         if (error != null)
            _workbookManager.AddIn.ReportError(null, error, ed);
      }

      /// <summary>
      /// Only decision-table artifacts get a template; the definition is loaded with checking
      /// switched off.
      /// </summary>
      protected override RuleArtifactTemplate CreateTemplate(RuleProperties templateProperties, XmlElement templateElt, RuleArtifact artifact,
                                                             XmlElement artifactElt) {
         if (!artifact.IsA(RuleArtifactType.DecisionTable)) return null;

         using (XmlReader reader = new XmlNodeReader(artifactElt)) {
            DTDocument definition = new DTDocument(Environment);
            definition.CheckMode = DTCheckMode.None;
            definition.Load(reader);
            return new DecitionTableTemplate(artifact, templateProperties, definition);
         }
      }

      /// <summary>
      /// Sheets are migrated right after a successful base load that performed a migration. The
      /// returned flag is Migrated, which is true only if DoMigrateRuleDoc finished.
      /// </summary>
      protected override RsoLoadDataResult LoadCore() {

         _loadDataResult = base.LoadCore();

         if (_loadDataResult.Succeded && _loadDataResult.MigrationPerformed) {
            MigrateRuleDoc();
         }
         return new RsoLoadDataResult(_loadDataResult.Succeded, Migrated);
      }

      /// <summary>
      /// The workbook model is notified before InitializeDTEnvironment, which hands that model to
      /// the environment when migrating.
      /// </summary>
      protected override void OnDocumentDataLoaded(bool migrationPerformed) {
         _workbookManager.WorkbookModel.OnDocumentDataLoaded();
         InitializeDTEnvironment(migrationPerformed);
      }

      // Called only by Excel events

      void OnWorksheetActivated(object sender, EventArgs e) {
         // Non-worksheet sheets and sheets without a rule element set the current index to 0,
         // which releases bounds and grid.
         Excel.Worksheet worksheet = sender as Excel.Worksheet;
         RuleWorkbookElement element = worksheet != null ? _workbookManager.GetRuleWorkbookElement(worksheet) : null;

         // A sheet without a decision table leaves no current sheet.
         CurrentSheetIndex = element != null ? worksheet.Index : 0;
         if (element == null) return;

         DTEdit dtEdit = GetMatrix(CurrentSheetIndex);

         // While the sheet is active, the store listens to the table's expression changes and the
         // artifact's property changes; OnWorksheetDeActivated removes both handlers.
         if (dtEdit != null)
            dtEdit.Document.ExpressionChanged += OnDocumentExpressionChanged;

         element.Properties.PropertyChanged += OnRulePropertyChanged;
      }

      void OnWorksheetDeActivated(object sender, EventArgs e) {
         Excel.Worksheet worksheet = sender as Excel.Worksheet;

         // Skipped when no table sheet is current, since activation subscribed nothing then.
         if (worksheet == null ||
             CurrentSheetIndex <= 0) return;

         int index = worksheet.Index;

         DTEdit dtEdit = GetMatrix(index);

         if (dtEdit != null)
            dtEdit.Document.ExpressionChanged -= OnDocumentExpressionChanged;

         _workbookManager.GetRuleWorkbookElement(worksheet).Properties.PropertyChanged -= OnRulePropertyChanged;
      }

      /// <summary>
      /// Sets the editing-cell flag that IsEditingTable reads; Cancel is left unchanged.
      /// </summary>
      static void OnBeforeDoubleClick(Excel.Range Target, ref bool Cancel) {
         ExcelUtilities.ForceEditingCell(true);
      }


      // Data

      // Header area --------------------------------------------------------------

      internal Excel.Range GetHeaderArea(Excel.Worksheet sheet, bool condition) {
         // Returns null until bounds are known. The header spans HeaderRowSpan rows from the
         // stored start row; condition headers run from the first column to just before the first
         // action column, action headers from there to the last column. Any error gives null.
         if (FirstDTColumn <= 0 ||
               LastDTColumn <= 0 ||
               FirstDTRow <= 0 ||
               LastDTRow <= 0)
            return null;

         DTEdit dtEdit = GetMatrix(sheet.Index);

         if (dtEdit != null) {
            try {
               CustomXMLNode sheetNode = GetSheetNode(sheet.Index);
               CustomXMLNode childNode = sheetNode.Element(StartRowTag);
               int startRow = Convert.ToInt32(childNode.Text);
               int headerRows = dtEdit.HeaderRowSpan - 1;
               int c1 = (condition ? FirstDTColumn : FirstActionColumn);
               int c2 = (condition ? FirstActionColumn - 1: LastDTColumn);
               return sheet.GetRange(startRow, startRow + headerRows, c1, c2);
            } catch (Exception) {
            }
         }
         return null;
      }

      // Matrix -------------------------------------------------------------------

      internal Excel.Range GetCellsArea(Excel.Worksheet sheet, bool condition) {
         // Body cells of the condition or the action part, spanning DataSourceCount rows below the
         // header. E.g. start column 2 with 3 condition columns out of 5 gives columns 2..4 for
         // conditions and 5..6 for actions. Any error gives null.
         DTEdit dtEdit = GetMatrix(sheet.Index);
         if (dtEdit != null) {
            try {
               CustomXMLNode sheetNode = GetSheetNode(sheet.Index);
               CustomXMLNode childNode = sheetNode.Element(StartRowTag);
               int startRow = Convert.ToInt32(childNode.Text);
               childNode = sheetNode.Element(StartColumnTag);
               int startColumn = Convert.ToInt32(childNode.Text);

               if (!condition)
                  startColumn += dtEdit.ConditionColumnsCount;

               int rows = dtEdit.DataSourceCount;
               int firstRow = startRow + dtEdit.HeaderRowSpan;
               int columns = condition ? dtEdit.ConditionColumnsCount : dtEdit.ColumnsCount - dtEdit.ConditionColumnsCount;
               return sheet.GetRange(firstRow, firstRow + rows - 1, startColumn, startColumn + columns - 1);
            } catch (Exception) {
            }
         }
         return null;
      }

      // Range ------------------------------------------------------------

      internal Excel.Range GetDTArea(Excel.Worksheet sheet) {
         // Whole table including the header; the last row is start + HeaderRowSpan - 1 +
         // DataSourceCount, e.g. start 3, header 2 and 15 rows give rows 3..19.
         DTEdit dtEdit = GetMatrix(sheet.Index);
         if (dtEdit != null) {
            try {
               CustomXMLNode sheetNode = GetSheetNode(sheet.Index);
               CustomXMLNode childNode = sheetNode.Element(StartRowTag);
               int startRow = Convert.ToInt32(childNode.Text);
               childNode = sheetNode.Element(StartColumnTag);
               int startColumn = Convert.ToInt32(childNode.Text);
               int rows = dtEdit.DataSourceCount;
               int headerRows = dtEdit.HeaderRowSpan - 1;
               int columns = dtEdit.ColumnsCount ;
               return sheet.GetRange(startRow, startRow + headerRows + rows, startColumn, startColumn + columns - 1);
            } catch (Exception) {
            }
         }
         return null;
      }

      internal Excel.Range GetCurrentDTArea() {
         Excel.Worksheet currentSheet = _workbookManager.Workbook.ActiveSheet as Excel.Worksheet;
         return currentSheet == null ? null : GetDTArea(currentSheet);
      }

      /// <summary>
      /// Clamps a table column index to the last condition column; with 3 conditions, 5 gives 2 and
      /// 1 stays 1. IsAConditionCell relies on this.
      /// </summary>
      internal int EnsureCondition(int column) {
         return Math.Min(DTEdit.ConditionCount - 1, column);
      }

      /// <summary>
      /// Maps a sheet cell to its entry in _matrixRel: rows count from the first body row, columns
      /// from the first table column. E.g. table at row 3, column 2 with a 2-row header: the cell
      /// at row 6, column 4 reads [1][2]. Header rows clamp to row 0, so a header cell yields the
      /// coordinate of the first body cell below it.
      /// </summary>
      string GetCoordinate(int row, int column) {
         int rowEnd = row - DTEdit.HeaderRowSpan - 1 - (_firstDTRow - 1);
         if (rowEnd < 0) rowEnd = 0;
         int columnEnd = column - 1 - (_firstDTColumn - 1);

         return MatrixRelations[rowEnd][columnEnd];
      }

      string GetCoordinate(Excel.Range range) {
         return GetCoordinate(range.Row, range.Column);
      }

      /// <summary>
      /// Uses the full height of the range, so a merged body cell resolves as a whole.
      /// </summary>
      internal DTGridDescriptor GetDescriptor(Excel.Range range) {
         Excel.Worksheet sheet = range.Worksheet;
         return GetDescriptor(sheet, range.Row, range.Row + range.RowCount() - 1, range.Column);
      }

      internal DTGridDescriptor GetDescriptor(Excel.Worksheet sheet, int row, int col) {
         return GetDescriptor(sheet, row, row, col);
      }

      /// <summary>
      /// Checks the given rows in the first sheet column of the header above col. If they lie
      /// entirely in the header, a column descriptor is returned, typed as condition or action,
      /// with the column index of the first body cell below. Otherwise the cell descriptor of the
      /// merged area.
      /// </summary>
      internal DTGridDescriptor GetDescriptor(Excel.Worksheet sheet, int firstRow, int lastRow, int col) {
         Excel.Range headerRange = sheet.GetDTHeaderRange(FirstDTRow, col);
         Excel.Range cellRange = sheet.GetRange(firstRow, lastRow, headerRange.Column, headerRange.Column);
         cellRange = cellRange.GetMergeArea();
         if (IsHeaderCell(cellRange)) {
            DTGridType columnType =
                  IsAConditionCell(headerRange) ? DTGridType.ConditionColumn : DTGridType.ActionColumn;
            DTCellDescriptor cellDescr = GetCellDescriptor(headerRange);
            return new DTColumnDescriptor(columnType, cellDescr.ColumnIndex);
         }

         return GetCellDescriptor(cellRange);
      }

      internal DTCellDescriptor GetCellDescriptor(Excel.Range range) {
         return GetCellDescriptor(GetCoordinate(range.GetMergeArea()));
      }

      /// <summary>
      /// Coordinates are dot-separated: the row before the first dot, the column between the first
      /// and last dots. Condition columns keep their index; action columns are renumbered from 0
      /// after the conditions, e.g. with 3 conditions column 4 becomes action 1.
      /// </summary>
      internal DTCellDescriptor GetCellDescriptor(string coord) {
         int firstDot = coord.IndexOf(".");
         int row = Convert.ToInt32(coord.Substring(0, firstDot), CultureInfo.InvariantCulture);
         int lastDot = coord.LastIndexOf(".");
         int lg = lastDot - firstDot - ".".Length;
         int column = Convert.ToInt32(coord.Substring(firstDot + ".".Length, lg), CultureInfo.InvariantCulture);
         DTGridType type = IsAConditionCell(column) ? DTGridType.ConditionCell : DTGridType.ActionCell;
         int argColumn = type == DTGridType.ConditionCell ? EnsureCondition(column) : column - DTEdit.ConditionCount;
         return new DTCellDescriptor(type, row, argColumn);
      }

      internal DTCellDescriptor GetCellDescriptor(int row, int column) {
         string coord = GetCoordinate(row, column);
         return GetCellDescriptor(coord);
      }

      /// <summary>
      /// Column 0 is treated as column 1; the cell is addressed in A1 form and widened to its merge
      /// area.
      /// </summary>
      internal DTCellDescriptor GetCellDescriptor(Excel.Worksheet sheet, int rangeRow, int rangeColumn) {
         int row = rangeRow;
         int column = rangeColumn == 0 ? 1 : rangeColumn;
         string address = ComputeAddress(row, column);
         Excel.Range range = sheet.Range[address, missing];
         range = range.MergeArea;
         return GetCellDescriptor(range);
      }

      internal DTArgumentDescriptor GetArgumentDescriptor(Excel.Range range) {
         return GetArgumentDescriptor(GetCoordinate(range));
      }

      /// <summary>
      /// Parses all three parts: "4.2.1" gives row 4, column 2 and argument 1. Null or empty text
      /// gives null.
      /// </summary>
      internal static DTArgumentDescriptor GetArgumentDescriptor(string coord) {
         if (String.IsNullOrEmpty(coord))
            return null;

         int firstDot = coord.IndexOf('.');
         int lastDot = coord.LastIndexOf('.');
         int row = Convert.ToInt32(coord.Substring(0, firstDot), CultureInfo.InvariantCulture);
         int lg = lastDot - firstDot - 1;
         int column = Convert.ToInt32(coord.Substring(firstDot + 1, lg),
                                            CultureInfo.InvariantCulture);
         int argColumn = Convert.ToInt32(coord.Substring(lastDot + 1),
                                                CultureInfo.InvariantCulture);
         return new DTArgumentDescriptor(row, column, argColumn);
      }

      /// <summary>
      /// Rewrites the whole table through UpdateAllData.
      /// </summary>
      internal void UpdateRowRelations(Excel.Range range, int count) {
         UpdateAllData();
      }

      /// <summary>
      /// Full resync of the active sheet with the current table, with screen updating off: header
      /// rows follow the new header height, grid and bounds are rebuilt (trimming surplus rows),
      /// then header and body are written through CellWriter. The previous ScreenUpdating value
      /// comes back even on error.
      /// </summary>
      internal void UpdateAllData() {
         bool saveScreenUpdating = _workbookManager.Application.ScreenUpdating;
         try {

            // Disable drawing
            _workbookManager.Application.ScreenUpdating = false;
            CheckHeaderRows();
            UpdateMatrixRelation();
            UpdateDTRange();

            // Refresh
            DTDocument document = DTEdit.Document;
            Worksheet worksheet = new Worksheet(document, CultureInfo.CurrentUICulture, null);
            CellWriter writer = new CellWriter((Excel.Worksheet) _workbookManager.Application.ActiveSheet, this);
            WriteValues(worksheet, writer);
         } finally {
            _workbookManager.Application.ScreenUpdating = saveScreenUpdating;
         }
      }

      /// <summary>
      /// Refreshes the DTEdit and compares header heights. On a change, one whole row is inserted
      /// or deleted just below the first table row, flagged as an internal modification so
      /// OnExpressionChanged ignores it; a single row moves even when the height differs by more.
      /// </summary>
      internal void CheckHeaderRows() {
         int currentRows = DTEdit.HeaderRowSpan;
         DTEdit.Refresh();
         int newRows = DTEdit.HeaderRowSpan;
         int deltaRows = newRows - currentRows;

         if (deltaRows != 0) {
            bool savedModif = _workbookManager.IsInternalModification;
            _workbookManager.IsInternalModification = true;
            try {
               Excel.Worksheet currentSheet = _workbookManager.Application.ActiveSheet as Excel.Worksheet;

               int startRow = FirstDTRow;
               Excel.Range range = currentSheet.GetRange(startRow + 1, startRow + 1, FirstDTColumn, FirstDTColumn);
               range = range.EntireRow;
               if (deltaRows > 0)
                  range.Insert(missing, missing);
               else {
                  range.Delete(missing);
               }
            } finally {
               _workbookManager.IsInternalModification = savedModif;
            }
         }
      }

      /// <summary>
      /// Rewrites only the header cells, as done when an expression changed without changing the
      /// column layout.
      /// </summary>
      internal void RefreshDTHeader() {
         Worksheet worksheet = new Worksheet(DTEdit.Document, CultureInfo.CurrentUICulture, null);
         CellWriter writer = new CellWriter((Excel.Worksheet) _workbookManager.Application.ActiveSheet, this);
         WriteColumnHeaderCellValues(worksheet, writer);
      }

      internal static bool IsColumnRange(string address) {
         return ExcelUtilities.IsColumnRange(address);
      }

      internal static bool IsRowRange(string address) {
         return ExcelUtilities.IsRowRange(address);
      }


      /// <summary>
      /// True when the range's top-left cell is inside the table bounds and maps to a condition
      /// column.
      /// </summary>
      internal bool IsFirstCellInDTConditionRange(Excel.Range range) {
         return IsColumnInDTRange(range.Column) && IsRowInDTRange(range.Row) &&
                IsAConditionCell(range);
      }

      /// <summary>
      /// Reads the column part of the cell's coordinate; a cell without a coordinate is not a
      /// condition.
      /// </summary>
      internal bool IsAConditionCell(Excel.Range range) {
         string coord = GetCoordinate(range);
         if (!String.IsNullOrEmpty(coord)) {
            int firstDot = coord.IndexOf(".");
            int lastDot = coord.LastIndexOf(".");
            int lg = lastDot - firstDot - ".".Length;
            int column = Convert.ToInt32(coord.Substring(firstDot + ".".Length, lg), CultureInfo.InvariantCulture);
            return IsAConditionCell(column);
         }
         return false;
      }

      internal bool IsAConditionCell(int column) {
         return EnsureCondition(column) == column;
      }

      internal bool IsFirstCellInDTRange(Excel.Range range) {
         return IsColumnInDTRange(range.Column) && IsRowInDTRange(range.Row);
      }

      internal bool IsColumnInDTRange(int column) {
         return (column >= FirstDTColumn && column <= LastDTColumn);
      }

      /// <summary>
      /// True only when the range's whole height lies between the first table row and the row
      /// before the first body row.
      /// </summary>
      internal bool IsHeaderCell(Excel.Range range) {
         if (FirstDTRow <= range.Row &&
             range.Row + range.RowCount() - 1 < FirstConditionRow) {
            return true; // merged area contained
         } else {
            return false;
         }
      }

      internal bool IsFirstColumnOutsideDTRange(Excel.Range range) {
         return !IsColumnInDTRange(range.Column);
      }

      internal bool IsRowInDTRange(int row) {
         return (row >= FirstDTRow && row <= LastDTRow);
      }

      internal bool IsFirstRowInDTBodyRange(int row) {
         return (row >= FirstConditionRow && row <= LastDTRow);
      }

      internal bool IsFirstRowInDTBodyRange(Excel.Range range) {
         return IsFirstRowInDTBodyRange(range.Row);
      }

      /// <summary>
      /// Both ends of the rows must be body rows, and either whole rows are selected or the first
      /// column lies inside the table.
      /// </summary>
      internal bool AreRowsInDTBodyRange(Excel.Range rows) {
         bool inDTBodyRange = IsFirstRowInDTBodyRange(rows.Row) && IsFirstRowInDTBodyRange(rows.Row + rows.RowCount() - 1);

         if (inDTBodyRange) {
            inDTBodyRange = rows.IsFullRowSelected() || IsColumnInDTRange(rows.Column);
         }
         return inDTBodyRange;
      }

      /// <summary>
      /// True when the first selected cell is a body condition cell whose definition has parameters
      /// and no condition in its partition already uses the otherwise predicate; one already there
      /// makes it false.
      /// </summary>
      internal bool CanAddElseCondition {
         get {
            Excel.Range range = Selection.Cells[1, 1] as Excel.Range;
            if (AreRowsInDTBodyRange(range)) {
               DTGridDescriptor descr = GetDescriptor(range);
               DTDefinition def = DTEdit.GetDefinition(descr);
               if (IsAConditionCell(range) && def.ExpressionDefinition.PlaceHolders.Count > 0) {
                  DTCondition condition = DTEdit.GetCondition(descr);
                  if (condition != null) {
                     foreach (DTCondition expressionInstanceHolder in condition.From.Conditions) {
                         if (expressionInstanceHolder.Expression.IsOtherwisePredicate) {
                             return false;
                         }
                     }
                     return true;
                  }
               }
            }
            return false;
         }
      }

      /// <summary>
      /// Without locking, columns can always be added. With locking, the add-condition or
      /// add-action lock decides, judged on the cell's last column when adding after and its first
      /// column otherwise; columns outside the table are allowed.
      /// </summary>
      internal bool CanAddColumn(Excel.Range cell, bool after) {
         bool canAdd = true;            
         DTDocument document = Document;
          
         if (document != null && document.ApplyLocking) {
            int column = cell.Column + (after ? cell.ColumnCount() - 1 : 0);
            if (IsColumnInDTRange(column)) {
               bool isCondition = IsFirstCellInDTConditionRange(cell);
               canAdd = !(isCondition ? document.LockAddCondition : document.LockAddAction);
            }
         }

         return canAdd;
      }

      /// <summary>
      /// A deletion must lie inside the table and may not remove every column of a part:
      /// inCondition is true when every action column is covered, inAction when every condition
      /// column is. E.g. columns 2..7 with actions from 5: deleting 5..7 is refused, 6..7 is
      /// allowed when action removal is unlocked.
      /// </summary>
      internal bool CanDeleteColumn(Excel.Range cell) {
         int firstActionColumn = FirstActionColumn;
         int firstColumn = FirstDTColumn;
         int lastColumn = LastDTColumn;
         int first = cell.Column;
         int last = first + cell.ColumnCount() - 1;
         bool res = IsColumnInDTRange(first) && IsColumnInDTRange(last);
         if (res) {
            DTDocument document = Document;
            bool inCondition = first <= firstActionColumn && last >= lastColumn;
            bool inAction = first <= firstColumn && last >= firstActionColumn - 1;
            bool unlockedAction = !document.ApplyLocking || !document.LockRemoveAction;
            bool unlockedCondition = !document.ApplyLocking || !document.LockRemoveCondition;
            if (first >= firstActionColumn) {
               res = unlockedAction && !inCondition;
            } else if (last < firstActionColumn) {
               res = unlockedCondition && !inAction;
            } else {
               res = unlockedCondition && unlockedAction && !(inAction || inCondition);
            }
         }
         return res;
      }

      /// <summary>
      /// With locking applied, walks condition headers from the cell's column (from the last
      /// condition column when the cell is an action) to the end of the conditions, stepping by
      /// each header's merged width. Any definition with locked partitions blocks adding or
      /// deleting rows.
      /// </summary>
      bool IsPartitionsLocked(Excel.Range cell) {
         DTDocument document = DTEdit != null ? DTEdit.Document : null;
         if (document == null || !document.ApplyLocking) return false;
         
         Excel.Worksheet sheet = cell.Worksheet;
         int column = cell.Column;
         DTGridDescriptor descr = GetDescriptor(sheet, FirstDTRow, cell.Column);
         bool inCondition = descr.ElementType == DTGridType.ConditionColumn;
         if (!inCondition) {
            column = FirstActionColumn - 1;
         }
         while (column < FirstActionColumn) {
            // Various conditions
            Excel.Range range = sheet.GetDTHeaderRange(FirstDTRow, column);
            descr = GetDescriptor(range);
            DTConditionDefinition def = (DTConditionDefinition)DTEdit.GetDefinition(descr);
            if (def.LockPartitions) return true;
            column = range.Column + range.ColumnCount();
         };
         return false;
      }


      internal bool CanAddRow(Excel.Range cell) {
         return !IsPartitionsLocked(cell);
      }

      /// <summary>
      /// Rows must lie in the body, may not cover every body row, and must be whole rows or have
      /// their last row's first cell inside the table.
      /// </summary>
      internal bool CanDeleteRow(Excel.Range cell) {
         // Various conditions
         if (IsPartitionsLocked(cell)) {
            return false;
         }
         int first = cell.Row;
         int last = first + cell.RowCount() - 1;
         bool res = IsFirstRowInDTBodyRange(first) &&
                    IsFirstRowInDTBodyRange(last);
         if (res) {
            int count = cell.RowCount();
            Excel.Range lastRow = cell.Cells[count, 1] as Excel.Range;

            // True when the selection starts at the first body row and reaches the last one.
            bool inHeader = first <= FirstConditionRow && last >= LastDTRow;

            // Forbid
            res = !inHeader && (cell.IsFullRowSelected() || AreRowsInDTBodyRange(lastRow));
         }
         return res;
      }

      /// <summary>
      /// Counts table columns rather than Excel columns, using the header column indexes at both
      /// ends. E.g. a two-argument condition on columns 2..3 and an action on column 4 give 2 for
      /// columns 2..4. Ranges reaching outside the table give 0.
      /// </summary>
      internal int GetDTColumnCount(Excel.Range range) {
         int columnCount = 0;

         range = range.GetMergeArea();
         if (IsRowInDTRange(range.Row) &&
               IsRowInDTRange(range.Row + range.RowCount() - 1)) {
            int firstColumn = range.Column;
            int lastColumn = range.Column + range.ColumnCount() - 1;

            if (IsColumnInDTRange(firstColumn) && IsColumnInDTRange(lastColumn)) {
               Excel.Range colRange = range.Worksheet.GetDTHeaderRange(FirstDTRow, firstColumn);

               int column1 = GetCellDescriptor(colRange).ColumnIndex;

               colRange = range.Worksheet.GetDTHeaderRange(FirstDTRow, lastColumn);
               int column2 = GetCellDescriptor(colRange).ColumnIndex;

               columnCount = column2 - column1 + 1;
            }
         }
         return columnCount;
      }

      /// <summary>
      /// Reads Properties/Uuid under the rule node, taking Properties in the rule node's own
      /// namespace; a missing node or unparsable text gives Guid.Empty.
      /// </summary>
      static Guid GetNodeGuid(CustomXMLNode ruleNode) {
         Guid guid = Guid.Empty;

         // Get prefix for the Rule schema namespace
         string oProperties = GetOrCreatePrefix(ruleNode.OwnerPart.NamespaceManager, ruleNode.NamespaceURI);
         string prefix = GetOrCreatePrefix(ruleNode.OwnerPart.NamespaceManager, "http://schemas.ilog.com/Rules/1.1/Properties");

         CustomXMLNode guidNode = ruleNode.SelectSingleNode(oProperties + ":Properties/" + prefix + ":Uuid");
         if (guidNode != null) {
            try {
               guid = new Guid(guidNode.Text);
            } catch (FormatException) {
               // ignore
            }
         }
         return guid;
      }

      public RuleWorkbookElement GetRuleForNode(CustomXMLNode ruleNode) {
         Guid guid = GetNodeGuid(ruleNode);
         return _workbookManager.GetRuleArtifact(guid);
      }

      /// <summary>
      /// The RuleArtifacts element of the document data part; when missing, it is inserted with no
      /// next sibling and taken as the last child.
      /// </summary>
      CustomXMLNode RuleArtifactsNode {
         get {

            CustomXMLPart part = WorkbookDataPart;
            CustomXMLNode ruleArtifactsNode = part.DocumentElement.Element("RuleArtifacts");
            if (ruleArtifactsNode == null) {
               part.DocumentElement.InsertNodeBefore("RuleArtifacts", "http://schemas.ilog.com/Rules/7.0/RuleDocumentData", MsoCustomXMLNodeType.msoCustomXMLNodeElement, null, null);
               ruleArtifactsNode = part.DocumentElement.LastChild;
            }

            return ruleArtifactsNode;
         }
      }

      /// <summary>
      /// Serializes the artifact with the rule model serializer and appends it under RuleArtifacts.
      /// </summary>
      public void AddElement(RuleWorkbookElement element) {
         GetElementNode(element);

         string xml = ToXml(element);

         RuleArtifactsNode.AppendChildSubtree(xml);
      }

      /// <summary>
      /// Writes a fragment without XML declaration so the text can be appended as a subtree; the
      /// serializer is given the document data namespace.
      /// </summary>
      static string ToXml(RuleWorkbookElement ruleElement) {
         XmlWriterSettings settings = new XmlWriterSettings();

         settings.Indent = true;
         settings.CloseOutput = true;
         settings.OmitXmlDeclaration = true;
         settings.ConformanceLevel = ConformanceLevel.Fragment;
         StringBuilder sb = new StringBuilder(4096);

         XmlWriter writer = XmlWriter.Create(sb, settings);
         if (writer != null) {
            RuleModelSerializer serializer = new RuleModelSerializer(ruleElement.Model, null);
            serializer.NamespaceUri = "http://schemas.ilog.com/Rules/7.0/RuleDocumentData";

            serializer.WriteRuleArtifact(ruleElement, false, writer);
            writer.Close();
         }

         return sb.ToString();
      }

      /// <summary>
      /// Deletes the artifact's XML node when found and forgets the cached DTEdit of that sheet
      /// index.
      /// </summary>
      public void RemoveElement(RuleWorkbookElement element, int sheetIndex) {
         CustomXMLNode ruleNode = GetElementNode(element);
         if (ruleNode != null)
            ruleNode.Delete();

         if (_dtEditCollection.ContainsKey(sheetIndex))
            _dtEditCollection.Remove(sheetIndex);
      }

      public string CreateXPathExpression(RuleWorkbookElement element) {
         return CreateXPathExpression(element.Guid);
      }

      /// <summary>
      /// Matches the DecisionTable whose Properties/Uuid equals the GUID; the final "/../.." climbs
      /// from Uuid back to the DecisionTable.
      /// </summary>
      public string CreateXPathExpression(Guid guid) {

         CustomXMLPart part = WorkbookDataPart;

         // Get prefix for the Rule schema namespace
         string prefix = GetOrCreatePrefix(part.NamespaceManager, "http://schemas.ilog.com/Rules/7.0/DecisionTable");
         string prefixProp = GetOrCreatePrefix(part.NamespaceManager, "http://schemas.ilog.com/Rules/1.1/Properties");

         return String.Format(CultureInfo.InvariantCulture,
                              "//{0}:DecisionTable/{0}:Properties/{1}:Uuid[.='{2}']/../..",
                              prefix, prefixProp, XmlSchemaUtilities.ToXmlString(guid));
      }

      /// <summary>
      /// Selects the sheets container of the global part.
      /// </summary>
      public string CreateSheetsXPathExpression() {
         CustomXMLPart part = WorkbookGlobalDataPart;

         // Get prefix for the Rule schema namespace
         string prefix = GetOrCreatePrefix(part.NamespaceManager, WorkbookDataNamespaceUri);

         return String.Format(CultureInfo.InvariantCulture, "//{0}:sheets",
                              new object[] { prefix });
      }

      /// <summary>
      /// Selects every sheet element of the global part.
      /// </summary>
      public string CreateChildrenSheetsXPathExpression() {
         CustomXMLPart part = WorkbookGlobalDataPart;

         // Get prefix for the Rule schema namespace
         string prefix = GetOrCreatePrefix(part.NamespaceManager, WorkbookDataNamespaceUri);

         return String.Format(CultureInfo.InvariantCulture, "//{0}:sheet",
                              new object[] { prefix });
      }

      /// <summary>
      /// Builds an XPath string literal. Text without a single quote is wrapped in single quotes;
      /// text with one is split on quotes and rebuilt with concat, e.g. a'b gives
      /// concat("a","'","b").
      /// </summary>
      static string ParseXpathString(string str) {
          string result = "";
          if (str.Contains("'")) {
              string[] splits = str.Split(new[] {'\''});
              foreach (var part in splits) {
                  if(result!="")
                     result += ",\"'\",";
                  result +="\"" + part + "\"";
              }
              result = "concat(" + result+")";
          }
          else {
              result = "'" + str + "'";
          }

          return result;

      }

      public string CreateSheetXPathExpression(string attrName, object attrValue) {
         CustomXMLPart part = WorkbookGlobalDataPart;

         // Get prefix for the Rule schema namespace
         string prefix = GetOrCreatePrefix(part.NamespaceManager, WorkbookDataNamespaceUri);


         return string.Format(CultureInfo.InvariantCulture, "//{0}:sheet[@{1}={2}]",
                              new object[] { prefix, attrName, ParseXpathString(attrValue.ToString()) });
      }

      /// <summary>
      /// Matches the sheet's Uuid child against the GUID in lower-case "D" form, the case GetGuid
      /// also reads it in.
      /// </summary>
      public string CreateSheetXPathExpression(Guid guid) {
         CustomXMLPart part = WorkbookGlobalDataPart;

         // Get prefix for the Rule schema namespace
         string prefix = GetOrCreatePrefix(part.NamespaceManager, WorkbookDataNamespaceUri);
         string prefixProp = GetOrCreatePrefix(part.NamespaceManager, "http://schemas.ilog.com/Rules/1.1/Properties");

         return String.Format(CultureInfo.InvariantCulture, "//{0}:{1}[{2}:{3}='{4}']",
                              new object[] { prefix, Worksheet.SheetEltTag, prefixProp, "Uuid",
                              guid.ToString("D", CultureInfo.InvariantCulture).ToLowerInvariant()
                              });
      }

      /// <summary>
      /// Reuses the part's prefix for the namespace or registers a generated one, so later XPaths
      /// always have a prefix.
      /// </summary>
      static string GetOrCreatePrefix(CustomXMLPrefixMappings mappings, string namespaceURI) {
         string prefix = mappings.LookupPrefix(namespaceURI);

         if (String.IsNullOrEmpty(prefix)) {
            prefix = GenerateNamespacePrefix(mappings);
            mappings.AddNamespace(prefix, namespaceURI);
         }

         return prefix;
      }

      /// <summary>
      /// Tries ns0, ns1 and so on, returning the first prefix not yet mapped.
      /// </summary>
      static string GenerateNamespacePrefix(CustomXMLPrefixMappings mappings) {
         int i = 0;
         string prefix;

         do {
            prefix = "ns" + i++;

            string existingNs = mappings.LookupNamespace(prefix);

            if (String.IsNullOrEmpty(existingNs))
               break;
         } while (true);

         return prefix;
      }


      public string CreateXPathExpression(RuleWorkbookElement element, string propertyName, string propertyNamespace) {
         return CreateXPathExpression(element.Guid, propertyName, propertyNamespace);
      }

      /// <summary>
      /// Cutting the last three characters removes one "/..", so the path ends at the Properties
      /// element. Built-in properties are its direct children; other namespaces sit inside the
      /// extended container.
      /// </summary>
      public string CreateXPathExpression(Guid elementGuid, string propertyName, string propertyNamespace) {
         string prefix;
         string xpath = CreateXPathExpression(elementGuid);
         // Remove last few characters
         xpath = xpath.Substring(0, xpath.Length - 3);

         // Get prefix for the Rule schema namespace

         CustomXMLPart part = WorkbookDataPart;
         string prefixProp = GetOrCreatePrefix(part.NamespaceManager, propertyNamespace);

         if (XmlRuleUtilities.IsBuiltInSchemaURI(propertyNamespace))
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1}:{2}", xpath, prefixProp, propertyName);

         prefix = GetOrCreatePrefix(part.NamespaceManager, "http://schemas.ilog.com/Rules/7.0/DecisionTable");
         return String.Format(CultureInfo.InvariantCulture, "{0}/{1}:{2}/{3}:{4}", xpath,
                              prefix, ExtendedPropertiesTag,
                              prefixProp,
                              propertyName);
      }

      public CustomXMLNode GetElementNode(RuleWorkbookElement element) {
         return GetElementNode(element.Guid);
      }

      /// <summary>
      /// A COM error while selecting is treated as not found and gives null.
      /// </summary>
      public CustomXMLNode GetElementNode(Guid elementGuid) {
         CustomXMLPart part = WorkbookDataPart;
         string xpath = CreateXPathExpression(elementGuid);
         CustomXMLNode result = null;
         try {
            result = part.DocumentElement.SelectSingleNode(xpath);
         } catch (COMException) {
            // probably not found
         }

         return result;
      }

      /// <summary>
      /// The Properties child of the artifact's element, null when the selection fails.
      /// </summary>
      public CustomXMLNode GetPropertiesNode(Guid elementGuid) {
         CustomXMLPart part = WorkbookDataPart;
         CustomXMLNode element = GetElementNode(elementGuid);
         CustomXMLNode result = null;
         try {
            // Get prefix for the Rule schema namespace
            string prefix = GetOrCreatePrefix(part.NamespaceManager, "http://schemas.ilog.com/Rules/7.0/DecisionTable");

            result = element.SelectSingleNode(string.Format("./{0}:Properties", prefix));
         } catch (COMException) {
            // probably not found
         }

         return result;
      }

      public CustomXMLNode GetPropertyNode(RuleWorkbookElement element, string propertyName, string namespaceURI) {
         CustomXMLPart part = WorkbookDataPart;
         string xpath = CreateXPathExpression(element, propertyName, namespaceURI);
         CustomXMLNode result = null;
         try {
            result = part.DocumentElement.SelectSingleNode(xpath);
         } catch (COMException) {
            // probably not found
         }

         return result;
      }

      /// <summary>
      /// Creates a property element under the rule's Properties, or under the extended container
      /// for namespaces that are not built in, creating that container when needed. A null value
      /// for a read-only built-in property takes the model's default as an invariant string. The
      /// element is inserted in name order and returned.
      /// </summary>
      public CustomXMLNode CreatePropertyNode(RuleWorkbookElement element, string propertyName, string propertyNamespace, string value) {
         CustomXMLNode ruleNode = GetElementNode(element);
         if (ruleNode != null) {

            CustomXMLNode enclosingNode = ruleNode.Element("Properties");

            // Extended properties
            if (!XmlRuleUtilities.IsBuiltInSchemaURI(propertyNamespace)) {
               CustomXMLNode extNode = enclosingNode.Element(ExtendedPropertiesTag);
               if (extNode == null) {
                  enclosingNode.InsertNodeBefore(ExtendedPropertiesTag, enclosingNode.NamespaceURI, MsoCustomXMLNodeType.msoCustomXMLNodeElement, null, null);
                  extNode = enclosingNode.LastChild;
               }
               enclosingNode = extNode;
            } else {
               if (value == null) {
                  PropertyDescriptor d = element.GetPropertyDescriptor(XmlQualifiedName.ToString(propertyName, propertyNamespace));
                  if (d != null && d.IsReadOnly) {
                     RuleProperties props = element.Model.CreateDefaultProperties(element.ArtifactType.Namespace);
                     object o = props[propertyName, propertyNamespace];
                     if (o != null) {
                        try {
                           value = d.Converter.ConvertToInvariantString(o);
                        } catch { }
                     }
                  }
               }
            }

            // The first element child whose name sorts after the new one marks the insertion
            // point; e.g. children Author and Name with "Date" insert before Name. With none, the
            // new node is appended.
            CustomXMLNode fallback = null;
            foreach (CustomXMLNode child in enclosingNode.ChildNodes) {
               if (child.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement && child.BaseName.CompareTo(propertyName) > 0) {
                  fallback = child;
                  break;
               }
            }
            enclosingNode.InsertNodeBefore(propertyName, propertyNamespace, MsoCustomXMLNodeType.msoCustomXMLNodeElement, value, fallback);

            // The node just inserted is the nearest element before the insertion point.
            if (fallback != null) {
               do {
                  fallback = fallback.PreviousSibling;
               } while (fallback != null && fallback.NodeType != MsoCustomXMLNodeType.msoCustomXMLNodeElement);
               return fallback;
            } else
               return enclosingNode.LastChild;
         }
         return null;
      }

      internal static string GetAttributeValue(CustomXMLNode node, string attrName) {
         CustomXMLNode attrNode = GetAttributeNode(node, attrName);
         return attrNode == null ? null : attrNode.NodeValue;
      }

      /// <summary>
      /// Matches attributes by base name only; a null node gives null.
      /// </summary>
      internal static CustomXMLNode GetAttributeNode(CustomXMLNode node, string attrName) {
         if (node != null) {

            foreach (CustomXMLNode attrNode in node.Attributes) {
               if (attrNode.BaseName == attrName)
                  return attrNode;
            }
         }

         return null;
      }

      internal CustomXMLNode GetSheetsNode() {
         CustomXMLPart part = WorkbookGlobalDataPart;
         string xpath = CreateSheetsXPathExpression();
         CustomXMLNode result = null;
         try {
            result = part.DocumentElement.SelectSingleNode(xpath);
         } catch (COMException) {
            // probably not found
         }
         return result;
      }


      internal CustomXMLNodes GetSheetNodes() {
         CustomXMLPart part = WorkbookGlobalDataPart;
         string xpath = CreateChildrenSheetsXPathExpression();
         CustomXMLNodes result = null;
         try {
            result = part.DocumentElement.SelectNodes(xpath);
         } catch (COMException) {
            // probably not found
         }
         return result;
      }

      /// <summary>
      /// 0 when the sheets query fails.
      /// </summary>
      internal int GetSheetsCount() {
         CustomXMLNodes nodes = GetSheetNodes();
         return nodes == null ? 0 : nodes.Count;
      }

      /// <summary>
      /// Sheet elements are found by their name or id attribute; ids are the Excel sheet indexes
      /// written by CreateSheetNode.
      /// </summary>
      internal CustomXMLNode GetSheetNode(string sheetName) {
         return GetSheetNode("name", sheetName);
      }

      internal CustomXMLNode GetSheetNode(int sheetId) {
         return GetSheetNode("id", sheetId);
      }

      CustomXMLNode GetSheetNode(string attrName, object attrValue) {
         CustomXMLPart part = WorkbookGlobalDataPart;
         string xpath = CreateSheetXPathExpression(attrName, attrValue);
         CustomXMLNode result = null;
         try {
            result = part.DocumentElement.SelectSingleNode(xpath);
         } catch (COMException) {
            // probably not found
         }
         return result;
      }

      CustomXMLNode GetSheetNode(Guid guid) {
         CustomXMLPart part = WorkbookGlobalDataPart;
         string xpath = CreateSheetXPathExpression(guid);
         CustomXMLNode result = null;
         try {
            result = part.DocumentElement.SelectSingleNode(xpath);
         } catch (COMException) {
            // probably not found
         }
         return result;
      }

      /// <summary>
      /// Builds a new table from the environment's defaults, passing NewDTRowNumber to
      /// FillEmptyDTDocument, and strips its Resources element.
      /// </summary>
      DTDocument CreateInitialDocument() {
         DTDocument doc = DTDocument.CreateEmptyDocument(Environment);

         DTUtilities.FillEmptyDTDocument(doc, 3, 2, NewDTRowNumber);

         if (doc.DocumentElement != null) {
            XmlNode resourcesNode = doc.DocumentElement.SelectSingleNode("./" + ResourcesEltTag);
            if (resourcesNode != null)
               doc.DocumentElement.RemoveChild(resourcesNode);
         }

         return doc;
      }

      /// <summary>
      /// Default table XML without its Properties element; an empty string when the document has no
      /// root.
      /// </summary>
      string GetDefaultInitialDT() {
         DTDocument doc = CreateInitialDocument();
         XmlElement root = doc != null ? doc.DocumentElement : null;
         if (root == null)
            return string.Empty;

         XmlElement el = XmlUtilities.GetChildElement(root, "Properties", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
         if (el != null)
            root.RemoveChild(el);
         return root.OuterXml;
      }

      /// <summary>
      /// Creates the rule artifact, named after the sheet, and its sheet element: id is the sheet
      /// index, name is XML-escaped, start column and row come from the current selection (1 when
      /// none), then the Uuid, the table XML and empty hash elements. The artifact joins the model
      /// after the XML is written; the new sheet node is returned.
      /// </summary>
      CustomXMLNode CreateSheetNode(RuleArtifactType type, Excel.Worksheet sheet, DTDocument copiedDocument, bool copyValues) {

         RuleWorkbookElement element = _workbookManager.WorkbookModel.CreateNewRuleArtifact(type) as RuleWorkbookElement;
         if (element == null)
            return null;

         element.Properties["Name"] = sheet.Name;
         element.IsModified = true;

         int sheetindex = sheet.Index;

         CustomXMLNode parentNode = GetSheetsNode();
         StringBuilder documentXml = new StringBuilder();

         documentXml.AppendFormat("<sheet xmlns=\"{0}\" id=\"{1}\" name=\"{2}\">", WorkbookDataNamespaceUri, sheetindex,
                                  System.Security.SecurityElement.Escape(sheet.Name)).AppendLine();

         // Save the first row
         Excel.Range rg = sheet.Application.Selection as Excel.Range;
         documentXml.AppendFormat("<{0}>{1}</{0}>", StartColumnTag, rg != null ? rg.Column : 1).AppendLine();
         documentXml.AppendFormat("<{0}>{1}</{0}>", StartRowTag, rg != null ? rg.Row : 1).AppendLine();

         // Save the guid
         string guid = element.Properties["Uuid"].ToString();
         documentXml.AppendFormat("<{0} xmlns=\"{1}\">{2}</Uuid>", "Uuid", "http://schemas.ilog.com/Rules/1.1/Properties", guid).AppendLine();

         // Save the document data
         string dtxml = string.Empty;
         if (copiedDocument != null) {
            dtxml = copiedDocument.OuterXml;
            // A copy without values keeps the source's definitions but gets a fresh root
            // partition; the loop from 1 adds NewDTRowNumber - 1 conditions to it, and the
            // Properties element is removed.
            if (!copyValues) {
               // Create an empty clone
               DTDocument document = new DTDocument(Environment);
               document.LoadXml(dtxml);
               document.RemovePartition(document.RootPartition);
               document.AddPartition(null, null, null);
               for (int i = 1; i < NewDTRowNumber; i++)
                  document.RootPartition.AddCondition(null, null);

               // Get the document fragment without the properties node
               XmlElement documentElement = document.DocumentElement;
               if (documentElement != null) {

                  XmlElement childElement = XmlUtilities.GetChildElement(documentElement, "Properties", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
                  if (childElement != null)
                     documentElement.RemoveChild(childElement);

                  dtxml = documentElement.OuterXml;
               }
            }
         }
         // Falls back to the default table when there is no source or its XML came out empty.
         if (String.IsNullOrEmpty(dtxml)) {

            dtxml = GetDefaultInitialDT();
         }
         documentXml.AppendLine(dtxml);

         documentXml.AppendLine("<sheetHash></sheetHash>");
         documentXml.AppendLine("<dtxHash></dtxHash>");
         documentXml.AppendLine("</sheet>");

         parentNode.AppendChildSubtree(documentXml.ToString());
         CustomXMLNode ret = GetSheetNode(sheetindex);

         _workbookManager.WorkbookModel.AddRuleArtifact(element);
         return ret;
      }
      /// <summary>
      /// Reads the sheet's Uuid text, lower-cased before parsing.
      /// </summary>
      internal Guid GetGuid(int sheetId) {
         CustomXMLNode sheetNode = GetSheetNode("id", sheetId);
         CustomXMLNode guidNode = sheetNode.Element("Uuid");
         string g = guidNode.Text.ToLowerInvariant();
         return new Guid(g);
      }

      public CustomXMLNode GetGuidNode(int sheetIndex) {
         return GetChildNode(sheetIndex, "Uuid");
      }


      /// <summary>
      /// A named child of the sheet element, e.g. Uuid.
      /// </summary>
      CustomXMLNode GetChildNode(int sheetIndex, string childTag) {
         CustomXMLNode sheetNode = GetSheetNode("id", sheetIndex);
         CustomXMLNode childNode = sheetNode.Element(childTag);
         return childNode;
      }

      public string GetSheetName(Guid guid) {
         CustomXMLNode sheetNode = GetSheetNode(guid);
         string r = GetAttributeValue(sheetNode, "name");
         return r;
      }

      /// <summary>
      /// A GUID with no sheet node gives 0, since Convert.ToInt32 of a null string is 0.
      /// </summary>
      public int GetSheetIndex(Guid guid) {
         CustomXMLNode sheetNode = GetSheetNode(guid);
         string r = GetAttributeValue(sheetNode, "id");
         return Convert.ToInt32(r);
      }

      /// <summary>
      /// Null when the sheet has no node, otherwise its DecisionTable child.
      /// </summary>
      public CustomXMLNode GetDecisionTableNode(int sheetId) {
         CustomXMLNode sheetNode = GetSheetNode("id", sheetId);
         return sheetNode == null ? null :  sheetNode.Element("DecisionTable");
      }

      /// <summary>
      /// Returns the cached DTEdit for a sheet, or builds one from the sheet's DecisionTable XML,
      /// binds it and caches it. Indexes of 0 or less give null.
      /// </summary>
      internal DTEdit GetMatrix(int sheetIndex) {
         DTEdit dtEdit = null;
         if (sheetIndex > 0) {
            if (_dtEditCollection.ContainsKey(sheetIndex)) {
               dtEdit = _dtEditCollection[sheetIndex];
            } else {
               CustomXMLNode node = GetDecisionTableNode(sheetIndex);
               string data = node.XML;
               CheckHashCodes(sheetIndex, data);
               DTDocument doc = GetDTDocument(sheetIndex);
               dtEdit = new DTEdit { Document = doc };
               dtEdit.Bind();
               _dtEditCollection[sheetIndex] = dtEdit;
            }
         }

         return dtEdit;
      }

      /// <summary>
      /// Loads the stored XML, moves it to the latest namespaces and imports it into a DTDocument
      /// with manual checking. Overlap and contiguity checks come from attributes when present,
      /// categories from the workbook manager. A resource manager with Excel-specific descriptors
      /// is attached, and errors while loading resources are ignored.
      /// </summary>
      private DTDocument GetDTDocument(int sheetIndex) {
         CustomXMLNode node = GetDecisionTableNode(sheetIndex);
         XmlDocument xmlDoc = new XmlDocument();
         xmlDoc.LoadXml(node.XML);
         xmlDoc = XmlRuleUtilities2.ConvertToLatestNamespaceURI(xmlDoc);
         if (xmlDoc == null || xmlDoc.DocumentElement == null) return null;
         DTDocument doc = new DTDocument(Environment);
         doc.CheckMode = DTCheckMode.ManualCheck;
         doc.AppendChild(doc.ImportNode(xmlDoc.DocumentElement, true));
         string checkOverlap = xmlDoc.DocumentElement.GetAttribute("CheckOverlap");
         if (!String.IsNullOrEmpty(checkOverlap)) {
            doc.CheckOverlap = Convert.ToBoolean(checkOverlap);
         }
         string checkGap = xmlDoc.DocumentElement.GetAttribute("CheckContiguity");
         if (!String.IsNullOrEmpty(checkGap)) {
            doc.CheckGap = Convert.ToBoolean(checkGap);
         }
         string[] sheetCategories = _workbookManager.GetDTCategories(sheetIndex);
         if (sheetCategories != null) {
            doc.Properties["Categories"] = sheetCategories;
         }

         DTBuResourceManager resMgr = new DTBuResourceManager();
         resMgr.RetrievingDescriptor += OnRetrievingDescriptor;
         resMgr.RetrievingExpresionInstanceDescriptor += OnRetrievingExpresionInstanceDescriptor;
         doc.ResourceManager = resMgr;
         doc.ResourceManager.SetDisplayLocale(Settings.RuleCulture);
         doc.Culture = Settings.RuleCulture;
         try {
            resMgr.LoadResources(doc);
         }
         catch (Exception) {
         }
         return doc;
      }
       

      /// <summary>
      /// Expression instances get an Excel-specific descriptor.
      /// </summary>
      void OnRetrievingExpresionInstanceDescriptor(object sender, RetrievingExpresionInstanceDescriptorEventArgs e) {
         e.ExpressionHolderDescriptor = new ExcelExpressionInstanceDescriptor(e.ExpressionHolder);
      }

      /// <summary>
      /// Conditions and actions get descriptors bound to this store; any other element gets null.
      /// </summary>
      void OnRetrievingDescriptor(object sender, RetrievingDescriptorEventArgs e) {
          DTElement element = e.Element;
         
          DTableComponent descriptor = null;
          if (element is DTAction) {
              DTAction action = element as DTAction;
              descriptor = new ExcelActionCellDescriptor(this, action);
          }
          else if (element is DTCondition) {
              DTCondition condition = element as DTCondition;
              descriptor = new ExcelConditionCellDescriptor(this, condition);
          }

          e.TypeDescriptor = descriptor;
      }

      void CheckHashCodes(int sheetIndex, string dtXml) {
      }

      /// <summary>
      /// Re-keys cached DTEdits after sheets move: mapped indexes take their new key, -1 drops the
      /// entry, unmapped ones keep theirs. E.g. {2→3, 3→2, 5→-1} swaps tables 2 and 3 and forgets
      /// 5. Filling a new dictionary avoids key clashes during swaps.
      /// </summary>
      internal void UpdateDTEditCollection(Dictionary<int, int> modifiedIndex) {
         if (modifiedIndex == null || modifiedIndex.Count == 0)
            return;

         Dictionary<int, DTEdit> savedDTEdit = _dtEditCollection;
         _dtEditCollection = new Dictionary<int, DTEdit>();
         foreach (KeyValuePair<int, DTEdit> kvp in savedDTEdit) {
            int oldIndex = kvp.Key;
            DTEdit dtEdit = kvp.Value;
            if (modifiedIndex.ContainsKey(oldIndex)) {
               int newIndex = modifiedIndex[oldIndex];
               if (newIndex != -1)
                  _dtEditCollection.Add(newIndex, dtEdit);
            } else
               _dtEditCollection.Add(oldIndex, dtEdit);
         }
         savedDTEdit.Clear();
      }

      /// <summary>
      /// Raised after the store has reacted to an expression change of the current table.
      /// </summary>
      public event DTExpressionEventHandler DocumentExpressionChanged;

      internal void OnDocumentExpressionChanged(object sender, DTExpressionEventArgs e) {
         OnExpressionChanged(e);
         if (DocumentExpressionChanged != null) {
            DocumentExpressionChanged(sender, e);
         }
      }

      /// <summary>
      /// Reacts only to the built-in Categories property: pushes the sheet's categories into the
      /// document, invalidates its expression manager, rebuilds all list validations of the active
      /// sheet and resets the task pane.
      /// </summary>
      void OnRulePropertyChanged(object sender, ExtPropertyChangedEventArgs e) {
         XmlQualifiedName propName = XmlRuleUtilities.GetQualifiedName(e.PropertyName);
         if (propName.Name.Equals("Categories")
           && propName.Namespace.Equals("http://schemas.ilog.com/Rules/1.1/Properties")) {

            Excel.Worksheet currentSheet = _workbookManager.Application.ActiveSheet as Excel.Worksheet;
            if (currentSheet != null) {
               DTEdit.Document.Properties["Categories"] = _workbookManager.GetDTCategories(currentSheet);
               DTEdit.Document.InvalidateExpressionManagager();
               UpdateDataValidation(currentSheet.Index, false);
            }

            AddIn rsoSheetAddIn = ((AddIn) AddIn);
            rsoSheetAddIn.ResetTaskPane();
         }
      }

      /// <summary>
      /// Changes made by this code itself, flagged by IsInternalModification, are ignored. A
      /// definition change reworks its column; a condition change checks the column layout of its
      /// definition.
      /// </summary>
      internal void OnExpressionChanged(DTExpressionEventArgs e) {
         if (_workbookManager.IsInternalModification)
            return;

         DTDefinition expressionDef = e.Element as DTDefinition;
         if (expressionDef != null) {
            OnDefinitionExpressionChanged(expressionDef);
         } else {
            // Condition expression

            DTCondition condition = e.Element as DTCondition;
            if (condition != null) {
               OnConditionChanged(condition.Definition);
            }
         }
      }

      void OnConditionChanged(DTDefinition definition) {
         OnConditionChanged(definition, false);
      }

      /// <summary>
      /// Marks the artifact modified and fits the Excel columns to the definition's width;
      /// everything is rewritten when columns changed or when forced. ScreenUpdating and the
      /// internal flag are restored afterwards.
      /// </summary>
      void OnConditionChanged(DTDefinition definition, bool forceUpdate) {

         Excel.Worksheet currentSheet = _workbookManager.Application.ActiveSheet as Excel.Worksheet;
         RuleWorkbookElement ruleElement = _workbookManager.GetRuleWorkbookElement(currentSheet);
         ruleElement.IsModified = true;

         bool savedModif = _workbookManager.IsInternalModification;
         bool savedScreenUpdating = _workbookManager.Application.ScreenUpdating;
         try {
            bool columnChanged = CheckColumnConfiguration(definition);
            if (columnChanged || forceUpdate) {
               _workbookManager.IsInternalModification = true;
               _workbookManager.Application.ScreenUpdating = false;
               UpdateAllData();
            }

         } finally {
            _workbookManager.IsInternalModification = savedModif;
            _workbookManager.Application.ScreenUpdating = savedScreenUpdating;
         }
      }

      /// <summary>
      /// After a definition's expression changed, fits the column width, then either reformats each
      /// parameter column with number format and value list or, when the expression has no usable
      /// parameter, resets the column's styles and forces a full rewrite. Without a column change
      /// only the header is rewritten.
      /// </summary>
      void OnDefinitionExpressionChanged(DTDefinition definition) {
         Excel.Worksheet currentSheet = _workbookManager.Application.ActiveSheet as Excel.Worksheet;
         RuleWorkbookElement ruleElement = _workbookManager.GetRuleWorkbookElement(currentSheet);
         ruleElement.IsModified = true;

         DTExpressionDefinition exprDef = definition.ExpressionDefinition;

         bool savedModif = _workbookManager.IsInternalModification;
         bool savedScreenUpdating = _workbookManager.Application.ScreenUpdating;
         try {
            bool columnChanged = CheckColumnConfiguration(definition);
            int excelColumnIndex = ExcelUtilities.GetExcelColumnIndex(currentSheet, FirstDTColumn, DTEdit, definition);

            // Several parameters are always reformatted, a single one only when valid, none never.
            bool reval = exprDef.PlaceHolders.Count > 0;
            if (exprDef.PlaceHolders.Count == 1)
               reval = exprDef.PlaceHolders[0].IsValid();
            if (reval) {
               for (int i = 0; i < exprDef.PlaceHolders.Count; i++) {
                  UpdateCellsFormat(currentSheet, excelColumnIndex, exprDef, i, true);
               }
            } else {
               // The header cell at the first table row in this column, widened to its merge area,
               // gives the column span to reset.
               Excel.Range range = currentSheet.GetRange(FirstDTRow, FirstDTRow, excelColumnIndex,
                                                         excelColumnIndex);
               range = range.GetMergeArea();
               RemoveColumnCellsFormat(range, definition is DTConditionDefinition);
               columnChanged = true;
            }
            if (columnChanged) {
               _workbookManager.IsInternalModification = true;
               _workbookManager.Application.ScreenUpdating = false;
               
               UpdateAllData();
            } else {
               // The column keeps its cells; its header shows the new expression.
               _workbookManager.IsInternalModification = true;
               RefreshDTHeader();
            }
         } finally {
            _workbookManager.IsInternalModification = savedModif;
            _workbookManager.Application.ScreenUpdating = savedScreenUpdating;
         }
      }

      internal bool CheckColumnConfiguration(DTDefinition definition) {
          return CheckColumnConfiguration(definition, 0);
      }

      /// <summary>
      /// Fits the Excel width of a definition to its argument count, at least 1 and at least
      /// operatorNb. E.g. 3 arguments on one column add two columns after its first cell; 1
      /// argument on three merged columns deletes the last two whole columns. Returns true when
      /// columns changed, after header rows are rechecked.
      /// </summary>
      internal bool CheckColumnConfiguration(DTDefinition definition, int operatorNb) {
         bool result = false;
         Excel.Worksheet currentSheet = _workbookManager.Application.ActiveSheet as Excel.Worksheet;
         int argNumber = 1;
         if (definition != null && definition.ExpressionDefinition != null) {
            DTMetrics metrics = new DTMetrics(definition.OwnerDTDocument);
            if (definition is DTActionDefinition) {
               argNumber = metrics.actionWidth[definition.DefinitionIndex];
            } else {
               argNumber = metrics.conditionWidth[definition.DefinitionIndex];
            }
            if (argNumber == 0) argNumber = 1;
            argNumber = Math.Max(argNumber, operatorNb);
         }

         Excel.Range range = ExcelUtilities.GetExcelRange(currentSheet, this, definition, true);

         int columnCount = ExcelUtilities.GetColumnArgumentCount(range);

         // A single argument column may still be merged wider; the flag is set when the needed
         // count differs from one, and the merged width is used for the delta.
         if (columnCount == 1) {
            if (argNumber != columnCount) {
               result = true;
            }
            Excel.Range mergedRange = range.GetMergeArea();
            columnCount = mergedRange.ColumnCount();
         }


         int delta = argNumber - columnCount;

         if (delta != 0 || result) {
            bool savedModif = _workbookManager.IsInternalModification;
            bool savedScreenUpdating = _workbookManager.Application.ScreenUpdating;
            try {

               _workbookManager.IsInternalModification = true;
               _workbookManager.Application.ScreenUpdating = false;
               if (delta > 0) {
                  Excel.Range cell = range.Cells[1, 1] as Excel.Range;
                  for (int i = 0; i < delta; i++)
                     _workbookManager.AddExcelColumn(cell, true, definition is DTConditionDefinition);
               } else if (delta < 0) {
                  int lastColumn = range.Column + range.ColumnCount() - 1;
                  // Columns lastColumn + delta + 1 through lastColumn are the surplus; e.g.
                  // columns 4..6 with delta -2 delete 5..6.
                  Excel.Range deletedRange = range.Worksheet.GetRange(1, 1, lastColumn + delta + 1, lastColumn);
                  deletedRange.EntireColumn.Delete(missing);
               }
               result = true;

               CheckHeaderRows();
            } finally {
               _workbookManager.IsInternalModification = savedModif;
               _workbookManager.Application.ScreenUpdating = savedScreenUpdating;
            }
         }

         return result;
      }

      /// <summary>
      /// A parameter gets a list validation when its parameter info lists standard values.
      /// </summary>
      static bool IsDataValidation(DTExpressionDefinition exprDef, int parameterIndex) {
         DTExpressionParameterInfo info = new DTExpressionParameterInfo(exprDef, null, parameterIndex);
         return info.StandardValues != null;
      }

      /// <summary>
      /// Makes the sheet current for the duration so bounds and grid match it, then deletes list
      /// validations from the body cells of every parameter with standard values. Multi-column
      /// definitions are skipped using the matrix cell's column span. Errors are reported; the
      /// previous current sheet is restored in every case.
      /// </summary>
      void RemoveDataValidation(int sheetIndex) {
         if (!_dtEditCollection.ContainsKey(sheetIndex))
            return;

         int currentIndex = CurrentSheetIndex;
         try {
            CurrentSheetIndex = sheetIndex;

            Excel.Worksheet sheet = _workbookManager.Application.Worksheets[sheetIndex] as Excel.Worksheet;

            DTEdit dtEdit = GetMatrix(sheetIndex);
            {
               for (int j = 0; j < DTEdit.ColumnsCount; j++) {
                  int column = FirstDTColumn + j;
                  DTGridDescriptor descr = GetDescriptor(sheet.GetRange(FirstDTRow, column));
                  DTDefinition def = dtEdit.GetDefinition(descr);
                  if (def != null) {
                     DTExpressionDefinition exprDef = def.ExpressionDefinition;
                     int i = 0;
                     foreach (IlrDTExpressionPlaceHolder plh in exprDef.PlaceHolders) {
                        if (IsDataValidation(exprDef, i)) {
                           Excel.Range range = sheet.GetRange(FirstDTRow + DTEdit.HeaderRowSpan,
                                                              FirstDTRow + DTEdit.HeaderRowSpan + DTEdit.DataSourceCount -
                                                              1,
                                                              column + i, column + i);
                           if (range.Validation != null)
                              range.Validation.Delete();
                        }
                        i++;
                     }
                     DTMatrix.Cell cell = DTEdit.Matrix.GetCell(descr);
                     j += cell.ColumnSpan - 1;
                  }
               }
            }
         } catch (Exception exc) {
            _workbookManager.AddIn.ReportError(RsoAddInMessages.GetString("RsoDialogCaption"), exc.Message, exc.StackTrace);
         } finally {
            CurrentSheetIndex = currentIndex;
         }
      }

      void UpdateDynamicDomains(int sheetIndex) {
         UpdateDataValidation(sheetIndex, true);
      }

      /// <summary>
      /// Walks the sheet's definitions like RemoveDataValidation, but rebuilds the validation list
      /// of each parameter with standard values. The previous current sheet is restored afterwards
      /// and errors are reported.
      /// </summary>
      internal void UpdateDataValidation(int sheetIndex, bool onlyDynamicDomains ) {
         Excel.Worksheet sheet = _workbookManager.Application.Worksheets[sheetIndex] as Excel.Worksheet;
         int currentIndex = CurrentSheetIndex;
         try {
            CurrentSheetIndex = sheetIndex;

            DTEdit dtEdit = GetMatrix(sheetIndex);
            {
               for (int j = 0; j < DTEdit.ColumnsCount; j++) {
                  DTGridDescriptor descr = GetDescriptor(sheet.GetRange(FirstDTRow, FirstDTColumn + j));
                  DTDefinition def = dtEdit.GetDefinition(descr);
                  if (def != null) {
                     DTExpressionDefinition exprDef = def.ExpressionDefinition;
                     for (int i = 0; i < exprDef.PlaceHolders.Count; i++) {
                        if(IsDataValidation(exprDef, i)) {
                           UpdateCellsFormat(sheet, FirstDTColumn + j, exprDef, i);
                        }
                     }
                     DTMatrix.Cell cell = DTEdit.Matrix.GetCell(descr);
                     j += cell.ColumnSpan - 1;
                  }
               }
            }
         } catch (Exception exc) {
            _workbookManager.AddIn.ReportError(RsoAddInMessages.GetString("RsoDialogCaption"), exc.Message, exc.StackTrace);
         } finally {
            CurrentSheetIndex = currentIndex;
         }
      }

      internal void UpdateCellsFormat(Excel.Range range, bool condition, bool header) {
         RemoveCellsFormat(range, condition, header);
      }

      void UpdateCellsFormat(Excel.Worksheet sheet, int excelColumnIndex, DTExpressionDefinition exprDefinition, int parameterNb) {
         UpdateCellsFormat(sheet, excelColumnIndex, exprDefinition, parameterNb, false);
      }

      /// <summary>
      /// Deletes the parameter column's body validation, sets its number format when the definition
      /// is new, and when the converter offers standard values convertible from text, adds a list
      /// validation joined by Excel's list separator, e.g. A, B and C give "A,B,C" with a comma
      /// separator. Blank cells stay allowed; any error is ignored.
      /// </summary>
      void UpdateCellsFormat(Excel.Worksheet sheet, int excelColumnIndex, DTExpressionDefinition exprDefinition, int parameterNb,
                             bool newColumnDefinition) {
         IlrDTExpressionPlaceHolder plh = exprDefinition.PlaceHolders[parameterNb];

         TypeConverter converter = new DTExpressionParameterConverter(new DTExpressionParameterInfo(exprDefinition, null, parameterNb));

         try {
            Excel.Range range = sheet.GetRange(FirstDTRow + DTEdit.HeaderRowSpan,
                                               FirstDTRow + DTEdit.HeaderRowSpan + DTEdit.DataSourceCount - 1,
                                               excelColumnIndex + parameterNb, excelColumnIndex + parameterNb);

            if (range.Validation != null)
               range.Validation.Delete();

            // Set the cell format in any cases
            if (newColumnDefinition) {
               Worksheet.ArgCell.ArgDataType dataType = Worksheet.ArgCell.ComputeType(plh);
               range.NumberFormat = NumberFormatProperties.GetNumberFormatAttribute(dataType);
            }

            if (!(converter.GetStandardValuesSupported() && converter.CanConvertFrom(typeof(string)))) return;

            CultureInfo ci = Settings.RuleCulture;

            // Generate the values from the StandardValues collection
            StringBuilder sb = new StringBuilder();
            int index = 0;
            foreach (object o in converter.GetStandardValues()) {
               string s = converter.ConvertToString(null, ci, o);
               if (s != null) {
                  if (index > 0) {
                     sb.Append(International.GetValue(
                              XlApplicationInternational.xlListSeparator));
                  }
                  sb.Append(s);
                  index++;
               }
            }

            if (range.Validation != null) {
               range.Validation.Add(XlDVType.xlValidateList,
                                    XlDVAlertStyle.xlValidAlertStop,
                                    XlFormatConditionOperator.xlEqual,
                                    sb.ToString(), // Formula1
                                    missing); // Formula2

               // Set this option to allow user to erase value
               range.Validation.IgnoreBlank = true;
            }

         } catch {
         }
      }

      /// <summary>
      /// Resets body cells, dropping their validation, and header cells of the column span to the
      /// default condition or action styles.
      /// </summary>
      internal void RemoveColumnCellsFormat(Excel.Range column, bool condition) {
         Excel.Range range = column.Worksheet.GetRange(FirstDTRow + DTEdit.HeaderRowSpan,
                                                       FirstDTRow + DTEdit.HeaderRowSpan + DTEdit.DataSourceCount - 1,
                                                       column.Column, column.Column + column.ColumnCount()  - 1);
         RemoveCellsFormat(range, condition, false);

         range = range.Worksheet.GetRange(FirstDTRow,
                                                       FirstDTRow + DTEdit.HeaderRowSpan - 1,
                                                       column.Column, column.Column + column.ColumnCount() - 1);
         RemoveCellsFormat(range, condition, true);
      }


      internal void RemoveCellsFormat(Excel.Range cells, bool condition, bool header) {
         if (!header) {
            if (cells.Validation != null)
               cells.Validation.Delete();
         }

         SetDefaultDTStyle(cells, condition, header);
      }

      /// <summary>
      /// Condition styling starts at the first condition column whose merged cell begins on
      /// firstRow; all action columns get the action style.
      /// </summary>
      internal void RemoveRowCellsStyle(Excel.Worksheet sheet, int firstRow, int lastRow, int column) {
         for (int i = FirstDTColumn; i < FirstActionColumn; i++) {
            if (sheet.GetMergedRange(firstRow, i).Row == firstRow) {
               Excel.Range range = sheet.GetRange(firstRow, lastRow, i, FirstActionColumn - 1);
               SetDefaultDTStyle(range, true, false);
               break;
            }
         }
         Excel.Range actionRange = sheet.GetRange(firstRow, lastRow, FirstActionColumn, LastDTColumn);
         SetDefaultDTStyle(actionRange, false, false);
      }

      /// <summary>
      /// Applies Normal and then the named DT style; failures are ignored.
      /// </summary>
      internal void SetDefaultDTStyle(Excel.Range cells, bool condition, bool header) {
         try {
            if (header) {
               cells.Style = ErrorStyles.GetExcelStyle(_workbookManager.Workbook, "Normal");
               cells.Style = ErrorStyles.GetExcelStyle(_workbookManager.Workbook, condition ? "DT Header1" : "DT Header2");
            } else {
               cells.Style = ErrorStyles.GetExcelStyle(_workbookManager.Workbook, "Normal");
               cells.Style = ErrorStyles.GetExcelStyle(_workbookManager.Workbook, condition ? "Condition" : "Action");
            }
         } catch {

         }
      }

      /// <summary>
      /// Returns null for whole-row, whole-column or multi-column selections, otherwise the
      /// expression text at the first selected cell.
      /// </summary>
      internal IlrDTExpressionText GetSelectedExpression(Excel.Range selection) {
         DTGridDescriptor descr = null;
         if (!(selection.IsFullRowSelected() ||
               selection.IsFullColumnSelected() ||
               selection.IsMultipleDTColumnSelected(GetDTArea(selection.Worksheet)))) {
            Excel.Range range = selection.Cells[1, 1] as Excel.Range;
            descr = GetDescriptor(range);
         }
         if (descr == null) return null;

         return DTEdit.GetExpressionText(descr);
      }

      /// <summary>
      /// Header selections set the definition's text (row -1), body cells the text of their row.
      /// The change runs with the internal flag set, so OnExpressionChanged ignores the event and
      /// the matching handler is called directly here.
      /// </summary>
      internal void SetExpressionText(Excel.Range selection, string newText) {
         DTGridDescriptor descr = GetDescriptor(selection);
         int rowIndex = -1;
         if (descr is DTCellDescriptor)
            rowIndex = ((DTCellDescriptor) descr).RowIndex;
         else if (descr is DTColumnDescriptor)
            rowIndex = -1;
         DTDefinition definition = DTEdit.GetDefinition(descr);
         IDTColumn column = GetColumn(definition);

         bool savedModif = _workbookManager.IsInternalModification;
         bool savedScreenUpdating = _workbookManager.Application.ScreenUpdating;
         try {
            _workbookManager.IsInternalModification = true;
            column.SetExpressionText(rowIndex, newText);
            if (rowIndex == -1)
               OnDefinitionExpressionChanged(definition);
            else
               OnConditionChanged(definition, true);
         } finally {
            _workbookManager.IsInternalModification = savedModif;
            _workbookManager.Application.ScreenUpdating = savedScreenUpdating;
         }
      }


      /// <summary>
      /// Grid of coordinate strings built by UpdateMatrixRelation, indexed by body row and table
      /// column.
      /// </summary>
      internal string[][] MatrixRelations {
         get {
            return _matrixRel;
         }
      }

      /// <summary>
      /// At least 1, otherwise the definition's parameter count.
      /// </summary>
      internal int GetParametersCount(DTColumnDescriptor desc) {
         int count = 1;
         if (desc != null) {
            DTDefinition definition = DTEdit.GetDefinition(desc);
            if (definition != null && definition.ExpressionDefinition != null && definition.ExpressionDefinition.PlaceHolders != null) {
               count = Math.Max(definition.ExpressionDefinition.PlaceHolders.Count, count);
            }
         }

         return count;
      }

      // Public interface

      internal CustomXMLNode CreateNewDecisionTable(RuleArtifactType type, Excel.Worksheet sheet, int copiedDTSheetIndex, bool copyValues) {
         // A negative source index starts from the initial document; otherwise the source sheet's
         // table is copied, with or without its values.
         DTDocument doc = copiedDTSheetIndex < 0 ? CreateInitialDocument() : GetMatrix(copiedDTSheetIndex).Document;
         return CreateSheetNode(type, sheet, doc, copyValues);
      }

      /// <summary>
      /// Clones the template's table, turns locking on and copies it with its values.
      /// </summary>
      internal CustomXMLNode CreateNewDecisionTable(RuleArtifactTemplate template, Excel.Worksheet sheet) {

         RuleArtifactType type = template.Artifact.ArtifactType;
         DTDocument doc = (DTDocument)((DTDocument)template.Definition).Clone();
         doc.ApplyLocking = true;
         CustomXMLNode result = CreateSheetNode(type, sheet, doc, true);
         
         return result;
      }

      #region IDTable Members

      /// <summary>
      /// Several IDTable members below return fixed values, fresh descriptors or do nothing.
      /// </summary>
      public object GetEditorResource(string name) {
         return null;
      }

      public bool CategoryModeEnabled {
         get {
            return false;
         }
      }

      public int ConditionColumnCount {
         get {
            return DTEdit.ConditionCount;
         }
      }

      /// <summary>
      /// Table column index of a definition: conditions keep their index, actions follow all
      /// conditions.
      /// </summary>
      public IDTColumn GetColumn(DTDefinition definition) {
         int col = definition.DefinitionIndex;
         if (definition is DTActionDefinition)
            col += ConditionColumnCount;
         DTColumnDescriptor descr = new DTColumnDescriptor(col);
         return new ExcelDTColumn(this, DTEdit, descr);
      }

      internal DTDefinition GetColumnDefinition(Excel.Range range) {
         DTColumnDescriptor descr = GetDescriptor(range.Worksheet, FirstDTRow, range.Column) as DTColumnDescriptor;
         if (descr != null)
            return DTEdit.GetDefinition(descr);

         return null;
      }

      /// <summary>
      /// Column counts across conditions and actions; the action is taken from its row's action set
      /// after subtracting the condition count.
      /// </summary>
      public DTAction GetActionAt(int row, int column) {
         DTActionSet actions = GetActionSetAt(row);
         return actions[column - ConditionColumnCount];
      }

      public DTActionSet GetActionSetAt(int row) {
         return DTEdit.GetActionSet(row);
      }

      /// <summary>
      /// Wraps a cell of the active sheet, passing row and column on as given.
      /// </summary>
      public IDTCell GetCellAt(int row, int column) {
         return new ExcelCell(this, _workbookManager.Application.ActiveSheet as Excel.Worksheet, row, column);
      }

      public IDTCell GetCell(DTCondition condition) {
         throw new NotSupportedException();
      }

      public DTDocument Document {
         get {
            if (DTEdit == null)
               return null;
            return DTEdit.Document;
         }
      }

      public bool IsEmptySelection(DTSelectionDescriptor sel) {
         return false;
      }

      /// <summary>
      /// Each read returns a new descriptor; assignments are ignored.
      /// </summary>
      DTSelectionDescriptor IDTable.Selection {
         get {
            return new ExcelSelectionDescriptor();
         }
         set {
         }
      }

      public void SelectColumns(int startColumn, int endColumn) {

      }

      public DTSelectionDescriptor GetSelectionDescriptor(int row0, int row1, int column0, int column1, int subCol0, int subCol1) {
         return new ExcelSelectionDescriptor();
      }

      public DTSelectionDescriptor CloneSelection() {
         return new ExcelSelectionDescriptor();
      }

      public void ClearDTSelection() {
      }

      public bool IsEditingTable {
         get {
            return ExcelUtilities.EditingCell;
         }
      }

      public void ValidateAndStopEditing() {
      }

      public void ShowHelp(string helpKeyword) {
         _workbookManager.AddIn.HelpRequested(helpKeyword);
      }

      public CommandManager CommandManager {
         get {
            return null;
         }
      }

      public void TableModelBeginUpdate() {

      }

      public void TableModelEndUpdate() {

      }

      #endregion

      #region Look and feel

      /// <summary>
      /// Look-and-feel values are fixed; their setters ignore the value.
      /// </summary>
      public System.Drawing.Font Font {
         get {
            return null;
         }
         set {
         }
      }

      public System.Drawing.Color ForeColor {
         get {
            return System.Drawing.Color.Black;
         }
         set {
         }
      }

      public System.Drawing.Color ConditionCellBackColor {
         get {
            return System.Drawing.Color.White;
         }
         set {
         }
      }

      public System.Drawing.Color ActionCellBackColor {
         get {
            return System.Drawing.Color.White;
         }
         set {
         }
      }

      #endregion

      /// <summary>
      /// Runs DoMigrateRuleDoc under the progress dialog with screen updating off and the internal
      /// flag set, restoring both and clearing the status bar afterwards. The maximum allows 20
      /// units per step, three per sheet plus two: 4 sheets give (3*4+2)*20 = 280. A notice follows
      /// when a migration was performed.
      /// </summary>
      void MigrateRuleDoc() {
         AddIn rsoAddIn = _workbookManager.AddIn;
         Excel.Application app = ILOG.Rules.Office.Excel.AddIn.Application;

         bool savedModif = _workbookManager.IsInternalModification;
         bool savedScreenUpdating = app.ScreenUpdating;
         try {
            _workbookManager.IsInternalModification = true;
            app.ScreenUpdating = false;
            app.StatusBar = RsoAddInMessages.GetString("ScanningRuleDocument.StatusBarMessage");

            ProgressDialog progressDialog = rsoAddIn.ProgressDialog;
            progressDialog.Message = RsoAddInMessages.GetString("ScanningRuleDocument.StatusBarMessage");
            // For each worksheet, there are 3 loading steps, plus loading the workbook
            int progressMax = (3 * GetSheetsCount() + 2) * 20;
            progressDialog.Start(ExcelUtilities.ApplicationHwnd, 0, progressMax, 0, OnMigrateRuleDoc);
         } catch (Exception e) {
            rsoAddIn.ReportException(e);
         } finally {
            _workbookManager.IsInternalModification = savedModif;
            app.ScreenUpdating = savedScreenUpdating;
            app.StatusBar = null;
         }

         if (_loadDataResult.MigrationPerformed) {
            string message = RsoAddInMessages.GetString("RuleDocMigrated.Message");

            rsoAddIn.ShowMessageIf(null, message, null,
                                   MessageBoxButtons.OK, MessageBoxIcon.Information,
                                   "ReportRuleDocMigrated", DialogResult.OK);
         }
      }

      void OnMigrateRuleDoc(object sender, EventArgs e) {
         DoMigrateRuleDoc();
      }

      /// <summary>
      /// For each sheet with a table: wraps its stored properties into a Properties element in the
      /// 3.0 table namespace, migrates the table, writes the migrated table and properties back,
      /// then rewrites the sheet's cells. Migrated is set only after all sheets are done; the
      /// dialog is stopped in every case.
      /// </summary>
      void DoMigrateRuleDoc() {
         
         ProgressDialog progressDialog = _workbookManager.AddIn.ProgressDialog;
         float nextProgress = 0;
         float increment = 0;
         // While the dialog runs each step adds 20, and the bar is raised in steps of a twentieth
         // of the maximum while it trails by more than that; with 280 the steps are 14, so the
         // first step leaves it at 14.
         if (progressDialog.InProgress) {
            nextProgress = progressDialog.ProgressValue;
            increment = 20;
         }
         if (progressDialog.InProgress) {
            nextProgress += increment;
            while (nextProgress - progressDialog.ProgressValue > progressDialog.ProgressMaximum / 20)
               progressDialog.IncrementProgress(progressDialog.ProgressMaximum / 20, null);
         }

         try {
            DocumentLoader loader = DocumentLoader.CreateDefaultLoader();
            loader.Environment = Environment;
            foreach (CustomXMLNode sheet in GetSheetNodes()) {
               DTDocument tmpDocument = new DTDocument(Environment);
               tmpDocument.CheckMode = DTCheckMode.ManualCheck;
               CustomXMLNode dtNode = sheet.Element("DecisionTable");
               if (dtNode != null) {
                  tmpDocument.LoadXml(dtNode.XML);

                  XmlElement propertiesElement = tmpDocument.CreateElement("Properties",
                     "http://schemas.ilog.com/Rules/3.0/DecisionTable");

                  // The artifact's properties are looked up in the document data part by the
                  // sheet's Uuid.
                  Guid guid = new Guid(sheet.Element("Uuid").Text);
                  CustomXMLNode propertiesNode = GetPropertiesNode(guid);
                  foreach (CustomXMLNode propertyNode in propertiesNode.ChildNodes) {
                     try {
                        if (propertyNode.NodeType != MsoCustomXMLNodeType.msoCustomXMLNodeElement)
                           continue;
                        XmlElement propElement = tmpDocument.CreateElement(propertyNode.BaseName,
                                                                           "http://schemas.ilog.com/Rules/1.1/Properties");
                        propElement.InnerXml = propertyNode.Text;
                        propertiesElement.AppendChild(propElement);
                     } catch (Exception) {
                     }
                  }
                  if (tmpDocument.DocumentElement != null)
                     tmpDocument.DocumentElement.InsertBefore(propertiesElement, tmpDocument.DocumentElement.FirstChild);

                  DocumentLoaderResult loaderResult = loader.Migrate(tmpDocument);
                  if (progressDialog.InProgress) {
                     nextProgress += increment;
                     while (nextProgress - progressDialog.ProgressValue > progressDialog.ProgressMaximum / 20)
                        progressDialog.IncrementProgress(progressDialog.ProgressMaximum / 20, null);
                  }
                  if (loaderResult.Succeeded && loaderResult.MigrationPerformed) {
                     sheet.ReplaceChildSubtree(loaderResult.Document.DocumentElement.OuterXml, dtNode);

                     XmlNamespaceManager nsmgr = new XmlNamespaceManager(loaderResult.Document.NameTable);
                     nsmgr.AddNamespace("dt", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
                     string propertiesXPath = string.Format("//{0}:{1}/{0}:{2}", 
                        "dt", 
                        "DecisionTable", 
                        "Properties");
                     // The migrated Properties element is found in the loader's result through its
                     // own namespace manager.
                     XmlElement newPropertiesElement = (XmlElement)loaderResult.Document.SelectSingleNode(propertiesXPath, nsmgr);
                     CustomXMLNode sheetNode = (CustomXMLNode)propertiesNode.Parent; // WorksheetDataNode parent

                     // The migrated properties replace the old Properties node. The new node is
                     // the last child, where it was appended.
                     sheetNode.RemoveChild(propertiesNode);
                     sheetNode.AppendChildNode("Properties", "http://schemas.ilog.com/Rules/7.0/DecisionTable",
                        MsoCustomXMLNodeType.msoCustomXMLNodeElement, null);
                     propertiesNode = sheetNode.LastChild;
                     foreach (XmlNode propNode in newPropertiesElement.ChildNodes) {
                        if (propNode.NodeType == XmlNodeType.Element) {
                           sheetNode.OwnerPart.AddNode(propertiesNode, propNode.Name,
                                                       "http://schemas.ilog.com/Rules/1.1/Properties", null, MsoCustomXMLNodeType.msoCustomXMLNodeElement, propNode.InnerXml);
                        }
                     }
                  }
                  if (progressDialog.InProgress) {
                     nextProgress += increment;
                     while (nextProgress - progressDialog.ProgressValue > progressDialog.ProgressMaximum / 20)
                        progressDialog.IncrementProgress(progressDialog.ProgressMaximum / 20, null);
                  }
                  if (loaderResult.Succeeded && loaderResult.MigrationPerformed) {
                     // After migrating, the sheet's table is selected, its sheet is made the
                     // active one (UpdateAllData writes to the active sheet) and the table is
                     // rewritten into the cells.
                     CurrentSheetIndex = Convert.ToInt32(sheet.GetAttribute("id"));
                     ((Excel.Worksheet) _workbookManager.Application.Worksheets[CurrentSheetIndex]).Activate();
                     UpdateAllData();
                  }
                  if (progressDialog.InProgress) {
                     nextProgress += increment;
                     while (nextProgress - progressDialog.ProgressValue > progressDialog.ProgressMaximum / 20)
                        progressDialog.IncrementProgress(progressDialog.ProgressMaximum / 20, null);
                  }
               }
            }
            if (progressDialog.InProgress) {
               nextProgress += increment;
               while (nextProgress - progressDialog.ProgressValue > progressDialog.ProgressMaximum / 20)
                  progressDialog.IncrementProgress(progressDialog.ProgressMaximum / 20, null);
            }
            Migrated = true;

         } finally {
            _workbookManager.AddIn.ProgressDialog.Stop(true);
         }
      }

      /// <summary>
      /// Fills the coordinate grid: each visited body cell stores its cell Index at the position
      /// relative to the first data row and first table column; the written text is not used.
      /// </summary>
      sealed class RelationCellWriter : Worksheet.IndexedCellWriter {

         readonly string[][] _rels;
         readonly int _deltaRow;
         readonly int _deltaColumn;

         public RelationCellWriter(string[][] rels, int firstExcelRow, int firstExcelColumn) {
            _rels = rels;
            _deltaRow = firstExcelRow - 1; // will be changed if newlines are parsed from data
            // Column 1 leaves the offset at 0, the same as firstExcelColumn - 1.
            if (firstExcelColumn > 1)
               _deltaColumn = firstExcelColumn - 1;
         }

         public override void Write(string value) {
            _rels[CurrentRow - 1 - _deltaRow][CurrentColumn - 1 - _deltaColumn] = ActualCell.Index;
         }
      }

      /// <summary>
      /// Writes traversed table cells into the sheet, merging spans and keeping user formulas and
      /// styles; merge changes run with the internal-modification flag set.
      /// </summary>
      internal sealed class CellWriter : Worksheet.IndexedCellWriter {
         readonly Excel.Worksheet _currentSheet;
         readonly WorkbookStore _workbookStore;

         public CellWriter(Excel.Worksheet currentSheet, WorkbookStore workbookStore) {
            _currentSheet = currentSheet;
            _workbookStore = workbookStore;
         }

         public override void Write(string value) {

            WorkbookManager workbookManager = _workbookStore._workbookManager;
            bool saveModif = workbookManager.IsInternalModification;

            Worksheet.ArgCell argCell = ActualCell as Worksheet.ArgCell;
            // Placeholder cells with a negative argument index only merge their span, and only
            // when the merged area at that position starts there.
            if (argCell != null && argCell.ArgIndex < 0) {
               int fromRow = CurrentRow;
               int fromColumn = CurrentColumn;
               try {// Perform lazy quick check
                  Excel.Range tlCell = _currentSheet.GetMergedRange(fromRow, fromColumn);

                  if (tlCell.Row == fromRow && tlCell.Column == fromColumn) {
                     workbookManager.IsInternalModification = true;
                     Excel.Range range = _currentSheet.Range[ComputeAddress(fromRow, fromColumn),
                                                          ComputeAddress(fromRow + CurrentRowSpan - 1,
                                                                         fromColumn + CurrentColumnSpan - 1)];

                     Merge(range);
                  }
               } finally {
                  workbookManager.IsInternalModification = saveModif;
               }

               return;
            }

            // Do not write fake cells from headers

            Worksheet.HeaderArgCell headerArgCell = ActualCell as Worksheet.HeaderArgCell;
            if (headerArgCell != null && headerArgCell.ArgIndex < 0)
               return;

            try {
               int fromRow = CurrentRow;
               int fromColumn = CurrentColumn;
               Excel.Range rangeWrap = _currentSheet.GetMergedRange(fromRow, fromColumn);

               object oldValue = ((Excel.Range) rangeWrap[1, 1]).Formula;
               object oldStyle = rangeWrap.Style;
               // When the existing merge does not match the cell's position and span, the span is
               // unmerged, cleared, written at its top-left and merged again; a matching merge is
               // rewritten in place.
               if (rangeWrap.Row != fromRow || rangeWrap.Column != fromColumn ||
                   rangeWrap.Rows.Count != CurrentRowSpan || rangeWrap.Columns.Count != CurrentColumnSpan) {
                  workbookManager.IsInternalModification = true;
                  Excel.Range range = _currentSheet.Range[ComputeAddress(fromRow, fromColumn),
                                                          ComputeAddress(fromRow + CurrentRowSpan - 1,
                                                                         fromColumn + CurrentColumnSpan - 1)];
                  range.UnMerge();

                  range.Value2 = null;
                  SetNewValue((Excel.Range) range[1, 1], value);
                  Merge(range);
                  rangeWrap = range;
               } else if ((bool) rangeWrap.MergeCells) {
                  rangeWrap.UnMerge();
                  Excel.Range range = rangeWrap.Cells[1, 1] as Excel.Range;
                  SetNewValue(range, value);
                  Merge(rangeWrap);
               } else {
                  SetNewValue(rangeWrap, value);
               }

               // A formula in the cell before writing is put back over the new value, and the
               // previous style is restored.
               if (oldValue != null && oldValue.ToString().StartsWith("=")) {
                  ((Excel.Range) rangeWrap[1, 1]).Formula = oldValue;
               }
               if (oldStyle != null) {
                  rangeWrap.Style = oldStyle;
               }
            } catch (Exception err) {
               workbookManager.AddIn.OnException(err);
            } finally {
               workbookManager.IsInternalModification = saveModif;
            }
         }

         /// <summary>
         /// After merging, the top-left cell's list validation is deleted and added again over the
         /// whole merged range with the same formula; errors are ignored.
         /// </summary>
         static void Merge(Excel.Range cellRange) {
            cellRange.Merge(false);

            try {
               Excel.Validation validation = (cellRange[1, 1] as Excel.Range).Validation;
               if (validation != null) {
                  string s = validation.Formula1;
                  cellRange.Validation.Delete();
                  cellRange.Validation.Add(XlDVType.xlValidateList,
                                           XlDVAlertStyle.xlValidAlertStop,
                                           XlFormatConditionOperator.xlEqual,
                                           s, // Formula1
                                           System.Type.Missing); // Formula2
               }
            } catch {
            }
         }
         /// <summary>
         /// The traversal's number format is applied when set; otherwise the cell's format is
         /// cleared unless it is already the Text format. The value is written last.
         /// </summary>
         void SetNewValue(Excel.Range range, string value) {

            string newNumFormat = NumberFormat;
            if (!String.IsNullOrEmpty(newNumFormat)) {
               range.NumberFormat = newNumFormat;
            } else {
               string oldNumFormat = range.NumberFormat != null ? range.NumberFormat.ToString() : "";
               if (!oldNumFormat.Equals(NumberFormatProperties.GetNumberFormatAttribute(Worksheet.ArgCell.ArgDataType.Text)))
                  range.NumberFormat = null;
            }
            range.Value2 = value;
         }

      }
      /// <summary>
      /// Error message that also carries a detail text.
      /// </summary>
      class ExcelErrorMessages : ErrorMessage {
         readonly string _errorDetail;

         public ExcelErrorMessages(ErrorMessageSeverity severity, string errorMsg, string errorDetail)
            : base(severity, null, errorMsg) {
            _errorDetail = errorDetail;
         }

         public string ErrorDetail {
            get {
               return _errorDetail;
            }
         }
      }

      /// <summary>
      /// Collects schema validation errors with line and position when known; warnings reach the
      /// handler but are not kept. GetErrorDetails joins the errors one per line, or returns null
      /// when there are none.
      /// </summary>
      private class XmlValidator {
         private readonly List<ErrorMessage> _errors;
         public XmlValidator() {
            _errors = new List<ErrorMessage>();
         }

         public XmlReaderSettings CreateReaderSettings() {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.IgnoreComments = true;
            readerSettings.IgnoreWhitespace = true;
            readerSettings.ValidationType = ValidationType.Schema;
            readerSettings.ValidationFlags = System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;
            readerSettings.ValidationEventHandler += OnValidate;
            return readerSettings;
         }

         private void OnValidate(object sender, System.Xml.Schema.ValidationEventArgs e) {
            if (e.Severity == System.Xml.Schema.XmlSeverityType.Error) {

               string errorDetails;
               if (e.Exception != null) {
                  errorDetails = string.Format(CultureInfo.InvariantCulture, "{0} ({1},{2})",
                                               e.Message, e.Exception.LineNumber, e.Exception.LinePosition);
               } else {
                  errorDetails = e.Message;
               }
               _errors.Add(new ErrorMessage(ErrorMessageSeverity.Error, string.Empty, errorDetails));
            }
         }

         public List<ErrorMessage> Errors {
            get { return _errors; }
         }

         public string GetErrorDetails() {
            if (_errors.Count > 0) {

               StringBuilder sb = new StringBuilder(1024);
               foreach (ErrorMessage error in _errors) {
                  if (sb.Length > 0) {
                     sb.Append(System.Environment.NewLine);
                  }
                  sb.Append(error.MessageText);
               }
               return sb.ToString();
            }
            return null;
         }
      }

      /// <summary>
      /// Selection descriptor whose real end sub-column is always 0.
      /// </summary>
      class ExcelSelectionDescriptor : DTSelectionDescriptor {
         public override int RealEndSubColumn {
            get { return 0; }
         }
      }
   }
}
