/*
 * Declares the command identifiers used by the Word ruleflow editor. Each is a CommandID in the
 * shared RuleflowEditorCommands group, told apart only by its number. CommandID equality compares
 * both group and number, so a handler or status check registered for one of these IDs answers any
 * CommandID with the same pair.
 */
using System.ComponentModel.Design;
using ILOG.Rules.Rfx.Forms;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
    internal static class RsoRuleflowEditorCommands {
        /// <summary>
        /// The numbers are not contiguous. A new command needs a number not already used in this
        /// group, or the two commands would be treated as one.
        /// </summary>
        public static CommandID CommitChanges = new CommandID(RuleflowEditorCommands.CommandGroup, 2048);
        public static CommandID CloseEditor = new CommandID(RuleflowEditorCommands.CommandGroup, 2049);
        public static CommandID ToggleCreateLinkMode = new CommandID(RuleflowEditorCommands.CommandGroup, 2053);
        public static CommandID ZoomToSelection = new CommandID(RuleflowEditorCommands.CommandGroup, 2064);
        public static CommandID ResetZoom = new CommandID(RuleflowEditorCommands.CommandGroup, 2065);
        public static CommandID TogglePanMode = new CommandID(RuleflowEditorCommands.CommandGroup, 2080);
        public static CommandID ConnectToStartNode = new CommandID(RuleflowEditorCommands.CommandGroup, 2099);
        public static CommandID ConnectToStopNode = new CommandID(RuleflowEditorCommands.CommandGroup, 2100);
        public static CommandID ConnectTransitionStart = new CommandID(RuleflowEditorCommands.CommandGroup, 2101);
        public static CommandID ConnectTransitionEnd = new CommandID(RuleflowEditorCommands.CommandGroup, 2102);
        public static CommandID ConnectNodes = new CommandID(RuleflowEditorCommands.CommandGroup, 2103);
        public static CommandID DeleteObjects = new CommandID(RuleflowEditorCommands.CommandGroup, 2104);
        public static CommandID AddTransition = new CommandID(RuleflowEditorCommands.CommandGroup, 2176);
        public static CommandID ConnectTransition = new CommandID(RuleflowEditorCommands.CommandGroup, 2177);
        public static CommandID FixErrors = new CommandID(RuleflowEditorCommands.CommandGroup, 2305);
    }
}
