/*
 * Keeps an Excel workbook, its custom XML data part and the in-memory rule model in step with each
 * other. Register hooks three event sources: rule-model changes are copied into the XML store, XML
 * node inserts, replaces and deletes are copied back onto rule artifact properties, and worksheet
 * moves, renames and cell edits update both the store and the decision-table edit model. Two
 * boolean guards, set around each write, stop a change from echoing back through the opposite
 * handler. Worksheet edits run with the manager's IsInternalModification flag raised, and errors
 * found along the way are collected in Errors and reported once per change event.
 */
namespace ILOG.Rules.Office.Excel.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text;
    using System.Xml;
    using ILOG.Rules.ComponentModel;
    using ILOG.Rules.Dt.Model.Expression;
    using ILOG.Rules.Dtx;
    using ILOG.Rules.Dtx.RuleTeamServer;
    using ILOG.Rules.Model;
    using ILOG.Rules.Office.Common;
    using ILOG.Rules.Office.Common.Data;
    using ILOG.Rules.Office.Excel.Data;
    using ILOG.Rules.Office.Excel.Utilities;
    using ILOG.Rules.Xml;
    using Microsoft.Office.Core;
    using MsExcel = Microsoft.Office.Interop.Excel;
    using ILOG.Rules.Utilities;

    /// <summary>
    /// Workbook Controller
    /// </summary>
    internal class WorkbookController : WorkbookServiceBase
    {
        /// <summary>
        /// Workbook Controller constructor
        /// </summary>
        /// <param name="workbookManager"></param>
        public WorkbookController(WorkbookManager workbookManager)
            : base(workbookManager)
        {
            // Starts empty; OnCellModified appends to it and OnWorksheetChanged shows and clears
            // it at the end of each change event.
            Errors = new List<ErrorMessage>();
        }

        /// <summary>
        /// True while this controller is writing property text into the XML data part, so the XML
        /// insert, replace and delete handlers ignore the events raised by that write.
        /// </summary>
        bool _updatingDocumentStore;

        /// <summary>
        /// True while this controller is pushing XML values onto rule artifact properties, so
        /// OnDocumentElementPropertyChanged does not write the same value back into the XML part.
        /// </summary>
        bool _updatingDocumentModel;

        /// <summary>
        /// Listens to the rule model, to the document data part and to the worksheets of the
        /// workbook.
        /// </summary>
        public override void Register()
        {
            // Subscriptions here must be matched one for one in Dispose, which removes exactly the
            // same handlers from the same sources.
            WorkbookModel model = WorkbookManager.WorkbookModel;
            model.ModelChanged += OnDocumentModelChanged;
            model.ElementPropertyChanged += OnDocumentElementPropertyChanged;
            CustomXMLPart dataPart = WorkbookManager.WorkbookStore.DocumentDataPart;
            // Without a data part there are no XML events to follow, and only the model and
            // worksheet handlers are attached.
            if (dataPart != null)
            {
                dataPart.NodeAfterInsert += OnDocumentDataPartNodeInserted;
                dataPart.NodeAfterReplace += OnDocumentDataNodeReplaced;
                dataPart.NodeAfterDelete += OnDocumentDataPartNodeAfterDelete;
            }
            WorkbookManager.WorksheetIndexChanged += OnWorksheeIndexChanged;
            WorkbookManager.WorksheetNameChanged += OnWorksheetNameChanged;
            WorkbookManager.WorksheetChanged += OnWorksheetChanged;
        }

        /// <summary>
        /// Undoes the subscriptions made in <see cref="Register"/>.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // On the finalizer path nothing is unhooked.
            if (!disposing)
                return;
            WorkbookModel model = WorkbookManager.WorkbookModel;
            // The model is checked for null here, unlike in Register.
            if (model != null)
            {
                model.ModelChanged -= OnDocumentModelChanged;
                model.ElementPropertyChanged -= OnDocumentElementPropertyChanged;
            }
            CustomXMLPart dataPart = WorkbookManager.WorkbookStore.DocumentDataPart;
            if (dataPart != null)
            {
                dataPart.NodeAfterInsert -= OnDocumentDataPartNodeInserted;
                dataPart.NodeAfterReplace -= OnDocumentDataNodeReplaced;
                dataPart.NodeAfterDelete -= OnDocumentDataPartNodeAfterDelete;
            }
            WorkbookManager.WorksheetIndexChanged -= OnWorksheeIndexChanged;
            WorkbookManager.WorksheetNameChanged -= OnWorksheetNameChanged;
            WorkbookManager.WorksheetChanged -= OnWorksheetChanged;
        }
        #region Document Model Events & Update

        /// <summary>
        /// Handler that responds to a change to the rule model.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        void OnDocumentModelChanged(RuleModel sender, RuleModelChangedEventArgs e)
        {
            // Undo and redo already restore the store's own state, so replaying the add or remove
            // here would apply the change twice.
            if (((WorkbookModel)sender).InUndoRedo)
                return;

            // Only workbook elements have a place in the store; other rule model elements are
            // ignored.
            RuleWorkbookElement element = e.Element as RuleWorkbookElement;

            if (element != null)
            {
                if (e.Action == RuleModelChangeAction.ElementAdded)
                {

                    // Add branch
                    WorkbookManager.WorkbookStore.AddElement(element);

                    // Called only after the element has been added to the store, because it reads
                    // the new table's size from the store.
                    OnInsertDecisionTable(element);
                }
                else if (e.Action == RuleModelChangeAction.ElementRemoved)
                    // Remove branch
                    WorkbookManager.WorkbookStore.RemoveElement(element, 0);
            }
        }

        /// <summary>
        /// Decision table insertion.
        /// </summary>
        /// <param name="element"></param>
        static void OnInsertDecisionTable(RuleWorkbookElement element)
        {
            // Inserts blank rows on the active sheet so that a newly added decision table has
            // space and does not overwrite cells below it.
            WorkbookManager manager = element.WorkbookManager;

            // If duplicate table, do not go further
            if (manager.CopiedWorksheet != null)
                return;

            WorkbookStore store = manager.WorkbookStore;

            MsExcel.Worksheet fakeWorksheet = manager.Application.ActiveSheet as MsExcel.Worksheet;

            if (fakeWorksheet != null)
            {
                store.GetMatrix(fakeWorksheet.Index);
                // The rectangle's Y and Height give the table's first row and row count. For
                // example, Y = 3 and Height = 4 select rows 3 to 6 in column X, and inserting
                // their entire rows pushes the existing content down by four rows.
                System.Drawing.Rectangle rect = manager.WorkbookStore.GetDTSizes(fakeWorksheet.Index);
                MsExcel.Range range = fakeWorksheet.GetRange(rect.Y, rect.Y + rect.Height - 1, rect.X, rect.X);
                range.EntireRow.Insert(MsExcel.XlDirection.xlDown, Type.Missing);
            }
        }

        /// <summary>
        /// Handler that responds to a change to a rule artifact.  (Change is pushed to document model.)
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        void OnDocumentElementPropertyChanged(object sender, ExtPropertyChangedEventArgs e)
        {
            // Changes made while applying XML values to the model are skipped, which closes the
            // loop, and the "Error" property is never copied into the store.
            if (_updatingDocumentModel || e.PropertyName == "Error")
                return;

            // Determine whether XML node for property exists.  Create if not.

            RuleWorkbookElement element = sender as RuleWorkbookElement;

            if (element != null)
            {
                WorkbookStore store = WorkbookManager.WorkbookStore;

                // The property name is turned into an XML name and namespace, which locate the
                // property's node under the element's node in the store.
                XmlQualifiedName qualifiedName = XmlRuleUtilities.GetQualifiedName(e.PropertyName);
                CustomXMLNode node = store.GetPropertyNode(element, qualifiedName.Name, qualifiedName.Namespace);
                // The value is written in invariant culture so that OnNewCustomXMLNode can read it
                // back with ConvertFromInvariantString whatever the user's locale is.
                string text = element.GetPropertyAsString(e.PropertyName, CultureInfo.InvariantCulture);

                try
                {
                    // The flag is raised before the XML write because writing the text or creating
                    // the node fires the data part's events; the finally block clears it even if
                    // the write throws.
                    _updatingDocumentStore = true;

                    // A property that has never been stored gets a new node; otherwise only the
                    // text of the existing node is replaced.
                    if (node == null)
                    {
                        store.CreatePropertyNode(element, qualifiedName.Name, qualifiedName.Namespace, text);
                    }
                    else
                    {
                        node.Text = text;
                    }
                }
                finally
                {
                    _updatingDocumentStore = false;
                }
            }
        }

        /// <summary>
        /// Handler that responds to a node replaced event to a data part in the document.
        /// </summary>
        /// <param name="oldNode">The replaced node.</param>
        /// <param name="newNode">The new node.</param>
        /// <param name="inUndoRedo">Whether the change comes from an undo or redo.</param>
        void OnDocumentDataNodeReplaced(CustomXMLNode oldNode, CustomXMLNode newNode, bool inUndoRedo)
        {
            // A replace is treated like an insert of the new node; the old node is not looked at.
            OnNewCustomXMLNode(newNode);
        }

        /// <summary>
        /// Handler that responds to a node inserted event to a data part in the document.
        /// </summary>
        /// <param name="newNode">The inserted node.</param>
        /// <param name="inUndoRedo">Whether the change comes from an undo or redo.</param>
        void OnDocumentDataPartNodeInserted(CustomXMLNode newNode, bool inUndoRedo)
        {
            // Insert and replace share one path, so an edit made directly in the XML part reaches
            // the model the same way in both cases.
            OnNewCustomXMLNode(newNode);
        }

        /// <summary>
        /// XML Data Part node deleted handler
        /// </summary>
        /// <param name="oldNode"></param>
        /// <param name="oldParentNode"></param>
        /// <param name="oldNextSibling"></param>
        /// <param name="inUndoRedo"></param>
        void OnDocumentDataPartNodeAfterDelete(CustomXMLNode oldNode, CustomXMLNode oldParentNode, CustomXMLNode oldNextSibling, bool inUndoRedo)
        {
            // Deletes caused by this controller's own writes are ignored.
            if (_updatingDocumentStore)
                return;

            // Only element nodes can stand for a property; removed text or attribute nodes are not
            // handled here.
            if (oldNode.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement)
            {
                CustomXMLNode propertyNode = oldNode;
                CustomXMLNode parentNode;

                // The node has already left the tree, so its former parent is passed in to decide
                // whether it was a property node and to find the node of the artifact that owned
                // it.
                if (WorkbookStore.IsPropertyNode(propertyNode, oldParentNode, out parentNode))
                {
                    RuleWorkbookElement ruleArtifact = WorkbookManager.WorkbookStore.GetRuleForNode(parentNode);
                    try
                    {
                        // The guard stops the property reset from writing a new XML node back into
                        // the store.
                        _updatingDocumentModel = true;

                        XmlQualifiedName qualifiedName = new XmlQualifiedName(propertyNode.BaseName, propertyNode.NamespaceURI);
                        // The descriptor is looked up with the qualified name's string form, the
                        // same form OnNewCustomXMLNode uses.
                        PropertyDescriptor pd = ruleArtifact.GetPropertyDescriptor(qualifiedName.ToString());
                        try
                        {
                            // Deleting a property's node returns the property to its default
                            // value; any exception from the lookup result or the reset is
                            // swallowed and the model stays as it was.
                            pd.ResetValue(ruleArtifact.Properties);
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        _updatingDocumentModel = false;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the text of an inserted or replaced XML property node onto the matching rule
        /// artifact property.
        /// </summary>
        void OnNewCustomXMLNode(CustomXMLNode newNode)
        {
            if (_updatingDocumentStore)
                return;

            CustomXMLNode propertyNode = null;

            // A changed text node stands for its parent element, so the parent is treated as the
            // property node.
            if (newNode.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeText)
            {
                propertyNode = newNode.ParentNode;
            }
            else if (newNode.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement)
            {
                // Nodes of any other type leave propertyNode null, and nothing is done.
                propertyNode = newNode;
            }

            CustomXMLNode parentNode;
            if (
                propertyNode != null
                && WorkbookStore.IsPropertyNode(propertyNode, out parentNode)
                )
            {
                // IsPropertyNode also returns the owning artifact's node, which is used here to
                // find the rule artifact itself.
                RuleWorkbookElement ruleArtifact = WorkbookManager.WorkbookStore.GetRuleForNode(parentNode);
                try
                {
                    _updatingDocumentModel = true;

                    XmlQualifiedName qualifiedName = new XmlQualifiedName(propertyNode.BaseName, propertyNode.NamespaceURI);
                    PropertyDescriptor pd = ruleArtifact.GetPropertyDescriptor(qualifiedName.ToString());
                    try
                    {
                        // The text is parsed with the property's own type converter in invariant
                        // culture, the same culture used when the value was written. Text that
                        // fails to parse is dropped by the empty catch, and the property keeps its
                        // old value.
                        object value = pd.Converter.ConvertFromInvariantString(null, propertyNode.Text);
                        pd.SetValue(ruleArtifact.Properties, value);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    _updatingDocumentModel = false;
                }
            }
        }
        #endregion

        #region Workbook's Events

        #region Worksheet's Events

        #region Worksheet's index changed
        /// <summary>
        /// Changes index of custom Xml model node according to the new workheet index.
        /// </summary>
        /// <param name="e"></param>
        void OnWorksheeIndexChanged(object sender, EventArgs e)
        {
            // Recomputes each sheet node's stored index after worksheets are moved, and removes
            // the store and model entries of rule sets whose sheet no longer matches any
            // worksheet.
            WorkbookStore workbookStore = WorkbookManager.WorkbookStore;
            // Collects the GUID of every sheet node still matched by a worksheet name; any node
            // whose Uuid is missing from this list belongs to a sheet that is gone or was replaced
            // by a copy.
            List<Guid> unchangedSheetGuids = new List<Guid>();
            int sheetIndex;
            
            // Conversion list between old index and new index
            Dictionary<int, int> indexMap = new Dictionary<int, int>();

            CustomXMLNode node;
            CustomXMLNode idAttribute;

            foreach (MsExcel.Worksheet ws in WorkbookManager.Workbook.Worksheets)
            {
                // Sheet nodes are matched by worksheet name here, because the stored index may
                // already be out of date.
                node = workbookStore.GetSheetNode(ws.Name);

                if (node != null)
                {
                    idAttribute = WorkbookStore.GetAttributeNode(node, "id");
                    sheetIndex = ws.Index;

                    if (idAttribute != null)
                    {
                        // Change index if moved
                        int oldIndex = Convert.ToInt32(idAttribute.NodeValue);
                        // The GUID is looked up with the stored index before that index is
                        // overwritten just below.
                        Guid sheetGuid = workbookStore.GetGuid(oldIndex);
                        unchangedSheetGuids.Add(sheetGuid);

                        if (oldIndex != sheetIndex)
                        {
                            // Change index only, don't replay display
                            idAttribute.NodeValue = sheetIndex.ToString();
                            // Only sheets whose position actually changed are put in the map.
                            indexMap.Add(oldIndex, sheetIndex);
                        }
                    }
                }
            }

            CustomXMLNodes sheetNodes = workbookStore.GetSheetNodes();

            // When every stored sheet node was matched, the counts are equal and no cleanup is
            // needed.
            if (unchangedSheetGuids.Count != sheetNodes.Count)
            {
                // Copy/paste of a worksheet
                List<CustomXMLNode> nodesToRemove = new List<CustomXMLNode>();
                foreach (CustomXMLNode ruleSetNode in sheetNodes)
                {
                    CustomXMLNode ruleSetIdNode = ruleSetNode.Element("Uuid");
                    // The Uuid text is parsed as a Guid, so each sheet node needs a readable Uuid
                    // element for this loop to work.
                    Guid ruleSetGuid = new Guid(ruleSetIdNode.Text);
                    if (! unchangedSheetGuids.Contains(ruleSetGuid))
                    {
                        // new guid, rule artifact in artifacts map
                        RuleWorkbookElement removedArtifact = WorkbookManager.WorkbookModel.AllArtifacts[ruleSetGuid] as RuleWorkbookElement;
                        if (removedArtifact != null)
                        {
                            // A missing or empty id falls back to index 0 for the map entry.
                            sheetIndex = 0;
                            idAttribute = WorkbookStore.GetAttributeNode(ruleSetNode, "id");
                            if (!string.IsNullOrEmpty(idAttribute.Text))
                            {
                                sheetIndex = Convert.ToInt32(idAttribute.Text);
                            }

                            // Remove from model, update DT edit collection
                            WorkbookManager.WorkbookModel.RemoveRuleArtifact(removedArtifact);

                            indexMap.Add(sheetIndex, -1);
                                                        
                            // Nodes are deleted after the loop ends so that the sheetNodes
                            // collection is not changed while it is being enumerated.
                            nodesToRemove.Add(ruleSetNode);
                        }
                    }
                }
                for (int i = 0; i < nodesToRemove.Count; i++)
                {
                    nodesToRemove[i].Delete();
                }
                nodesToRemove.Clear();
            }

            unchangedSheetGuids.Clear();

            // Update DT edit collection
            workbookStore.UpdateDTEditCollection(indexMap);
        }
        #endregion

        #region Worksheet's name changed

        /// <summary>
        /// Changes node name of custom Xml model according to the new workheet name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnWorksheetNameChanged(object sender, EventArgs e)
        {
            // Only a Worksheet sender is handled; the sheet node is then found by the sheet's
            // current index, not by its old name.
            MsExcel.Worksheet worksheet = sender as MsExcel.Worksheet;
            if (worksheet == null)
                return;

            CustomXMLNode node = WorkbookManager.WorkbookStore.GetSheetNode(worksheet.Index);

            if (node != null)
            {
                // Only the name attribute is updated; if the node has no such attribute the rename
                // is not recorded.
                CustomXMLNode nameAttribute = WorkbookStore.GetAttributeNode(node, "name");

                if (nameAttribute != null)
                {
                    //Change node name
                    nameAttribute.NodeValue = worksheet.Name;
                }
            }
        }
        #endregion

        #region Worksheet's change in Excel

        /// <summary>
        /// Error messages collected while one worksheet change is processed, shown together
        /// afterwards so a multi-cell edit gives at most one dialog.
        /// </summary>
        internal List<ErrorMessage> Errors
        {
            get; set;
        }

        /// <summary>
        /// Worksheet change handler. Intercepts modifications performed on the sheet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="range"></param>
        void OnWorksheetChanged(object sender, MsExcel.Range range)
        {
            // Do not intercept internal modifications
            if (sender == null || range == null)
                return;

            WorkbookManager manager = WorkbookManager;

            // Changes made by the add-in itself are not reinterpreted as user edits.
            if (manager.IsInternalModification)
                return;

            MsExcel.Worksheet sheet = sender as MsExcel.Worksheet;
            if (sheet == null)
                return;

            // The change may impact data.
            // Protect subsequent operations against other changes.
            bool internalModification = manager.IsInternalModification;
            manager.IsInternalModification = true;

            bool displayNeedsUpdate = false;

            try
            {
                // Changed part is a DT column (labels included)
                string rangeAddress = range.Address(MsExcel.XlReferenceStyle.xlR1C1);
                if (ExcelUtilities.IsColumnRange(rangeAddress))
                {
                    OnColumnsModified(range);
                }
                // Changed part is a DT row
                else if (ExcelUtilities.IsRowRange(rangeAddress))
                {
                    OnRowsModified(range);
                }
                // Changed part is one or several cells
                else
                {
                    // Interpret values and update data (no need if columns, or rows modified)
                    if (range.Count == 1)
                    {
                        // Cells are updated only if refer the beginning of a concept zone
                        if (manager.WorkbookStore.IsFirstCellInDTRange(range))
                        {
                            displayNeedsUpdate = OnCellModified(sheet, range);
                        }
                    }
                    //several cells
                    else
                    {
                        // Range.Cells indexes are 1-based and relative to the changed range, so
                        // the loops cover every cell of a rectangular paste or fill.
                        for (int row = 1; row <= range.RowCount(); row++)
                            for (int column = 1; column <= range.ColumnCount(); column++)
                            {
                                MsExcel.Range cell = range.Cells[row, column] as MsExcel.Range;
                                if (cell != null && manager.WorkbookStore.IsFirstCellInDTRange(cell))
                                {
                                    // On a merge zone, update cells only from the first cell in the merge zone
                                    if (!(bool)cell.MergeCells || IsFirstCellInMerge(cell))
                                    {
                                        bool updateResult = OnCellModified(sheet, cell);
                                        // Display needs updating if any single cell asks for it; a
                                        // later cell returning false does not clear an earlier
                                        // true.
                                        if (updateResult) displayNeedsUpdate = true;
                                    }
                                }
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the NotSupportedException thrown for unsupported row or
                // column inserts, reverts the user's Excel change and is reported, and formatting
                // is skipped.
                displayNeedsUpdate = false;

                manager.Undo();
                OnException(ex);
            }
            finally
            {
                // Update display only if data were changed
                if (displayNeedsUpdate)
                {
                    // Screen updating is turned off during reformatting and its earlier state is
                    // put back afterwards.
                    bool updateDisplay = manager.Application.ScreenUpdating;
                    manager.Application.ScreenUpdating = false;

                    WorkbookStore store = manager.WorkbookStore;

                    MsExcel.Range rangeToUpdate;

                    // update only cells in changed range
                    rangeToUpdate = store.GetCellsArea(sheet, true);
                    if (rangeToUpdate != null && rangeToUpdate.Intersects(range))
                        store.UpdateCellsFormat(rangeToUpdate, true, false);

                    rangeToUpdate = store.GetCellsArea(sheet, false);
                    if (rangeToUpdate != null && rangeToUpdate.Intersects(range))
                        store.UpdateCellsFormat(rangeToUpdate, false, false);

                    // update all column node values
                    store.UpdateAllData();


                    manager.Application.ScreenUpdating = updateDisplay;
                }

                if (Errors.Count > 0)
                {
                    // Duplicate messages were already filtered when they were added, so each
                    // distinct message appears once, one per line.
                    string errorMessage = Errors.StringConcat(System.Environment.NewLine, e => e.MessageText).ToString();

                    manager.AddIn.ReportError(RsoAddInMessages.GetString("RsoDialogCaption"), errorMessage, null);

                    Errors.Clear();
                }

                manager.IsInternalModification = internalModification;
            }
        }

        /// <summary>
        /// True when the cell is the top-left cell of its merge area. For a merge over B3:D3, cell
        /// B3 gives true and C3 gives false.
        /// </summary>
        static bool IsFirstCellInMerge(MsExcel.Range cell)
        {
            MsExcel.Range mergeRange = cell.MergeArea;

            return cell.Row == mergeRange.Row && cell.Column == mergeRange.Column;
        }

        /// <summary>
        /// The three helpers below only forward to the store's descriptor lookups.
        /// </summary>
        DTCellDescriptor GetCellDescriptor(int row, int col)
        {
            return WorkbookManager.WorkbookStore.GetCellDescriptor(row, col);
        }

        DTCellDescriptor GetCellDescriptor(MsExcel.Range range)
        {
            return WorkbookManager.WorkbookStore.GetCellDescriptor(range);
        }

        DTArgumentDescriptor GetArgumentDescriptor(MsExcel.Range range)
        {
            return WorkbookManager.WorkbookStore.GetArgumentDescriptor(range);
        }

        /// <summary>
        /// Respond to an internal cell change
        /// </summary>
        /// <param name="sheet">Affected sheet</param>
        /// <param name="range">Modified cells (contiguous)</param>
        /// <returns></returns>
        internal bool OnCellModified(MsExcel.Worksheet sheet, MsExcel.Range range)
        {
            bool update = false;
            Command command = null;

            WorkbookStore workbookStore = WorkbookManager.WorkbookStore;

            // Header cells edit column labels; all other cells edit argument values inside the
            // table body.
            if (workbookStore.IsHeaderCell(range))
            {
                DTColumnDescriptor gridDescriptor = workbookStore.GetDescriptor(range) as DTColumnDescriptor;
                if (gridDescriptor != null)
                {
                    string newValue = GetNewValue(range);

                    // The first decision-table row holds the column header itself; rows below it
                    // within the header area hold sub-headers.
                    if (range.Row == workbookStore.FirstDTRow)
                    {
                        // Header edit command
                        command = new HeaderEditCommand(gridDescriptor, newValue, workbookStore.Settings.RuleCulture);
                    }
                    else
                    {
                        // Compute offset
                        int offset = 0;

                        int row = range.Row;

                        MsExcel.Range headerRange = sheet.GetDTHeaderRange(workbookStore.FirstDTRow, range.Column);
                        int column = headerRange.Column;

                        while (range.Column > column)
                        {
                            headerRange = sheet.GetMergedRange(row, row, column, column);
                            column = headerRange.Column + headerRange.ColumnCount();

                            offset++;
                        }

                        command = new SubHeaderEditCommand(gridDescriptor, offset, newValue, workbookStore.Settings.RuleCulture);
                    }

                    // Clearing a header needs a format refresh, which the caller carries out after
                    // this method returns.
                    if (string.IsNullOrEmpty(newValue))
                        update = true;  // Colors may need to be cleaned (if destroyed header)
                }
            }
            else
            {
                // Already in concept decision table area

                // Dynamically changing an argument
                MsExcel.Range labelRange = range.Worksheet.GetRange(workbookStore.FirstDTRow, workbookStore.FirstDTRow, range.Column, range.Column);
                DTColumnDescriptor descriptor = workbookStore.GetDescriptor(labelRange) as DTColumnDescriptor;

                DTDefinition definition = workbookStore.DTEdit.GetDefinition(descriptor);
                DTExpressionDefinition expressionDefinition = definition != null ? definition.ExpressionDefinition : null;

                // A column whose definition has no expression, or an expression without
                // placeholders, has nothing to edit, so the Excel change is undone and reported. A
                // null definition does not trigger this branch.
                if ((definition != null) && (expressionDefinition == null || expressionDefinition.PlaceHolders.Count == 0))
                    // No argument to change
                {
                    WorkbookManager.Undo();    // Cancel Excel modification

                    string errorMsg = ExcelAddInResources.GetString("WorkbookManager.CannotEditCell");
                    // Action columns with an expression get a message of their own when the
                    // expression takes no argument.
                    if (expressionDefinition != null && definition is DTActionDefinition)
                    {
                        errorMsg = ExcelAddInResources.GetString("WorkbookManager.CannotEditActionCellWithNoArg");
                    }
                    // The message is added only if no error with the same text is already queued,
                    // so a multi-cell paste reports it once.
                    if (Errors.Find(error => error.MessageText.Equals(errorMsg)) == null)
                    {
                        Errors.Add(new ErrorMessage(ErrorMessageSeverity.Error, null, errorMsg));
                    }

                    return false;
                }

                DTArgumentDescriptor argumentDescriptor = GetArgumentDescriptor(range);

                if (argumentDescriptor == null)
                // There is no argument to edit
                {
                    // Setting Value2 raises another change event, but the caller has already set
                    // IsInternalModification, so that event is ignored.
                    range.Value2 = null;    // Cancel changes
                    update = true;
                }
                else
                {
                    command = new ValueEditCommand(argumentDescriptor, GetNewValue(range));
                }
            }

            // A command that the edit model refuses is undone in Excel so that the sheet and the
            // model do not disagree.
            if ((command != null) && !workbookStore.DTEdit.Execute(command))
            {
                WorkbookManager.Undo();

                string errorMsg = ExcelAddInResources.GetString("WorkbookManager.ErrorInEditCell");
                if (Errors.Find(error => error.MessageText.Equals(errorMsg)) == null)
                {
                    Errors.Add(new ErrorMessage(ErrorMessageSeverity.Error, null, errorMsg));
                }

                return false;
            }

            return update;
        }

        /// <summary>
        /// Returns the cell's raw value as text, or null when the cell is empty.
        /// </summary>
        private static string GetNewValue(MsExcel.Range range)
        {
            string newValue = null;

            if (range.Value2 != null)
            {
                newValue = range.Value2.ToString();

                try
                {
                    // Any exception thrown while reading the cell's validation formula is
                    // swallowed, and the returned text does not depend on it.
                    range.Validation.Formula1.Substring(1);
                }
                catch { }
            }
            return newValue;
        }

        /// <summary>
        /// Finds the placeholder that a value cell fills: from the row's expression instance when
        /// it has placeholders, otherwise from the column's expression definition. Returns null for
        /// a null descriptor or when neither source has placeholders.
        /// </summary>
        internal IlrDTExpressionPlaceHolder GetPlaceHolder(DTArgumentDescriptor descriptor, MsExcel.Worksheet sheet)
        {
            if (descriptor == null)
                return null;

            WorkbookStore workbookStore = WorkbookManager.WorkbookStore;

            int parameterIndex = descriptor.ArgumentIndex;

            // The descriptor's ArgumentIndex picks the placeholder in whichever list is used.
            DTExpressionInstance expressionInstance = DTEdit.GetExpressionInstance(workbookStore.DTEdit.Matrix, descriptor);

            IlrDTExpressionPlaceHolder parameterInfo = null;

            if (expressionInstance != null && expressionInstance.PlaceHolders.Count > 0)
            {
                parameterInfo = expressionInstance.PlaceHolders[parameterIndex];
            }
            else
            // Table in text mode (DTEdit.GetExpressionInstance returns null when decision table is in text mode)
            {
                // The descriptor's column index belongs to the decision table, so it is converted
                // to an Excel column before the header descriptor at the first decision-table row
                // is read.
                int columnIndex = ExcelUtilities.GetExcelColumnIndex(sheet, workbookStore.FirstDTColumn, workbookStore.DTEdit, descriptor.ColumnIndex);
                DTGridDescriptor dtDescriptor = workbookStore.GetDescriptor(sheet, workbookStore.FirstDTRow, columnIndex);
                DTDefinition definition = workbookStore.DTEdit.GetDefinition(dtDescriptor);
                DTExpressionDefinition expressionDefinition = definition != null ? definition.ExpressionDefinition : null;
                if (expressionDefinition != null && expressionDefinition.PlaceHolders.Count > 0)
                {
                    parameterInfo = expressionDefinition.PlaceHolders[parameterIndex];
                }
            }

            return parameterInfo;
        }


        #region Rows
        /// <summary>
        /// DT rows have been modified. Update model.
        /// </summary>
        /// <param name="range"></param>
        void OnRowsModified(MsExcel.Range range)
        {
            // The edit type is inferred from how the table's current range differs from the stored
            // first and last rows, not from the changed range itself.
            RelativePosition relativePostion = ComputeRelativeRowPosition();
            switch (relativePostion)
            {
                case RelativePosition.InsertBefore:
                    OnRowsAddBefore(range);
                    break;
                case RelativePosition.InsertInside:
                    OnRowsAddedInside(range);
                    break;
                case RelativePosition.DeleteBefore:
                    OnRowsRemovedBefore(range);
                    break;
                case RelativePosition.DeleteInside:
                    OnRowsRemovedInside(range);
                    break;
                // ComputeRelativeRowPosition never returns these two values; if one did, the
                // exception would be caught by OnWorksheetChanged, which undoes the change and
                // reports it.
                case RelativePosition.InsertInsideHeader:
                case RelativePosition.InsertLast:
                    throw new NotSupportedException();
                // Rows deleted after (impossible?) or inserted after (last) -> do nothing
                case RelativePosition.After:
                case RelativePosition.DeleteLast:
                    return;
            }
        }

        /// <summary>
        /// Compute relative position of row range (concept zone only, without line of labels)
        /// </summary>
        /// <returns></returns>
        RelativePosition ComputeRelativeRowPosition()
        {
            // Compares the table range as Excel holds it now against the row bounds kept in the
            // store. For example, a stored first row of 5 against a current row of 7 means rows
            // were inserted above (InsertBefore); with equal first rows, a current last row of 12
            // against a stored 10 means rows were inserted inside (InsertInside).
            WorkbookStore store = WorkbookManager.WorkbookStore;
            // Rows are not concerned
            int DTFirstRow = store.DTRange.Row;
            int hiddenFirstRow = store.FirstDTRow;
            // The first rows are compared before the last rows, so a change above the table is
            // detected first and a change inside is only considered when the first row has not
            // moved.
            if (hiddenFirstRow < DTFirstRow)
                return RelativePosition.InsertBefore;
            if (hiddenFirstRow > DTFirstRow)
                return RelativePosition.DeleteBefore;

            // First row in the hidden area
            int DTLast = store.DTRange.LastRow();
            int hiddenLastRow = store.LastDTRow;
            if (DTLast < hiddenLastRow)
                return RelativePosition.DeleteInside;
            if (DTLast > hiddenLastRow)
                return RelativePosition.InsertInside;

            return RelativePosition.After;
        }

        /// <summary>
        /// Update data on rows addition before concept zone
        /// </summary>
        /// <param name="range"></param>
        void OnRowsAddBefore(MsExcel.Range range)
        {
            // A null Rows collection counts as one row. Inserting three rows above the table adds
            // 3 to FirstDTRow.
            UpdateHiddenRowPositions(range.Rows != null ? range.RowCount() : 1);
            ExcelRibbon.InvalidateRibbon();
        }

        /// <summary>
        /// Update data on rows deletion before concept zone.
        /// </summary>
        /// <param name="range"></param>
        void OnRowsRemovedBefore(MsExcel.Range range)
        {
            // The same count as for inserts, negated, so FirstDTRow moves up by the number of
            // deleted rows.
            UpdateHiddenRowPositions(-(range.Rows != null ? range.RowCount() : 1));
            ExcelRibbon.InvalidateRibbon();
        }

        /// <summary>
        /// Update data on rows addition into the decision table range
        /// </summary>
        /// <param name="range"></param>
        void OnRowsAddedInside(MsExcel.Range range)
        {
            WorkbookStore store = WorkbookManager.WorkbookStore;

            // Search the beginning of a condition zone
            int row = range.Row;
            int column = store.FirstDTColumn;

            int nbRows = range.RowCount();

            DTCellDescriptor descriptor = GetCellDescriptor(row, column);
            while (store.DTEdit.GetCondition(descriptor) == null)
            {
                column++;
                descriptor = GetCellDescriptor(row, column);
            }
            range = range.Worksheet.GetMergedRange(row, column);

            // Add rows of cells
            for (int i = 0; i < nbRows; i++)
            {
                // The descriptor is read again on each pass because every AddRowBeforeCommand
                // changes the table that the same range maps to.
                descriptor = GetCellDescriptor(range);

                Command command = new AddRowBeforeCommand(descriptor);
                store.DTEdit.Execute(command);

                // Each inserted row inherits formatting from its neighbours in Excel, so its style
                // is removed so that the store's own formatting can be applied.
                store.RemoveRowCellsStyle(range.Worksheet, row + i, row + i, column);
            }

            // The relations are shifted by the number of inserted rows after all commands have
            // run.
            WorkbookManager.WorkbookStore.UpdateRowRelations(range, nbRows);
        }

        /// <summary>
        /// Update data on rows deletion inside decision table
        /// </summary>
        /// <param name="range"></param>
        void OnRowsRemovedInside(MsExcel.Range range)
        {
            // The manager removes the deleted rows from the matrix before the store shifts its row
            // relations by the deleted row count.
            WorkbookManager.DeleteRowInMatrix(range);

            WorkbookManager.WorkbookStore.UpdateRowRelations(range, range.RowCount());
            ExcelRibbon.InvalidateRibbon();
        }

        /// <summary>
        /// Only the first row is moved; the last row kept in the store is not changed here.
        /// </summary>
        void UpdateHiddenRowPositions(int diff)
        {
            WorkbookManager.WorkbookStore.FirstDTRow += diff;
        }
        #endregion Rows

        #region Columns

        /// <summary>
        /// DT columns have been modified. Update model.
        /// </summary>
        /// <param name="range"></param>
        void OnColumnsModified(MsExcel.Range range)
        {
            // Same scheme as OnRowsModified, using the table's first and last columns.
            RelativePosition relativePostion = ComputeRelativeColumnPosition();
            switch (relativePostion)
            {
                case RelativePosition.InsertBefore:
                    OnColumnsAddBefore(range);
                    break;
                case RelativePosition.InsertInside:
                    OnColumnsAddedInside(range);
                    break;
                case RelativePosition.DeleteBefore:
                    OnColumnsRemovedBefore(range);
                    break;
                case RelativePosition.DeleteInside:
                    OnColumnsRemovedInside(range);
                    break;
                // ComputeRelativeColumnPosition never returns these two values; if one did, the
                // exception would make OnWorksheetChanged undo the change and report it.
                case RelativePosition.InsertInsideHeader:
                case RelativePosition.InsertLast:
                    throw new NotSupportedException();
                // Columns deleted after (impossible?) or inserted after (last) -> do nothing
                case RelativePosition.After:
                case RelativePosition.DeleteLast:
                    return;
            }
        }

        /// <summary>
        /// Compute relative position of column range after DT forest update
        /// </summary>
        /// <returns></returns>
        RelativePosition ComputeRelativeColumnPosition()
        {
            // For example, a stored first column of 3 against a current column of 5 gives
            // InsertBefore; with equal first columns, a current last column lower than the stored
            // one gives DeleteInside.
            WorkbookStore store = WorkbookManager.WorkbookStore;
            // Columns are not concerned
            int DTFirstColumn = store.DTRange.Column;
            int hiddenFirstColumn = store.FirstDTColumn;
            if (hiddenFirstColumn < DTFirstColumn)
                return RelativePosition.InsertBefore;
            if (hiddenFirstColumn > DTFirstColumn)
                return RelativePosition.DeleteBefore;

            // First column in the hidden area
            int DTLastColumn = store.DTRange.LastColumn();
            int hiddenLastColumn = store.LastDTColumn;
            if (DTLastColumn < hiddenLastColumn)
                return RelativePosition.DeleteInside;
            if (DTLastColumn > hiddenLastColumn)
                return RelativePosition.InsertInside;

            return RelativePosition.After;
        }

        /// <summary>
        /// Update information on columns addition before the concept zone
        /// </summary>
        /// <param name="range"></param>
        void OnColumnsAddBefore(MsExcel.Range range)
        {
            // A null Columns collection counts as one column, and FirstDTColumn moves right by the
            // number of inserted columns.
            UpdateFirstColumnPositions(range.Columns != null ? range.ColumnCount() : 1);
            ExcelRibbon.InvalidateRibbon();
        }

        /// <summary>
        /// Update information on columns deleted before the concept zone
        /// </summary>
        /// <param name="range"></param>
        void OnColumnsRemovedBefore(MsExcel.Range range)
        {
            UpdateFirstColumnPositions(-(range.Columns != null ? range.ColumnCount() : 1));
            ExcelRibbon.InvalidateRibbon();
        }

        /// <summary>
        /// Update information on columns addition into the concept zone
        /// </summary>
        /// <param name="range"></param>
        void OnColumnsAddedInside(MsExcel.Range range)
        {
            int nbColumns = range.ColumnCount();
            DTEdit dtEdit = WorkbookManager.WorkbookStore.DTEdit;
            WorkbookStore store = WorkbookManager.WorkbookStore;

            // Search the beginning of a condition zone
            MsExcel.Range firstColumn = range.Worksheet.GetRange(store.FirstConditionRow, store.FirstConditionRow, range.Column, range.Column);
            bool hasConditions = store.IsAConditionCell(firstColumn);

            // Add columns of cells
            MsExcel.Range column = firstColumn.EntireColumn;
            for (int i = 0; i < nbColumns; i++)
            {
                // firstColumn is not moved inside the loop, so each command is built from the same
                // cell, re-read after the previous insertion has changed the table.
                DTCellDescriptor descriptor = GetCellDescriptor(firstColumn);

                Command command = new AddColumnBeforeCommand(descriptor);
                dtEdit.Execute(command);

                store.RemoveColumnCellsFormat(column, hasConditions);
                // Only the formatting target moves one column to the right on each pass, so every
                // inserted column is cleaned in turn.
                column = column.get_Offset(0, 1);
            }

            // The column count is passed to the same UpdateRowRelations call used for rows.
            store.UpdateRowRelations(range, nbColumns);
            ExcelRibbon.InvalidateRibbon();
        }

        /// <summary>
        /// Update information on columns deletion into the concept zone
        /// </summary>
        /// <param name="range"></param>
        void OnColumnsRemovedInside(MsExcel.Range range)
        {
            // The manager removes the deleted columns from the matrix before the store updates its
            // relations.
            WorkbookManager.DeleteColumnsInMatrix(range);
            WorkbookManager.WorkbookStore.UpdateRowRelations(range, range.ColumnCount());

            ExcelRibbon.InvalidateRibbon();
        }

        /// <summary>
        /// Adjusts the stored first column by a signed count, positive for inserts and negative for
        /// deletes.
        /// </summary>
        void UpdateFirstColumnPositions(int diff)
        {
            WorkbookManager.WorkbookStore.FirstDTColumn += diff;
        }

        #endregion Columns

        #endregion Worksheet's change in Excel

        #endregion Worksheet's Events

        /// <summary>
        /// Hands the exception to the add-in for reporting; the caller has already undone the Excel
        /// change.
        /// </summary>
        void OnException(Exception e)
        {
            WorkbookManager.AddIn.ReportException(e);
        }

        #endregion Workbook's Events
    }
}
