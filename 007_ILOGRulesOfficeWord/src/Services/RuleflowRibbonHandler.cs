/*
 * Connects the ruleflow editor's Office ribbon controls to the editor and the rule document
 * manager, and also declares the event arguments that carry a previous rule selection. The ribbon
 * calls the handler's callbacks with an IRibbonControl, and each callback branches on the
 * control's Id. It first looks the Id up in a command map built once in the constructor and, on a
 * hit, runs or queries a designer MenuCommand through the editor. Ids not in the map fall through
 * to switch statements that read or set Word add-in options, pane visibility, checking, testing
 * and server check-in directly. The action, toggle, enabled and pressed callbacks return early or
 * report false while the service has no editor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;

using ILOG.Diagrammer.Design;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Rfx.Forms;

using Microsoft.Office.Core;

using ILOG.Rules.Office.Word.Forms.Ruleflow;
using ILOG.Rules.Office.Word.Properties;
using System.Runtime.InteropServices;

namespace ILOG.Rules.Office.Word.Services
{
    /// <summary>
    /// Ribbon handler for ruleflow editor
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class RuleflowRibbonHandler : IRsoRibbonHandler
    {
        /// <summary>
        /// Bit of MenuCommand.OleStatus that marks a command as enabled; GetEnabled masks with it,
        /// so an OleStatus of 3 gives 3 &amp; 2 = 2, which is enabled.
        /// </summary>
        private const int StatusEnabled = 2;
        /// <summary>
        /// Bit of MenuCommand.OleStatus that marks a command as checked; GetPressed masks with it,
        /// so an OleStatus of 3 gives 3 &amp; 4 = 0, not pressed, while 7 gives 4, pressed.
        /// </summary>
        private const int CheckedStatus = 4;

        /// <summary>
        /// Source of the current editor, the document manager, the editing state and the
        /// check/commit operations used by every callback.
        /// </summary>
        private readonly RuleflowEditorService _editorService;
        /// <summary>
        /// Maps ribbon control Ids to designer command descriptions; callbacks consult it before
        /// their own switch statements, so an Id listed here is never handled by those switches.
        /// </summary>
        private readonly IDictionary<string, RuleflowCommandInfo> _commandMap;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="editorService">The ruleflow editor service</param>
        internal RuleflowRibbonHandler(RuleflowEditorService editorService)
        {
            // Stored before the map is built, though the map entries themselves do not touch the
            // service.
            this._editorService = editorService;
            this._commandMap = new Dictionary<string, RuleflowCommandInfo>();
            // The map is filled only here, so a control Id must be added in InitializeCommandMap
            // for the mapped path to apply to it.
            this.InitializeCommandMap();
        }

        /// <summary>
        /// Returns the RuleDocumentManager
        /// </summary>
        private RuleDocumentManager DocumentManager
        {
            get { return _editorService.DocumentManager; }
        }

        /// <summary>
        /// Callback for toggle buttons; isPressed is the button's new state and is either forwarded
        /// as the command argument or written into an option.
        /// </summary>
        public void OnToggleAction(IRibbonControl control, bool isPressed)
        {
            // With no open editor the toggle is ignored, including toggles that only change add-in
            // options and need no editor.
            RsoRuleflowEditor editor = _editorService.Editor;
            if (editor == null)
                return;
            RuleflowCommandInfo commandInfo;
            if (_commandMap.TryGetValue(control.Id, out commandInfo))
            {
                // Mapped toggles run the designer command with the pressed state as argument,
                // together with the entry's ModifyDocument flag.
                editor.Execute(commandInfo.CommandId, isPressed, commandInfo.ModifyDocument);
                return;
            }
            switch (control.Id)
            {
            // Arrange
            case "Rso.Ruleflow.Arrange.Grid":
                // Grid snapping and grid display follow the same button, so the grid is never
                // active while hidden or shown while inactive.
                editor.DesignerView.Grid.Active = isPressed;
                editor.DesignerView.Grid.Visible = isPressed;
                // The view is redrawn so the grid change appears at once rather than on the next
                // repaint.
                editor.DesignerView.Refresh();
                break;
            case "Rso.Ruleflow.Arrange.AutoLinkLayout":
                DocumentManager.AddIn.WordOptions.AutoLinkLayout = isPressed;
                // The selection is refreshed after the option changes so the current selection
                // reflects the new link layout setting.
                RuleflowEditorUtil.RefreshSelection(editor);
                break;
            case "Rso.Ruleflow.Arrange.IncrementalLayout":
                DocumentManager.AddIn.WordOptions.IncrementalLayout = isPressed;
                break;
            // View
            case "Rso.Ruleflow.View.ShowRuleDocPane":
                // Pane visibility is set on the document manager; GetPressed reads the same
                // property back, keeping the button state in step.
                DocumentManager.RuleDocPaneVisible = isPressed;
                break;
            case "Rso.View.ShowVocabularyPane":
                DocumentManager.VocabularyPaneVisible = isPressed;
                break;
            // write
            case "Rso.Ruleflow.Write.SentenceCompletion" :
                DocumentManager.AddIn.WordOptions.TemplateCompletionEnabled = isPressed;
                break;
            case "Rso.Ruleflow.Write.AutoDisplayCompletion" :
                DocumentManager.AddIn.WordOptions.AutoDisplayCompletion = isPressed;
                break;
            }
        }

        /// <summary>
        /// Callback for plain buttons; mapped Ids run an editor command, and the rest are matched
        /// by Id below.
        /// </summary>
        public void OnAction(IRibbonControl control)
        {
            RsoRuleflowEditor editor = _editorService.Editor;
            if (editor == null)
                return;
            RuleflowCommandInfo commandInfo;
            if (_commandMap.TryGetValue(control.Id, out commandInfo))
            {
                // An entry with its own argument uses it; otherwise the control's Tag is
                // forwarded, the same Tag that GetLabel treats as a type name for the AddNode
                // buttons.
                object arg = commandInfo.HasArg ? commandInfo.Arg : control.Tag;
                editor.Execute(commandInfo.CommandId, arg, commandInfo.ModifyDocument);
                return;
            }
            switch (control.Id)
            {
            // Review
            case "Rso.Ruleflow.Review.CheckRuleflow":
                // Starts a check of the ruleflow through the editor service, passing null as its
                // argument.
                _editorService.StartCheck(null);
                break;
            case "Rso.Ruleflow.Test":
                editor.Test();
                break;
            // Server
            case "Rso.Server.CheckIn":
            // The ribbon button and its Office menu twin share one case, so both follow the same
            // commit-then-check-in order.
            case "Rso.Server.CheckIn.OfficeMenu":
                // Before checking in, apply any changes from the editor
                _editorService.CommitChanges();
                DocumentManager.CheckIn();
                break;
            case "Rso.Server.DiscardCheckOut":
            // Discarding a checkout goes straight to the document manager with no commit, unlike
            // check-in.
            case "Rso.Server.DiscardCheckOut.OfficeMenu":
                DocumentManager.DiscardCheckOut();
                break;
            }
        }

        /// <summary>
        /// Needs no editor: the ruleflow tab depends only on the editing state, and the server
        /// group and menu need a server document on an enabled manager.
        /// </summary>
        public bool GetVisible(IRibbonControl control)
        {
            if (control.Id == "Rso.Ruleflow.Tab")
                return _editorService.IsEditing;
            if (control.Id == "Rso.Server.Group" || control.Id == "Rso.Server.Menu")
                return DocumentManager.Enabled && DocumentManager.IsServerDoc;
            // Any other control, including unknown Ids, is reported visible.
            return true;
        }

        /// <summary>
        /// Enabled state is read from the designer command's status for mapped Ids and computed
        /// from the editor for the node-insertion menus.
        /// </summary>
        public bool GetEnabled(IRibbonControl control)
        {
            RsoRuleflowEditor editor = _editorService.Editor;
            // With no editor every control reports disabled, including unmapped ones that would
            // otherwise default to enabled.
            if (editor == null)
                return false;
            RuleflowCommandInfo commandInfo;
            if (_commandMap.TryGetValue(control.Id, out commandInfo))
            {
                MenuCommand command = editor.Commands.FindCommand(commandInfo.CommandId);
                // Undo and Redo get their Enabled flag from the designer host's undo and redo
                // availability before the status bit is read, so the ribbon follows the host's
                // undo stack.
                if (commandInfo.CommandId == StandardCommands.Undo)
                {
                    command.Enabled = editor.DesignerHost.CanUndo;
                }
                else if (commandInfo.CommandId == StandardCommands.Redo)
                {
                    command.Enabled = editor.DesignerHost.CanRedo;
                }
                if (command == null)
                    return false;
                // Only the enabled bit of OleStatus is tested; other bits such as checked do not
                // affect this answer.
                return (command.OleStatus & StatusEnabled) != 0;
            }
            switch (control.Id)
            {
            // The insert-before and insert-after group controls are enabled only when the editor
            // allows inserting a node on that side; the Boolean chooses the side, true for before
            // and false for after.
            case "Rso.Ruleflow.CreateGraphic.AddNodeBefore" :
                return editor.CanInsertNode(null, true);
            case "Rso.Ruleflow.CreateGraphic.AddNodeAfter":
                return editor.CanInsertNode(null, false);
            }
            // Unmapped controls not listed above are enabled whenever an editor exists.
            return true;
        }

        /// <summary>
        /// Returns the opposite of the editing state for any control passed in, so these controls
        /// are hidden while the ruleflow editor is open and shown otherwise.
        /// </summary>
        public bool GetMsoVisible(IRibbonControl control)
        {
            return !_editorService.IsEditing;
        }

        /// <summary>
        /// Pressed state comes from the checked bit for mapped commands and from the options or
        /// panes that OnToggleAction writes for the rest.
        /// </summary>
        public bool GetPressed(IRibbonControl control)
        {
            RsoRuleflowEditor editor = _editorService.Editor;
            if (editor == null)
                return false;

            RuleflowCommandInfo commandInfo;
            if (_commandMap.TryGetValue(control.Id, out commandInfo))
            {
                MenuCommand command = editor.Commands.FindCommand(commandInfo.CommandId);
                if (command == null)
                    return false;
                // A mapped command counts as pressed only when its checked bit is set; a missing
                // command reports not pressed.
                return (command.OleStatus & CheckedStatus) != 0;
            }
            switch (control.Id)
            {
            // Each case reads back the exact setting that OnToggleAction writes for the same Id,
            // so the two switches must be kept in step.
            case "Rso.Ruleflow.Arrange.AutoLinkLayout":
                return DocumentManager.AddIn.WordOptions.AutoLinkLayout;
            case "Rso.Ruleflow.Arrange.IncrementalLayout":
                return DocumentManager.AddIn.WordOptions.IncrementalLayout;
            // View
            case "Rso.Ruleflow.View.ShowRuleDocPane":
                return DocumentManager.RuleDocPaneVisible;
            case "Rso.View.ShowVocabularyPane":
                return DocumentManager.VocabularyPaneVisible;
            // Write
            case "Rso.Ruleflow.Write.SentenceCompletion":
                return DocumentManager.AddIn.WordOptions.TemplateCompletionEnabled;
            case "Rso.Ruleflow.Write.AutoDisplayCompletion":
                return DocumentManager.AddIn.WordOptions.AutoDisplayCompletion;
            }
            // Controls that are neither mapped nor listed report not pressed.
            return false;
        }

        /// <summary>
        /// Supplies dynamic labels only for AddNode controls; every other Id gets null.
        /// </summary>
        public string GetLabel(IRibbonControl control)
        {
            // The prefix matches both the Before and After families, and each control's Tag is
            // expected to hold a type name from the editor's assembly.
            if (control.Id.StartsWith("Rso.Ruleflow.CreateGraphic.AddNode"))
            {
                Type type = typeof(RuleflowEditor).Assembly.GetType(control.Tag);
                // A Tag that names no type in that assembly yields a null label instead of a
                // display name.
                return type == null ? null : RuleflowEditorUtil.GetElementTypeDisplayName(type);
            }
            return null;
        }

        public string GetScreentip(IRibbonControl control)
        {
            return null;
        }

        public string GetSupertip(IRibbonControl control)
        {
            return null;
        }

        /// <summary>
        /// Chooses an icon by exact Id; the Before and After variants of a node type share one
        /// image.
        /// </summary>
        public stdole.IPictureDisp GetImage(IRibbonControl control)
        {
            switch (control.Id)
            {
            case "Rso.Ruleflow.CreateGraphic.AddNodeAfter.RuleTask":
            case "Rso.Ruleflow.CreateGraphic.AddNodeBefore.RuleTask":
                return RsoUtil.ImageToPictureDisp(RuleflowEditorUtil.RuleTaskIcon);
            case "Rso.Ruleflow.CreateGraphic.AddNodeAfter.ActionTask":
            case "Rso.Ruleflow.CreateGraphic.AddNodeBefore.ActionTask":
                return RsoUtil.ImageToPictureDisp(RuleflowEditorUtil.ActionTaskIcon);
            case "Rso.Ruleflow.CreateGraphic.AddNodeAfter.SubflowTask":
            case "Rso.Ruleflow.CreateGraphic.AddNodeBefore.SubflowTask":
                return RsoUtil.ImageToPictureDisp(RuleflowEditorUtil.SubflowTaskIcon);
            case "Rso.Ruleflow.CreateGraphic.AddNodeAfter.BranchNode":
            case "Rso.Ruleflow.CreateGraphic.AddNodeBefore.BranchNode":
                return RsoUtil.ImageToPictureDisp(RuleflowEditorUtil.BranchIcon);
            case "Rso.Ruleflow.CreateGraphic.AddNodeAfter.ForkNode":
            case "Rso.Ruleflow.CreateGraphic.AddNodeBefore.ForkNode":
                return RsoUtil.ImageToPictureDisp(RuleflowEditorUtil.ForkIcon);
            case "Rso.Ruleflow.CreateGraphic.AddNodeAfter.JoinNode":
            case "Rso.Ruleflow.CreateGraphic.AddNodeBefore.JoinNode":
                return RsoUtil.ImageToPictureDisp(RuleflowEditorUtil.JoinIcon);
            case "Rso.Ruleflow.CreateGraphic.AddNodeAfter.StopNode":
                // Only the After variant of the stop node has an image here, matching the command
                // map, which has only an AddNodeAfter entry for it.
                return RsoUtil.ImageToPictureDisp(Resources.StopNodeIcon);
            case "Rso.Ruleflow.CreateGraphic.CreateTransition":
                return RsoUtil.ImageToPictureDisp(Resources.CreateTransitionIcon);
            case "Rso.Ruleflow.View.ShowRuleDocPane":
                return RsoUtil.ImageToPictureDisp(Resources.RuleDocPaneIcon);
            case "Rso.View.ShowVocabularyPane":
                // The vocabulary pane icon comes from the add-in, unlike most icons, which come
                // from this assembly's resources or the editor utility.
                return RsoUtil.ImageToPictureDisp(DocumentManager.AddIn.VocabularyPaneIcon);
            case "Rso.Ruleflow.Arrange.PerformLayout.Default":
                return RsoUtil.ImageToPictureDisp(Resources.RuleflowLayoutIcon);
            case "Rso.Ruleflow.View.FitToSelection":
                return RsoUtil.ImageToPictureDisp(Resources.FitToSelectionIcon);
            case "Rso.Ruleflow.Review.CheckRuleflow":
                return RsoUtil.ImageToPictureDisp(Resources.RuleflowCheckIcon);
            case "Rso.Server.Menu":
                return RsoUtil.ImageToPictureDisp(RsoUtil.RTSIcon32);
            }
            // Ids without an image case get null.
            return null;
        }

        /// <summary>
        /// Event raised by the ribbon for invalidating UI
        /// </summary>
        public event RsoRibbonInvalidatedEventHandler RibbonInvalidated;

        /// <summary>
        /// Fills the Id-to-command map; entries with one constructor argument and entries with an
        /// extra false argument differ only in how the command info is built.
        /// </summary>
        private void InitializeCommandMap()
        {
            // Common commands
            _commandMap["Rso.Ruleflow.Undo"] = new RuleflowCommandInfo(StandardCommands.Undo);
            // Undo and Redo also get special enabled handling in GetEnabled, based on the designer
            // host.
            _commandMap["Rso.Ruleflow.Redo"] = new RuleflowCommandInfo(StandardCommands.Redo);
            // Close
            _commandMap["Rso.Ruleflow.Close.CloseEditor"] = new RuleflowCommandInfo(RsoRuleflowEditorCommands.CloseEditor, false);
            // The Office menu copy of Close maps to the same command, so both controls behave
            // alike.
            _commandMap["Rso.Ruleflow.Close.CloseEditor.OfficeMenu"] = new RuleflowCommandInfo(RsoRuleflowEditorCommands.CloseEditor, false);
            // Clipboard
            _commandMap["Rso.Ruleflow.Clipboard.Cut"] = new RuleflowCommandInfo(StandardCommands.Cut);
            _commandMap["Rso.Ruleflow.Clipboard.Copy"] = new RuleflowCommandInfo(StandardCommands.Copy, false);
            _commandMap["Rso.Ruleflow.Clipboard.Paste"] = new RuleflowCommandInfo(StandardCommands.Paste);
            // CreateGraphic
            _commandMap["Rso.Ruleflow.CreateGraphic.CreateTransition"] = new RuleflowCommandInfo(DiagramCommands.CreateLink, false);
            // Arrange
            _commandMap["Rso.Ruleflow.Arrange.PerformLayout.Default"] = new RuleflowCommandInfo(RuleflowEditorCommands.PerformGraphLayout);
            _commandMap["Rso.Ruleflow.Arrange.BringToFront.Default"] = new RuleflowCommandInfo(StandardCommands.BringToFront);
            _commandMap["Rso.Ruleflow.Arrange.BringToFront.BringToFront"] = new RuleflowCommandInfo(StandardCommands.BringToFront);
            _commandMap["Rso.Ruleflow.Arrange.BringToFront.BringForward"] = new RuleflowCommandInfo(DiagramCommands.BringForward);
            _commandMap["Rso.Ruleflow.Arrange.SendToBack.Default"] = new RuleflowCommandInfo(StandardCommands.SendToBack);
            _commandMap["Rso.Ruleflow.Arrange.SendToBack.SendToBack"] = new RuleflowCommandInfo(StandardCommands.SendToBack);
            _commandMap["Rso.Ruleflow.Arrange.SendToBack.SendBackward"] = new RuleflowCommandInfo(DiagramCommands.SendBackward);

            _commandMap["Rso.Ruleflow.Arrange.AlignLeft"] = new RuleflowCommandInfo(StandardCommands.AlignLeft);
            // Ribbon names and designer commands differ here: the centre button maps to
            // vertical-centre alignment and the middle button to horizontal-centre alignment.
            _commandMap["Rso.Ruleflow.Arrange.AlignCenter"] = new RuleflowCommandInfo(StandardCommands.AlignVerticalCenters);
            _commandMap["Rso.Ruleflow.Arrange.AlignRight"] = new RuleflowCommandInfo(StandardCommands.AlignRight);
            _commandMap["Rso.Ruleflow.Arrange.AlignTop"] = new RuleflowCommandInfo(StandardCommands.AlignTop);
            _commandMap["Rso.Ruleflow.Arrange.AlignMiddle"] = new RuleflowCommandInfo(StandardCommands.AlignHorizontalCenters);
            _commandMap["Rso.Ruleflow.Arrange.AlignBottom"] = new RuleflowCommandInfo(StandardCommands.AlignBottom);
            _commandMap["Rso.Ruleflow.Arrange.MakeSameWidth"] = new RuleflowCommandInfo(StandardCommands.SizeToControlWidth);

            // View
            _commandMap["Rso.Ruleflow.View.ZoomIn"] = new RuleflowCommandInfo(DiagramCommands.ZoomIn, false);
            _commandMap["Rso.Ruleflow.View.ZoomOut"] = new RuleflowCommandInfo(DiagramCommands.ZoomOut, false);
            _commandMap["Rso.Ruleflow.View.ResetZoom"] = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ResetZoom, false);
            _commandMap["Rso.Ruleflow.View.FitToSelection"] = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ZoomToSelection, false);
            _commandMap["Rso.Ruleflow.View.Pan"] = new RuleflowCommandInfo(RsoRuleflowEditorCommands.TogglePanMode, false);
            // CreateGraphic
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeBefore.RuleTask"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeBefore);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeBefore.ActionTask"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeBefore);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeBefore.SubflowTask"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeBefore);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeBefore.BranchNode"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeBefore);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeBefore.ForkNode"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeBefore);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeBefore.JoinNode"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeBefore);

            // Same pattern for insertion after the selection; this family also includes a stop
            // node entry.
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeAfter.RuleTask"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeAfter);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeAfter.ActionTask"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeAfter);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeAfter.SubflowTask"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeAfter);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeAfter.BranchNode"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeAfter);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeAfter.ForkNode"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeAfter);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeAfter.JoinNode"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeAfter);
            _commandMap["Rso.Ruleflow.CreateGraphic.AddNodeAfter.StopNode"] = new RuleflowCommandInfo(RuleflowEditorCommands.AddNodeAfter);

            // Reassigns the same Id and command as above, leaving the map unchanged for Pan.
            _commandMap["Rso.Ruleflow.View.Pan"] = new RuleflowCommandInfo(RsoRuleflowEditorCommands.TogglePanMode, false);
            _commandMap["Rso.Ruleflow.CreateGraphic.CreateTransition"] = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ToggleCreateLinkMode, false);

        }
    }

    /// <summary>
    /// Ruleset element selection event arguments
    /// </summary>
    public class RuleSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// Remembers the artifact, selection part and Word content control that were selected
        /// before the change; any of them may be null.
        /// </summary>
        private RuleDocumentArtifact _previousArtifact;
        private RuleSelectionPart _previousPart;
        private Microsoft.Office.Interop.Word.ContentControl _previousControl;

        /// <summary>
        /// Constructor
        /// </summary>
        public RuleSelectionEventArgs(RuleDocumentArtifact previousArtifact, RuleSelectionPart previousPart, Microsoft.Office.Interop.Word.ContentControl previousControl)
        {
            // The constructor stores the three values unchanged, and the public setters let
            // handlers replace them later.
            _previousArtifact = previousArtifact;
            _previousPart = previousPart;
            _previousControl = previousControl;
        }


        /// <summary>
        /// The previous selected ruleset element (may be null)
        /// </summary>
        public Microsoft.Office.Interop.Word.ContentControl PreviousControl
        {
            // Exposes the Word content control from the earlier selection; null means none was
            // recorded.
            get { return _previousControl;  }
            set { _previousControl = value; }
        }

        /// <summary>
        /// The previous selected ruleset element (may be null)
        /// </summary>
        public RuleDocumentArtifact PreviousArtifact
        {
            // Exposes the earlier artifact; the setter lets a handler overwrite what the raiser
            // passed in.
            get { return _previousArtifact; }
            set { _previousArtifact = value; }
        }

        /// <summary>
        /// The previous selected ruleset element (may be null)
        /// </summary>
        public RuleSelectionPart PreviousPart
        {
            // Exposes which part of the earlier artifact was selected, with the same null and
            // overwrite rules as the other two properties.
            get { return _previousPart; }
            set { _previousPart = value; }
        }
    }
}
