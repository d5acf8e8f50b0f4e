/*
 * Builds a docked pane beside a Word rule document out of stacked, collapsible panels: an outline
 * table of the rule artifacts found in the document's content controls, a property grid for the
 * selected artifact, a problem list of validation errors, and a server panel shown only for server
 * documents. The document manager given to the constructor holds the shared state: its model
 * events keep the outline rows in step, its selection service decides which row and property are
 * selected, and its validator supplies the problem rows. Selection flows both ways, from Word into
 * the pane and from pane clicks back into Word, and two reentrancy flags stop each direction from
 * echoing into the other. OnLoad builds the tables and attaches every model handler, so it must
 * run before the pane is used; LoadSettings and SaveSettings carry panel state and outline columns
 * through the add-in options.
 */
namespace ILOG.Rules.Office.Word.Forms
{
    using ILOG.Rules.Windows.Forms;
    using ILOG.Rules.Windows;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Word = Microsoft.Office.Interop.Word;
    using ILOG.Views.Windows.Forms;
    using Core = ILOG.Rules.ComponentModel;
    using Impl = ILOG.Rules.Model;
    using ILOG.Rules.Model;
    using System.Windows.Forms.Design;
    using ILOG.Rules.ComponentModel;
    using ILOG.Rules.Vocabulary;
    using ILOG.Rules.Office.Common.Forms;
    using ILOG.Drawing;
    using ILOG.Rules.Office.Word.Services;
    using ILOG.Rules.Office.Word.Utilities;
    using ILOG.Rules.Office.Word.Properties;
    using ILOG.Rules.Office.Common.Server;
    using System.Reflection;

    /// <summary>
    /// Pane control.
    /// </summary>
    [ToolboxItem(false)]
    internal class RuleDocPaneControl : UserControl, IRsoPaneControl
    {
        #region Primary members

        /// <summary>
        /// Source of the document, its rule model, the selection service and the validator; it is
        /// null only through the parameterless constructor, in which case OnLoad skips all wiring.
        /// </summary>
        private readonly RuleDocumentManager _documentManager;

        /// <summary>
        /// Starts vertical, so panels stack top to bottom until SetOrientation asks for another
        /// value.
        /// </summary>
        private Orientation _orientation = Orientation.Vertical;

        /// <summary>
        /// Artifact the outline and grid last showed; the rule selection handler compares against
        /// it so that it reselects the row only when the document selection moves to a different
        /// rule.
        /// </summary>
        private RuleDocumentArtifact _currentArtifact;

        /// <summary>
        /// Flat tree model behind the outline table; every artifact is added under the null root,
        /// so the row index equals the child index.
        /// </summary>
        private DefaultTreeModel _outlineTableModel;

        /// <summary>
        /// Size of the control right after the designer layout, used by GetPreferredSize as a lower
        /// bound.
        /// </summary>
        private Size _initialSize;

        /// <summary>
        /// Gives both tables the styled tooltips; it must exist before ConfigureTreeTable is called
        /// with full configuration, which is why OnLoad creates it first.
        /// </summary>
        private RichToolTipExtension _toolTipExtension;

        /// <summary>
        /// Sort state of the outline table; its reset brings rows back to the order they were
        /// inserted in.
        /// </summary>
        private readonly TreeTableSortManager _outlineSortManager = new TreeTableSortManager();

        private readonly TreeTableSortManager _problemListSortManager = new TreeTableSortManager();

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Designer path: with no document manager the pane shows only its designed layout.
        /// </summary>
        public RuleDocPaneControl()
            : this(null)
        {
        }

        /// <summary>
        /// Sets up theme colors and renderers only; anything that needs the document model waits
        /// for OnLoad.
        /// </summary>
        public RuleDocPaneControl(RuleDocumentManager documentManager)
        {
            _documentManager = documentManager;
            InitializeComponent();
            _traceControl.TraceEnabled = false;
            _rulePropertyGrid.LineColor = RsoUITheme.TaskPanelGradientMiddle;
            // Captured after InitializeComponent, so it holds the designer's size rather than the
            // one the host later gives.
            _initialSize = new Size(Width, Height);
            _traceControl.TextBox.BackColor = Color.White;
            ConfigureTaskPanels();

            ToolStripProfessionalRenderer renderer = RsoUITheme.CreateFlatRenderer();
            _rulePropertiesToolStrip.Renderer = renderer;
            _outlineToolStrip.Renderer = renderer;
            _rulePropertiesToolStrip.BackColor = RsoUITheme.PaneBackground;
            _outlineToolStrip.BackColor = RsoUITheme.PaneBackground;

            RsoContextMenuRenderer cmR = new RsoContextMenuRenderer();
            _rulePropertyGridContextMenu.Renderer = cmR;
            _problemListContextMenu.Renderer = cmR;

            // The grid gets its own site so that editors it hosts can ask for the vocabulary
            // service and get the document manager back.
            StandaloneSite site = new StandaloneSite(_rulePropertyGrid);
            site.AddService(typeof(IVocabularyProviderService), documentManager);
            _rulePropertyGrid.Site = site;
        }

        /// <summary>
        /// Order matters here: the tooltip extension comes first because the table initializers
        /// pass each table's tooltip to it, and the model handlers are attached before the first
        /// outline refresh so no change between the two is lost.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (_documentManager != null)
            {
                // Tooltips are capped at 300 pixels wide and 800 high.
                _toolTipExtension = new OfficeToolTipExtension()
                {
                    MaxSize = new Size(300, 800)
                };
                _toolTipExtension.Renderer = new OfficeToolTipRenderer();
                InitializeOutlineTable();
                InitializeProblemList();
                InitializeTeamServerPanel();

                _documentManager.DocumentSelectionChanged += OnDocumentSelectionChanged;
                _documentManager.DocumentModel.ElementPropertyChanged +=
                    new Core.ExtPropertyChangedEventHandler(OnRuleElementPropertyChanged);
                _documentManager.DocumentModel.ModelChanged += OnDocumentModelChanged;
                _documentManager.SelectionService.RuleSelectionChanged += OnRuleSelectionChanged;

                RefreshDocumentOutline();
                UpdateRulePropertiesToolbar();
            }
            base.OnLoad(e);
        }

        #endregion

        #region Outline pane

        /// <summary>
        /// Keeps the outline rows in step with the rule model: a refresh rebuilds the whole list,
        /// an added artifact is inserted at its position in the document, and a removed element is
        /// taken out; other actions and added elements that are not artifacts leave the outline as
        /// it is.
        /// </summary>
        private void OnDocumentModelChanged(Impl.RuleModel sender, RuleModelChangedEventArgs e)
        {
            if (e.Action == RuleModelChangeAction.Refresh)
            {
                RefreshDocumentOutline();
            }
            else if (e.Action == RuleModelChangeAction.ElementAdded)
            {
                RuleDocumentArtifact newArtifact = e.Element as RuleDocumentArtifact;
                if (newArtifact != null)
                {
                    _outlineTableModel.Insert(null, newArtifact,
                        newArtifact.PositionInDocument);
                }
            }
            else if (e.Action == RuleModelChangeAction.ElementRemoved)
            {
                _outlineTableModel.Remove(null, e.Element);
            }
        }

        /// <summary>
        /// Rebuilds the outline from the document's content controls in document order, keeping
        /// only controls the model maps to a rule artifact. The table is detached from its model
        /// while the rows are removed and added, and the finally block attaches it again even if
        /// walking the Word controls throws.
        /// </summary>
        private void RefreshDocumentOutline()
        {
            try
            {
                _outlineTable.TreeModel = null;
                _outlineTableModel.RemoveRange(null, 0, _outlineTableModel.GetChildCount(null));
                foreach (Word.ContentControl control in _documentManager.Document.ContentControls)
                {
                    RuleDocumentArtifact artifact =
                        _documentManager.DocumentModel.GetRuleArtifactForControl(control);
                    if (artifact != null)
                    {
                        _outlineTableModel.Add(null, artifact);
                    }
                }
            }
            finally
            {
                _outlineTable.TreeModel = _outlineTableModel;
            }
        }

        /// <summary>
        /// Any property change on a rule element repaints the outline so detail columns show new
        /// values, and assigning the grid's own object back makes it re-read every property value.
        /// </summary>
        private void OnRuleElementPropertyChanged(object sender, ExtPropertyChangedEventArgs e)
        {
            _outlineTable.Invalidate();
            _rulePropertyGrid.SelectedObject = _rulePropertyGrid.SelectedObject;
        }

        #endregion

        #region Rule selection management

        /// <summary>
        /// Called when the selection service reports a new rule selection; it mirrors the choice
        /// into the outline and grid and then refreshes the toolbar.
        /// </summary>
        private void OnRuleSelectionChanged(object sender, RuleSelectionEventArgs e)
        {
            OnRuleSelectionChanged();
            UpdateRulePropertiesToolbar();
        }

