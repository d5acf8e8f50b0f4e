/*
 * Builds the side pane shown next to a worksheet that holds a decision table. It has a
 * table-properties grid for the sheet's rule element, a selection-properties grid for descriptors
 * of the selected cells, columns or rows, a problem list of validation errors, and a team-server
 * panel. The constructor subscribes to the add-in's sheet activation and selection events and to
 * Excel's SheetChange, which drive UpdatePropertyGrid and UpdateErrorTable against the active
 * WorkbookManager and its WorkbookStore. Edits made in the selection grid return through
 * OnSelectionPropertyChanged, which raises the manager's IsInternalModification flag while it
 * writes to the store. UpdateErrorTable returns early while that flag or _internalSelection is
 * set, so the pane's own writes and selections do not rebuild the list midway. Problem rows format
 * worksheet cells, and the next rebuild on the same sheet restores those formats first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

using Microsoft.Office.Interop.Excel;
using ILOG.Drawing;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Forms.Design;
using ILOG.Rules.Model;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Utilities;

using ILOG.Rules.Dtx.RuleTeamServer;

using ILOG.Views.Windows.Forms;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common;

namespace ILOG.Rules.Office.Excel.Forms
{
   /// <summary>
   /// UserControl for the Rule Editor.
   /// </summary>
   /// 
   internal class RuleDocControl : System.Windows.Forms.UserControl
   {
      #region Fields

      /// <summary>
      /// Mapping names key each problem-list column; _errorLocationMappingName is also how
      /// OnErrorTableClick finds the sortable column and names the sort key.
      /// </summary>
      private const string _errorCodeMappingName = "ErrorCode";

      private const string _errorLocationMappingName = "ErrorLocation";

      private const string _errorDescriptionMappingName = "Description";

      private System.ComponentModel.IContainer components = null;
      private ILOG.Rules.Windows.Forms.RichTreeTable _errorTable;
      private System.Windows.Forms.ToolStrip _tablePropertiesToolStrip;
      private System.Windows.Forms.ToolStrip _propertiesToolStrip;
      private ILOG.Rules.Windows.Forms.TaskPanel _tablePropertiesPanel;
      private System.Windows.Forms.Splitter _splitter1;
      private ILOG.Rules.Windows.Forms.TaskPanel _selectionPropertiesPanel;
      private System.Windows.Forms.PropertyGrid _propertyGrid;
      private System.Windows.Forms.Splitter _splitter2;
      private ILOG.Rules.Windows.Forms.TaskPanel _problemListPanel;
      private System.Windows.Forms.PropertyGrid _tablePropertyGrid;
      private System.Windows.Forms.ToolStripButton _sortCategoryTableButton;
      private System.Windows.Forms.ToolStripButton _resetPropertyButton;
      private System.Windows.Forms.ToolStripButton _sortCategoryButton;
      private System.Windows.Forms.ToolStripButton _sortAlphaButton;
      private System.Windows.Forms.ToolStripButton _sortAlphaTableButton;
      private System.Windows.Forms.Panel _hostPanel;
      private System.Windows.Forms.Splitter _splitter3;
      private ILOG.Rules.Windows.Forms.TaskPanel _teamServerPanel;
      private ILOG.Rules.Office.Common.Server.RsoServerPanelControl _teamServerPanelControl;
      private System.Windows.Forms.Panel panel3;

      /// <summary>
      /// Source of the active workbook manager, the sheet activation and selection events, the
      /// saved options and the RuleDocControl used for sizing in ChangePanelOrientation.
      /// </summary>
      readonly AddIn _addIn;

      /// <summary>
      /// Size the control had once resources were applied; GetPreferredSize never reports a smaller
      /// width or height than this.
      /// </summary>
      private System.Drawing.Size _initialSize;

      /// <summary>
      /// Sheet whose cells the current problem rows formatted; UpdateErrorTable restores those
      /// formats only while the active sheet is still this one, and sets it only after adding rows.
      /// </summary>
      private Worksheet _sheet;

      /// <summary>
      /// Sort direction of the location column; it also picks that column's header image, index 1
      /// when ascending and 0 when descending.
      /// </summary>
      private bool _sortAscending = true;

      /// <summary>
      /// Keys for the reflected property names that OnSelectionPropertyChanged compares with
      /// PropertyChangedEventArgs.PropertyName.
      /// </summary>
      private enum DescriptorProperties
      {
         DTColumnHeader,

         DTConditionColumnPredicate,

         DTActionColumnStatement,

         DTColumnSubHeader,

         DTActionCellComment,

         DTConditionCellComment,

         DTConditionCellOperator
      }

      /// <summary>
      /// Filled once by InitializePropertyNames; OnSelectionPropertyChanged indexes it directly, so
      /// every key it reads must have been added there or the lookup throws KeyNotFoundException.
      /// </summary>
      private Dictionary<DescriptorProperties, string> _descriptorProperties = new Dictionary<DescriptorProperties, string>();

      /// <summary>
      /// Current stacking direction of the task panels; the Orientation property reruns
      /// UpdateLayout only when this changes.
      /// </summary>
      private Orientation _orientation = Orientation.Vertical;
      #endregion


      #region Constructor

      public RuleDocControl(AddIn addIn)
      {
         _addIn = addIn;

         // Must run first: it creates every child control that the styling, task panel setup and
         // problem-list setup below touch.
         InitializeComponent();

         // The pane follows the add-in's active sheet and selection, and Excel's cell changes.
         _addIn.SheetActivated += OnSheetActivated;
         _addIn.SheetSelectionChanged += OnSheetSelectionChanged;
         AddIn.Application.SheetChange += OnWorkSheetModified;

         // The reflected names have to be in place before any selection edit can reach
         // OnSelectionPropertyChanged.
         InitializePropertyNames();

          // Taken after InitializeComponent, so it holds the size the resources gave the control
          // rather than a default.
          _initialSize = new Size(this.Width, this.Height);

         ConfigureTaskPanels();
         // Sets up the DefaultTreeModel and columns that UpdateErrorTable relies on; it casts
         // TreeModel to DefaultTreeModel.
         InitializeProblemListPanel();

         _tablePropertiesToolStrip.BackColor = RsoUITheme.PaneBackground;
         _propertiesToolStrip.BackColor = RsoUITheme.PaneBackground;

         _tablePropertyGrid.LineColor = RsoUITheme.TaskPanelGradientMiddle;
         _propertyGrid.LineColor = RsoUITheme.TaskPanelGradientMiddle;

         // Both colors are the pane background, so the toolstrips blend with the panels; one
         // renderer instance is shared by both toolstrips.
         FlatToolStripColors colors =
            new FlatToolStripColors(RsoUITheme.PaneBackground, RsoUITheme.PaneBackground);

         ToolStripProfessionalRenderer toolStripRenderer =
            new ToolStripProfessionalRenderer(colors);
         // Square corners keep the toolstrip edges flush with the task panels.
         toolStripRenderer.RoundedEdges = false;

         _tablePropertiesToolStrip.Renderer = toolStripRenderer;
         _propertiesToolStrip.Renderer = toolStripRenderer;
      }
      #endregion

      /// <summary>
      /// Only the designer container is disposed here; base.Dispose disposes the child controls
      /// held in Controls.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer-style setup: layout of every container is suspended, resources set each control's
      /// text, size, dock and position by name, and layouts resume at the end. The order of adds to
      /// _hostPanel sets z-order, which WinForms docking uses to stack the panels and their
      /// splitters.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleDocControl));
         this._problemListPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
         this._errorTable = new ILOG.Rules.Windows.Forms.RichTreeTable();
         this._selectionPropertiesPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
         this._propertyGrid = new System.Windows.Forms.PropertyGrid();
         this._propertiesToolStrip = new System.Windows.Forms.ToolStrip();
         this._resetPropertyButton = new System.Windows.Forms.ToolStripButton();
         this._sortCategoryButton = new System.Windows.Forms.ToolStripButton();
         this._sortAlphaButton = new System.Windows.Forms.ToolStripButton();
         this._tablePropertiesPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
         this._tablePropertyGrid = new System.Windows.Forms.PropertyGrid();
         this._tablePropertiesToolStrip = new System.Windows.Forms.ToolStrip();
         this._sortCategoryTableButton = new System.Windows.Forms.ToolStripButton();
         this._sortAlphaTableButton = new System.Windows.Forms.ToolStripButton();
         this._teamServerPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
         this._teamServerPanelControl = new ILOG.Rules.Office.Common.Server.RsoServerPanelControl();
         this.panel3 = new System.Windows.Forms.Panel();
         this._splitter1 = new System.Windows.Forms.Splitter();
         this._splitter2 = new System.Windows.Forms.Splitter();
         this._hostPanel = new System.Windows.Forms.Panel();
         this._splitter3 = new System.Windows.Forms.Splitter();
         this._problemListPanel.ContentsPanel.SuspendLayout();
         this._problemListPanel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this._errorTable)).BeginInit();
         this._selectionPropertiesPanel.ContentsPanel.SuspendLayout();
         this._selectionPropertiesPanel.SuspendLayout();
         this._propertiesToolStrip.SuspendLayout();
         this._tablePropertiesPanel.ContentsPanel.SuspendLayout();
         this._tablePropertiesPanel.SuspendLayout();
         this._tablePropertiesToolStrip.SuspendLayout();
         this._teamServerPanel.ContentsPanel.SuspendLayout();
         this._teamServerPanel.SuspendLayout();
         this._hostPanel.SuspendLayout();
         this.SuspendLayout();

         resources.ApplyResources(this._problemListPanel, "_problemListPanel");
         this._problemListPanel.ContentsPanel.Controls.Add(this._errorTable);
         resources.ApplyResources(this._problemListPanel.ContentsPanel, "_problemListPanel.ContentsPanel");
         this._problemListPanel.ContentsPanel.Name = "ContentsPanel";
         this._problemListPanel.Name = "_problemListPanel";
         this._problemListPanel.TabStop = false;

         this._errorTable.AutoResizeColumns = false;
         resources.ApplyResources(this._errorTable, "_errorTable");
         this._errorTable.BorderColor = System.Drawing.Color.Empty;
         this._errorTable.HeaderGridLineColor = System.Drawing.SystemColors.Control;
         this._errorTable.HideExpandedParent = false;
         this._errorTable.Name = "_errorTable";

         resources.ApplyResources(this._selectionPropertiesPanel, "_selectionPropertiesPanel");
         this._selectionPropertiesPanel.ContentsPanel.Controls.Add(this._propertyGrid);
         this._selectionPropertiesPanel.ContentsPanel.Controls.Add(this._propertiesToolStrip);
         resources.ApplyResources(this._selectionPropertiesPanel.ContentsPanel, "_selectionPropertiesPanel.ContentsPanel");
         this._selectionPropertiesPanel.ContentsPanel.Name = "ContentsPanel";
         this._selectionPropertiesPanel.Name = "_selectionPropertiesPanel";
         this._selectionPropertiesPanel.TabStop = false;

         resources.ApplyResources(this._propertyGrid, "_propertyGrid");
         this._propertyGrid.Name = "_propertyGrid";
         this._propertyGrid.ToolbarVisible = false;
         this._propertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.OnSelectionPropertyGridItemChanged);
         this._propertyGrid.SelectedObjectsChanged += new System.EventHandler(this.OnSelectedObjectsChanged);

         this._propertiesToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this._propertiesToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._resetPropertyButton,
            this._sortCategoryButton,
            this._sortAlphaButton});
         resources.ApplyResources(this._propertiesToolStrip, "_propertiesToolStrip");
         this._propertiesToolStrip.Name = "_propertiesToolStrip";

         this._resetPropertyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this._resetPropertyButton, "_resetPropertyButton");
         this._resetPropertyButton.Name = "_resetPropertyButton";
         this._resetPropertyButton.Click += new System.EventHandler(this.OnResetRulePropertyValue);

         this._sortCategoryButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
         this._sortCategoryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this._sortCategoryButton, "_sortCategoryButton");
         this._sortCategoryButton.Name = "_sortCategoryButton";

         this._sortAlphaButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
         this._sortAlphaButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this._sortAlphaButton, "_sortAlphaButton");
         this._sortAlphaButton.Name = "_sortAlphaButton";

         resources.ApplyResources(this._tablePropertiesPanel, "_tablePropertiesPanel");
         this._tablePropertiesPanel.ContentsPanel.Controls.Add(this._tablePropertyGrid);
         this._tablePropertiesPanel.ContentsPanel.Controls.Add(this._tablePropertiesToolStrip);
         resources.ApplyResources(this._tablePropertiesPanel.ContentsPanel, "_tablePropertiesPanel.ContentsPanel");
         this._tablePropertiesPanel.ContentsPanel.Name = "ContentsPanel";
         this._tablePropertiesPanel.Name = "_tablePropertiesPanel";
         this._tablePropertiesPanel.TabStop = false;

         resources.ApplyResources(this._tablePropertyGrid, "_tablePropertyGrid");
         this._tablePropertyGrid.Name = "_tablePropertyGrid";
         this._tablePropertyGrid.ToolbarVisible = false;

         this._tablePropertiesToolStrip.GripMargin = new System.Windows.Forms.Padding(0);
         this._tablePropertiesToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this._tablePropertiesToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._sortCategoryTableButton,
            this._sortAlphaTableButton});
         resources.ApplyResources(this._tablePropertiesToolStrip, "_tablePropertiesToolStrip");
         this._tablePropertiesToolStrip.Name = "_tablePropertiesToolStrip";

         this._sortCategoryTableButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
         this._sortCategoryTableButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this._sortCategoryTableButton, "_sortCategoryTableButton");
         this._sortCategoryTableButton.Name = "_sortCategoryTableButton";

         this._sortAlphaTableButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
         this._sortAlphaTableButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this._sortAlphaTableButton, "_sortAlphaTableButton");
         this._sortAlphaTableButton.Name = "_sortAlphaTableButton";

         resources.ApplyResources(this._teamServerPanel, "_teamServerPanel");
         this._teamServerPanel.ContentsPanel.Controls.Add(this._teamServerPanelControl);
         resources.ApplyResources(this._teamServerPanel.ContentsPanel, "_teamServerPanel.ContentsPanel");
         this._teamServerPanel.ContentsPanel.Name = "ContentsPanel";
         this._teamServerPanel.Controls.Add(this.panel3);
         this._teamServerPanel.Name = "_teamServerPanel";
         this._teamServerPanel.TabStop = false;

         resources.ApplyResources(this._teamServerPanelControl, "_teamServerPanelControl");
         this._teamServerPanelControl.Name = "_teamServerPanelControl";

         resources.ApplyResources(this.panel3, "panel3");
         this.panel3.Name = "panel3";

         resources.ApplyResources(this._splitter1, "_splitter1");
         this._splitter1.Name = "_splitter1";
         this._splitter1.TabStop = false;
         this._splitter1.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSplitterPaint);

         resources.ApplyResources(this._splitter2, "_splitter2");
         this._splitter2.Name = "_splitter2";
         this._splitter2.TabStop = false;
         this._splitter2.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSplitterPaint);

         resources.ApplyResources(this._hostPanel, "_hostPanel");
         this._hostPanel.Controls.Add(this._splitter3);
         this._hostPanel.Controls.Add(this._problemListPanel);
         this._hostPanel.Controls.Add(this._splitter2);
         this._hostPanel.Controls.Add(this._selectionPropertiesPanel);
         this._hostPanel.Controls.Add(this._splitter1);
         this._hostPanel.Controls.Add(this._tablePropertiesPanel);
         this._hostPanel.Controls.Add(this._teamServerPanel);
         this._hostPanel.Name = "_hostPanel";

         resources.ApplyResources(this._splitter3, "_splitter3");
         this._splitter3.Name = "_splitter3";
         this._splitter3.TabStop = false;
         this._splitter3.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSplitterPaint);

         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this._hostPanel);
         this.Name = "RuleDocControl";

         this._problemListPanel.ContentsPanel.ResumeLayout(false);
         this._problemListPanel.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this._errorTable)).EndInit();
         this._selectionPropertiesPanel.ContentsPanel.ResumeLayout(false);
         this._selectionPropertiesPanel.ContentsPanel.PerformLayout();
         this._selectionPropertiesPanel.ResumeLayout(false);
         this._propertiesToolStrip.ResumeLayout(false);
         this._propertiesToolStrip.PerformLayout();
         this._tablePropertiesPanel.ContentsPanel.ResumeLayout(false);
         this._tablePropertiesPanel.ContentsPanel.PerformLayout();
         this._tablePropertiesPanel.ResumeLayout(false);
         this._tablePropertiesToolStrip.ResumeLayout(false);
         this._tablePropertiesToolStrip.PerformLayout();
         this._teamServerPanel.ContentsPanel.ResumeLayout(false);
         this._teamServerPanel.ResumeLayout(false);
         this._hostPanel.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      /// <summary>
      /// Reflects over the public instance properties of five descriptor types and stores a name
      /// when it equals one of the expected literals. Both comment keys map to "Comment", one from
      /// the action cell type and one from the condition cell type. Dictionary.Add throws on a
      /// repeated key, so this runs once, from the constructor.
      /// </summary>
      private void InitializePropertyNames()
      {
         // First the DTColumnDescriptor
         Type type = typeof( ILOG.Rules.Dtx.Forms.Design.DTColumnDescriptor );
         PropertyInfo[] properties = type.GetProperties ( BindingFlags.Public | BindingFlags.Instance );
         foreach ( PropertyInfo info in properties )
         {
            // string.Equals here is ordinal and case-sensitive, so only an exact property name is
            // recorded.
            if ( info.Name.Equals ( "HeaderText" ) )
            {
               _descriptorProperties.Add ( DescriptorProperties.DTColumnHeader, info.Name );
            }
            else if ( info.Name.Equals ( "SubHeaderTexts" ) )
            {
               _descriptorProperties.Add ( DescriptorProperties.DTColumnSubHeader, info.Name );
            }
         }

         // Second the DTConditionColumnDescriptor
         type = typeof( DTConditionColumnDescriptor );
         properties = type.GetProperties( BindingFlags.Public | BindingFlags.Instance );
         foreach( PropertyInfo info in properties )
         {
            if ( info.Name.Equals( "Predicate" ) )
            {
               _descriptorProperties.Add( DescriptorProperties.DTConditionColumnPredicate, info.Name );
            }
         }

         // Third the DTActionColumnDescriptor
         type = typeof( DTActionColumnDescriptor );
         properties = type.GetProperties( BindingFlags.Public | BindingFlags.Instance );
         foreach( PropertyInfo info in properties )
         {
            if ( info.Name.Equals( "Statement" ) )
            {
               _descriptorProperties.Add( DescriptorProperties.DTActionColumnStatement, info.Name );
            }
         }

         // Fourth the DTActionCellDescriptor
         type = typeof( DTActionCellDescriptor );
         properties = type.GetProperties( BindingFlags.Public | BindingFlags.Instance );
         foreach( PropertyInfo info in properties )
         {
            if ( info.Name.Equals( "Comment" ) )
            {
               _descriptorProperties.Add( DescriptorProperties.DTActionCellComment, info.Name );
            }
         }

         // Fifth the DTConditionCellDescriptor
         type = typeof( DTConditionCellDescriptor );
         properties = type.GetProperties( BindingFlags.Public | BindingFlags.Instance );
         foreach( PropertyInfo info in properties )
         {
            if ( info.Name.Equals( "Operator" ) )
            {
               _descriptorProperties.Add( DescriptorProperties.DTConditionCellOperator, info.Name );
            }
            else if ( info.Name.Equals("Comment"))
            {
               _descriptorProperties.Add ( DescriptorProperties.DTConditionCellComment, info.Name );
            }
         }
      }

      /// <summary>
      /// Raises each dimension to the initial size independently; for example base 150x900 with an
      /// initial size of 250x600 gives 250x900.
      /// </summary>
      public override Size GetPreferredSize( Size proposedSize )
      {
          Size prop = base.GetPreferredSize( proposedSize );
          if (prop.Width < _initialSize.Width)
              prop.Width = _initialSize.Width;
          if (prop.Height < _initialSize.Height)
              prop.Height = _initialSize.Height;

          return prop;
      }

      #region Construct Problem List Panel

      /// <summary>
      /// The problem list is read-only with three columns, an icon, the cell location and the
      /// description, each bound by its mapping name; clicks, selection and double-clicks are wired
      /// to the error-table handlers.
      /// </summary>
      private void InitializeProblemListPanel()
      {
         _errorTable.ReadOnly = true;
         _errorTable.Click += new EventHandler(OnErrorTableClick);
         ConfigureTreeTableLook(_errorTable);

         // Errors are added as root rows with a null parent, which is how UpdateErrorTable and
         // OnGetToolTipText read them back.
         _errorTable.TreeModel = new DefaultTreeModel();
         _errorTable.PreferredRowHeight = 20;

         TableColumn imageColumn = new RichImageTableColumn();
         imageColumn.MappingName = _errorCodeMappingName;
         // 22 pixels leaves a small margin around the 16-pixel icons.
         imageColumn.Width = 22;
         imageColumn.ShowToolTip = true;
         ( imageColumn as RichImageTableColumn ).ToolTipTextHandler += new RichImageTableColumn.GetToolTipTextHandler ( OnGetToolTipText );
         ImageList imageList = new ImageList();
         imageList.ImageSize = new Size(16, 16);
         imageList.ColorDepth = ColorDepth.Depth24Bit;
         // AddStrip slices the bitmap into 16x16 images from left to right, so each image's index
         // is its position in the strip.
         imageList.Images.AddStrip(ExcelAddInResources.GetBitmap("ErrorIcons"));
         imageColumn.ImageList = imageList;
         // Pure green pixels in the icon strip are drawn transparent.
         imageList.TransparentColor = Color.FromArgb(0, 255, 0);
         imageColumn.ShowToolTip = true;
         _errorTable.Columns.Add(imageColumn);

         TableColumn locationColumn = new RichTableColumn(ExcelAddInResources.GetString(
            "RuleDocControl.ProblemList.CellsHeader"),
            _errorLocationMappingName);
         locationColumn.ShowToolTip = true;
         locationColumn.Width = 50;
         ImageList sortList = new ImageList();

         sortList.ImageSize = new Size(8, 8);
         sortList.ColorDepth = ColorDepth.Depth24Bit;
         // The sort strip holds 8x8 arrows; the header shows index 1 for ascending and 0 for
         // descending.
         sortList.Images.AddStrip(ExcelAddInResources.GetBitmap("SortIcons"));
         sortList.TransparentColor = Color.FromArgb(0, 255, 0);

         locationColumn.ImageList = sortList;
         locationColumn.HeaderImageIndex = _sortAscending ? 1 : 0;

         _errorTable.Columns.Add(locationColumn);


         TableColumn messageColumn = new RichTableColumn(ExcelAddInResources.GetString(
            "RuleDocControl.ProblemList.DescriptionHeader"),
            _errorDescriptionMappingName);
         messageColumn.ShowToolTip = true;
         messageColumn.Width = 150;
         _errorTable.Columns.Add(messageColumn);

         // Selecting a row selects the matching Excel range; double-clicking hands focus back to
         // the Excel window.
         _errorTable.SelectionChanged += new TableSelectionChangedEventHandler(
            OnErrorTableSelectionChanged);
         _errorTable.DoubleClick += new EventHandler(OnErrorTableDoubleClick);
      }

      /// <summary>
      /// Reads the root-level model row at rowIndex; Error gets the error text, gap and overlap
      /// warnings share the warning text, and any other code or a row that is not a
      /// DecisionTableError gives an empty string.
      /// </summary>
      public string OnGetToolTipText ( RichImageTableColumn col, int rowIndex, System.Drawing.Point p )
      {
         var error = _errorTable.TreeModel.GetChild ( null, rowIndex ) as DecisionTableError;
         string tooltip = string.Empty;
         if ( error != null )
         {
            switch ( error.ErrorCode )
            {
               case DecisionTableErrorSeverity.Error:
                  tooltip = ExcelAddInResources.GetString ( "RuleDocControl.ErrorTooltip.Error" );
                  break;
               
               case DecisionTableErrorSeverity.GapWarning:
               case DecisionTableErrorSeverity.OverlapWarning:
                  tooltip = ExcelAddInResources.GetString ( "RuleDocControl.ErrorTooltip.Warning" );
                  break;
            }
         }
         return tooltip;
      }

      /// <summary>
      /// Static styling shared by any tree table; owner draw lets OnDrawTreeTableCell swap the
      /// selection color by focus, and MouseClick gives the table focus so that swap takes effect.
      /// </summary>
      private static void ConfigureTreeTableLook(RichTreeTable treeTable)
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
         treeTable.DrawTableCell += new DrawTableCellEventHandler(OnDrawTreeTableCell);
         treeTable.MouseClick += new MouseEventHandler(OnTreeTableMouseClick);
      }

      /// <summary>
      /// Fills the splitter, minus 2 pixels at the top and bottom, with the pane color darkened by
      /// 5 percent; for a 6-pixel-high splitter the bar covers rows 2 and 3.
      /// </summary>
      private void OnSplitterPaint(object sender, System.Windows.Forms.PaintEventArgs e)
      {
         Splitter splitter = (Splitter)sender;
         System.Drawing.Rectangle sizingBarRect = new System.Drawing.Rectangle(0, 2, splitter.Width, splitter.Height - 4);
         using (SolidBrush sizingBarBrush = new SolidBrush(
            ColorUtilities.Darker(RsoUITheme.PaneBackground, 0.05f))) // Much easier to see!
         {
            e.Graphics.FillRectangle(sizingBarBrush, sizingBarRect);
         }
      }
      #endregion

      #region Events

      /// <summary>
      /// Raised from OnPropertyChanged with the changed property's name passed as the sender and
      /// the original event arguments.
      /// </summary>
      public event ExtPropertyChangedEventHandler PropertiesChanged;

      /// <summary>
      /// Runs on every cell change in any sheet: the problem list is revalidated first, then the
      /// selection grid. A sheet that is not a Worksheet arrives as null, which makes
      /// UpdatePropertyGrid clear the grid.
      /// </summary>
      private void OnWorkSheetModified(object Sh, Range Target)
      {
         this.UpdateErrorTable(_addIn.ActiveWorkbookManager);
         this.UpdatePropertyGrid((Sh as Worksheet),
            _addIn.ActiveWorkbookManager);
      }

      /// <summary>
      /// The sender is the sheet whose selection changed; a non-Worksheet sender clears the
      /// selection grid.
      /// </summary>
      private void OnSheetSelectionChanged(object sender, EventArgs e)
      {
         UpdatePropertyGrid(sender as Worksheet,
            _addIn.ActiveWorkbookManager);
      }

      /// <summary>
      /// Leaves the pane unchanged for non-worksheets and for sheets without a decision table.
      /// Otherwise it gives the table grid a vocabulary service, hooks document change events,
      /// moves the property-change subscription to the new sheet's rule element and rebuilds the
      /// problem list.
      /// </summary>
      private void OnSheetActivated(object sender, EventArgs e)
      {
         Worksheet worksheet = sender as Worksheet;
         if (worksheet == null)
            return;
         
         WorkbookManager manager = _addIn.ActiveWorkbookManager;

         if (manager == null || !manager.ContainsDT(worksheet))
            return;

         // The site exposes the workbook manager as IVocabularyProviderService to the table grid's
         // editors.
         StandaloneSite site = new StandaloneSite(_propertyGrid);
         site.AddService(typeof(IVocabularyProviderService), manager);
         _tablePropertyGrid.Site = site;

         WorkbookStore store = manager.WorkbookStore;
         if (store != null && store.DTEdit != null)
         {
            store.DTEdit.Document.ElementPropertyChanged +=
               new EventHandler<DTPropertyChangedEventArgs>(OnElementPropertyChanged);

            store.DTEdit.Document.ExpressionChanged +=
               new DTExpressionEventHandler(Document_ExpressionChanged);
         }

         // The old rule element is unhooked before the grid switches, so later edits to a sheet no
         // longer shown do not refresh this grid. Removing a freshly created delegate works
         // because delegate equality compares target and method.
         RuleArtifact artifact =
            _tablePropertyGrid.SelectedObject as RuleArtifact;
         if (artifact != null)
         {
            artifact.Properties.PropertyChanged -=
               new ExtPropertyChangedEventHandler(OnPropertyChanged);
         }
         manager = _addIn.ActiveWorkbookManager;
         artifact = manager != null ? manager.GetRuleWorkbookElement(worksheet) : null;
         if (artifact != null)
         {
            artifact.Properties.PropertyChanged +=
               new ExtPropertyChangedEventHandler(OnPropertyChanged);
         }
 
         // Assigning null, when the sheet has no rule element, clears the table grid.
         _tablePropertyGrid.SelectedObject = artifact;
         UpdateErrorTable(_addIn.ActiveWorkbookManager);
      }

      /// <summary>
      /// Only expression changes on preconditions that belong to a document trigger revalidation;
      /// other expression edits are ignored here.
      /// </summary>
      void Document_ExpressionChanged( object sender, DTExpressionEventArgs e )
      {
         DTPreconditions preconditions = e.Element as DTPreconditions;
         if ( preconditions != null && preconditions.OwnerDTDocument != null )
         {
            UpdateErrorTable( _addIn.ActiveWorkbookManager );
         }
      }

      /// <summary>
      /// Only changes to the overlap and gap check settings on the Body element matter. They flag
      /// the active sheet's rule element as modified and revalidate, because those settings change
      /// which warnings validation reports.
      /// </summary>
      private void OnElementPropertyChanged(object sender,
         DTPropertyChangedEventArgs e)
      {
         DTElement element = e.Element;
         if (element == null)
            return;
         if (element.LocalName.Equals("Body"))
         {
            if (e.PropertyName.Equals("Check.Overlap") ||
               e.PropertyName.Equals("Check.Gap"))
            {
               WorkbookManager workbookManager = _addIn.ActiveWorkbookManager;
               if (workbookManager != null)
               {
                  Worksheet worksheet = AddIn.Application.ActiveSheet as Worksheet;
                  RuleWorkbookElement ruleWorkbookElement = workbookManager.GetRuleWorkbookElement(worksheet);
                  if (ruleWorkbookElement != null)
                  {
                     ruleWorkbookElement.IsModified = true;
                  }
               }
               // Called even when the manager is null; UpdateErrorTable then returns at once.
               UpdateErrorTable(workbookManager);
            }
         }
      }

      /// <summary>
      /// The clicked button decides both the target grid and the mode, and its partner in the same
      /// toolbar is unchecked. For example _sortAlphaTableButton targets the table grid, unchecks
      /// _sortCategoryTableButton and sets Alphabetical; a sender that is not one of these buttons
      /// falls to the selection grid in categorized mode.
      /// </summary>
      private void OnPropertyOrderChanged(object sender, EventArgs e)
      {
         ToolStripButton clickedButton = sender as ToolStripButton;

         PropertyGrid destPropertyGrid =
            (clickedButton == _sortCategoryTableButton ||
            clickedButton == _sortAlphaTableButton) ? _tablePropertyGrid :
            _propertyGrid;

         bool needsAlpha = ((clickedButton == _sortAlphaTableButton)
            || (clickedButton == _sortAlphaButton));

         ToolStripButton button = (destPropertyGrid == _tablePropertyGrid)
            ? ((needsAlpha) ? _sortCategoryTableButton : _sortAlphaTableButton)
            : ((needsAlpha) ? _sortCategoryButton : _sortAlphaButton);

         if (button != null)
            button.Checked = false;
         if (clickedButton != null)
            clickedButton.Checked = true;

         // CategorizedAlphabetical, not Categorized, so properties are also sorted by name inside
         // each category.
         destPropertyGrid.PropertySort = needsAlpha ?
            PropertySort.Alphabetical : PropertySort.CategorizedAlphabetical;
      }

      private void OnPropertyChanged(object sender,
         ExtPropertyChangedEventArgs e)
      {
         // Reassigning the same object makes the grid reread every value, so a change made
         // elsewhere shows up.
         _tablePropertyGrid.SelectedObject = _tablePropertyGrid.SelectedObject;
         if (PropertiesChanged != null)
            PropertiesChanged(e.PropertyName, e);

         UpdateErrorTable(_addIn.ActiveWorkbookManager);
      }

      /// <summary>
      /// Applies a selection-grid edit to the workbook. Screen updating is off during the writes
      /// and IsInternalModification is raised so UpdateErrorTable skips rebuilding midway; the flag
      /// is restored in finally even if the store throws. Header edits refresh at once, statement
      /// and predicate edits refresh all data once at the end, and operator edits recheck the
      /// column configuration.
      /// </summary>
      private void OnSelectionPropertyChanged(object sender,
         System.ComponentModel.PropertyChangedEventArgs e)
      {
         bool needUpdate = AddIn.Application.ScreenUpdating;
         AddIn.Application.ScreenUpdating = false;

         WorkbookManager workbookManager = _addIn.ActiveWorkbookManager;
         if (workbookManager != null)
         {
            bool saveInternalModif = workbookManager.IsInternalModification;
            try
            {
               workbookManager.IsInternalModification = true;
               bool needRefresh = false;
               MergedTypeDescriptor descriptor = sender as MergedTypeDescriptor;
               // A merged descriptor stands for several selected items, so its components are
               // processed one by one; a single descriptor is wrapped in a one-element array.
               object[] selection = descriptor != null ? (object[])descriptor.Components : new object[] {sender};

               WorkbookStore store = workbookManager.WorkbookStore;

               bool updateDeps = false;
               // The loop casts each element, so every component must be an ExcelTypeDescriptor,
               // which is what the Get...Descriptors methods produce.
               foreach (ExcelTypeDescriptor excelDescriptor in selection)
               {
                  if (excelDescriptor == null || excelDescriptor.OwnerObject == null)
                     continue;

                  if (excelDescriptor.OwnerObject is ILOG.Rules.Dtx.Forms.Design.DTColumnDescriptor)
                  {
                     if (e.PropertyName.Equals(
                        _descriptorProperties[DescriptorProperties.DTColumnHeader]) ||
                        e.PropertyName.Equals ( 
                        _descriptorProperties [ DescriptorProperties.DTColumnSubHeader ] ) )
                     {
                        // Header and sub-header texts are written straight to the sheet for each
                        // edited column.
                        store.RefreshDTHeader();
                     }
                     else
                     {
                        if( e.PropertyName.Equals(
                           _descriptorProperties[DescriptorProperties.DTActionColumnStatement]) ||
                           e.PropertyName.Equals(
                           _descriptorProperties[DescriptorProperties.DTConditionColumnPredicate]))
                        {
                           // Statement and predicate edits only set a flag, so several selected
                           // columns lead to a single UpdateAllData after the loop.
                           needRefresh = true;
                        }
                     }
                  }
                  else if ( excelDescriptor.OwnerObject is DTConditionCellDescriptor )
                  {
                     if( e.PropertyName.Equals(
                           _descriptorProperties [ DescriptorProperties.DTConditionCellOperator ] ) )
                     {
                        DTConditionCellDescriptor cell = excelDescriptor.OwnerObject as DTConditionCellDescriptor;
                        if( cell != null )
                        {
                           ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor columnDescriptor =
                              new ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor( cell.Column );
                           DTDefinition definition = store.DTEdit.GetDefinition( columnDescriptor );
                           DTCondition currentCondition = store.GetCellAt ( cell.Row,
                              ( ( ILOG.Rules.Dtx.Forms.Design.DTCellDescriptor ) cell ).Column ).Condition;
                           // The expected placeholder count comes from the cell's current
                           // condition expression, or 1 when the cell has no condition yet.
                           store.CheckColumnConfiguration ( definition,
                              ( currentCondition != null ) ?
                              currentCondition.Expression.PlaceHolders.Count :
                              1 );
                           updateDeps = true;
                        }
                     }
                  }

                  // A separate if rather than else, so a condition cell descriptor can also pass
                  // this comment check.
                  if (excelDescriptor.OwnerObject is ILOG.Rules.Dtx.Forms.Design.DTCellDescriptor)
                  {
                     if( e.PropertyName.Equals(
                           _descriptorProperties[DescriptorProperties.DTActionCellComment]) ||
                           e.PropertyName.Equals(
                           _descriptorProperties[DescriptorProperties.DTConditionCellComment]))
                     {
                        store.DTEdit.Refresh ( );
                     }
                  }
               }

               // One full data update covers the whole selection; statement and predicate edits
               // trigger it only if the editor reports a modification.
               if ( updateDeps || ( needRefresh && store.DTEdit.IsModified ) )
                  workbookManager.WorkbookStore.UpdateAllData();
            }
            finally
            {
               workbookManager.IsInternalModification = saveInternalModif;
            }
         }

         // Restored outside the finally block; UpdateErrorTable below turns screen updating off
         // and back on by itself.
         AddIn.Application.ScreenUpdating = needUpdate;

         this.UpdateSelectionPropertiesToolbar();

         // Redraw the error table if necessary
         UpdateErrorTable(_addIn.ActiveWorkbookManager);
      }

      /// <summary>
      /// Disables the whole pane, children included, until OnWorksheetNameChanged enables it again.
      /// </summary>
      private void OnWorksheetNameChanging(object sender, EventArgs e)
      {
         this.Enabled = false;
      }

      private void OnWorksheetNameChanged(object sender, EventArgs e)
      {
         this.Enabled = true;
      }

      /// <summary>
      /// Focus is taken on click so OnDrawTreeTableCell paints the focused selection color.
      /// </summary>
      private static void OnTreeTableMouseClick(object sender, MouseEventArgs e)
      {
         TreeTable tt = sender as TreeTable;
         if (tt != null && !tt.Focused)
         {
            tt.Focus();
         }
      }

      /// <summary>
      /// Runs for each cell: a focused table shows the normal selection color, an unfocused one the
      /// ghost color, then default drawing proceeds.
      /// </summary>
      private static void OnDrawTreeTableCell(object sender, DrawTableCellEventArgs e)
      {
         e.TreeTable.SelectionBackColor = e.TreeTable.Focused ?
            RsoUITheme.SelectionColor : RsoUITheme.SelectionGhostColor;
         e.DrawCell();
      }
      #endregion

      #region Property Grid

      /// <summary>
      /// Rebuilds the selection grid from the active window's selection. A whole-sheet selection
      /// clears it; inside the table area a cell selection gives cell descriptors and anything else
      /// gives column descriptors; outside it, full rows that overlap the table give row
      /// descriptors; every other case and any exception leaves the grid cleared.
      /// </summary>
      private void UpdatePropertyGrid(Worksheet sheet, WorkbookManager manager)
      {
         object objectToAssign = _propertyGrid.SelectedObject;

         if (objectToAssign != null)
         {
            // The old descriptor is unhooked first so it no longer calls
            // OnSelectionPropertyChanged once replaced.
            if (objectToAssign is MergedTypeDescriptor)
               (objectToAssign as MergedTypeDescriptor).PropertyChanged -=
               new System.ComponentModel.PropertyChangedEventHandler(OnSelectionPropertyChanged);
            else if (objectToAssign is LocalizedTypeDescriptor)
               (objectToAssign as LocalizedTypeDescriptor).PropertyChanged -=
               new System.ComponentModel.PropertyChangedEventHandler(OnSelectionPropertyChanged);
         }
         objectToAssign = null;

         try
         {
            if (sheet != null && manager != null)
            {
               // The selection is read from the application's active window, not from the sheet
               // argument.
               Range excelSelection = sheet.Application.ActiveWindow.RangeSelection;

               if (!excelSelection.IsFullWorksheetSelected())
               {
                  WorkbookStore workbookStore = manager.WorkbookStore;
                  if (manager.ContainsDT(sheet))
                  {
                     Range decisionTable = workbookStore.GetCurrentDTArea();

                     object[] descriptor = null;

                     if (decisionTable.Contains(excelSelection))
                     {
                        DTGridDescriptor gridDescriptor =
                           workbookStore.GetDescriptor(excelSelection);
                        // The descriptor for the selection as a whole decides between cell and
                        // column descriptors.
                        if (gridDescriptor is ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor)
                        {
                           descriptor = GetSelectedCellsDescriptors(manager,
                              excelSelection);
                        }
                        else
                        {
                           descriptor = GetSelectedColumnsDescriptors(manager,
                              excelSelection);
                        }
                     }
                     else
                     {
                        if (excelSelection.IsFullRowSelected() &&
                           excelSelection.Intersects(decisionTable))
                        {
                           descriptor = this.GetSelectedRowsDescriptors(manager, excelSelection);
                        }
                     }

                     if (descriptor != null)
                     {
                        // Two or more descriptors are merged so the grid edits them together; a
                        // single one is shown as it is.
                        if (descriptor.Length > 1)
                           objectToAssign = new MergedTypeDescriptor(descriptor, string.Empty, "Columns");
                        else
                           objectToAssign = descriptor[0];
                     }
                  }
               }
            }
         }
         catch (Exception)
         {
            // Just don't do anything especially setting the property grid selected object.
         }

         if (objectToAssign != null)
         {
            if (objectToAssign is MergedTypeDescriptor)
               (objectToAssign as MergedTypeDescriptor).PropertyChanged +=
               new System.ComponentModel.PropertyChangedEventHandler(OnSelectionPropertyChanged);
            else if (objectToAssign is LocalizedTypeDescriptor)
               (objectToAssign as LocalizedTypeDescriptor).PropertyChanged +=
               new System.ComponentModel.PropertyChangedEventHandler(OnSelectionPropertyChanged);
         }
         // Assigning null clears the grid and, through OnSelectedObjectsChanged, disables the
         // reset button.
         _propertyGrid.SelectedObject = objectToAssign;
      }

      /// <summary>
      /// Makes one row descriptor per selected sheet row by turning sheet rows into action-set
      /// indexes. For example, a selection starting at sheet row 12 with FirstConditionRow 5 reads
      /// action sets 7, 8 and so on. Returns null when nothing was made.
      /// </summary>
      private object[] GetSelectedRowsDescriptors(WorkbookManager manager, Range selection)
      {
         ArrayList arrayList = null;
         WorkbookStore workbookStore = manager.WorkbookStore;
         int headerRows = workbookStore.FirstConditionRow;

         for (int i = 0; i < selection.RowCount(); i++)
         {
            DTActionSet actionSet = workbookStore.GetActionSetAt(selection.Row - headerRows + i);
            DTableComponent dtRowDescriptor = new DTRowDescriptor(workbookStore, actionSet);

            LocalizedTypeDescriptor descriptor = new ExcelTypeDescriptor(dtRowDescriptor, "");
            if (arrayList == null)
               arrayList = new ArrayList();
            arrayList.Add(descriptor);
         }

         if (arrayList != null && arrayList.Count > 0)
            return arrayList.ToArray();
         return null;
      }

      /// <summary>
      /// Walks the selected columns through the header row at FirstDTRow, expanding each header
      /// cell to its merge area so a merged header yields one descriptor. Only condition and action
      /// columns yield descriptors; returns null when none did.
      /// </summary>
      private static object[] GetSelectedColumnsDescriptors(WorkbookManager manager, Range selection)
      {
         ArrayList arrayList = null;
         Worksheet worksheet = selection.Worksheet;
         WorkbookStore workbookStore = manager.WorkbookStore;
         int headerRows = workbookStore.FirstDTRow;
         DTEdit editor = manager.WorkbookStore.DTEdit;
         for (int i = 0; i < selection.ColumnCount(); i++)
         {
            int col = selection.Column + i;
            var  icrange = worksheet.GetRange(headerRows, headerRows, col, col);
            icrange = icrange.GetMergeArea();

            ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor dtGridDescriptor =
               workbookStore.GetDescriptor(icrange) as ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor;
            DTableComponent dtRowDescriptor = null;
            if (dtGridDescriptor != null)
            {
               if (dtGridDescriptor.ElementType == DTGridType.Condition)
               {
                  dtRowDescriptor = new DTConditionColumnDescriptor(new ExcelDTColumn(workbookStore, editor, dtGridDescriptor));
               }
               else if (dtGridDescriptor.ElementType == DTGridType.Action)
               {
                  dtRowDescriptor = new DTActionColumnDescriptor(new ExcelDTColumn(workbookStore, editor, dtGridDescriptor));
               }
            }
            if (dtRowDescriptor != null)
            {
               LocalizedTypeDescriptor descriptor = new ExcelTypeDescriptor(dtRowDescriptor, "");
               if (arrayList == null)
                  arrayList = new ArrayList();
               arrayList.Add(descriptor);
            }
            // Skips the rest of a merged header: for a selection C:F where C:D is merged, C is
            // handled and the next pass starts at E.
            i += icrange.ColumnCount() - 1;
         }
         if (arrayList != null && arrayList.Count > 0)
            return arrayList.ToArray();
         return null;
      }

      /// <summary>
      /// Walks every cell of the selection, column by column through merged headers and row by row
      /// through merged cells, making a condition or action cell descriptor for each table cell.
      /// The walk starts at the left edge of the first column's merged header, so a partly selected
      /// merged column is still read from its first column. Returns null when no cell descriptor
      /// was made.
      /// </summary>
      private static object[] GetSelectedCellsDescriptors(WorkbookManager manager, Range selection)
      {
         ArrayList arrayList = null;
         Worksheet worksheet = selection.Worksheet;
         Range cellRange;
         Range columnRange;

         WorkbookStore workbookStore = manager.WorkbookStore;
         DTGridDescriptor descriptor;

         int columnCells = selection.ColumnCount();
         Range leftColumnRange = worksheet.GetRange(
            workbookStore.FirstDTRow, workbookStore.FirstDTRow,
            selection.Column, selection.Column).GetMergeArea();
         // Widens the count by how far the merged header starts left of the selection; a selection
         // of D alone under a header merged over C:E gives 1 + (4 - 3) = 2 and starts at C.
         columnCells += selection.Column - leftColumnRange.Column;
         int firstColumn = leftColumnRange.Column;
         for (int i = 0; i < columnCells; i++)
         {
            int col = firstColumn + i;
            columnRange = worksheet.GetRange(
               workbookStore.FirstDTRow, workbookStore.FirstDTRow,
               col, col).GetMergeArea();
            int columnSpan = columnRange.ColumnCount();
            for (int j = 0; j < selection.RowCount(); j++)
            {
               int row = selection.Row + j;
               cellRange = worksheet.GetRange(
                  row, row,
                  col, col).GetMergeArea();
               int rowSpan = cellRange.RowCount();
               descriptor = workbookStore.GetDescriptor(cellRange);
               DTableComponent dtRowDescriptor = null;
               if (descriptor is ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor)
               {
                  ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor cellDescriptor =
                     descriptor as ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor;
                  if (descriptor.ElementType == DTGridType.ConditionCell)
                  {
                     dtRowDescriptor = new DTConditionCellDescriptor(workbookStore, cellDescriptor.RowIndex, cellDescriptor.ColumnIndex);
                  }
                  else if (descriptor.ElementType == DTGridType.ActionCell)
                  {
                     // Action cells get their ColumnIndex shifted by ConditionColumnCount; an
                     // index of 1 with 3 condition columns becomes 4.
                     dtRowDescriptor = new DTActionCellDescriptor(workbookStore, cellDescriptor.RowIndex, cellDescriptor.ColumnIndex + workbookStore.ConditionColumnCount);
                  }
               }
               if (dtRowDescriptor != null)
               {
                  LocalizedTypeDescriptor tdescriptor = new ExcelTypeDescriptor(dtRowDescriptor, "");
                  if (arrayList == null)
                     arrayList = new ArrayList();
                  arrayList.Add(tdescriptor);
               }
               // Skips the remaining rows of a vertically merged cell so it yields one descriptor.
               j += rowSpan - 1;
            }

            // Skips the remaining columns of the merged header, so the C:E example ends after one
            // pass.
            i += columnSpan - 1;
         }
         if (arrayList != null && arrayList.Count > 0)
            return arrayList.ToArray();
         return null;
      }
      #endregion

      #region Error Table

      /// <summary>
      /// Updates the table of errors from current workbook.
      /// </summary>
      /// <param name="manager"></param>
      internal void UpdateErrorTable(WorkbookManager manager)
      {
         // Bails out while the pane is selecting from the error table or writing to the store
         // itself.
         if (manager == null)
            return;
         if (_internalSelection || manager.IsInternalModification)
            return;

         // Screen updating is off and the Saved flag is captured so that formatting cells for
         // errors does not leave the workbook marked as changed; both are restored in finally.
         bool wasUpdating = AddIn.Application.ScreenUpdating;
         AddIn.Application.ScreenUpdating = false;
         bool oldValue = true;
         try
         {
            if (manager != null)
            {
               oldValue = manager.Workbook.Saved;
            }

            // Default error colors are set up on the active workbook before any rows format cells.
            ErrorStyles.InitializeDefaultColors(AddIn.Application.ActiveWorkbook);

            DefaultTreeModel model = (DefaultTreeModel) _errorTable.TreeModel;
            Worksheet worksheet = AddIn.Application.ActiveSheet as Worksheet;
            // Cell formats from the previous rows are restored only when they were applied to this
            // same sheet.
            if (_sheet != null && _sheet == worksheet)
            {
               int count = model.GetChildCount(null);
               for (int i = 0; i < count; i++)
               {
                  DecisionTableError e = (DecisionTableError) model.GetChild(null, i);
                  e.RestoreDefaultFormats(_sheet);
               }
            }

            // All rows are removed even if validation below finds nothing, so an error-free table
            // shows an empty list.
            model.RemoveRange(null, 0, model.GetChildCount(null));

            DTEdit dtedit;
            if (manager == null)
               return;
            WorkbookStore store = manager.WorkbookStore;
            if (store == null)
               return;
            dtedit = store.DTEdit;
            if (dtedit == null)
               return;
            
            DTDocument doc = dtedit.Document;
            // An empty or null result returns early, leaving _sheet unchanged.
            ICollection<DTError> errors = doc.ValidateDocument();
            if (errors == null || errors.Count == 0)
               return;

            foreach (DTError error in errors)
            {
               // Informational messages are left out; every other severity becomes a row and
               // formats its cells on the active sheet.
               if (error.Severity != ErrorMessageSeverity.Info)
               {
                  DecisionTableError rsoError = new DecisionTableError(manager.WorkbookStore, error);
                  rsoError.SetWorksheetCellsFormat(worksheet);
                  model.Add(null, rsoError);
               }
            }
            _sheet = worksheet;
         }
         finally
         {
            if (manager != null && oldValue != manager.Workbook.Saved)
            {
               manager.Workbook.Saved = oldValue;
            }
            AddIn.Application.ScreenUpdating = wasUpdating;
         }
      }

      /// <summary>
      /// A left click on the location column header flips the sort direction, swaps the header
      /// arrow and resorts the rows. The column is found by mapping name; if none matches, sortPos
      /// equals the column count and no header click matches. The SizeWE cursor check keeps a
      /// column-resize drag from toggling the sort.
      /// </summary>
      private void OnErrorTableClick(object sender, EventArgs e)
      {
         MouseEventArgs me = e as MouseEventArgs;
         if (me != null && me.Button == MouseButtons.Left)
         {
            TreeTable.HitTestInfo info = _errorTable.HitTest(me.Location);

            int sortPos = 0;
            foreach (TableColumn column in _errorTable.Columns)
            {
               if (column.MappingName.Equals(_errorLocationMappingName))
               {
                  break;
               }
               sortPos++;
            }

            if (info.Type == TreeTable.HitTestType.HeaderCell &&
               info.Column == sortPos && _errorTable.Cursor != Cursors.SizeWE)
            {
               _sortAscending = !_sortAscending;
               _errorTable.Columns[info.Column].HeaderImageIndex = _sortAscending ? 1 : 0;
               // Sorts the table's view of the rows, not the model, on the location mapping name.
               _errorTable.TreeModelView.SortRows(null, _errorLocationMappingName, _sortAscending, 0);
               _errorTable.InvalidateColumnHeaders();
            }
         }
      }

      /// <summary>
      /// Set while the error table is driving Excel's selection, so UpdateErrorTable returns early
      /// if it is reached during that and does not rebuild the rows being selected.
      /// </summary>
      bool _internalSelection = false;

      /// <summary>
      /// Selects the Excel range of the first selected error on the active sheet; the guard is
      /// reset in finally even if selecting throws.
      /// </summary>
      private void OnErrorTableSelectionChanged(object sender, TableSelectionChangedEventArgs e)
      {
         if (_internalSelection)
            return;
         try
         {
            _internalSelection = true;
            object[] selection = _errorTable.GetSelectedRows();
            if (selection != null && selection.Length > 0)
            {
               DecisionTableError error = selection[0] as DecisionTableError;
               if (error != null)
               {
                  Range range = error.GetErrorRange(
                     AddIn.Application.ActiveSheet as Worksheet);
                  if (range != null)
                     range.Select();
               }
            }
         }
         finally
         {
            _internalSelection = false;
         }
      }

      /// <summary>
      /// Gives focus back to the active Excel window so the user can edit the selected range at
      /// once.
      /// </summary>
      private void OnErrorTableDoubleClick(object sender, EventArgs e)
      {
         ExcelUtilities.SetFocusToExcelActiveWindow(AddIn.Application, _addIn);
      }
      #endregion

      #region Selection Properties

      /// <summary>
      /// Resets only when both an object and a grid item are selected; the toolbar is refreshed
      /// either way.
      /// </summary>
      private void OnResetRulePropertyValue(object sender, EventArgs e)
      {
         if (_propertyGrid.SelectedObject != null && _propertyGrid.SelectedGridItem != null)
         {
            _propertyGrid.ResetSelectedProperty();
         }
         this.UpdateSelectionPropertiesToolbar();
      }

      /// <summary>
      /// The reset button is enabled only for a writable selected property whose descriptor reports
      /// it can reset on the selected object.
      /// </summary>
      private void UpdateSelectionPropertiesToolbar()
      {
         bool canReset = false;
         if (_propertyGrid.SelectedObject != null)
         {
            object obj = _propertyGrid.SelectedObject;
            GridItem gridItem = _propertyGrid.SelectedGridItem;
            if (gridItem != null && gridItem.PropertyDescriptor != null)
            {
               canReset = !gridItem.PropertyDescriptor.IsReadOnly &&
                  gridItem.PropertyDescriptor.CanResetValue(obj);
            }
         }
         _resetPropertyButton.Enabled = canReset;
      }

      private void OnSelectionPropertyGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
      {
         this.UpdateSelectionPropertiesToolbar();
      }

      /// <summary>
      /// Only a cleared grid updates the toolbar here, which disables the reset button.
      /// </summary>
      private void OnSelectedObjectsChanged(object sender, EventArgs e)
      {
         if (_propertyGrid.SelectedObject == null)
            this.UpdateSelectionPropertiesToolbar();
      }
      #endregion

      #region Team Server Panel

      /// <summary>
      /// The team-server panel stays hidden unless the active workbook is a server document;
      /// otherwise the panel control is initialized with the manager's server controller before it
      /// is shown.
      /// </summary>
      private void InitializeTeamServerPanel()
      {
         WorkbookManager manager = _addIn.ActiveWorkbookManager;
         bool isTeamDoc = manager != null ? manager.IsServerDoc : false;

         if (!isTeamDoc)
         {
            _teamServerPanel.Visible = false;
            return;
         }

         _teamServerPanelControl.Initialize(manager.ServerController);
         _teamServerPanel.Visible = true;
      }
      #endregion

      
      public void SetOrientation(Orientation orientation)
      {
      }

      #region Task Panels

      /// <summary>
      /// Setting a new value restacks the panels through UpdateLayout; setting the current value
      /// does nothing.
      /// </summary>
      internal Orientation Orientation
      {
         get { return _orientation; }
         set
         {
            if (_orientation != value)
            {
               _orientation = value;
               UpdateLayout();
            }
         }
      }

      /// <summary>
      /// Undocks the panel before resizing so docking does not override the new sizes, then docks
      /// it to the top or left with its splitter. The expanded size is scaled by the Excel window's
      /// width-to-height ratio: 200 with a 1200x800 window gives 133 vertically and 300
      /// horizontally. A collapsed panel keeps just its caption plus one pixel; when the control
      /// has zero width or height the ratio is 1 and sizes are kept.
      /// </summary>
      private void ChangePanelOrientation(TaskPanel panel, Splitter splitter, Orientation orientation)
      {
         int expandSize = panel.ExpandedSize;
         panel.Dock = DockStyle.None;
         panel.Orientation = orientation;

         float ratio;
         if (_addIn.RuleDocControl.Width != 0 &&
            _addIn.RuleDocControl.Height != 0)
         {
            ratio = (float) (AddIn.Application.ActiveWindow.Width /
               AddIn.Application.ActiveWindow.Height);
         }
         else
            ratio = (_addIn.RuleDocControl.Width != 0 &&
               _addIn.RuleDocControl.Height != 0) ?
               (float)_addIn.RuleDocControl.Width /
               (float)_addIn.RuleDocControl.Height : 1.0f;

         if (orientation == Orientation.Vertical)
         {
            panel.ExpandedSize = (int)((float) expandSize / ratio);
            if (!panel.IsExpanded)
               panel.Height = panel.CaptionSize + 1;

            panel.Width = this.Width;
         }
         else
         {
            panel.ExpandedSize = (int) ((float) expandSize * ratio);
            if (!panel.IsExpanded)
               panel.Width = panel.CaptionSize + 1;

            panel.Height = this.Height;
         }

         panel.Dock = orientation == Orientation.Vertical ?
            DockStyle.Top : DockStyle.Left;

         if (splitter != null)
            splitter.Dock = panel.Dock;
      }

      /// <summary>
      /// The host panel is made 5000 pixels long along the stacking axis so docked panels can
      /// extend past the visible area, and is anchored only to the fixed sides. Layout is suspended
      /// so the three panels are restacked in one pass.
      /// </summary>
      private void UpdateLayout()
      {
         this.SuspendLayout();

         _hostPanel.Anchor = AnchorStyles.None;
         if (_orientation == Orientation.Vertical)
         {
            _hostPanel.Width = Width;
            _hostPanel.Height = 5000;
            _hostPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         }
         else
         {
            _hostPanel.Width = 5000;
            _hostPanel.Height = Height;
            _hostPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
         }

         ChangePanelOrientation(_tablePropertiesPanel, _splitter1, _orientation);
         ChangePanelOrientation(_selectionPropertiesPanel, _splitter2, _orientation);
         ChangePanelOrientation(_problemListPanel, _splitter3, _orientation);

         this.ResumeLayout(true);
      }
      #endregion


      /// <summary>
      /// Only the three panels hooked in ConfigureTaskPanels reach this handler; any other sender
      /// changes nothing.
      /// </summary>
      private void OnTaskPanelExpandedStateChanged(object sender, EventArgs e)
      {
         // Disable splitters while the panel is collapsed
         if (sender == _tablePropertiesPanel)
            _splitter1.Enabled = _tablePropertiesPanel.IsExpanded;
         else
         if (sender == _selectionPropertiesPanel)
            _splitter2.Enabled = _selectionPropertiesPanel.IsExpanded;
         else
         if (sender == _problemListPanel)
            _splitter3.Enabled = _problemListPanel.IsExpanded;
      }

      #region Settings

      /// <summary>
      /// Stores expansion state and expanded size for the three resizable panels; the keys must
      /// match those read by LoadSettings.
      /// </summary>
      internal void SaveSettings()
      {
         RsoAddInOptions options = _addIn.Options;

         options.SetOptionQuietly("TablePropertiesPanel.IsExpanded",
            _tablePropertiesPanel.IsExpanded);

         options.SetOptionQuietly("TablePropertiesPanel.Size",
            _tablePropertiesPanel.ExpandedSize);

         options.SetOptionQuietly("SelectionPropertiesPanel.IsExpanded",
            _selectionPropertiesPanel.IsExpanded);

         options.SetOptionQuietly("SelectionPropertiesPanel.Size",
            _selectionPropertiesPanel.ExpandedSize);

         options.SetOptionQuietly("ProblemListPanel.IsExpanded",
            _problemListPanel.IsExpanded);

         options.SetOptionQuietly("ProblemListPanel.Size",
            _problemListPanel.ExpandedSize);
      }

      /// <summary>
      /// Missing options fall back to expanded panels with sizes 180, 200 and 140. The casts
      /// require stored values to be a bool and an int.
      /// </summary>
      internal void LoadSettings()
      {
         RsoAddInOptions options = _addIn.Options;
         _tablePropertiesPanel.IsExpanded = (bool) options.GetOption(
            "TablePropertiesPanel.IsExpanded", typeof(bool), true);

         _tablePropertiesPanel.ExpandedSize = (int) options.GetOption(
            "TablePropertiesPanel.Size", typeof(int), 180);

         _selectionPropertiesPanel.IsExpanded = (bool) options.GetOption(
            "SelectionPropertiesPanel.IsExpanded", typeof(bool), true);

         _selectionPropertiesPanel.ExpandedSize = (int) options.GetOption(
            "SelectionPropertiesPanel.Size", typeof(int), 200);

         _problemListPanel.IsExpanded = (bool) options.GetOption(
            "ProblemListPanel.IsExpanded", typeof(bool), true);

         _problemListPanel.ExpandedSize = (int) options.GetOption(
            "ProblemListPanel.Size", typeof(int), 140);
      }
      #endregion

      #region configure task panel
      /// <summary>
      /// Initialize the content of Task Panels.
      /// </summary>
      private void ConfigureTaskPanels()
      {
         // One color table is shared by all four panels; the team-server panel gets no
         // expanded-state handler because it has no splitter to toggle.
         TaskPanelColorTable colorTable =
            new RsoTaskPanelColorTable();

         _tablePropertiesPanel.ColorTable = colorTable;
         _tablePropertiesPanel.ExpandedStateChanged += new EventHandler(
            OnTaskPanelExpandedStateChanged);

         _selectionPropertiesPanel.ColorTable = colorTable;
         _selectionPropertiesPanel.ExpandedStateChanged += new EventHandler(
            OnTaskPanelExpandedStateChanged);

         _problemListPanel.ColorTable = colorTable;
         _problemListPanel.ExpandedStateChanged += new EventHandler(
            OnTaskPanelExpandedStateChanged);

         _teamServerPanel.ColorTable = colorTable;
      }
      #endregion
   }
}
