/*
 * Builds and runs the ruleflow side pane, which has a header panel showing the edited ruleflow's
 * name and package, a toolbox panel, a property grid for the editor's selection and a problem
 * list, all stacked inside one host panel. The constructor gives the property grid a standalone
 * site with the document manager as vocabulary provider. OnLoad then creates the tooltip extension
 * before filling the toolbox, and builds the problem list only when a document manager exists.
 * StartEdit and StopEdit must be paired: the first hooks the editor's selection event and
 * registers services that the second removes. SetOrientation re-docks every panel and rescales its
 * expanded size by the pane's aspect ratio, and Save/LoadSettings keep panel states in the Word
 * add-in options.
 */
namespace ILOG.Rules.Office.Word.Forms.Ruleflow
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using global::ILOG.Diagrammer;
    using global::ILOG.Diagrammer.Design;

    using global::ILOG.Drawing;

    using global::ILOG.Rules.Rfx.Forms;
    using global::ILOG.Rules.Vocabulary;
    using global::ILOG.Rules.Windows;
    using global::ILOG.Rules.Office.Common.Forms;
    using global::ILOG.Rules.Windows.Forms;
    using global::ILOG.Rules.Office.Word.Utilities;

    using global::ILOG.Views.Windows.Forms;

    [ToolboxItem(false)]
    internal partial class RuleflowPaneControl : UserControl, IRsoPaneControl, IRuleflowEditorEnvironmentService
    {
        // determines that the error selection was not triggered by a double click
        private bool _internalErrorSelect;

        /// <summary>
        /// Attached to the problem list in InitializeProblemList, so it only takes effect once a
        /// document manager was supplied.
        /// </summary>
        private readonly TreeTableSortManager _problemListSortManager = new TreeTableSortManager();

        /// <summary>
        /// Null when the control is built through the parameterless constructor, in which case
        /// OnLoad skips the problem list setup.
        /// </summary>
        private readonly RuleDocumentManager _docManager;
        /// <summary>
        /// Size captured right after InitializeComponent has applied the resource layout;
        /// GetPreferredSize uses it as a floor on both axes.
        /// </summary>
        private Size _initialSize;
        /// <summary>
        /// Starts vertical, matching the designer layout; SetOrientation re-lays out only when a
        /// different value arrives.
        /// </summary>
        private Orientation _orientation = Orientation.Vertical;
        private WindowsHook _wndProcHook;
        /// <summary>
        /// Site through which the selection grid's property editors reach services: the vocabulary
        /// provider from construction on, and the editor's designer host only between StartEdit and
        /// StopEdit.
        /// </summary>
        private readonly ILOG.Rules.ComponentModel.StandaloneSite _propertyGridSite;
        /// <summary>
        /// Created in OnLoad and shared by the tooltip component and the toolbox.
        /// </summary>
        private RichToolTipExtension _toolTipExtension;


        #region Constructeurs

        public RuleflowPaneControl()
            : this(null)
        {
        }

        public RuleflowPaneControl(RuleDocumentManager docManager)
        {
            _docManager = docManager;
            this.InitializeComponent();
            // Taken after InitializeComponent so it reflects the size from the resources rather
            // than the UserControl default.
            _initialSize = new Size(this.Width, this.Height);
            this.ConfigureTaskPanels();

            // One renderer instance serves both context menus so they draw the same way.
            RsoContextMenuRenderer toolstripRenderer = new RsoContextMenuRenderer();
            _rulePropertyGridContextMenu.Renderer = toolstripRenderer;
            _problemListContextMenu.Renderer = toolstripRenderer;

            // The site must exist before it is assigned, and the vocabulary service is registered
            // first so the grid can find it as soon as it has a site.
            _propertyGridSite = new ILOG.Rules.ComponentModel.StandaloneSite(_selectionPropertyGrid);
            _propertyGridSite.AddService(typeof(IVocabularyProviderService), docManager);
            _selectionPropertyGrid.Site = _propertyGridSite;
            // The grid lists only properties that are browsable and not marked as advanced.
            _selectionPropertyGrid.PropertyGrid.BrowsableAttributes =
                new AttributeCollection(BrowsableAttribute.Yes,
                                        ILOG.Rules.ComponentModel.AdvancedPropertyAttribute.No);
        }
        #endregion

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Tooltips may grow up to 300 pixels wide and 800 high.
            _toolTipExtension = new OfficeToolTipExtension { MaxSize = new Size(300, 800) };
            _toolTipExtension.Renderer = new OfficeToolTipRenderer();
            _toolTipExtension.ExtendToolTip(_toolTip);
            // Must follow the tooltip extension setup, because InitializeToolbox hands
            // _toolTipExtension to the toolbox.
            this.InitializeToolbox();
            if (this.DocumentManager != null)
            {
                this.InitializeProblemList();
            }
        }

        #endregion

        public RuleDocumentManager DocumentManager
        {
            get { return _docManager; }
        }

        /// <summary>
        /// Only the toolbox's expanded state is kept, since InitializeToolbox recomputes its
        /// contents size from its items; the other two panels also keep their expanded size. The
        /// keys must match those read in LoadSettings.
        /// </summary>
        internal void SaveSettings()
        {
            WordAddInOptions options = _docManager.AddIn.WordOptions;
            options.SetOptionQuietly("RuleflowToolboxPanel.IsExpanded", _toolboxPanel.IsExpanded);
            options.SetOptionQuietly("RuleflowSelectionPanel.IsExpanded", _selectionPropertiesPanel.IsExpanded);
            options.SetOptionQuietly("RuleflowSelectionPanel.Size", _selectionPropertiesPanel.ExpandedSize);
            options.SetOptionQuietly("RuleflowProblemListPanel.IsExpanded", _problemListPanel.IsExpanded);
            options.SetOptionQuietly("RuleflowProblemListPanel.Size", _problemListPanel.ExpandedSize);
        }

        /// <summary>
        /// Falls back to expanded panels, a 200-pixel selection panel and a 140-pixel problem list
        /// when an option has no stored value.
        /// </summary>
        internal void LoadSettings()
        {
            WordAddInOptions options = _docManager.AddIn.WordOptions;
            _toolboxPanel.IsExpanded = (bool)options.GetOption("RuleflowToolboxPanel.IsExpanded", typeof(bool), true);
            _selectionPropertiesPanel.IsExpanded =
                (bool)options.GetOption("RuleflowSelectionPanel.IsExpanded", typeof(bool), true);
            _selectionPropertiesPanel.ExpandedSize =
                (int)options.GetOption("RuleflowSelectionPanel.Size", typeof(int), 200);
            _problemListPanel.IsExpanded =
                (bool)options.GetOption("RuleflowProblemListPanel.IsExpanded", typeof(bool), true);
            _problemListPanel.ExpandedSize =
                (int)options.GetOption("RuleflowProblemListPanel.Size", typeof(int), 140);
        }

        // **************************************************************************************

        #region Toolbox

        private class ToolboxColors : RsoToolStripColors
        {
            /// <summary>
            /// Begin and end return the same pane color, so the toolbox strip is painted flat with
            /// no visible gradient.
            /// </summary>
            public override Color ToolStripGradientBegin
            {
                get { return RsoUITheme.PaneBackground; }
            }

            public override Color ToolStripGradientEnd
            {
                get { return RsoUITheme.PaneBackground; }
            }

            public override Color ToolStripBorder
            {
                // An empty border color keeps the toolbox from drawing a frame inside its task
                // panel.
                get { return Color.Empty; }
            }
        }

        // **************************************************************************************

        private void InitializeToolbox()
        {
            // Replaces the default color table that the designer assigned.
            _toolbox.ColorTable = new ToolboxColors();
            _toolbox.ToolTipExtension = _toolTipExtension;
            foreach (RuleflowToolboxItem item in RsoRuleflowEditor.GetToolboxItems())
            {
                _toolbox.ToolboxItems.Add(item);
            }
            // Sizes the panel so every toolbox item fits: for example, a preferred toolbox height
            // of 180 with a contents margin of 3 above and 3 below gives 186.
            _toolboxPanel.ExpandedContentsSize =
                _toolbox.GetPreferredSize(_toolbox.Size).Height + _toolboxPanel.ContentsPanel.Margin.Vertical;
        }
        
        /// <summary>
        /// Adds the selected toolbox item at a fixed point (100, 100) of the diagram; nothing
        /// happens when no editor is open.
        /// </summary>
        private void OnToolboxItemDoubleClick(object sender, EventArgs e)
        {
            RsoRuleflowEditor editor = DocumentManager.RuleflowEditor.Editor;
            if (editor != null)
            {
                // A ruleflow gets only one start node, so a second StartTaskNode is refused when
                // the diagram already contains one.
                if (editor.Elements.OfType<StartTaskNode>().Any()
                    && _toolbox.SelectedItem.TypeName == typeof (StartTaskNode).FullName)
                {
                    return;
                }
                
                editor.AddFromToolbox(_toolbox.SelectedItem, new Point(100, 100));
            }
        }

        #endregion

        #region Edit Session

        /// <summary>
        /// Hooks this pane to the artifact's editor: selection changes feed the grid, the designer
        /// host reaches the grid's editors, and the editor's fixes can call back into EditProperty.
        /// </summary>
        public void StartEdit(RuleDocumentArtifact artifact)
        {
            RuleDocumentManager manager = artifact.DocumentManager;
            manager.RuleflowEditor.EditorSelectionChanged += OnEditorSelectionChanged;
            _propertyGridSite.AddService(typeof(IDesignerHost), (manager.RuleflowEditor.Editor).DesignerHost);
            // The editor's fixes edit a property of an element in this pane's selection grid.
            manager.RuleflowEditor.Editor.ServiceContainer.AddService(typeof(IRuleflowEditorEnvironmentService), this);

            // The labels ellipsize long text, so the full name and package are also put in their
            // tooltips.
            _ruleflowLabel.Text = artifact.Name; 
            _toolTip.SetToolTip(_ruleflowLabel, artifact.Name);
            _ruleflowFolderLabel.Text = artifact.PackageName;
            _toolTip.SetToolTip(_ruleflowFolderLabel, artifact.PackageName);
            _ruleflowTaskPanel.Visible = true;
        }

        /// <summary>
        /// Undoes StartEdit through _docManager rather than an artifact, so it relies on the same
        /// editor still being attached.
        /// </summary>
        public void StopEdit()
        {
            _ruleflowLabel.Text = null;
            _ruleflowFolderLabel.Text = null;
            _ruleflowTaskPanel.Visible = false;
            _propertyGridSite.RemoveService(typeof(IDesignerHost));
            _docManager.RuleflowEditor.Editor.ServiceContainer.RemoveService(typeof(IRuleflowEditorEnvironmentService));

            // Clears the grid so no object from the closed ruleflow stays editable.
            _selectionPropertyGrid.PropertyGrid.SelectedObject = null;
            _docManager.RuleflowEditor.EditorSelectionChanged -= OnEditorSelectionChanged;
        }

        /// <summary>
        /// A null argument means only values changed, so the grid redraws its current object;
        /// otherwise the grid shows the editor's browse object for the new selection, or nothing
        /// when the sender is null.
        /// </summary>
        private void OnEditorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e == null)
            {
                _selectionPropertyGrid.PropertyGrid.Refresh();
            }
            else
            {
                _selectionPropertyGrid.PropertyGrid.SelectedObject = sender != null
                    ? ((RsoRuleflowEditor)sender).GetSelectionBrowseObject()
                    : null;
            }
        }

        /// <summary>
        /// Selects the element in the editor (the ruleflow when it is none of the diagram's), so the
        /// selection grid shows it, and the row of its property in the grid, showing the panel.
        /// </summary>
        void IRuleflowEditorEnvironmentService.EditProperty(object element, string propertyName)
        {
            GraphicObject graphic = element as GraphicObject;
            _docManager.RuleflowEditor.Editor.Selection.SetSelectedObjects(graphic != null ? new[] { graphic } : null);
            _docManager.RuleDocPaneVisible = true;
            _selectionPropertiesPanel.IsExpanded = true;
            PropertyGrid grid = _selectionPropertyGrid.PropertyGrid;
            GridItem item = grid.SelectedGridItem;
            // FindGridItem only searches downward, so the search first climbs from the selected
            // row to the root item.
            while (item != null && item.Parent != null)
            {
                item = item.Parent;
            }
            item = FindGridItem(item, propertyName);
            if (item != null)
            {
                grid.Focus();
                grid.SelectedGridItem = item;
            }
        }

        /// <summary>
        /// Depth-first search returning the first item in pre-order whose descriptor name matches;
        /// a null start item yields null, and category rows with no descriptor are searched through
        /// but never returned.
        /// </summary>
        private static GridItem FindGridItem(GridItem item, string propertyName)
        {
            if (item == null || (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == propertyName))
            {
                return item;
            }
            return item.GridItems.Cast<GridItem>().Select(child => FindGridItem(child, propertyName)).FirstOrDefault(found => found != null);
        }

        #endregion

        #region Problem list

        /// <summary>
        /// The list is read-only and bound to the editor's error model, with an icon column mapped
        /// to ErrorLevel (22 pixels), a 200-pixel description column and an origin column.
        /// </summary>
        private void InitializeProblemList()
        {
            ConfigureTreeTable(_problemList);
            _problemList.SelectionChanged += OnProblemListSelectionChanged;
            _problemListSortManager.TreeTable = _problemList;
            _problemList.ReadOnly = true; // in order to avoid jumps to ErrorList on openings
            _problemList.TreeModel = _docManager.RuleflowEditor.Errors;
            _problemList.PreferredRowHeight = 20;

            TableColumn iconColumn = new RichImageTableColumn { MappingName = "ErrorLevel", Width = 22, ShowToolTip = true};
            iconColumn.ImageList = WordUIUtil.RuleflowErrorIcons;
            iconColumn.ShowToolTip = true;
            _problemList.Columns.Add(iconColumn);

            TableColumn descriptionColumn = new RichTableColumn(WordAddInMessages.GetString("ProblemList.DescriptionColumn.Text"), "Description");
            descriptionColumn.ShowToolTip = true;
            descriptionColumn.Width = 200;
            _problemList.Columns.Add(descriptionColumn);

            TableColumn originColumn = new RichTableColumn(WordAddInMessages.GetString("RF.ProblemList.Element.Text"), "Origin");
            originColumn.ShowToolTip = true;
            _problemList.Columns.Add(originColumn);
        }

        /// <summary>
        /// First selected row if it is a RuleDocumentError; null when nothing is selected or the
        /// row holds another kind of object.
        /// </summary>
        private RuleDocumentError SelectedError
        {
            get
            {
                object[] selectedItems = _problemList.GetSelectedRows();
                if (selectedItems.Length > 0)
                {
                    return selectedItems[0] as RuleDocumentError;
                }
                return null;
            }
        }

        private void OnProblemListSelectionChanged(object sender, TableSelectionChangedEventArgs e)
        {
            NavigateToSelectedError();
        }

        /// <summary>
        /// Returns true only when navigation actually ran. The flag is set for the duration of
        /// NavigateTo, so any selection change raised meanwhile returns false instead of navigating
        /// again; finally clears it even if NavigateTo throws.
        /// </summary>
        private bool NavigateToSelectedError()
        {
            if (!_internalErrorSelect)
            {
                RuleDocumentError documentError = SelectedError;
                if (documentError != null)
                {
                    try
                    {
                        _internalErrorSelect = true;
                        documentError.NavigateTo();
                    }
                    finally
                    {
                        _internalErrorSelect = false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A single click has already navigated through the selection event; the left double-click
        /// navigates again and then moves the keyboard focus into the diagram view.
        /// </summary>
        private void OnProblemListMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && NavigateToSelectedError())
            {
                DocumentManager.RuleflowEditor.Editor.DesignerView.Select();
            }
        }

        /// <summary>
        /// The fix menu is offered only for rows with the ruleflow warning or error codes; other
        /// error kinds get no menu.
        /// </summary>
        private void OnProblemListMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                RuleDocumentError selection = this.SelectedError;
                if (selection == null) return;
                if (!(selection.ErrorCode == RuleDocumentErrorCode.RuleflowWarning ||
                    selection.ErrorCode == RuleDocumentErrorCode.RuleflowError)) return;

                // GetSelection is non-empty here because SelectedError was not null; the row
                // bounds are turned into screen coordinates for the popup placement.
                Rectangle bounds = _problemList.RectangleToScreen(_problemList.GetRowBounds(_problemList.GetSelection()[0]));
                FillProblemListContextMenu(selection);

                // ComputePopupLocation works in screen coordinates, so its result is converted
                // back to the list's client coordinates that Show expects.
                Point popupLocation = _problemList.PointToClient(
                    WordAddInUtilities.ComputePopupLocation(bounds, _problemListContextMenu.Size));
                _problemListContextMenu.Show(_problemList, popupLocation);
            }
        }

        private void FillProblemListContextMenu(RuleDocumentError documentError)
        {      
            // Cleared first so proposals from an earlier error do not pile up in the menu.
            _problemListContextMenu.Items.Clear();
            DocumentManager.RuleflowEditor.FillFixProposalDropDown(_problemListContextMenu, documentError);
        }

        /// <summary>
        /// Rebuilds the fix proposals each time the menu opens, so the menu always matches the
        /// current row; with no selected error the opening is cancelled instead of showing an empty
        /// menu.
        /// </summary>
        private void OnProblemListContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _problemListContextMenu.Items.Clear();
            RuleDocumentError documentError = SelectedError;
            if (documentError != null)
            {
                DocumentManager.RuleflowEditor.FillFixProposalDropDown(_problemListContextMenu, documentError);
            }
            else
            {
                e.Cancel = true;
            }
        }

        #endregion

        #region Menus

        private void OnContextMenuOpened(object sender, EventArgs e)
        {
        }

        private void OnContextMenuClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
        }

        #endregion
        #region Misc

        /// <summary>
        /// Never reports less than the initial size on either axis: for example, a base result of
        /// 150 by 900 with an initial size of 250 by 600 becomes 250 by 900.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size preferredSize = base.GetPreferredSize(proposedSize);
            if (preferredSize.Width < _initialSize.Width)
            {
                preferredSize.Width = _initialSize.Width;
            }
            if (preferredSize.Height < _initialSize.Height)
            {
                preferredSize.Height = _initialSize.Height;
            }

            return preferredSize;
        }

        /// <summary>
        /// Applies the pane theme, turns on owner drawing so OnDrawTreeTableCell can switch the
        /// selection color, and makes a click give the table focus.
        /// </summary>
        private static void ConfigureTreeTable(RichTreeTable treeTable)
        {
            treeTable.EnsureSelectedCellVisible = false;
            treeTable.BorderStyle = BorderStyle.Fixed3D;
            treeTable.BorderColor = RsoUITheme.TaskPanelGradientEnd;
            treeTable.HeaderBackColor = RsoUITheme.TaskPanelGradientMiddle;
            treeTable.BackgroundColor = RsoUITheme.PaneBackground;
            treeTable.GridLineColor = RsoUITheme.TaskPanelGradientMiddle;
            treeTable.HeaderGridLineColor = RsoUITheme.TaskPanelGradientEnd;
            treeTable.SelectionBackColor = RsoUITheme.SelectionColor;
            treeTable.SelectionForeColor = SystemColors.WindowText;
            treeTable.OwnerDraw = true;
            treeTable.DrawTableCell += OnDrawTreeTableCell;
            treeTable.MouseClick += new MouseEventHandler(OnTreeTableMouseClick);            
        }

        /// <summary>
        /// Taking focus on a click lets the next cell redraw use the focused selection color.
        /// </summary>
        private static void OnTreeTableMouseClick(object sender, MouseEventArgs e)
        {
            TreeTable treeTable = sender as TreeTable;
            if (treeTable != null)
            {
                if (!treeTable.Focused) treeTable.Focus();
            }
        }

        /// <summary>
        /// The table does not take into account if it has the focus when drawing selection,
        /// so we change the color to "hide" the selection frame when there is no focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnDrawTreeTableCell(object sender, DrawTableCellEventArgs e)
        {
            bool focus = e.TreeTable.Focused;
            e.TreeTable.SelectionBackColor = focus ? RsoUITheme.SelectionColor : RsoUITheme.SelectionGhostColor;
            e.DrawCell();
        }

        /// <summary>
        /// Shared by both splitters: fills the splitter with the pane background darkened by 5%,
        /// leaving 2 pixels unpainted at the top and bottom.
        /// </summary>
        private void OnSplitterPaint(object sender, PaintEventArgs e)
        {
            Splitter splitter = (Splitter)sender;
            Rectangle bounds = new Rectangle(0, 2, splitter.Width, splitter.Height - 4);
            using (SolidBrush brush = new SolidBrush(ColorUtilities.Darker(
                RsoUITheme.PaneBackground, 0.05f)))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }
        }
        #endregion

        #region TaskPanel

        /// <summary>
        /// A single instance is shared by all four task panels in ConfigureTaskPanels; the border
        /// is drawn white.
        /// </summary>
        private class TaskPanelColors : TaskPanelColorTable
        {
            public override Color GradientBegin
            {
                get { return RsoUITheme.TaskPanelGradientBegin; }
            }

            public override Color GradientMiddle
            {
                get { return RsoUITheme.TaskPanelGradientMiddle; }
            }

            public override Color GradientEnd
            {
                get { return RsoUITheme.TaskPanelGradientEnd; }
            }

            public override Color Border
            {
                get { return Color.White; }
            }
        }

        #endregion

        /// <summary>
        /// The header panel gets no expanded-state handler because it has no splitter to enable or
        /// disable.
        /// </summary>
        private void ConfigureTaskPanels()
        {
            TaskPanelColors colors = new TaskPanelColors();
            _ruleflowTaskPanel.ColorTable = colors;
            _toolboxPanel.ColorTable = colors;
            _toolboxPanel.ExpandedStateChanged += OnTaskPanelExpandedStateChanged;
            _selectionPropertiesPanel.ColorTable = colors;
            _selectionPropertiesPanel.ExpandedStateChanged += OnTaskPanelExpandedStateChanged;
            _problemListPanel.ColorTable = colors;
            _problemListPanel.ExpandedStateChanged += OnTaskPanelExpandedStateChanged;
        }

        #region IRsoPaneControl Members

        void IRsoPaneControl.SetOrientation(Orientation orientation)
        {
            if (_orientation != orientation)
            {
                _orientation = orientation;
                this.UpdateLayout();
            }
        }

        void IRsoPaneControl.UpdateColorScheme()
        {
            // empty
        }
        #endregion

        /// <summary>
        /// Layout is suspended so the host panel and all four panels change in one pass, and
        /// ResumeLayout(true) lays them out at the end.
        /// </summary>
        private void UpdateLayout()
        {
            this.SuspendLayout();
            _hostPanel.Anchor = AnchorStyles.None;
            if (_orientation == Orientation.Vertical)
            {
                _hostPanel.Width = this.Width;
                // A fixed length of 5000 along the stacking axis keeps the docked panels from
                // being squeezed by the pane; the other axis follows the control through its
                // anchors.
                _hostPanel.Height = 5000;
                _hostPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }
            else
            {
                _hostPanel.Width = 5000;
                _hostPanel.Height = this.Height;
                _hostPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            }

            ChangePanelOrientation(_ruleflowTaskPanel, null, _orientation);
            ChangePanelOrientation(_toolboxPanel, null, _orientation);
            ChangePanelOrientation(_selectionPropertiesPanel, _splitter1, _orientation);
            ChangePanelOrientation(_problemListPanel, _splitter3, _orientation);

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Undocks the panel first so that setting its size is not overridden by docking, then
        /// docks it to the top when vertical or to the left when horizontal, and its splitter
        /// follows.
        /// </summary>
        private void ChangePanelOrientation(TaskPanel panel, Splitter splitter, Orientation orientation)
        {
            int depth = panel.ExpandedSize;
            panel.Dock = DockStyle.None;
            panel.Orientation = orientation;

            float ratio;
            // When the pane has a zero width or height, the active Word window's aspect ratio is
            // used instead, which avoids dividing by zero.
            if (_docManager.RuleDocPane.Width == 0 || _docManager.RuleDocPane.Height == 0)
            {
                ratio = (float)_docManager.Document.ActiveWindow.Width/_docManager.Document.ActiveWindow.Height;
            }
            else
            {
                ratio = (float)_docManager.RuleDocPane.Width/_docManager.RuleDocPane.Height;
            }
                
            if (orientation == Orientation.Vertical)
            {
                // Depth is rescaled by the width-to-height ratio: with a 400 by 800 pane (ratio
                // 0.5), a depth of 140 becomes 280 when turning vertical, and 200 becomes 100 when
                // turning horizontal.
                panel.ExpandedSize = (int)(depth / ratio);
                if (!panel.IsExpanded)
                {
                    // A collapsed panel keeps only its caption plus one pixel along the stacking
                    // axis.
                    panel.Height = panel.CaptionSize + 1;
                }
                panel.Width = this.Width;
            }
            else
            {
                panel.ExpandedSize = (int)(depth * ratio);
                if (!panel.IsExpanded)
                {
                    panel.Width = panel.CaptionSize + 1;
                }
                panel.Height = this.Height;
            }
            panel.Dock = orientation == Orientation.Vertical ? DockStyle.Top : DockStyle.Left;
            if (splitter != null)
            {
                splitter.Dock = panel.Dock;
            }
        }

        /// <summary>
        /// A splitter is enabled only while its panel is expanded, so a collapsed panel cannot be
        /// dragged open.
        /// </summary>
        private void OnTaskPanelExpandedStateChanged(object sender, EventArgs e)
        {
            if (sender == _selectionPropertiesPanel)
            {
                _splitter1.Enabled = _selectionPropertiesPanel.IsExpanded;
            }
            else if (sender == _problemListPanel)
            {
                _splitter3.Enabled = _problemListPanel.IsExpanded;
            }
        }

        /// <summary>
        /// The components container owns the context menus and the tooltip created in
        /// InitializeComponent, so disposing it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
