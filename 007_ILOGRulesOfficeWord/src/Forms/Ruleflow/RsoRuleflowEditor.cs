/*
 * Configures a Word add-in ruleflow diagram editor on top of RuleflowEditor: it sets up the view,
 * registers menu commands with the IMenuCommandService, builds a map from keys to accelerators,
 * and tags each context-menu item with a RuleflowCommandInfo. A menu click and a mapped key press
 * both end in Execute with a command id, an optional argument and a modify-document flag. Before
 * the context menu opens, each tagged item's Available, Enabled and Checked state is copied from
 * its registered command, and separators are trimmed. Graph-editing commands wrap their changes in
 * a named DesignerTransaction. Saving, committing, closing and error checks go through
 * IRsoRuleflowEditorService. Toolbox item descriptors are built once into a static list that every
 * instance shares.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Windows.Forms;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.ComponentModel.Design;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Word.Data;
using ILOG.Rules.Office.Word.Properties;
using ILOG.Rules.Office.Word.Services;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow
{
  /// <summary>
  /// Extends the base ruleflow editor with Word-specific commands, a context menu, keyboard
  /// shortcuts, zoom-to-selection and persistence through the editor service found with GetService.
  /// </summary>
  public class RsoRuleflowEditor : RuleflowEditor
  {
    /// <summary>
    /// Upper bound on the scale ZoomToFit may apply. For example, a fit that would scale by 20 is
    /// limited to 8.
    /// </summary>
    private const float MaxZoomRatio = 8f;
    /// <summary>
    /// Bit tested against MenuCommand.OleStatus in OnDesignerViewKeyDown to decide whether an
    /// accelerator's command may run.
    /// </summary>
    private const int StatusEnabled = 2;
    /// <summary>
    /// Built on the first GetToolboxItems call and then reused by every editor instance and by both
    /// add-node submenus.
    /// </summary>
    private static List<RuleflowToolboxItem> _toolboxItems;

    /// <summary>
    /// Keyed by the exact KeyData of a key event, modifiers included, so Ctrl+X and X are separate
    /// entries.
    /// </summary>
    private readonly Dictionary<Keys, KeyboardAccelerator> _keyboardAccelerators;
    private System.ComponentModel.IContainer components;
    private ToolStripMenuItem _cutItem;
    private ToolStripMenuItem _copyItem;
    private ToolStripMenuItem _pasteItem;
    private ContextMenuStrip _contextMenuStrip;
    private ToolStripMenuItem _addNodeBeforeItem;
    private ToolStripMenuItem _addNodeAfterItem;
    private ToolStripMenuItem _connectToStopNodeItem;
    private ToolStripMenuItem _connectToStartNodeItem;
    private ToolStripMenuItem _fixErrorsItem;
    private ToolStripMenuItem _initialActionsItem;
    private ToolStripMenuItem _dynamicSelectItem;
    private ToolStripMenuItem _finalActionsItem;
    private ToolStripMenuItem _editTaskItem;
    private ToolStripMenuItem _addTransitionItem;
    private ToolStripMenuItem _connectTransitionItem;

    public RsoRuleflowEditor()
    {
      // The dictionary must exist before Initialize runs, because RegisterAccelerators writes into
      // it.
      _keyboardAccelerators = new Dictionary<Keys, KeyboardAccelerator>();
      Initialize();
    }

    /// <summary>
    /// The order matters: InitializeComponent creates the menu items that the later steps
    /// configure, and RegisterCommands runs before any menu item or key can look up a command.
    /// </summary>
    private void Initialize()
    {
      InitializeComponent();
      TreatIrlCodeAsError = false;
      TaskInactiveIconsVisible = false;
      ValidatorDelay = 500;

      ToolTipExtension.Renderer = new OfficeToolTipRenderer();
      ToolTipExtension.Font = new Font("Tahoma", 8f);

      _contextMenuStrip.Renderer = new RsoContextMenuRenderer();
      _contextMenuStrip.ForeColor = RsoUITheme.MenuForeground;
      DesignerView.ContextMenuStrip = _contextMenuStrip;
      DesignerView.KeyDown += OnDesignerViewKeyDown;

      DesignerView.Grid.Active = false;
      DesignerView.Grid.Visible = false;
      DesignerView.VScrollBar = ScrollBarVisibility.None;
      DesignerView.HScrollBar = ScrollBarVisibility.None;
      DesignerView.DefaultZoomFactor = 1.2f;
      ((HierarchicalLayout)DesignerView.Content.GraphLayout).LinkStyle = HierarchicalLayoutLinkStyle.Orthogonal;

      RegisterCommands();
      RegisterAccelerators();
      InitializeContextMenu();
    }

    /// <summary>
    /// The last argument is passed on to Execute as the modify-document flag. Copy, Select All and
    /// Close Editor pass false because they do not change the diagram. Every other shortcut passes
    /// true.
    /// </summary>
    private void RegisterAccelerators()
    {
      RegisterAccelerator(Keys.Control | Keys.X, StandardCommands.Cut, true);
      RegisterAccelerator(Keys.Control | Keys.C, StandardCommands.Copy, false);
      RegisterAccelerator(Keys.Control | Keys.V, StandardCommands.Paste, true);
      RegisterAccelerator(Keys.Control | Keys.Z, StandardCommands.Undo, true);
      RegisterAccelerator(Keys.Control | Keys.Y, StandardCommands.Redo, true);
      RegisterAccelerator(Keys.Delete, StandardCommands.Delete, true);
      RegisterAccelerator(Keys.Control | Keys.A, StandardCommands.SelectAll, false);

      RegisterAccelerator(Keys.Left, MenuCommands.KeyMoveLeft, true);
      RegisterAccelerator(Keys.Right, MenuCommands.KeyMoveRight, true);
      RegisterAccelerator(Keys.Up, MenuCommands.KeyMoveUp, true);
      RegisterAccelerator(Keys.Down, MenuCommands.KeyMoveDown, true);
      // These nudge and size shortcuts are stored as the exact key combinations written here. A
      // key press matches only if its KeyData equals one of them bit for bit.
      RegisterAccelerator(Keys.Control | Keys.Space | Keys.LButton | Keys.MButton, MenuCommands.KeyNudgeLeft, true);
      RegisterAccelerator(Keys.Control | Keys.Space | Keys.LButton | Keys.RButton | Keys.MButton, MenuCommands.KeyNudgeRight, true);
      RegisterAccelerator(Keys.Control | Keys.Space | Keys.RButton | Keys.MButton, MenuCommands.KeyNudgeUp, true);
      RegisterAccelerator(Keys.Control | Keys.Space | Keys.Back, MenuCommands.KeyNudgeDown, true);

      RegisterAccelerator(Keys.Shift | Keys.Control | Keys.Space | Keys.LButton | Keys.RButton | Keys.MButton, MenuCommands.KeyNudgeWidthIncrease, true);
      RegisterAccelerator(Keys.Shift | Keys.Control | Keys.Space | Keys.LButton | Keys.MButton, MenuCommands.KeyNudgeWidthDecrease, true);
      RegisterAccelerator(Keys.Shift | Keys.Control | Keys.Space | Keys.Back, MenuCommands.KeyNudgeHeightIncrease, true);
      RegisterAccelerator(Keys.Shift | Keys.Control | Keys.Space | Keys.RButton | Keys.MButton, MenuCommands.KeyNudgeHeightDecrease, true);

      RegisterAccelerator(Keys.Shift | Keys.Space | Keys.LButton | Keys.RButton | Keys.MButton, MenuCommands.KeySizeWidthIncrease, true);
      RegisterAccelerator(Keys.Shift | Keys.Space | Keys.LButton | Keys.MButton, MenuCommands.KeySizeWidthDecrease, true);
      RegisterAccelerator(Keys.Shift | Keys.Space | Keys.Back, MenuCommands.KeySizeHeightIncrease, true);
      RegisterAccelerator(Keys.Shift | Keys.Space | Keys.RButton | Keys.MButton, MenuCommands.KeySizeHeightDecrease, true);

			// Ctrl+F4 runs the CloseEditor command that RegisterCommands adds.
			RegisterAccelerator(Keys.Control | Keys.F4, RsoRuleflowEditorCommands.CloseEditor, false);
    }

    private void RegisterAccelerator(Keys keys, CommandID commandId, bool modifyDocument)
    {
      // Uses the indexer rather than Add, so registering the same keys again replaces the earlier
      // accelerator instead of throwing.
      _keyboardAccelerators[keys] = new KeyboardAccelerator(keys, commandId, modifyDocument);
    }

    private void RegisterCommands()
    {
      // Requires the menu command service to be available from GetService; the cast result is used
      // without a null check.
      IMenuCommandService cs = (IMenuCommandService)GetService(typeof(IMenuCommandService));
      MenuCommand c;

      // A StatusMenuCommand runs its second callback to refresh its state. Plain MenuCommands such
      // as Close Editor and Reset Zoom stay enabled. ArgMenuCommand handlers receive an argument,
      // which is ArgMenuCommand.NoArg when none is supplied.
      c = new StatusMenuCommand(OnCommitChanges, OnCommitChangesUpdateStatus, RsoRuleflowEditorCommands.CommitChanges);
      cs.AddCommand(c);
      c = new MenuCommand(OnCloseEditor, RsoRuleflowEditorCommands.CloseEditor) { Enabled = true };
      cs.AddCommand(c);

      c = new MenuCommand(OnResetZoom, RsoRuleflowEditorCommands.ResetZoom) { Enabled = true };
      cs.AddCommand(c);
      c = new StatusMenuCommand(OnZoomToSelection, OnZoomToSelectionUpdateStatus, RsoRuleflowEditorCommands.ZoomToSelection);
      cs.AddCommand(c);

      c = new StatusMenuCommand(OnTogglePanMode, OnTogglePanModeUpdateStatus, RsoRuleflowEditorCommands.TogglePanMode);
      cs.AddCommand(c);

      c = new StatusMenuCommand(OnToggleCreateLinkMode, OnToggleCreateLinkModeUpdateStatus, RsoRuleflowEditorCommands.ToggleCreateLinkMode);
      cs.AddCommand(c);

      c = new ArgMenuCommand(OnConnectToStartNode, OnConnectToStartNodeStatus, RsoRuleflowEditorCommands.ConnectToStartNode);
      cs.AddCommand(c);
  
      c = new ArgMenuCommand(OnConnectToStopNode, OnConnectToStopNodeStatus, RsoRuleflowEditorCommands.ConnectToStopNode);
      cs.AddCommand(c);

      c = new ArgMenuCommand(OnConnectTransitionStart, OnDefaultUpdateStatus, RsoRuleflowEditorCommands.ConnectTransitionStart);
      cs.AddCommand(c);

      c = new ArgMenuCommand(OnConnectTransitionEnd, OnDefaultUpdateStatus, RsoRuleflowEditorCommands.ConnectTransitionEnd);
      cs.AddCommand(c);

      c = new ArgMenuCommand(OnConnectNodes, OnDefaultUpdateStatus, RsoRuleflowEditorCommands.ConnectNodes);
      cs.AddCommand(c);

      c = new StatusMenuCommand(OnFixErrors, OnFixErrorsUpdateStatus, RsoRuleflowEditorCommands.FixErrors);
      cs.AddCommand(c);

      c = new ArgMenuCommand(OnAddTransition, OnAddTransitionStatus, RsoRuleflowEditorCommands.AddTransition);
      cs.AddCommand(c);

      c = new ArgMenuCommand(OnConnectTransition, OnConnectTransitionStatus, RsoRuleflowEditorCommands.ConnectTransition);
      cs.AddCommand(c);
    }

    public bool IsModified
    {
      // Reports modified whenever Undo is enabled, so after every change has been undone this
      // returns false.
      get { return Commands.FindCommand(StandardCommands.Undo).Enabled; }
    }

    private void InitializeContextMenu()
    {
      // Without an add-in the method returns here. The menu then gets no Opening handler, no tags,
      // no icons and no click handlers.
      VstoAddIn addin = Globals.VstoAddIn;
      if (addin == null)
        return;

      Microsoft.Office.Core.CommandBars commandBars =
        ((Microsoft.Office.Interop.Word._Application)addin.Application).CommandBars;

      _contextMenuStrip.Opening += OnContextMenuOpening;

      // Define items properties

      LocalizedTypeDescriptor ltd = new LocalizedTypeDescriptor(
        new TaskNode(), this);
      // Properties are read from a new TaskNode through the localizing descriptor, so the "Edit"
      // labels below use localized display names. pd.Name is stored as the command argument.
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(ltd);

      // The edit-task item passes a null argument, while the three property items pass an array
      // whose second slot is the property name.
      _editTaskItem.Tag = new RuleflowCommandInfo(RuleflowEditorCommands.EditElementProperty, null, false);

      PropertyDescriptor pd;

      pd = properties["InitialActions"];
      _initialActionsItem.Image = RuleflowEditorUtil.InitialActionsIcon;
      _initialActionsItem.Text = WordAddInMessages.GetString(
         "RF.ContextMenu.Edit", pd.DisplayName);
      _initialActionsItem.Tag = new RuleflowCommandInfo(
        RuleflowEditorCommands.EditElementProperty,
        new object[] { null, pd.Name }, false);

      pd = properties["FinalActions"];
      _finalActionsItem.Image = RuleflowEditorUtil.FinalActionsIcon;
      _finalActionsItem.Text = WordAddInMessages.GetString(
         "RF.ContextMenu.Edit", pd.DisplayName);
      _finalActionsItem.Tag = new RuleflowCommandInfo(
        RuleflowEditorCommands.EditElementProperty,
        new object[] { null, pd.Name }, false);

      pd = properties["SelectConditions"];
      _dynamicSelectItem.Image = RuleflowEditorUtil.DynamicSelectIcon;
      _dynamicSelectItem.Text = WordAddInMessages.GetString(
         "RF.ContextMenu.Edit", pd.DisplayName);
      _dynamicSelectItem.Tag = new RuleflowCommandInfo(
        RuleflowEditorCommands.EditElementProperty,
        new object[] { null, pd.Name }, false);

      _fixErrorsItem.Image = RuleflowEditorUtil.ErrorIcon;
      _fixErrorsItem.Tag = new RuleflowCommandInfo(RsoRuleflowEditorCommands.FixErrors, false);

      // Takes these icons from Word's command bars by control name at 16x16.
      _cutItem.Image = RsoUtil.GetMsoBitmap(commandBars, "Cut", 16, 16);
      _cutItem.Tag = new RuleflowCommandInfo(StandardCommands.Cut, true);

      _copyItem.Image = RsoUtil.GetMsoBitmap(commandBars, "Copy", 16, 16);
      _copyItem.Tag = new RuleflowCommandInfo(StandardCommands.Copy, true);

      _pasteItem.Image = RsoUtil.GetMsoBitmap(commandBars, "Paste", 16, 16);
      _pasteItem.Tag = new RuleflowCommandInfo(StandardCommands.Paste, true);

      _addNodeBeforeItem.Image = RsoUtil.GetMsoBitmap(commandBars, "SmartArtAddShapeAbove", 16, 16);
      FillAddNodeMenu(_addNodeBeforeItem, true);

      _addNodeAfterItem.Image = RsoUtil.GetMsoBitmap(commandBars, "SmartArtAddShapeBelow", 16, 16);
      FillAddNodeMenu(_addNodeAfterItem, false);

      _connectToStartNodeItem.Image = Properties.Resources.StartNodeIcon;
      _connectToStartNodeItem.Tag = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectToStartNode, true);

      _connectToStopNodeItem.Image = Properties.Resources.StopNodeIcon;
      _connectToStopNodeItem.Tag = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectToStopNode, true);

      _addTransitionItem.Image = RuleflowEditorUtil.TransitionIcon;
      _addTransitionItem.Tag = new RuleflowCommandInfo(RsoRuleflowEditorCommands.AddTransition, true);

      _connectTransitionItem.Image = RuleflowEditorUtil.TransitionIcon;
      _connectTransitionItem.Tag = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectTransition, true);

      // Register click event handlers

      foreach (ToolStripMenuItem item in _contextMenuStrip.Items.OfType<ToolStripMenuItem>())
      {
        if (item.DropDownItems.Count == 0)
          item.Click += OnContextMenuItemClick;
      }
    }

    private void FillAddNodeMenu(ToolStripDropDownItem menu, bool addBefore)
    {
      // The parent is tagged with the add command but no type argument. UpdateItemsStatus can then
      // hide or disable the whole submenu from that command's status.
      CommandID commandId = addBefore ? RuleflowEditorCommands.AddNodeBefore : RuleflowEditorCommands.AddNodeAfter;
      menu.Tag = new RuleflowCommandInfo(commandId, true);

      // The query is deferred; ToArray runs it once, in toolbox order, so the submenu follows
      // GetToolboxItems' order.
      IEnumerable<ToolStripMenuItem> items =
        from item in GetToolboxItems()
        where AcceptToolboxItemInAddNodeMenu(item, addBefore)
        select CreateAddNodeItem(item, addBefore);
      menu.DropDownItems.AddRange(items.ToArray());
    }

    private static bool AcceptToolboxItemInAddNodeMenu(RuleflowToolboxItem item, bool addNodeBefore)
    {
      Type type = item.ItemType;

      // Start nodes and transitions never appear in either submenu. A stop node is offered only
      // for "add after".
      if (type == typeof(StartTaskNode) ||
          type == typeof(Transition))
        return false;

      if (addNodeBefore && (type == typeof(StopTaskNode)))
        return false;

      return true;
    }

    private ToolStripMenuItem CreateAddNodeItem(RuleflowToolboxItem toolboxItem, bool addBefore)
    {
      ToolStripMenuItem item = new ToolStripMenuItem(toolboxItem.DisplayName, toolboxItem.Bitmap,
                                                     OnContextMenuItemClick);
      CommandID commandId = addBefore ? RuleflowEditorCommands.AddNodeBefore : RuleflowEditorCommands.AddNodeAfter;
      // The argument is the node type's full name, which tells the add command which kind of node
      // to create.
      item.Tag = new RuleflowCommandInfo(commandId, toolboxItem.ItemType.FullName, true);
      return item;
    }

    private void OnContextMenuItemClick(object sender, EventArgs e)
    {
      // Items without a RuleflowCommandInfo tag, such as separators, do nothing when clicked.
      RuleflowCommandInfo ci = ((ToolStripMenuItem)sender).Tag as RuleflowCommandInfo;
      if (ci != null)
        Execute(ci.CommandId, ci.Arg, ci.ModifyDocument);
    }

    private void OnContextMenuOpening(object sender, CancelEventArgs e)
    {
      Validate(false);

      ContextMenuStrip cm = (ContextMenuStrip)sender;
      // Only the menu's top-level items are updated here; submenu children keep the state they
      // were created with.
      UpdateItemsStatus(cm.Items.Cast<ToolStripItem>());
    }
    
    /// <summary>
    /// Runs three passes over the items. The first copies command state onto tagged items. The
    /// second shows the four task items according to the primary selection. The third hides
    /// separators that would have nothing visible above them, repeat another separator, or end the
    /// menu.
    /// </summary>
    private void UpdateItemsStatus(IEnumerable<ToolStripItem> items)
    {
      foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
      {
        RuleflowCommandInfo ci = item.Tag as RuleflowCommandInfo;
        MenuCommand cmd = ci != null ? Commands.FindCommand(ci.CommandId) : null;

        if (cmd != null)
        {
          // An item is shown only if its command is both supported and visible, so a status
          // callback can hide an item by clearing Visible.
          item.Available = cmd.Supported && cmd.Visible;
          item.Enabled = cmd.Enabled;
          item.Checked = cmd.Checked;
        }
      }

      // Runs after the command pass and overrides it for these four items. The edit-task item is
      // tagged with a command, but its visibility depends only on whether the primary selection is
      // a TaskNode. Dynamic select also needs SupportSelect.
      TaskNode task = Selection.PrimarySelection as TaskNode;
      _initialActionsItem.Available = (task != null);
      _dynamicSelectItem.Available = (task != null) && task.SupportSelect;
      _finalActionsItem.Available = (task != null);
      _editTaskItem.Available = (task != null);
      if (task != null)
        _editTaskItem.Image = task.TaskImage.SystemImage;

      // b records whether a visible item has appeared since the last separator. For example, if
      // Fix Errors is hidden, toolStripSeparator1 sees b false and is hidden. If Edit Task is
      // visible, b becomes true, so toolStripSeparator5 stays visible and b resets.
      bool b = false;
      ToolStripSeparator separator = null;
      foreach (ToolStripItem item in items)
      {
        ToolStripSeparator sep;
        if ((sep = item as ToolStripSeparator) != null)
        {
          separator = sep;
          if (b == false)
          {
            sep.Available = false;
          }
          else
          {
            sep.Available = true;
            b = false;
          }
          continue;
        }

        if (item.Available)
        {
          b = true;
          separator = null;
        }
      }

      // Any separator still set here had no visible item after it, so it would be the last visible
      // entry in the menu and is hidden.
      if (separator != null)
        separator.Available = false;
    }

    // Commands

    private IRsoRuleflowEditorService EditorService
    {
      // Can return null. The command handlers that check for null do nothing when the service is
      // missing.
      get { return (IRsoRuleflowEditorService)GetService(typeof(IRsoRuleflowEditorService)); }
    }

    private void OnCommitChanges(object sender, EventArgs e)
    {
      IRsoRuleflowEditorService editor = EditorService;
      if (editor != null)
      {
        // The editor is marked as saved only after the service has committed the changes, and then
        // the service is told that the editor changed.
        editor.CommitChanges();
        MarkAsSaved();
        editor.NotifyEditorChanged();
      }
    }

    private void OnCommitChangesUpdateStatus(object sender, EventArgs e)
    {
      MenuCommand cmd = (MenuCommand)sender;
      cmd.Enabled = Modified;
    }

    private void OnCloseEditor(object sender, EventArgs e)
    {
      IRsoRuleflowEditorService editor = EditorService;
      if (editor != null)
        editor.StopEdit(false);
    }

    private void OnZoomToSelectionUpdateStatus(object sender, EventArgs e)
    {
      MenuCommand cmd = (MenuCommand)sender;
      // Enabled whenever the diagram has any objects, even with an empty selection, because
      // OnZoomToSelection then falls back to ShowAll.
      cmd.Enabled = (Content.Objects.Count > 0);
    }

    private void OnZoomToSelection(object sender, EventArgs e)
    {
      if( Selection.SelectedCount == 0 )
      {
        DesignerView.ShowAll();   
        return;
      }
      ZoomToFit(GetSelectedObjectBounds());
    }

    private Rectangle2D GetSelectedObjectBounds()
    {
      // Starts as Invalid and grows by union, skipping objects with invalid bounds. If nothing
      // contributes, Invalid is returned and ZoomToFit does nothing.
      Rectangle2D bounds = Rectangle2D.Invalid;
      foreach (GraphicObject o in Selection.GetSelectedObjects())
      {
        // Bounds are taken under the identity transform, so they are in content coordinates and do
        // not depend on the current zoom.
        Rectangle2D objBounds = o.GetRenderBounds(Transform.Identity);
        if (!objBounds.IsInvalid)
        {
          bounds = bounds.IsInvalid
                        ? objBounds
                        : Rectangle2D.Union(bounds, objBounds);
        }
      }
      return bounds;
    }

    private void OnTogglePanModeUpdateStatus(object sender, EventArgs e)
    {
      MenuCommand cmd = (MenuCommand)sender;
      cmd.Enabled = true;
      cmd.Visible = true;
      cmd.Supported = true;
      // Both toggle commands are always available. Only their check mark follows the current
      // interactor mode, and leaving either mode returns to Selection.
      cmd.Checked = (InteractorMode == RuleflowInteractorMode.Pan);
    }

    private void OnTogglePanMode(object sender, EventArgs e)
    {
      if (InteractorMode != RuleflowInteractorMode.Pan)
        InteractorMode = RuleflowInteractorMode.Pan;
      else
        InteractorMode = RuleflowInteractorMode.Selection;
    }

    private void OnToggleCreateLinkModeUpdateStatus(object sender, EventArgs e)
    {
      MenuCommand cmd = (MenuCommand)sender;
      cmd.Enabled = true;
      cmd.Visible = true;
      cmd.Supported = true;
      cmd.Checked = (InteractorMode == RuleflowInteractorMode.CreateLink);
    }

    private void OnToggleCreateLinkMode(object sender, EventArgs e)
    {
      if (InteractorMode != RuleflowInteractorMode.CreateLink)
        InteractorMode = RuleflowInteractorMode.CreateLink;
      else
        InteractorMode = RuleflowInteractorMode.Selection;
    }

    private void OnConnectToStartNodeStatus(MenuCommand command)
    {
      IEnumerable<GraphicObject> nodes = 
        Selection.GetSelectedObjects().Where(NeedStartNodeConnection);
      // Shown only when at least one selected node lacks a path to a start node and the diagram
      // has a start task. Only Visible is changed here.
      bool visible = nodes.Any();
      if (visible)
        visible = (FirstStartTask != null);
      command.Visible = visible;
    }

    private void OnConnectToStartNode(MenuCommand command, object arg)
    {
      IEnumerable<GraphicObject> nodes =
        arg == ArgMenuCommand.NoArg ? Selection.GetSelectedObjects() : (IEnumerable<GraphicObject>)arg;
      ConnectToStartNode(nodes.Where(NeedStartNodeConnection));
    }

    private bool NeedStartNodeConnection(GraphicObject obj)
    {
      // Does not connect transition or StartTaskNode.
      if (obj is Transition || obj is StartTaskNode)
        return false;
      // If node is not connected to a transition, it needs a connection
      if (obj.GetLinks(LinkType.End).Count == 0)
        return true;
      // Otherwise, it needs a connection only if it does not go to the start
      // node.
      return !ILOG.Rules.Rfx.Forms.RFGraphModelHelper.SelectGraph(
        GraphModel, obj, true, false, true).Any(o => o is StartTaskNode);
    }

    private void ConnectToStartNode(IEnumerable<GraphicObject> nodes)
    {
      StartTaskNode startNode = FirstStartTask;
      if (startNode == null)
        return;

      // All connections are grouped in one transaction. If Commit is not reached, disposing the
      // transaction cancels it.
      using (DesignerTransaction dt = DesignerHost.CreateTransaction("ConnectToStartNode"))
      {
        foreach (GraphicObject fromNode in nodes)
        {
          // An incoming transition whose start is still unset is reused and completed, instead of
          // adding a second transition. Cast<Transition> throws if an end link is not a
          // Transition.
          Transition t = fromNode.GetLinks(LinkType.End).Cast<Transition>().Where(l => l.Start == null).FirstOrDefault();
          ConnectNodes(startNode, fromNode, t);
        }
        dt.Commit();
      }
    }

    private void OnConnectToStopNode(MenuCommand command, object arg)
    {
      IEnumerable<GraphicObject> nodes =
        arg == ArgMenuCommand.NoArg ? Selection.GetSelectedObjects() : (IEnumerable<GraphicObject>)arg;
      ConnectToStopNode(nodes.Where(NeedStopNodeConnection));
    }

    private void OnConnectToStopNodeStatus(MenuCommand command)
    {
      IEnumerable<GraphicObject> nodes = Selection.GetSelectedObjects().Where(NeedStopNodeConnection);
      bool visible = nodes.Any();
      if (visible)
        visible = Content.Objects.OfType<StopTaskNode>().Any();
      command.Visible = visible;
    }

    private void ConnectToStopNode(IEnumerable<GraphicObject> nodes)
    {
      // Uses the first stop node in content order. If there is none, nothing is connected.
      StopTaskNode stopNode = Content.Objects.OfType<StopTaskNode>().FirstOrDefault();
      if (stopNode == null)
        return;

      using (DesignerTransaction dt = DesignerHost.CreateTransaction("ConnectToStopNode"))
      {
        foreach (GraphicObject fromNode in nodes)
        {
          // Mirrors the start case: an outgoing transition whose end is still unset is reused
          // before a new one is created.
          Transition t = fromNode.GetLinks(LinkType.Start).Cast<Transition>().Where(l => l.End == null).FirstOrDefault();
          ConnectNodes(fromNode, stopNode, t);
        }
        dt.Commit();
      }
    }

    private void OnConnectNodes(MenuCommand command, object arg)
    {
      // Expects [from, to] or [from, to, reuse]. With two elements a new transition is always
      // created. With three, the bool decides whether a dangling outgoing transition of the source
      // is reused.
      object[] args = arg as object[];
      if (args == null || args.Length < 2)
        return;

      GraphicObject fromNode = args[0] as GraphicObject;
      GraphicObject toNode = args[1] as GraphicObject;
      bool reuseTransition = false;
      if (args.Length == 3)
        reuseTransition = (bool)args[2];

      Transition transition = !reuseTransition ? null :
        fromNode.GetLinks(LinkType.Start).Cast<Transition>().Where(l => l.End == null).FirstOrDefault();

      using (DesignerTransaction dt = DesignerHost.CreateTransaction("ConnectNodes"))
      {
        ConnectNodes(fromNode, toNode, transition);
        dt.Commit();
      }
    }

    private void OnAddTransition(MenuCommand command, object arg)
    {
      if (!CanAddTransition)
        return;

      // The transition always runs from the non-primary selected object into the primary one.
      GraphicObject toNode = Selection.PrimarySelection;
      // The other node becomes the primary selection
      GraphicObject fromNode = Selection.First(o => o != toNode);
      using (DesignerTransaction dt = DesignerHost.CreateTransaction("ConnectNodes"))
      {
        ConnectNodes(fromNode, toNode, null);
        dt.Commit();
      }
    }

    private void OnAddTransitionStatus(MenuCommand command)
    {
      command.Visible = CanAddTransition;
    }

    private bool CanAddTransition
    {
      get
      {
        // Only two nodes may be selected
        if (Selection.OfType<RuleflowSymbol>().Count() != 2)
          return false;
        GraphicObject toNode = Selection.PrimarySelection;
        GraphicObject fromNode = Selection.First(o => o != toNode);
        // StartNode may not be target of transition
        if (toNode is StartTaskNode)
          return false;
        // StopNode may not be source of transition
        if (fromNode is StopTaskNode)
          return false;
        IEnumerable<Transition> trans = fromNode.GetLinks(LinkType.Start).OfType<Transition>();
        // No existing forward connection
        return trans.All(t => t.End != toNode);
      }
    }

    private void OnConnectTransition(MenuCommand command, object arg)
    {
      if (!CanConnectTransition)
        return;

      GraphicObject node = Selection.PrimarySelection;
      Transition transition = node as Transition;
      // The direction follows the primary selection. If the transition is primary, the node
      // becomes its source. If the node is primary, the node becomes its target.
      if (transition != null)
      {
        ConnectTransition(transition, 
          Selection.First(o => o != transition) as RuleflowSymbol, true);
      }
      else
      {
        ConnectTransition(Selection.First(o => o != node) as Transition,
          node as RuleflowSymbol, false);
      }
    }

    private void OnConnectTransitionStatus(MenuCommand command)
    {
      command.Visible = CanConnectTransition;
    }

    private bool CanConnectTransition
    {
      get
      {
        // Only one transition and one other rule symbol may be selected
        if (Selection.OfType<Transition>().Count() != 1 ||
          Selection.OfType<RuleflowSymbol>().Count() != 1)
          return false;
        // The transition must not be part of the selection and
        // the symbol must be (directly connectable)
        RuleflowSymbol node = Selection.OfType<RuleflowSymbol>().FirstOrDefault();
        // Matches OnConnectTransition: a non-primary symbol becomes the source, so a stop node is
        // refused. A primary symbol becomes the target, so a start node is refused.
        return (Selection.PrimarySelection != node)
          ? !(node is StopTaskNode)
          : !(node is StartTaskNode);
      }
    }

    // Command to connect the source anchor of a transition.
    private void OnConnectTransitionStart(MenuCommand command, object arg)
    {
      object[] args = arg as object[];
      // Expects exactly [transition, symbol]. Any other shape, or an element of the wrong type,
      // leaves the diagram unchanged.
      if (args == null || args.Length != 2 )
        return;
      ConnectTransition(args[0] as Transition, args[1] as RuleflowSymbol, true);
    }

    // Command to connect the target anchor of a transition.
    private void OnConnectTransitionEnd(MenuCommand command, object arg)
    {
      object[] args = arg as object[];
      if (args == null || args.Length != 2)
        return;
      ConnectTransition(args[0] as Transition, args[1] as RuleflowSymbol, false);
    }

    private void ConnectTransition(Transition transition, 
      RuleflowSymbol node, bool start)
    {
      // Does nothing if either side is missing. Unlike ConnectNodes, it reuses an existing anchor
      // on the node when GetOrCreateAnchor finds one.
      if (transition == null || node == null)
        return;
      using (DesignerTransaction dt = DesignerHost.CreateTransaction("ConnectTransition"))
      {
        Anchor anchor = RuleflowEditor.GetOrCreateAnchor(node);
        if (start)
          RuleflowEditorUtil.SetStartAnchor(transition, anchor);
        else
          RuleflowEditorUtil.SetEndAnchor(transition, anchor);
        dt.Commit();
      }
    }

    /// <summary>
    /// Opens no transaction itself; every caller wraps it in one. A new transition is created and
    /// added only when none is passed in.
    /// </summary>
    private void ConnectNodes(GraphicObject fromNode, GraphicObject toNode, Transition transition)
    {
      if (transition == null)
      {
        transition = new Transition();
        AddGraphicObjectCore(transition);
      }

      // Each call adds a new relative bounds anchor to both nodes, so repeated connections each
      // get their own anchor points.
      BoundsAnchor fromAnchor = new BoundsAnchor(AnchorPosition.Relative);
      RuleflowEditorUtil.AddAnchors(fromNode, new[] { fromAnchor });
      RuleflowEditorUtil.SetStartAnchor(transition, fromAnchor);

      BoundsAnchor toAnchor = new BoundsAnchor(AnchorPosition.Relative);
      RuleflowEditorUtil.AddAnchors(toNode, new[] { toAnchor });
      RuleflowEditorUtil.SetEndAnchor(transition, toAnchor);
    }

    private bool NeedStopNodeConnection(GraphicObject obj)
    {
      // Does not connect transition or StopTaskNode.
      if (obj is Transition || obj is StopTaskNode)
        return false;
      // If node is not connected to a transition, it needs a connection
      if (obj.GetLinks(LinkType.Start).Count == 0)
        return true;
      // Otherwise, it needs a connection only if it does not go to the stop
      // node.
      return !ILOG.Rules.Rfx.Forms.RFGraphModelHelper.SelectGraph(
        GraphModel, obj, true).Any(o => o is StopTaskNode);
    }

    private void OnFixErrorsUpdateStatus(object sender, EventArgs e)
    {
      MenuCommand command = (MenuCommand)sender;
      // Enabled, Visible and Supported all track the same value, so the command and its menu item
      // disappear unless a selected element has errors.
      bool visible = Selection.GetSelectedObjects().OfType<IRuleflowElement>().Any(
        el => el.GetErrors().Any());
      command.Enabled = visible;
      command.Visible = visible;
      command.Supported = visible;
    }

    private void OnFixErrors(object sender, EventArgs e)
    {
      // Passes every selected ruleflow element to the editor service's check, including elements
      // with no errors.
      EditorService.StartCheck(Selection.GetSelectedObjects().OfType<IRuleflowElement>());
    }

    private void OnSave()
    {
      IRsoRuleflowEditorService editorService = EditorService;
      // Saving happens only while the service reports that an edit is in progress.
      if (editorService != null && editorService.IsEditing)
        editorService.Save();
    }

    private void OnDesignerViewKeyDown(object sender, KeyEventArgs e)
    {
      CommandID commandId = null;
      bool modifyDocument = true;

      KeyboardAccelerator k;
      // Lookup uses the full KeyData, so extra modifiers make the key miss the map.
      if (_keyboardAccelerators.TryGetValue(e.KeyData, out k))
      {
        commandId = k.CommandId;
        modifyDocument = k.ModifyDocument;
      }

      if (commandId != null)
      {
        MenuCommand cmd = Commands.FindCommand(commandId);
        // The command runs only if its OLE status has the enabled bit. The key is still marked
        // handled when the command is disabled or not found, so the view does not process it
        // either.
        if (cmd != null && (cmd.OleStatus & StatusEnabled) != 0)
          Execute(commandId, modifyDocument);
        e.Handled = true;
      }

      // Ctrl+S is not in the accelerator map and is handled here, separately from the command
      // system.
      if (e.KeyCode == Keys.S && e.Modifiers == Keys.Control)
      {
        OnSave();
        e.Handled = true;
      }
    }

    private void ZoomToFit(Rectangle2D bounds)
    {
      if (bounds.IsInvalid)
        return;

      // The target area is the visible view size minus the content margins. An empty view or a
      // zero-size selection leaves the zoom unchanged.
      Rectangle viewRect = DesignerView.ViewRectangle;
      Rectangle2D rect = new Rectangle2D(0, 0, viewRect.Width, viewRect.Height);
      rect = DesignerView.ContentMargins.Deflate(rect);

      if (rect.Width <= 0 || rect.Height <= 0 || bounds.Width <= 0 || bounds.Height <= 0)
        return;

      Transform t = new Transform(bounds, rect, true);
      // For example, bounds 50 units wide fitted into an 800-pixel area give a scale of 16. The
      // area is scaled by 8/16 = 0.5 around its midpoint to 400 pixels, and refitting gives a
      // scale of 8.
      if (t.ScaleX > MaxZoomRatio)
      {
        // Recenter all objects around origin
        Point2D c = new Point2D((rect.X + rect.Width) / 2, (rect.Y + rect.Height) / 2);
        // Scale from there
        t = new Transform(MaxZoomRatio / t.ScaleX, MaxZoomRatio / t.ScaleY, c);
        // Transform rect
        rect = t.TransformRectangle(rect);
        // Determine transform based on rect
        t = new Transform(bounds, rect, true);
      }
      DesignerView.Transform = t;
    }

    private void OnResetZoom(object sender, EventArgs e)
    {
        ResetZoom();
    }

    /// <summary>
    /// Gets the XML definition of the ruleflow identified by the specified
    /// <paramref name="ruleflowGuid"/>.
    /// </summary>
    /// <returns>The ruleflow definition stored with the ruleflow artifact.</returns>
    public override XmlDocument LoadRuleflowDefinition(Guid ruleflowGuid)
    {
      // Used only to check that the service exists. The cast requires the registered service to be
      // a RuleflowEditorService.
      RuleflowEditorService service =
        (RuleflowEditorService)GetService(typeof(IRsoRuleflowEditorService));
      if (service == null)
        return null;

      // Get artifact from RuleModel.
      RuleDocumentArtifact artifact = (RuleDocumentArtifact)RuleModel.AllArtifacts[ruleflowGuid];
      if (artifact == null)
        return null;
      // Returns null when there is no service or no artifact; otherwise returns the definition
      // stored for that artifact.
      return RuleDocumentStore.GetRuleflowDefinition(artifact);
    }

    internal void Test()
    {
    }

    #region Tips

    /// <summary>
    /// Draws error tips with square corners and gives each drop-down button a one-pixel border
    /// while it is neither pressed nor selected.
    /// </summary>
    private class TipRenderer : RsoContextMenuRenderer
    {
      public TipRenderer() : base(new TipColors())
      {
        RoundedEdges = false;
      }
      #region Methods

      protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
      {
        base.OnRenderDropDownButtonBackground(e);

        if (!e.Item.Pressed && !e.Item.Selected)
        {
          using (Pen pen = new Pen(ColorTable.ToolStripBorder))
          {
            // The size is reduced by one because DrawRectangle includes the right and bottom edge
            // pixels. Without it, those two border lines would fall outside the item.
            Rectangle rectangle = new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1);
            e.Graphics.DrawRectangle(pen, rectangle);
          }
        }
      }

      #endregion

      #region Nested Types

      private class TipColors : RsoToolStripColors
      {
        #region Properties

        public override Color ButtonSelectedBorder
        {
          get { return Color.FromArgb(90, 120, 160); }
        }

        public override Color ToolStripBorder
        {
          // Makes the idle border the same color as the selected-button border, so buttons keep
          // the same outline when hovered.
          get { return ButtonSelectedBorder; }
        }

        #endregion
      }

      #endregion
    }

    protected override void ConfigureErrorTip(TipControl tipControl)
    {
      tipControl.Renderer = new TipRenderer();
    }

    #endregion

    #region Error management

    protected override void OnErrorItemClick(IRuleflowElement element, ILOG.Rules.Utilities.ErrorMessage error)
    {
      // An available property-editor fix is applied first. Otherwise the element is selected, if
      // it is a diagram object, and the error is passed to the editor service.
      RuleflowErrorFix fix = RuleflowErrorFixProvider.EditPropertyFixes(this, element, error.Code).FirstOrDefault();
      // Do automated fix by invoking property editor
      if (fix != null)
      {
        fix.ApplyFix(this);
        return;
      }

      // Select object in diagram view, and check selection 
      GraphicObject node = element as GraphicObject;
      if (node != null)
        Selection.SetSelectedObjects(new [] { node });
      // Check specified object from editor
      EditorService.CheckError(element, error);
    }

    #endregion

    #region Enumerates toolbox items

    internal static RuleflowToolboxItem[] GetToolboxItems()
    {
      if (_toolboxItems == null)
      {
        // The order added here sets the order of both add-node submenus.
        _toolboxItems = new List<RuleflowToolboxItem>();
        _toolboxItems.Add(CreateToolboxItem("RuleTask", typeof(RuleTaskNode), 
          RuleflowEditorUtil.RuleTaskIcon));
        _toolboxItems.Add(CreateToolboxItem("SubflowTask", typeof(SubflowTaskNode), 
          RuleflowEditorUtil.SubflowTaskIcon));
        _toolboxItems.Add(CreateToolboxItem("ActionTask", typeof(ActionTaskNode), 
          RuleflowEditorUtil.ActionTaskIcon));
        _toolboxItems.Add(CreateToolboxItem("BranchNode", typeof(BranchNode), 
          RuleflowEditorUtil.BranchIcon));
        _toolboxItems.Add(CreateToolboxItem("ForkNode", typeof(ForkNode), 
          RuleflowEditorUtil.ForkIcon));
        _toolboxItems.Add(CreateToolboxItem("JoinNode", typeof(JoinNode), 
          RuleflowEditorUtil.JoinIcon));
        _toolboxItems.Add(CreateToolboxItem("StartNode", typeof(StartTaskNode),
          RuleflowEditorUtil.StartNodeIcon));
        _toolboxItems.Add(CreateToolboxItem("StopNode", typeof(StopTaskNode),
          RuleflowEditorUtil.StopNodeIcon));
        _toolboxItems.Add(CreateToolboxItem("Transition", typeof(Transition), 
          RuleflowEditorUtil.TransitionIcon));
      }
      // ToArray returns a new array on each call, so callers cannot change the shared list through
      // it.
      return _toolboxItems.ToArray();
    }

    private static RuleflowToolboxItem CreateToolboxItem(string itemName,
      Type itemType, Bitmap itemIcon)
    {
      // The display name comes from the element type. The description is looked up under the
      // "RF.<name>.Description" message key and becomes empty when that key returns null.
      string itemTypeName = RuleflowEditorUtil.GetElementTypeDisplayName(itemType);
      RuleflowToolboxItem item = new RuleflowToolboxItem(itemType, itemTypeName,
        itemIcon);
      item.Description = WordAddInMessages.GetString(
        "RF.{0}.Description".FormatString(itemName)) ?? string.Empty;
      return item;
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// The order passed to Items.AddRange below defines the separator groups that UpdateItemsStatus
    /// trims when the menu opens.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RsoRuleflowEditor));
      this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this._fixErrorsItem = new System.Windows.Forms.ToolStripMenuItem();
      this._editTaskItem = new System.Windows.Forms.ToolStripMenuItem();
      this._initialActionsItem = new System.Windows.Forms.ToolStripMenuItem();
      this._finalActionsItem = new System.Windows.Forms.ToolStripMenuItem();
      this._dynamicSelectItem = new System.Windows.Forms.ToolStripMenuItem();
      this._cutItem = new System.Windows.Forms.ToolStripMenuItem();
      this._copyItem = new System.Windows.Forms.ToolStripMenuItem();
      this._pasteItem = new System.Windows.Forms.ToolStripMenuItem();
      this._addNodeBeforeItem = new System.Windows.Forms.ToolStripMenuItem();
      this._addNodeAfterItem = new System.Windows.Forms.ToolStripMenuItem();
      this._connectToStartNodeItem = new System.Windows.Forms.ToolStripMenuItem();
      this._connectToStopNodeItem = new System.Windows.Forms.ToolStripMenuItem();
      this._addTransitionItem = new System.Windows.Forms.ToolStripMenuItem();
      this._connectTransitionItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      System.Windows.Forms.ToolStripSeparator toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      System.Windows.Forms.ToolStripSeparator toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this._contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripSeparator1
      // 
      toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolStripSeparator2
      // 
      toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolStripSeparator4
      // 
      toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(toolStripSeparator4, "toolStripSeparator4");
      // 
      // toolStripSeparator5
      // 
      toolStripSeparator5.Name = "toolStripSeparator5";
      resources.ApplyResources(toolStripSeparator5, "toolStripSeparator5");
      // 
      // _contextMenuStrip
      // 
      this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._fixErrorsItem,
            toolStripSeparator1,
            this._editTaskItem,
            this._initialActionsItem,
            this._finalActionsItem,
            this._dynamicSelectItem,
            toolStripSeparator5,
            this._cutItem,
            this._copyItem,
            this._pasteItem,
            toolStripSeparator2,
            this._addNodeBeforeItem,
            this._addNodeAfterItem,
            toolStripSeparator4,
            this._connectToStartNodeItem,
            this._connectToStopNodeItem,
            this._addTransitionItem,
            this._connectTransitionItem});
      this._contextMenuStrip.Name = "contextMenuStrip1";
      resources.ApplyResources(this._contextMenuStrip, "_contextMenuStrip");
      // 
      // _fixErrorsItem
      // 
      this._fixErrorsItem.AutoToolTip = true;
      resources.ApplyResources(this._fixErrorsItem, "_fixErrorsItem");
      this._fixErrorsItem.Name = "_fixErrorsItem";
      // 
      // _editTaskItem
      // 
      this._editTaskItem.Name = "_editTaskItem";
      resources.ApplyResources(this._editTaskItem, "_editTaskItem");
      // 
      // _initialActionsItem
      // 
      this._initialActionsItem.Name = "_initialActionsItem";
      resources.ApplyResources(this._initialActionsItem, "_initialActionsItem");
      // 
      // _finalActionsItem
      // 
      this._finalActionsItem.Name = "_finalActionsItem";
      resources.ApplyResources(this._finalActionsItem, "_finalActionsItem");
      // 
      // _dynamicSelectItem
      // 
      this._dynamicSelectItem.Name = "_dynamicSelectItem";
      resources.ApplyResources(this._dynamicSelectItem, "_dynamicSelectItem");
      // 
      // _cutItem
      // 
      this._cutItem.Name = "_cutItem";
      resources.ApplyResources(this._cutItem, "_cutItem");
      // 
      // _copyItem
      // 
      this._copyItem.Name = "_copyItem";
      resources.ApplyResources(this._copyItem, "_copyItem");
      // 
      // _pasteItem
      // 
      this._pasteItem.Name = "_pasteItem";
      resources.ApplyResources(this._pasteItem, "_pasteItem");
      // 
      // _addNodeBeforeItem
      // 
      this._addNodeBeforeItem.Name = "_addNodeBeforeItem";
      resources.ApplyResources(this._addNodeBeforeItem, "_addNodeBeforeItem");
      // 
      // _addNodeAfterItem
      // 
      this._addNodeAfterItem.Name = "_addNodeAfterItem";
      resources.ApplyResources(this._addNodeAfterItem, "_addNodeAfterItem");
      // 
      // _connectToStartNodeItem
      // 
      this._connectToStartNodeItem.AutoToolTip = true;
      this._connectToStartNodeItem.Name = "_connectToStartNodeItem";
      resources.ApplyResources(this._connectToStartNodeItem, "_connectToStartNodeItem");
      // 
      // _connectToStopNodeItem
      // 
      this._connectToStopNodeItem.AutoToolTip = true;
      this._connectToStopNodeItem.Name = "_connectToStopNodeItem";
      resources.ApplyResources(this._connectToStopNodeItem, "_connectToStopNodeItem");
      // 
      // _addTransitionItem
      // 
      this._addTransitionItem.AutoToolTip = true;
      this._addTransitionItem.Name = "_addTransitionItem";
      resources.ApplyResources(this._addTransitionItem, "_addTransitionItem");
      // 
      // _connectTransitionItem
      // 
      this._connectTransitionItem.AutoToolTip = true;
      this._connectTransitionItem.Name = "_connectTransitionItem";
      resources.ApplyResources(this._connectTransitionItem, "_connectTransitionItem");
      this._contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    #region Initialize keyboard accelerators

    /// <summary>
    /// Fixed record pairing a key combination with the command it runs and whether running it marks
    /// the document modified.
    /// </summary>
    private class KeyboardAccelerator
    {
      public KeyboardAccelerator(Keys keys, CommandID commandID, bool modifyDocument)
      {
        Keys = keys;
        CommandId = commandID;
        ModifyDocument = modifyDocument;
      }

      public Keys Keys { get; private set; }

      public CommandID CommandId { get; private set; }

      public bool ModifyDocument { get; private set; }
    }

    #endregion
  }
}