        /// <summary>
        /// Selecting the outline row raises the table's selection event, which would call
        /// SelectArtifact and select the range in Word again; the flag set around the row update
        /// stops that echo and also stops the grid update inside it, so the grid is set once, in
        /// the finally block, after the flag is cleared.
        /// </summary>
        private void OnRuleSelectionChanged()
        {
            RuleDocumentArtifact selectedRule = _documentManager.SelectedRuleArtifact;
            if (_currentArtifact != selectedRule)
            {
                try
                {
                    _internalRuleSelect = true;
                    _currentArtifact = selectedRule;
                    _outlineTable.ClearSelection();
                    if (selectedRule != null)
                    {
                        // A rule that has no row, giving a negative index, leaves the outline with
                        // no selection.
                        int rowIndex = _outlineTable.GetIndexOfChild(null, selectedRule);
                        if (rowIndex >= 0)
                        {
                            _outlineTable.SetSelected(rowIndex, true);
                            _outlineTable.SetCurrentCell(rowIndex, _outlineTable.CurrentColumn);
                            _outlineTable.EnsureRowVisible(rowIndex);
                        }
                    }
                }
                finally
                {
                    _internalRuleSelect = false;
                    UpdatePropertyGrid(selectedRule);
                }
            }

            // When the document selection sits on a rule property binding, the matching grid entry
            // is selected so the grid follows the cursor.
            if (_documentManager.SelectionService.SelectedPart ==
                RuleSelectionPart.RuleProperty && _documentManager.SelectionService.SelectedControl !=
                    null)
            {
                PropertyDescriptor prop = _documentManager.SelectionService.SelectedProperty;
                if (prop != null)
                {
                    GridItem item = FindPropertyGridItem(prop.Name, null);
                    if (item != null)
                    {
                        _rulePropertyGrid.SelectedGridItem = item;
                    }
                }
            }

            UpdateRulePropertiesToolbar();
        }

        /// <summary>
        /// Depth-first search for the first property entry named propertyName. With a null root it
        /// climbs from the grid's selected item to the root entry, so it finds nothing when no item
        /// is selected; category and root entries are searched through their children, while a
        /// property entry matches only on its own name.
        /// </summary>
        private GridItem FindPropertyGridItem(string propertyName, GridItem root)
        {
            if (root == null)
            {
                root = _rulePropertyGrid.SelectedGridItem;

                while (root != null && root.GridItemType != GridItemType.Root)
                {
                    root = root.Parent;
                }
            }

            GridItem result = null;
            if (root != null)
            {
                if (root.GridItemType == GridItemType.Property)
                {
                    if (root.PropertyDescriptor.Name == propertyName)
                    {
                        return root;
                    }
                }
                else
                {
                    foreach (GridItem item in root.GridItems)
                    {
                        result = FindPropertyGridItem(propertyName, item);
                        if (result != null)
                        {
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Moves the Word selection to the artifact's range, unless the call comes from the pane's
        /// own rule selection handler, and then shows the artifact, or nothing for null, in the
        /// grid.
        /// </summary>
        private void SelectArtifact(RuleDocumentArtifact artifact)
        {
            if (artifact != null && !_internalRuleSelect)
            {
                Word.Range range = artifact.ControlRange;
                range.Select();
                // A COMException from scrolling is swallowed, so the range stays selected and the
                // grid is still updated.
                try
                {
                    object scrollIntoView = true;
                    range.Document.ActiveWindow.ScrollIntoView(range, ref scrollIntoView);
                }
                catch (COMException)
                {
                }
            }
            UpdatePropertyGrid(artifact);
        }

        /// <summary>
        /// Does nothing while the pane is updating the outline from a document selection;
        /// OnRuleSelectionChanged sets the grid itself once that update ends.
        /// </summary>
        private void UpdatePropertyGrid(RuleDocumentArtifact selectedRule)
        {
            if (!_internalRuleSelect)
            {
                _rulePropertyGrid.SelectedObject = selectedRule;
            }
        }

        #endregion

        #region Options management

        /// <summary>
        /// Writes the panel state and the outline's detail columns to the options quietly. Column 0
        /// is the fixed image column that LoadSettings always adds, so it is skipped and the arrays
        /// hold one slot fewer than the column count: with 3 columns, index 1 goes to slot 0 and
        /// index 2 to slot 1.
        /// </summary>
        internal void SaveSettings()
        {
            WordAddInOptions options = _documentManager.AddIn.WordOptions;
            options.SetOptionQuietly("RuleDocOutlinePanel.IsExpanded", _ruleDocOutlinePanel.IsExpanded);
            options.SetOptionQuietly("RuleDocOutlinePanel.Size", _ruleDocOutlinePanel.ExpandedSize);
            options.SetOptionQuietly("RulePropertiesPanel.IsExpanded", _rulePropertiesPanel.IsExpanded);
            options.SetOptionQuietly("RulePropertiesPanel.Size", _rulePropertiesPanel.ExpandedSize);
            options.SetOptionQuietly("ProblemListPanel.IsExpanded", _problemListPanel.IsExpanded);
            options.SetOptionQuietly("ProblemListPanel.Size", _problemListPanel.ExpandedSize);

            // Names and widths are stored as two parallel string lists, so the i-th size belongs
            // to the i-th name when they are read back.
            StringArrayConverter converter = new StringArrayConverter(true);
            string[] detailNames = new string[_outlineTable.Columns.Count - 1];
            string[] columnSizes = new string[_outlineTable.Columns.Count - 1];
            for (int i = 1; i < _outlineTable.Columns.Count; i++)
            {
                RichTableColumn col = (RichTableColumn)_outlineTable.Columns[i];
                detailNames[i - 1] = col.MappingName;
                columnSizes[i - 1] = col.Width.ToString();
            }
            options.SetOptionQuietly("RuleDocOutline.Details",
                converter.ConvertToInvariantString(detailNames));
            options.SetOptionQuietly("RuleDocOutline.ColumnSizes",
                converter.ConvertToInvariantString(columnSizes));
        }

        /// <summary>
        /// Restores panel state, defaulting to expanded panels with sizes 180, 200 and 140, then
        /// rebuilds every outline column. The image column is always first; after it come the saved
        /// detail columns, or, when none are saved, one column for the rule Name property 194
        /// pixels wide.
        /// </summary>
        internal void LoadSettings()
        {
            WordAddInOptions options = _documentManager.AddIn.WordOptions;
            _ruleDocOutlinePanel.IsExpanded =
                (bool)options.GetOption("RuleDocOutlinePanel.IsExpanded",
                typeof(bool), true);
            _ruleDocOutlinePanel.ExpandedSize =
                (int)options.GetOption("RuleDocOutlinePanel.Size",
                typeof(int), 180);
            _rulePropertiesPanel.IsExpanded =
                (bool)options.GetOption("RulePropertiesPanel.IsExpanded",
                typeof(bool), true);
            _rulePropertiesPanel.ExpandedSize =
                (int)options.GetOption("RulePropertiesPanel.Size",
                typeof(int), 200);
            _problemListPanel.IsExpanded =
                (bool)options.GetOption("ProblemListPanel.IsExpanded",
                typeof(bool), true);
            _problemListPanel.ExpandedSize =
                (int)options.GetOption("ProblemListPanel.Size",
                typeof(int), 140);

            StringArrayConverter converter = new StringArrayConverter(true);
            string[] details =
                (string[])converter.ConvertFromInvariantString(
                (string)options["RuleDocOutline.Details"]);
            string[] sizes =
                (string[])converter.ConvertFromInvariantString(
                (string)options["RuleDocOutline.ColumnSizes"]);

            _outlineTable.Columns.Clear();
            // Image column showing each artifact's type and error icon; its tooltip lists the
            // artifact's errors through OnGetOutlineToolTipText.
            TableColumn c = new DocumentOutlineImageColumn(RsoIcons.ArtifactsImageList)
            {
                MappingName = "ArtifactSortIndex",
                HeaderText = string.Empty,
                ShowToolTip = true,
                FixedWidth = true,
            };
            ((RichImageTableColumn)c).ToolTipTextHandler += this.OnGetOutlineToolTipText;
            _outlineTable.Columns.Add(c);
            // Descriptors from an empty rule-language property set provide the display name of
            // each saved column name.
            PropertyDescriptorCollection bcProps =
                _documentManager.DocumentModel.CreateEmptyProperties(
                "http://schemas.ilog.com/Rules/7.0/RuleLanguage").GetProperties();
            if (details != null && details.Length > 0)
            {
                for (int i = 0; i < details.Length; i++)
                {
                    // A saved name with no matching descriptor adds no column, yet its width slot
                    // is still skipped, because sizes is read at the same index i as details.
                    string propName = details[i];
                    PropertyDescriptor pd = bcProps[propName];
                    if (pd != null)
                    {
                        RichTableColumn tableColumn =
                             new RichTableColumn(pd.DisplayName, pd.Name);
                        int tableColumnWidth;
                        // A width that does not parse falls back to 120 pixels.
                        if (!Int32.TryParse(sizes[i], out tableColumnWidth))
                        {
                            tableColumnWidth = 120;
                        }
                        tableColumn.Width = tableColumnWidth;
                        tableColumn.ShowToolTip = true;
                        _outlineTable.Columns.Add(tableColumn);
                    }
                }
            }
            else
            {
                // The name passed here is the qualified form of Name in the properties namespace,
                // the key the descriptor collection uses for it.
                PropertyDescriptor bcColumnProp =
                    bcProps[System.Xml.XmlQualifiedName.ToString("Name",
                    "http://schemas.ilog.com/Rules/1.1/Properties")];
                if (bcColumnProp != null)
                {
                    RichTableColumn tblColumn =
                        new RichTableColumn(bcColumnProp.DisplayName, bcColumnProp.Name)
                        {
                            Width = 194,
                            ShowToolTip = true,
                        };
                    _outlineTable.Columns.Add(tblColumn);
                }
            }
        }

        /// <summary>
        /// Enables the reset item by the same rule as the toolbar's reset button: a property entry
        /// is selected, it is writable, and its descriptor reports that the value can be reset.
        /// </summary>
        private void OnRulePropertyGridContextMenuOpening(object sender, CancelEventArgs e)
        {
            if (_rulePropertyGrid.SelectedObject != null &&
                _rulePropertyGrid.SelectedGridItem != null)
            {
                PropertyDescriptor prop =
                    _rulePropertyGrid.SelectedGridItem.PropertyDescriptor;
                _resetPropertyMenuItem.Enabled =
                    prop != null && !prop.IsReadOnly &&
                    prop.CanResetValue(_rulePropertyGrid.SelectedObject);
            }
            else
            {
                _resetPropertyMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Shared by the reset toolbar button and the reset context menu item.
        /// </summary>
        private void OnResetRulePropertyValue(object sender, EventArgs e)
        {
            if (_rulePropertyGrid.SelectedObject != null &&
                _rulePropertyGrid.SelectedGridItem != null)
            {
                _rulePropertyGrid.ResetSelectedProperty();
            }
        }

        #endregion

        #region Rule properties

        /// <summary>
        /// Insert is enabled only while the document selection is on a whole rule artifact; reset
        /// follows the same writable and resettable test as the context menu.
        /// </summary>
        private void UpdateRulePropertiesToolbar()
        {
            _insertPropertyButton.Enabled =
                _documentManager.SelectionService.SelectedPart ==
                    RuleSelectionPart.RuleArtifact;
            bool canReset = false;
            if (_rulePropertyGrid.SelectedObject != null)
            {
                GridItem item = _rulePropertyGrid.SelectedGridItem;
                if (item != null && item.PropertyDescriptor != null)
                {
                    canReset = !item.PropertyDescriptor.IsReadOnly &&
                        item.PropertyDescriptor.CanResetValue(
                        _rulePropertyGrid.SelectedObject);
                }
            }
            _resetPropertyButton.Enabled = canReset;
        }

        /// <summary>
        /// Makes the two sort buttons act as a pair: clicking one unchecks the other. The category
        /// button alone decides the sort, so clicking it while it is checked unchecks it too and
        /// the grid goes alphabetical with neither button checked.
        /// </summary>
        private void OnPropertySortChanged(object sender, EventArgs e)
        {
            if (sender == _sortCategoryButton)
            {
                _sortAlphaButton.Checked = false;
            }
            else if (sender == _sortAlphaButton)
            {
                _sortCategoryButton.Checked = false;
            }
            _rulePropertyGrid.PropertySort =
                _sortCategoryButton.Checked ? System.Windows.Forms.PropertySort.CategorizedAlphabetical :
                    PropertySort.Alphabetical;
        }

        /// <summary>
        /// Adds a binding of the grid's selected property at the current Word selection, and only
        /// when the document selection is on a rule artifact and the selected grid entry is a
        /// property rather than a category.
        /// </summary>
        private void OnInsertRuleProperty(object sender, EventArgs e)
        {
            if (_documentManager.SelectionService.SelectedPart !=
                RuleSelectionPart.RuleArtifact)
            {
                return;
            }
            RuleDocumentArtifact selectedRule =
                _documentManager.SelectedRuleArtifact;
            GridItem item = _rulePropertyGrid.SelectedGridItem;
            if (selectedRule != null && item.GridItemType == GridItemType.Property)
            {
                PropertyDescriptor prop = item.PropertyDescriptor;
                if (prop != null)
                {
                    selectedRule.InsertPropertyBinding(_documentManager.Application.Selection.Range,
                        prop.Name, true);
                }
            }
        }

        private void OnSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            UpdateRulePropertiesToolbar();
        }

        #endregion

        #region Team server panel

        /// <summary>
        /// The server panel and the splitter above it are shown together for server documents and
        /// hidden together otherwise, so no lone splitter is left in the layout.
        /// </summary>
        private void InitializeTeamServerPanel()
        {
            if (_documentManager.IsServerDoc)
            {
                _teamServerPanelControl.Initialize(_documentManager.ServerController);
                _teamServerPanel.Visible = _splitter0.Visible = true;
            }
            else
            {
                _teamServerPanel.Visible = _splitter0.Visible = false;
            }
        }

        #endregion

        #region Outline table

        /// <summary>
        /// Picks one icon per row from a three-by-three grid of images: index 0 for a plain rule, 1
        /// for a ruleflow and 2 for a templated BRL rule, plus 3 for a warning or 6 for an error. A
        /// ruleflow with errors therefore gets 1 + 6 = 7, and the image list must hold at least
        /// nine images.
        /// </summary>
        private class DocumentOutlineImageColumn : RichImageTableColumn
        {
            #region Primary members

            private readonly ImageList _imageList;

            #endregion

            #region Constructor(s)

            public DocumentOutlineImageColumn(ImageList imageList)
            {
                _imageList = imageList;
                // Four pixels wider than one image, leaving a margin around the icon.
                Width = _imageList.ImageSize.Width + 4;
            }

            #endregion

            #region Methods

            protected override Image[] GetImages(int rowIndex)
            {
                RuleDocumentArtifact artifact = Table.GetValueAt(rowIndex) as
                    RuleDocumentArtifact;
                if (artifact != null)
                {
                    int idx = 0;
                    if (artifact.IsA(RuleArtifactType.Ruleflow))
                    {
                        idx = 1;
                    }
                    else if (artifact.IsA(RuleArtifactType.BrlRule) &&
                        artifact.TemplateInfo != null)
                    {
                        idx = 2;
                    }
                    if (artifact.ErrorState == RuleArtifactErrorState.Warning)
                    {
                        idx += 3;
                    }
                    else if (artifact.ErrorState == RuleArtifactErrorState.Error)
                    {
                        idx += 6;
                    }
                    return new Image[] { _imageList.Images[idx] };
                }
                // Rows that are not artifacts get no image.
                return new Image[0];
            }

            #endregion
        }

        #region Sort

        /// <summary>
        /// Orders descriptors by display name with the string's own comparison, so the details menu
        /// lists columns alphabetically by label.
        /// </summary>
        private class PropertyDescriptorComparer : System.Collections.IComparer
        {
            #region IComparer Members

            public int Compare(object obj1, object obj2)
            {
                return ((PropertyDescriptor)obj1).DisplayName.CompareTo(
                    ((PropertyDescriptor)obj2).DisplayName);
            }

            #endregion
        }

        #endregion

        #region Properties

        /// <summary>
        /// First selected outline row as an artifact, or null when nothing is selected or the row
        /// holds something else.
        /// </summary>
        private RuleDocumentArtifact SelectedArtifact
        {
            get
            {
                object[] rows = _outlineTable.GetSelectedRows();
                return rows.Length > 0 ? rows[0] as RuleDocumentArtifact : null;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Sets up the read-only outline and fills the details menu with one check item per
        /// browsable rule property, sorted by display name and carrying its descriptor in Tag,
        /// followed by a separator and the column header toggle.
        /// </summary>
        private void InitializeOutlineTable()
        {
            ConfigureTreeTable(_outlineTable, colorsOnly: false);
            _outlineTable.ReadOnly = true;
            _outlineSortManager.TreeTable = _outlineTable;
            _outlineTableModel = new DefaultTreeModel();
            _outlineTable.TreeModel = _outlineTableModel;
            _outlineTable.SelectionChanged += OnOutlineSelectionChanged;

            PropertyDescriptorCollection allBcProperties =
                _documentManager.DocumentModel.CreateEmptyProperties(
                "http://schemas.ilog.com/Rules/7.0/RuleLanguage").GetProperties();
            PropertyDescriptorCollection bcProperties =
                allBcProperties.Sort(new PropertyDescriptorComparer());

            foreach (PropertyDescriptor pd in bcProperties)
            {
                if (pd.IsBrowsable)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(pd.DisplayName);
                    item.CheckOnClick = true;
                    item.CheckedChanged += OnToggleOutlineDetail;
                    item.Tag = pd;
                    _outlineDetailsButton.DropDown.Items.Add(item);
                }
            }
            _outlineDetailsButton.DropDown.Items.Add(new ToolStripSeparator());
            _outlineDetailsButton.DropDown.Opening += OnOutlineDetailsMenuOpening;
            ToolStripMenuItem showHeadersItem = new ToolStripMenuItem(
                WordAddInMessages.GetString("RuleDocOutline.ShowColumnHeaders.Text"));
            showHeadersItem.CheckOnClick = true;
            // Starts checked because headers are visible by default; the toggle flips visibility
            // rather than reading this check state.
            showHeadersItem.Checked = true;
            showHeadersItem.CheckedChanged += OnShowOutlineTableColumnHeader;
            _outlineDetailsButton.DropDown.Items.Add(showHeadersItem);
        }

        /// <summary>
        /// True while the details menu syncs its check marks, so that OnToggleOutlineDetail ignores
        /// the CheckedChanged events those changes raise.
        /// </summary>
        private bool _outlineDetailsMenuOpening;

        /// <summary>
        /// Checks each property item exactly when the outline already has a column mapped to that
        /// property. Setting Checked here raises CheckedChanged, and without the flag each sync
        /// would add or remove columns.
        /// </summary>
        private void OnOutlineDetailsMenuOpening(object sender, CancelEventArgs e)
        {
            try
            {
                _outlineDetailsMenuOpening = true;
                ToolStripDropDown dropdown = (ToolStripDropDown)sender;
                foreach (ToolStripItem item in dropdown.Items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        PropertyDescriptor pd = menuItem.Tag as PropertyDescriptor;
                        if (pd != null)
                        {
                            bool isChecked = false;
                            foreach (TableColumn c in _outlineTable.Columns)
                            {
                                if (c.MappingName == pd.Name)
                                {
                                    isChecked = true;
                                    break;
                                }
                            }
                            menuItem.Checked = isChecked;
                        }
                    }
                }
            }
            finally
            {
                _outlineDetailsMenuOpening = false;
            }
        }

        /// <summary>
        /// Maps a problem row's error code to its localized tooltip; any value that is not an error
        /// code, or a code with no case here, gets an empty string.
        /// </summary>
        private static string OnGetProblemListIconToolTipText(
            RichImageTableColumn col, int rowIndex, Point p)
        {
            string text = string.Empty;
            object value = col.GetColumnValueAtRow(rowIndex);
            if (value is RuleDocumentErrorCode)
            {
                RuleDocumentErrorCode ruleDocErrorCode =
                    (RuleDocumentErrorCode)value;
                switch (ruleDocErrorCode)
                {
                    case RuleDocumentErrorCode.InvalidPropertyValue:
                        text =
                            WordAddInMessages.GetString(
                            "RuleDocumentError.InvalidPropertyValue.ToolTipText");
                        break;

                    case RuleDocumentErrorCode.SyntaxError:
                        text =
                            WordAddInMessages.GetString(
                            "RuleDocumentError.SyntaxError.ToolTipText");
                        break;

                    case RuleDocumentErrorCode.RuleflowWarning:
                        text =
                            WordAddInMessages.GetString(
                            "RuleDocumentError.RuleflowWarning.ToolTipText");
                        break;

                    case RuleDocumentErrorCode.RuleflowError:
                        text =
                            WordAddInMessages.GetString(
                            "RuleDocumentError.RuleflowError.ToolTipText");
                        break;

                    case RuleDocumentErrorCode.TemplateError:
                        text =
                            WordAddInMessages.GetString(
                            "RuleDocumentError.TemplateError.ToolTipText");
                        break;

                    case RuleDocumentErrorCode.Unknown:
                        text =
                            WordAddInMessages.GetString(
                            "RuleDocumentError.Unknown.ToolTipText");
                        break;

                    default:
                        break;
                }
            }
            return text;
        }

        #endregion

        #region Outline management

        /// <summary>
        /// Cut, copy and delete need a selected artifact, paste is offered only when no row is
        /// selected, and Edit Ruleflow needs a ruleflow. The selection is then pushed to Word and
        /// the grid, and a null artifact clears the grid.
        /// </summary>
        private void OnOutlineSelectionChanged(object sender,
            TableSelectionChangedEventArgs e)
        {
            RuleDocumentArtifact artifact = SelectedArtifact;
            if (artifact != null)
            {
                _outlineDeleteButton.Enabled = true;
                _outlineCutButton.Enabled = true;
                _outlineCopyButton.Enabled = true;
                _outlinePasteButton.Enabled = false;
                _outlineEditRuleflowButton.Enabled =
                    artifact.IsA(RuleArtifactType.Ruleflow);
            }
            else
            {
                _outlineDeleteButton.Enabled = false;
                _outlineCutButton.Enabled = false;
                _outlineCopyButton.Enabled = false;
                _outlinePasteButton.Enabled = true;
                _outlineEditRuleflowButton.Enabled = false;
            }
            SelectArtifact(artifact);
        }

        /// <summary>
        /// Delete with no modifier keys removes the selected artifact only when it is a BRL rule;
        /// other artifact types are left in place.
        /// </summary>
        private void OnOutlineTableKeyDown(object sender, KeyEventArgs e)
        {
            if (ModifierKeys == Keys.None && e.KeyCode == Keys.Delete)
            {
                RuleDocumentArtifact artifact = SelectedArtifact;
                if (artifact != null && artifact.IsA(RuleArtifactType.BrlRule))
                {
                    artifact.Delete();
                }
                // The Delete key is marked handled; other keys are left to the table, which moves
                // its selection on the arrow keys.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ignores the menu item's check state and flips header visibility on each change.
        /// </summary>
        private void OnShowOutlineTableColumnHeader(Object sender, EventArgs e)
        {
            _outlineTable.ColumnHeadersVisible = !_outlineTable.ColumnHeadersVisible;
        }

        private void OnResetOutlineSort(object sender, EventArgs e)
        {
            _outlineSortManager.ResetOrdering();
        }

        /// <summary>
        /// Adds a column for a newly checked property with the table's default width, or removes
        /// the first column mapped to an unchecked one; events raised while the menu is syncing are
        /// ignored.
        /// </summary>
        private void OnToggleOutlineDetail(object sender, EventArgs e)
        {
            if (_outlineDetailsMenuOpening)
            {
                return;
            }

            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            PropertyDescriptor prop = (PropertyDescriptor)item.Tag;
            if (!item.Checked)
            {
                TableColumn existingCol = null;
                foreach (TableColumn col in _outlineTable.Columns)
                {
                    if (col.MappingName == prop.Name)
                    {
                        existingCol = col;
                        break;
                    }
                }
                if (existingCol != null)
                {
                    _outlineTable.Columns.Remove(existingCol);
                }
            }
            else
            {
                RichTableColumn column =
                    new RichTableColumn(prop.DisplayName, prop.Name);
                column.ShowToolTip = true;
                _outlineTable.Columns.Add(column);
            }
        }

        /// <summary>
        /// Keeps a row selected after a deletion by remembering the row index first and then
        /// selecting the same index, or the new last row. Deleting index 4 of 5 rows leaves 4 rows,
        /// and Math.Min(4, 3) selects index 3.
        /// </summary>
        private void OnDeleteSelectedRule(object sender, EventArgs e)
        {
            RuleDocumentArtifact artifact = SelectedArtifact;
            if (artifact != null)
            {
                int rowIndex = _outlineTable.GetSelection()[0];
                artifact.Delete();
                if (_outlineTable.RowCount > 0)
                {
                    rowIndex = Math.Min(rowIndex, _outlineTable.RowCount - 1);
                    _outlineTable.SetSelected(rowIndex, true);
                }
            }
        }

        private void OnCutSelectedRule(object sender, EventArgs e)
        {
            RuleDocumentArtifact artifact = SelectedArtifact;
            if (artifact != null)
            {
                artifact.Cut();
            }
        }

        private void OnCopySelectedRule(object sender, EventArgs e)
        {
            RuleDocumentArtifact artifact = SelectedArtifact;
            if (artifact != null)
            {
                artifact.Copy();
            }
        }

        /// <summary>
        /// Pastes at the Word window's current selection, not at the selected outline row.
        /// </summary>
        private void OnPasteRule(object sender, EventArgs e)
        {
            _documentManager.Document.ActiveWindow.Selection.Paste();
        }

        private void OnEditRuleflow(object sender, EventArgs e)
        {
            RuleDocumentArtifact artifact = SelectedArtifact;
            if (artifact != null && artifact.IsA(RuleArtifactType.Ruleflow))
            {
                EditRuleflow(artifact);
            }
        }

        private void OnOutlineTableDoubleCLick(object sender, MouseEventArgs e)
        {
            RuleDocumentArtifact artifact = SelectedArtifact;
            if (artifact != null && artifact.IsA(RuleArtifactType.Ruleflow))
            {
                EditRuleflow(artifact);
            }
        }

        /// <summary>
        /// The ruleflow is selected in the document and the Word window focused before the editor
        /// starts, so the editor opens on that artifact in the active window.
        /// </summary>
        private void EditRuleflow(RuleDocumentArtifact ruleflow)
        {
            ruleflow.Select(true, true);
            _documentManager.Document.ActiveWindow.SetFocus();
            _documentManager.RuleflowEditor.StartEdit(ruleflow);
        }

        /// <summary>
        /// Error-free artifacts show their type name and rows that are not artifacts show nothing;
        /// otherwise every validator error for the artifact is formatted as an RTF list of
        /// descriptions.
        /// </summary>
        private string OnGetOutlineToolTipText(RichImageTableColumn col, int rowIndex, Point p)
        {
            RuleDocumentArtifact artifact =
                col.Table.GetValueAt(rowIndex) as RuleDocumentArtifact;
            if (artifact == null || artifact.ErrorState == RuleArtifactErrorState.NoError)
            {
                return artifact != null ? artifact.ArtifactType.DisplayName : null;
            }
            IEnumerable<RuleDocumentError> errors =
                _documentManager.Validator.Errors.SelectErrors(artifact);
            string text = RtfPainter.FormatAsRtfList(errors,
                delegate(RuleDocumentError error) { return error.Description; } );
            return text;
        }

        #endregion

        #endregion

        #region Problem list pane

        /// <summary>
        /// The problem list shows the validator's error collection directly, filtered to the
        /// selected rule by RuleErrorFilter, with a fixed 22-pixel icon column, a 200-pixel
        /// description column and an artifact name column.
        /// </summary>
        private void InitializeProblemList()
        {
            ConfigureTreeTable(_problemList, colorsOnly: false);
            _problemList.SelectionChanged += OnProblemListSelectionChanged;

            _problemListSortManager.TreeTable = _problemList;
            _problemList.ReadOnly = true;
            _problemList.TreeModel = _documentManager.Validator.Errors;
            _problemList.TreeModelView.RowFilter = new RuleErrorFilter(this);
            _problemList.PreferredRowHeight = 20;

            TableColumn column = new RichImageTableColumn
            {
                MappingName = "ErrorCode",
                Width = 22,
                ShowToolTip = true,
                FixedWidth = true,
            };
            ((RichImageTableColumn)column).ToolTipTextHandler +=
                OnGetProblemListIconToolTipText;
            column.ImageList = WordUIUtil.RuleDocErrorIcons;
            _problemList.Columns.Add(column);

            column = new RichTableColumn(
                WordAddInMessages.GetString("ProblemList.DescriptionColumn.Text"),
                "Description");
            column.ShowToolTip = true;
            column.Width = 200;
            _problemList.Columns.Add(column);

            column = new RichTableColumn(
                WordAddInMessages.GetString("ProblemList.ArtifactNameColumn.Text"), "ArtifactName");
            column.ShowToolTip = true;
            _problemList.Columns.Add(column);
        }

        /// <summary>
        /// First selected problem row as an error, or null when nothing is selected.
        /// </summary>
        private RuleDocumentError SelectedError
        {
            get
            {
                object[] rows = _problemList.GetSelectedRows();
                return rows.Length > 0 ? rows[0] as RuleDocumentError : null;
            }
        }

        private void OnProblemListSelectionChanged(object sender,
            TableSelectionChangedEventArgs e)
        {
            NavigateToSelectedError();
        }

        /// <summary>
        /// Returns true only when an error was selected and its location was navigated to. The flag
        /// stays set during navigation because moving the Word selection raises
        /// DocumentSelectionChanged, which would otherwise clear the very row that was clicked.
        /// </summary>
        private bool NavigateToSelectedError()
        {
            if (!_internalErrorSelect)
            {
                RuleDocumentError error = SelectedError;
                if (error != null)
                {
                    try
                    {
                        _internalErrorSelect = true;
                        error.NavigateTo();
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
        /// _internalErrorSelect marks selection changes caused by the problem list or its filter;
        /// _internalRuleSelect marks outline updates made from a document rule selection.
        /// </summary>
        private bool _internalErrorSelect, _internalRuleSelect;

        /// <summary>
        /// A selection change the user makes in Word clears the problem row selection; changes
        /// caused by navigating to an error keep it.
        /// </summary>
        private void OnDocumentSelectionChanged(object sender, DocumentSelectionEventArgs e)
        {
            if (!_internalErrorSelect)
            {
                _problemList.ClearSelection();
            }
        }

        /// <summary>
        /// Limits the problem list to the errors of the selected rule, or shows all of them when no
        /// rule is selected, and asks the list to refilter when the selected rule changes.
        /// </summary>
        private sealed class RuleErrorFilter : IRowFilter
        {
            private readonly RuleDocPaneControl _control;

            public RuleErrorFilter(RuleDocPaneControl control)
            {
                _control = control;
                // Subscribes for the life of the filter; the filter is created once, in
                // InitializeProblemList.
                DocumentManager.SelectionService.RuleSelectionChanged +=
                    OnRuleSelectionChanged;
            }

            private RuleDocumentManager DocumentManager
            {
                get
                {
                    return _control._documentManager;
                }
            }

            private void OnRuleSelectionChanged(object sender, RuleSelectionEventArgs e)
            {
                // Refilters only when the selected artifact actually changed and a listener
                // exists. The flag set around the event keeps any problem list selection change
                // caused by refiltering from navigating the document.
                if (e.PreviousArtifact != DocumentManager.SelectedRuleArtifact &&
                    RowFilterChanged != null)
                {
                    try
                    {
                        _control._internalErrorSelect = true;
                        RowFilterChanged(this, EventArgs.Empty);
                    }
                    finally
                    {
                        _control._internalErrorSelect = false;
                    }
                }
            }

            #region IRowFilter Members

            /// <summary>
            /// Rows that are not errors always stay visible; errors stay when no rule is selected
            /// or when they belong to the selected rule.
            /// </summary>
            bool IRowFilter.FilterRow(TreeModelView view, object row)
            {
                RuleDocumentError error = row as RuleDocumentError;
                return error == null ||
                    DocumentManager.SelectedRuleArtifact == null ||
                    error.Artifact == DocumentManager.SelectedRuleArtifact;
            }

            public event EventHandler RowFilterChanged;

            #endregion
        }

        /// <summary>
        /// A left double-click jumps to the error and, only when navigation happened, gives focus
        /// back to the Word window.
        /// </summary>
        private void OnProblemListMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && NavigateToSelectedError())
            {
                _documentManager.Document.ActiveWindow.SetFocus();
            }
        }

        /// <summary>
        /// A right-click opens the fix menu next to the selected row's bounds in screen
        /// coordinates; the menu is shown only if the validator added at least one item.
        /// </summary>
        private void OnProblemListMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                RuleDocumentError error = SelectedError;
                if (error != null)
                {
                    Rectangle screenRect =
                        _problemList.RectangleToScreen(_problemList.GetRowBounds(
                        _problemList.GetSelection()[0]));
                    FillProblemListContextMenu(error);
                    if (_problemListContextMenu.Items.Count > 0)
                    {
                        Point loc = _problemList.PointToClient(
                            WordAddInUtilities.ComputePopupLocation(screenRect,
                            _problemListContextMenu.Size));
                        _problemListContextMenu.Show(_problemList, loc);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the menu from scratch each time so fix items from an earlier error never
        /// remain.
        /// </summary>
        private void FillProblemListContextMenu(RuleDocumentError documentError)
        {
            _problemListContextMenu.Items.Clear();
            if (documentError != null)
            {
                RuleDocumentValidator.FillFixProposalDropDown(_problemListContextMenu,
                    documentError.Artifact, documentError);
            }
        }

        /// <summary>
        /// Cancels opening when no error is selected, so an empty menu is never shown.
        /// </summary>
        private void OnProblemListContextMenuOpening(object sender, CancelEventArgs e)
        {
            _problemListContextMenu.Items.Clear();
            RuleDocumentError error = SelectedError;
            if (error != null)
            {
                RuleDocumentValidator.FillFixProposalDropDown(_problemListContextMenu,
                    error.Artifact, error);
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void OnContextMenuOpened(object sender, EventArgs e)
        {
        }

        private void OnContextMenuClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
        }

        private void OnWndProcMessage(object sender, HookEventArgs e)
        {
            WindowsHook.CWPSTRUCT cwpStruct =
                (WindowsHook.CWPSTRUCT)Marshal.PtrToStructure(e.LParam,
                typeof(WindowsHook.CWPSTRUCT));

            ContextMenuStrip cms = null;
            if (_problemListContextMenu.Visible)
            {
                cms = _problemListContextMenu;
            }
            else if (_rulePropertyGridContextMenu.Visible)
            {
                cms = _rulePropertyGridContextMenu;
            }

            if (cms != null)
            {
                if (cwpStruct.message == WindowsHook.WM_MOUSEACTIVATE &&
                    !Win32.IsChildWindow(cms.Handle, cwpStruct.hwnd))
                {
                    cms.Hide();
                }
            }
        }

        #endregion

        /// <summary>
        /// Reports at least the designed size in each dimension, enlarging only the dimension that
        /// falls short.
        /// </summary>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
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
        /// Draws a slightly darker band down the splitter, inset 2 pixels at top and bottom: a
        /// splitter 5 pixels high gets a band 1 pixel high starting at y 2. High contrast mode
        /// keeps the default drawing.
        /// </summary>
        private void OnSplitterPaint(object sender, PaintEventArgs e)
        {
            if (SystemInformation.HighContrast)
            {
                return;
            }
            Splitter splitter = (Splitter)sender;
            Rectangle r = new Rectangle(0, 2, splitter.Width, splitter.Height - 4);
            using (SolidBrush b =
                new SolidBrush(RsoUITheme.PaneBackground.Darker(0.05f)))
            {
                e.Graphics.FillRectangle(b, r);
            }
        }

        /// <summary>
        /// With colorsOnly true only theme colors are applied, which is what the color scheme
        /// update needs; the full setup also attaches draw and click handlers and the tooltip
        /// extension, so it must run once per table or the handlers would be attached twice.
        /// </summary>
        private void ConfigureTreeTable(RichTreeTable treeTable, bool colorsOnly)
        {
            treeTable.BorderColor = RsoUITheme.TaskPanelGradientEnd;
            treeTable.HeaderBackColor = RsoUITheme.TaskPanelGradientMiddle;
            treeTable.BackgroundColor = SystemInformation.HighContrast ? SystemColors.Window : Color.White;
            treeTable.GridLineColor = RsoUITheme.TaskPanelGradientMiddle;
            treeTable.HeaderGridLineColor = RsoUITheme.TaskPanelGradientEnd;
            treeTable.SelectionBackColor =
                RsoUITheme.SelectionColor;
            treeTable.SelectionForeColor = SystemInformation.HighContrast ? SystemColors.HighlightText : treeTable.ForeColor;

            if (!colorsOnly)
            {
                treeTable.BorderStyle = BorderStyle.Fixed3D;
                treeTable.EnsureSelectedCellVisible = false;
                treeTable.OwnerDraw = true;
                treeTable.DrawTableCell += OnDrawTreeTableCell;
                treeTable.MouseClick += OnTreeTableMouseClick;
                _toolTipExtension.ExtendToolTip(treeTable.ToolTip);
            }
        }

        /// <summary>
        /// Clicking gives the table focus, which switches its selection to the focused color in
        /// OnDrawTreeTableCell.
        /// </summary>
        private static void OnTreeTableMouseClick(object sender, MouseEventArgs e)
        {
            TreeTable treeTable = sender as TreeTable;
            if (treeTable != null && !treeTable.Focused)
            {
                treeTable.Focus();
            }
        }

        /// <summary>
        /// Chooses the selection color just before each cell is drawn: the full color when the
        /// table has focus and the ghost color when it does not.
        /// </summary>
        private static void OnDrawTreeTableCell(object sender, DrawTableCellEventArgs e)
        {
            e.TreeTable.SelectionBackColor = e.TreeTable.Focused ?
                RsoUITheme.SelectionColor : RsoUITheme.SelectionGhostColor;
            e.DrawCell();
        }

        #region Task panels

        /// <summary>
        /// All panels share one color table; the server panel is not expandable, so only the other
        /// three react to expanding and collapsing.
        /// </summary>
        private void ConfigureTaskPanels()
        {
            TaskPanelColorTable colorTable = new RsoTaskPanelColorTable();
            ConfigureTaskPanel(_teamServerPanel, colorTable, expandable: false);
            ConfigureTaskPanel(_ruleDocOutlinePanel, colorTable, expandable: true);
            ConfigureTaskPanel(_rulePropertiesPanel, colorTable, expandable: true);
            ConfigureTaskPanel(_problemListPanel, colorTable, expandable: true);
        }

        private void ConfigureTaskPanel(TaskPanel taskPanel, TaskPanelColorTable colorTable, bool expandable)
        {
            taskPanel.ColorTable = colorTable;
            if (expandable)
            {
                taskPanel.ExpandedStateChanged += OnTaskPanelExpandedStateChanged;
            }
        }

        #endregion

        #region IRsoPaneControl Members

        /// <summary>
        /// Lays out again only when the orientation actually changes.
        /// </summary>
        void IRsoPaneControl.SetOrientation(Orientation orientation)
        {
            if (_orientation != orientation)
            {
                _orientation = orientation;
                UpdateLayout();
            }
        }

        void IRsoPaneControl.UpdateColorScheme()
        {
            ConfigureTreeTable(_outlineTable, colorsOnly: true);
            ConfigureTreeTable(_problemList, colorsOnly: true);
            _rulePropertyGrid.LineColor = RsoUITheme.TaskPanelGradientMiddle;
            _rulePropertiesToolStrip.BackColor = RsoUITheme.PaneBackground;
            _outlineToolStrip.BackColor = RsoUITheme.PaneBackground;
        }

        #endregion

        /// <summary>
        /// Before the panels are docked again, the host panel is made 5000 pixels long in the
        /// stacking direction and as long as the control across it, then anchored so it follows
        /// resizes across. Layout is suspended until every panel has been updated.
        /// </summary>
        private void UpdateLayout()
        {
            SuspendLayout();
            _hostPanel.Anchor = AnchorStyles.None;

            if (_orientation == Orientation.Vertical)
            {
                _hostPanel.Width = Width;
                _hostPanel.Height = 5000;
                _hostPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            }
            else
            {
                _hostPanel.Width = 5000;
                _hostPanel.Height = Height;
                _hostPanel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;
            }
            UpdatePanelOrientation(_teamServerPanel, _splitter0, _orientation);
            UpdatePanelOrientation(_ruleDocOutlinePanel, _splitter1, _orientation);
            UpdatePanelOrientation(_rulePropertiesPanel, _splitter2, _orientation);
            UpdatePanelOrientation(_problemListPanel, _splitter3, _orientation);

            ResumeLayout(true);
        }

        /// <summary>
        /// Rescales a panel's expanded size by the pane's width to height ratio, or the Word
        /// window's when the pane has a zero dimension. For a pane 300 wide and 600 high the ratio
        /// is 0.5, so a size of 180 becomes 360 when stacking vertically and 90 when stacking
        /// horizontally. A collapsed panel shrinks to its caption plus one pixel.
        /// </summary>
        private void UpdatePanelOrientation(TaskPanel panel, Control splitter, Orientation orientation)
        {
            int size = panel.ExpandedSize;

            // The panel is undocked while its size changes and docked again at the end, Top or
            // Left, with its splitter on the same side.
            panel.Dock = DockStyle.None;
            panel.Orientation = orientation;

            float aspectRatio;

            if (_documentManager.RuleDocPane.Width !=0 && _documentManager.RuleDocPane.Height != 0)
            {
                aspectRatio = (float)_documentManager.RuleDocPane.Width / (float)_documentManager.RuleDocPane.Height;
            }
            else
            {
                aspectRatio = (float)_documentManager.Document.ActiveWindow.Width / (float)_documentManager.Document.ActiveWindow.Height;
            }

            if (orientation == Orientation.Vertical)
            {
                panel.ExpandedSize = (int)(size / aspectRatio);
                if (!panel.IsExpanded)
                {
                    panel.Height = panel.CaptionSize + 1;
                }
                panel.Width = Width;
            }
            else
            {
                panel.ExpandedSize = (int)(size * aspectRatio);
                if (!panel.IsExpanded)
                {
                    panel.Width = panel.CaptionSize + 1;
                }
                panel.Height = Height;
            }
            panel.Dock = orientation == Orientation.Vertical ? DockStyle.Top : DockStyle.Left;
            if (splitter != null)
            {
                splitter.Dock = panel.Dock;
            }
        }

        /// <summary>
        /// A splitter can be dragged only while the panel above it is expanded.
        /// </summary>
        private void OnTaskPanelExpandedStateChanged(object sender, EventArgs e)
        {
            if (sender == _ruleDocOutlinePanel)
            {
                _splitter1.Enabled = _ruleDocOutlinePanel.IsExpanded;
            }
            else if (sender == _rulePropertiesPanel)
            {
                _splitter2.Enabled = _rulePropertiesPanel.IsExpanded;
            }
            else if (sender == _problemListPanel)
            {
                _splitter3.Enabled = _problemListPanel.IsExpanded;
            }
        }

        #region Dispose member
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ILOG.Rules.Windows.Forms.TaskPanel _ruleDocOutlinePanel;
        private System.Windows.Forms.PropertyGrid _rulePropertyGrid;
        private ILOG.Rules.Windows.Forms.TaskPanel _rulePropertiesPanel;
        private ILOG.Rules.Windows.Forms.TaskPanel _debugTaskPanel;
        private ILOG.Rules.Windows.Forms.TraceControl _traceControl;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Holds all task panels and splitters; UpdateLayout resizes and anchors it each time the
        /// orientation changes.
        /// </summary>
        private System.Windows.Forms.Panel _hostPanel;
        private ILOG.Rules.Windows.Forms.TaskPanel _problemListPanel;
        private System.Windows.Forms.Splitter _splitter3;
        private System.Windows.Forms.Splitter _splitter2;
        private System.Windows.Forms.Splitter _splitter1;
        private ILOG.Rules.Windows.Forms.RichTreeTable _outlineTable;
        private ILOG.Rules.Windows.Forms.RichTreeTable _problemList;
        private System.Windows.Forms.ToolStrip _rulePropertiesToolStrip;
        private System.Windows.Forms.ToolStripButton _sortCategoryButton;
        private System.Windows.Forms.ToolStripButton _sortAlphaButton;
        private System.Windows.Forms.ToolStripButton _insertPropertyButton;
        private System.Windows.Forms.ToolStrip _outlineToolStrip;
        private System.Windows.Forms.ToolStripButton _outlineResetSortButton;
        private System.Windows.Forms.ToolStripButton _outlineDeleteButton;
        private System.Windows.Forms.ToolStripButton _outlineCopyButton;
        private System.Windows.Forms.ToolStripDropDownButton _outlineDetailsButton;
        private System.Windows.Forms.ToolStripButton _outlineCutButton;
        private System.Windows.Forms.ToolStripButton _outlineEditRuleflowButton;
        private System.Windows.Forms.ToolStripButton _resetPropertyButton;
        private System.Windows.Forms.ContextMenuStrip _problemListContextMenu;
        private System.Windows.Forms.ContextMenuStrip _rulePropertyGridContextMenu;
        private System.Windows.Forms.ToolStripMenuItem _resetPropertyMenuItem;
        private System.Windows.Forms.ToolStripButton _outlinePasteButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private ILOG.Rules.Windows.Forms.TaskPanel _teamServerPanel;
        private System.Windows.Forms.Panel panel3;
        private ILOG.Rules.Office.Common.Server.RsoServerPanelControl _teamServerPanelControl;
        private System.Windows.Forms.Splitter _splitter0;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleDocPaneControl));
            this._debugTaskPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._traceControl = new ILOG.Rules.Windows.Forms.TraceControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this._problemListPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._problemList = new ILOG.Rules.Windows.Forms.RichTreeTable();
            this._rulePropertiesPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._rulePropertyGrid = new System.Windows.Forms.PropertyGrid();
            this._rulePropertyGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._resetPropertyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._rulePropertiesToolStrip = new System.Windows.Forms.ToolStrip();
            this._sortCategoryButton = new System.Windows.Forms.ToolStripButton();
            this._sortAlphaButton = new System.Windows.Forms.ToolStripButton();
            this._insertPropertyButton = new System.Windows.Forms.ToolStripButton();
            this._resetPropertyButton = new System.Windows.Forms.ToolStripButton();
            this._ruleDocOutlinePanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._outlineTable = new ILOG.Rules.Windows.Forms.RichTreeTable();
            this._outlineToolStrip = new System.Windows.Forms.ToolStrip();
            this._outlineDeleteButton = new System.Windows.Forms.ToolStripButton();
            this._outlineCutButton = new System.Windows.Forms.ToolStripButton();
            this._outlineCopyButton = new System.Windows.Forms.ToolStripButton();
            this._outlinePasteButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._outlineEditRuleflowButton = new System.Windows.Forms.ToolStripButton();
            this._outlineDetailsButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._outlineResetSortButton = new System.Windows.Forms.ToolStripButton();
            this._teamServerPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._teamServerPanelControl = new ILOG.Rules.Office.Common.Server.RsoServerPanelControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this._problemListContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._hostPanel = new System.Windows.Forms.Panel();
            this._splitter3 = new System.Windows.Forms.Splitter();
            this._splitter2 = new System.Windows.Forms.Splitter();
            this._splitter1 = new System.Windows.Forms.Splitter();
            this._splitter0 = new System.Windows.Forms.Splitter();
            System.Windows.Forms.Panel _debugBottomPanel = new System.Windows.Forms.Panel();
            this._debugTaskPanel.ContentsPanel.SuspendLayout();
            this._debugTaskPanel.SuspendLayout();
            this._problemListPanel.ContentsPanel.SuspendLayout();
            this._problemListPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._problemList)).BeginInit();
            this._rulePropertiesPanel.ContentsPanel.SuspendLayout();
            this._rulePropertiesPanel.SuspendLayout();
            this._rulePropertyGridContextMenu.SuspendLayout();
            this._rulePropertiesToolStrip.SuspendLayout();
            this._ruleDocOutlinePanel.ContentsPanel.SuspendLayout();
            this._ruleDocOutlinePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._outlineTable)).BeginInit();
            this._outlineToolStrip.SuspendLayout();
            this._teamServerPanel.ContentsPanel.SuspendLayout();
            this._teamServerPanel.SuspendLayout();
            this._hostPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _debugTaskPanel
            // 
            this._debugTaskPanel.ContentsPanel.Controls.Add(this._traceControl);
            this._debugTaskPanel.ContentsPanel.Controls.Add(_debugBottomPanel);
            resources.ApplyResources(this._debugTaskPanel.ContentsPanel, "_debugTaskPanel.ContentsPanel");
            this._debugTaskPanel.ContentsPanel.Name = "ContentsPanel";
            this._debugTaskPanel.Controls.Add(this.panel2);
            resources.ApplyResources(this._debugTaskPanel, "_debugTaskPanel");
            this._debugTaskPanel.Name = "_debugTaskPanel";
            this._debugTaskPanel.TabStop = false;
            // 
            // _traceControl
            // 
            resources.ApplyResources(this._traceControl, "_traceControl");
            this._traceControl.Name = "_traceControl";
            // 
            // _debugBottomPanel
            // 
            resources.ApplyResources(_debugBottomPanel, "_debugBottomPanel");
            _debugBottomPanel.Name = "_debugBottomPanel";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // _problemListPanel
            // 
            resources.ApplyResources(this._problemListPanel, "_problemListPanel");
            this._problemListPanel.ContentsPanel.Controls.Add(this._problemList);
            resources.ApplyResources(this._problemListPanel.ContentsPanel, "_problemListPanel.ContentsPanel");
            this._problemListPanel.ContentsPanel.Name = "ContentsPanel";
            this._problemListPanel.Name = "_problemListPanel";
            this._problemListPanel.TabStop = false;
            // 
            // _problemList
            // 
            this._problemList.AutoResizeColumns = false;
            resources.ApplyResources(this._problemList, "_problemList");
            this._problemList.BorderColor = System.Drawing.Color.Empty;
            this._problemList.Columns.Clear();
            this._problemList.HeaderGridLineColor = System.Drawing.SystemColors.Control;
            this._problemList.HideExpandedParent = false;
            this._problemList.Name = "_problemList";
            this._problemList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnProblemListMouseDoubleClick);
            this._problemList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnProblemListMouseClick);
            // 
            // _rulePropertiesPanel
            // 
            resources.ApplyResources(this._rulePropertiesPanel, "_rulePropertiesPanel");
            this._rulePropertiesPanel.ContentsPanel.Controls.Add(this._rulePropertyGrid);
            this._rulePropertiesPanel.ContentsPanel.Controls.Add(this._rulePropertiesToolStrip);
            resources.ApplyResources(this._rulePropertiesPanel.ContentsPanel, "_rulePropertiesPanel.ContentsPanel");
            this._rulePropertiesPanel.ContentsPanel.Name = "ContentsPanel";
            this._rulePropertiesPanel.Name = "_rulePropertiesPanel";
            this._rulePropertiesPanel.TabStop = false;
            // 
            // _rulePropertyGrid
            // 
            this._rulePropertyGrid.ContextMenuStrip = this._rulePropertyGridContextMenu;
            resources.ApplyResources(this._rulePropertyGrid, "_rulePropertyGrid");
            this._rulePropertyGrid.Name = "_rulePropertyGrid";
            this._rulePropertyGrid.ToolbarVisible = false;
            this._rulePropertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.OnSelectedGridItemChanged);
            // 
            // _rulePropertyGridContextMenu
            // 
            this._rulePropertyGridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._resetPropertyMenuItem});
            this._rulePropertyGridContextMenu.Name = "_propertyGridContextMenu";
            resources.ApplyResources(this._rulePropertyGridContextMenu, "_rulePropertyGridContextMenu");
            this._rulePropertyGridContextMenu.Opened += new System.EventHandler(this.OnContextMenuOpened);
            this._rulePropertyGridContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnRulePropertyGridContextMenuOpening);
            this._rulePropertyGridContextMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.OnContextMenuClosing);
            // 
            // _resetPropertyMenuItem
            // 
            this._resetPropertyMenuItem.Image = global::ILOG.Rules.Office.Word.Properties.Resources.ResetRulePropertyIcon;
            this._resetPropertyMenuItem.Name = "_resetPropertyMenuItem";
            resources.ApplyResources(this._resetPropertyMenuItem, "_resetPropertyMenuItem");
            this._resetPropertyMenuItem.Click += new System.EventHandler(this.OnResetRulePropertyValue);
            // 
            // _rulePropertiesToolStrip
            // 
            this._rulePropertiesToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._rulePropertiesToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._sortCategoryButton,
            this._sortAlphaButton,
            this._insertPropertyButton,
            this._resetPropertyButton});
            resources.ApplyResources(this._rulePropertiesToolStrip, "_rulePropertiesToolStrip");
            this._rulePropertiesToolStrip.Name = "_rulePropertiesToolStrip";
            // 
            // _sortCategoryButton
            // 
            this._sortCategoryButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._sortCategoryButton.Checked = true;
            this._sortCategoryButton.CheckOnClick = true;
            this._sortCategoryButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._sortCategoryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._sortCategoryButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.PropertySortCategoryIcon;
            resources.ApplyResources(this._sortCategoryButton, "_sortCategoryButton");
            this._sortCategoryButton.Name = "_sortCategoryButton";
            this._sortCategoryButton.Click += new System.EventHandler(this.OnPropertySortChanged);
            // 
            // _sortAlphaButton
            // 
            this._sortAlphaButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._sortAlphaButton.CheckOnClick = true;
            this._sortAlphaButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._sortAlphaButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.PropertySortAZIcon;
            resources.ApplyResources(this._sortAlphaButton, "_sortAlphaButton");
            this._sortAlphaButton.Name = "_sortAlphaButton";
            this._sortAlphaButton.Click += new System.EventHandler(this.OnPropertySortChanged);
            // 
            // _insertPropertyButton
            // 
            this._insertPropertyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._insertPropertyButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.InsertRulePropertySmallIcon;
            this._insertPropertyButton.Name = "_insertPropertyButton";
            resources.ApplyResources(this._insertPropertyButton, "_insertPropertyButton");
            this._insertPropertyButton.Click += new System.EventHandler(this.OnInsertRuleProperty);
            // 
            // _resetPropertyButton
            // 
            this._resetPropertyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._resetPropertyButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.ResetRulePropertyIcon;
            this._resetPropertyButton.Name = "_resetPropertyButton";
            resources.ApplyResources(this._resetPropertyButton, "_resetPropertyButton");
            this._resetPropertyButton.Click += new System.EventHandler(this.OnResetRulePropertyValue);
            // 
            // _ruleDocOutlinePanel
            // 
            resources.ApplyResources(this._ruleDocOutlinePanel, "_ruleDocOutlinePanel");
            this._ruleDocOutlinePanel.ContentsPanel.Controls.Add(this._outlineTable);
            this._ruleDocOutlinePanel.ContentsPanel.Controls.Add(this._outlineToolStrip);
            resources.ApplyResources(this._ruleDocOutlinePanel.ContentsPanel, "_ruleDocOutlinePanel.ContentsPanel");
            this._ruleDocOutlinePanel.ContentsPanel.Name = "ContentsPanel";
            this._ruleDocOutlinePanel.Name = "_ruleDocOutlinePanel";
            this._ruleDocOutlinePanel.TabStop = false;
            // 
            // _outlineTable
            // 
            this._outlineTable.AutoResizeColumns = false;
            resources.ApplyResources(this._outlineTable, "_outlineTable");
            this._outlineTable.BorderColor = System.Drawing.Color.Empty;
            this._outlineTable.Columns.Clear();
            this._outlineTable.HeaderGridLineColor = System.Drawing.SystemColors.Control;
            this._outlineTable.HideExpandedParent = false;
            this._outlineTable.Name = "_outlineTable";
            this._outlineTable.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnOutlineTableKeyDown);
            this._outlineTable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnOutlineTableDoubleCLick);
            // 
            // _outlineToolStrip
            // 
            this._outlineToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._outlineToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._outlineDeleteButton,
            this._outlineCutButton,
            this._outlineCopyButton,
            this._outlinePasteButton,
            this.toolStripSeparator1,
            this._outlineEditRuleflowButton,
            this._outlineDetailsButton,
            this._outlineResetSortButton});
            resources.ApplyResources(this._outlineToolStrip, "_outlineToolStrip");
            this._outlineToolStrip.Name = "_outlineToolStrip";
            // 
            // _outlineDeleteButton
            // 
            resources.ApplyResources(this._outlineDeleteButton, "_outlineDeleteButton");
            this._outlineDeleteButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.DeleteIcon;
            this._outlineDeleteButton.Name = "_outlineDeleteButton";
            this._outlineDeleteButton.Click += new System.EventHandler(this.OnDeleteSelectedRule);
            // 
            // _outlineCutButton
            // 
            resources.ApplyResources(this._outlineCutButton, "_outlineCutButton");
            this._outlineCutButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.CutIcon;
            this._outlineCutButton.Name = "_outlineCutButton";
            this._outlineCutButton.Click += new System.EventHandler(this.OnCutSelectedRule);
            // 
            // _outlineCopyButton
            // 
            resources.ApplyResources(this._outlineCopyButton, "_outlineCopyButton");
            this._outlineCopyButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.CopyIcon;
            this._outlineCopyButton.Name = "_outlineCopyButton";
            this._outlineCopyButton.Click += new System.EventHandler(this.OnCopySelectedRule);
            // 
            // _outlinePasteButton
            // 
            resources.ApplyResources(this._outlinePasteButton, "_outlinePasteButton");
            this._outlinePasteButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.PasteIcon;
            this._outlinePasteButton.Name = "_outlinePasteButton";
            this._outlinePasteButton.Click += new System.EventHandler(this.OnPasteRule);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // _outlineEditRuleflowButton
            // 
            resources.ApplyResources(this._outlineEditRuleflowButton, "_outlineEditRuleflowButton");
            this._outlineEditRuleflowButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.EditRuleflowIcon;
            this._outlineEditRuleflowButton.Name = "_outlineEditRuleflowButton";
            this._outlineEditRuleflowButton.Click += new System.EventHandler(this.OnEditRuleflow);
            // 
            // _outlineDetailsButton
            // 
            this._outlineDetailsButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._outlineDetailsButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.CustomizeColumnsIcon;
            resources.ApplyResources(this._outlineDetailsButton, "_outlineDetailsButton");
            this._outlineDetailsButton.Name = "_outlineDetailsButton";
            // 
            // _outlineResetSortButton
            // 
            this._outlineResetSortButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._outlineResetSortButton.Image = global::ILOG.Rules.Office.Word.Properties.Resources.ResetRuleSortIcon;
            resources.ApplyResources(this._outlineResetSortButton, "_outlineResetSortButton");
            this._outlineResetSortButton.Name = "_outlineResetSortButton";
            this._outlineResetSortButton.Click += new System.EventHandler(this.OnResetOutlineSort);
            // 
            // _teamServerPanel
            // 
            resources.ApplyResources(this._teamServerPanel, "_teamServerPanel");
            this._teamServerPanel.ContentsPanel.Controls.Add(this._teamServerPanelControl);
            resources.ApplyResources(this._teamServerPanel.ContentsPanel, "_teamServerPanel.ContentsPanel");
            this._teamServerPanel.ContentsPanel.Name = "ContentsPanel";
            this._teamServerPanel.Controls.Add(this.panel3);
            this._teamServerPanel.Name = "_teamServerPanel";
            this._teamServerPanel.TabStop = false;
            // 
            // _teamServerPanelControl
            // 
            resources.ApplyResources(this._teamServerPanelControl, "_teamServerPanelControl");
            this._teamServerPanelControl.Name = "_teamServerPanelControl";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // _problemListContextMenu
            // 
            this._problemListContextMenu.Name = "_problemListContextMenu";
            resources.ApplyResources(this._problemListContextMenu, "_problemListContextMenu");
            this._problemListContextMenu.Opened += new System.EventHandler(this.OnContextMenuOpened);
            this._problemListContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnProblemListContextMenuOpening);
            this._problemListContextMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.OnContextMenuClosing);
            // 
            // _hostPanel
            // 
            resources.ApplyResources(this._hostPanel, "_hostPanel");
            this._hostPanel.Controls.Add(this._debugTaskPanel);
            this._hostPanel.Controls.Add(this._splitter3);
            this._hostPanel.Controls.Add(this._problemListPanel);
            this._hostPanel.Controls.Add(this._splitter2);
            this._hostPanel.Controls.Add(this._rulePropertiesPanel);
            this._hostPanel.Controls.Add(this._splitter1);
            this._hostPanel.Controls.Add(this._ruleDocOutlinePanel);
            this._hostPanel.Controls.Add(this._splitter0);
            this._hostPanel.Controls.Add(this._teamServerPanel);
            this._hostPanel.Name = "_hostPanel";
            // 
            // _splitter3
            // 
            resources.ApplyResources(this._splitter3, "_splitter3");
            this._splitter3.Name = "_splitter3";
            this._splitter3.TabStop = false;
            this._splitter3.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSplitterPaint);
            // 
            // _splitter2
            // 
            resources.ApplyResources(this._splitter2, "_splitter2");
            this._splitter2.Name = "_splitter2";
            this._splitter2.TabStop = false;
            this._splitter2.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSplitterPaint);
            // 
            // _splitter1
            // 
            resources.ApplyResources(this._splitter1, "_splitter1");
            this._splitter1.Name = "_splitter1";
            this._splitter1.TabStop = false;
            this._splitter1.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSplitterPaint);
            // 
            // _splitter0
            // 
            resources.ApplyResources(this._splitter0, "_splitter0");
            this._splitter0.Name = "_splitter0";
            this._splitter0.TabStop = false;
            // 
            // RuleDocPaneControl
            // 
            this.Controls.Add(this._hostPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "RuleDocPaneControl";
            this._debugTaskPanel.ContentsPanel.ResumeLayout(false);
            this._debugTaskPanel.ResumeLayout(false);
            this._problemListPanel.ContentsPanel.ResumeLayout(false);
            this._problemListPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._problemList)).EndInit();
            this._rulePropertiesPanel.ContentsPanel.ResumeLayout(false);
            this._rulePropertiesPanel.ContentsPanel.PerformLayout();
            this._rulePropertiesPanel.ResumeLayout(false);
            this._rulePropertyGridContextMenu.ResumeLayout(false);
            this._rulePropertiesToolStrip.ResumeLayout(false);
            this._rulePropertiesToolStrip.PerformLayout();
            this._ruleDocOutlinePanel.ContentsPanel.ResumeLayout(false);
            this._ruleDocOutlinePanel.ContentsPanel.PerformLayout();
            this._ruleDocOutlinePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._outlineTable)).EndInit();
            this._outlineToolStrip.ResumeLayout(false);
            this._outlineToolStrip.PerformLayout();
            this._teamServerPanel.ContentsPanel.ResumeLayout(false);
            this._teamServerPanel.ResumeLayout(false);
            this._hostPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
