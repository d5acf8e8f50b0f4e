/*
 * Groups the Word undo steps of a compound command by writing StartCommand and EndCommand marker
 * elements into a custom XML part of the document. StartCommand and EndCommand nest through
 * _commandLevel, and only the outermost pair writes markers. When Word undoes or redoes marker
 * changes, the node callbacks (with inUndoRedo set) switch _undoRedoState, and the delayed action
 * runs OnUndoRedo to keep undoing or redoing until the opposite marker returns the state to Idle.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word.Services
{
    internal partial class RuleDocumentCommands : RuleDocumentServiceBase
    {
        /// <summary>
        /// Namespace that identifies the commands part and its marker elements; GetCommandsPart
        /// looks the part up by it.
        /// </summary>
        public const string CommandsNamespaceUri = "http://schemas.ilog.com/Rules/7.0/RueDocumentCommands";

        /// <summary>
        /// Set while replaying a grouped command; OnUndoRedo keeps calling Undo or Redo until the
        /// closing marker sets it back to Idle, or until a call has no effect.
        /// </summary>
        enum UndoRedoState
        {
            Undoing,
            Redoing,
            Idle
        }

        private CustomXMLPart _commandsPart;
        private ILOG.Rules.Windows.Forms.DelayedAction _undoRedoAction;
        private UndoRedoState _undoRedoState;
        /// <summary>
        /// Nesting depth of StartCommand calls not yet matched by EndCommand.
        /// </summary>
        private int _commandLevel;

        public RuleDocumentCommands(RuleDocumentManager documentManager)
            : base(documentManager)
        {
        }

        private void OnUndoRedo(object sender, System.EventArgs e)
        {
            // Each Undo or Redo call can fire the marker callbacks that set Idle. The loop also
            // stops when a call reports no effect, and screen updating is then turned back on.
            while (_undoRedoState != UndoRedoState.Idle)
            {
                if (_undoRedoState == UndoRedoState.Undoing)
                {
                    if (!DocumentManager.Document.Undo(ref missing))
                        _undoRedoState = UndoRedoState.Idle;
                }
                else if (_undoRedoState == UndoRedoState.Redoing)
                {
                    if (!DocumentManager.Document.Redo(ref missing))
                        _undoRedoState = UndoRedoState.Idle;
                }
            }
            DocumentManager.Document.Application.ScreenUpdating = true;
            DocumentManager.Document.Application.ScreenRefresh();
        }

        private CustomXMLPart GetCommandsPart(bool create)
        {
            CustomXMLParts customXmlParts = DocumentManager.Document.CustomXMLParts.SelectByNamespace(CommandsNamespaceUri);

            if (customXmlParts.Count == 0 && create)
            {
                // Created with an empty root element only when no part exists and create is
                // requested.
                CustomXMLPart part = customXmlParts.Add(string.Empty, missing);
                part.LoadXML("<RuleDocumentCommands xmlns=\"" + CommandsNamespaceUri + "\"></RuleDocumentCommands>");
                return part;
            }
            if (customXmlParts.Count > 0)
            {
                // Office collections are 1-based, so this is the first matching part.
                return customXmlParts[1];
            }
            return null;
        }

        private void OnNodeAfterInsert(CustomXMLNode newNode, bool inUndoRedo)
        {
            if (inUndoRedo && newNode.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement)
            {
                // Redo re-inserts StartCommand first, which starts redoing, and stops when
                // EndCommand is re-inserted.
                if (newNode.BaseName == "StartCommand")
                    StartRedo();
                else if (newNode.BaseName == "EndCommand")
					StopRedo();
            }
        }

        private void StartRedo()
        {
            _undoRedoState = UndoRedoState.Redoing;
            DocumentManager.Document.Application.ScreenUpdating = false;
            _undoRedoAction.Execute();
        }

        private void StopRedo()
        {
            _undoRedoState = UndoRedoState.Idle;
        }

        private void OnNodeAfterDelete(CustomXMLNode oldNode, CustomXMLNode oldParentNode, CustomXMLNode oldNextSibling, bool inUndoRedo)
        {
            if (inUndoRedo && oldNode.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement)
            {
                // Undo removes the later EndCommand marker first, which starts undoing, and stops
                // when StartCommand is removed.
                if (oldNode.BaseName == "StartCommand")
                    StopUndo();
                else if (oldNode.BaseName == "EndCommand")
					StartUndo();
            }
        }

        private void StartUndo()
        {
            _undoRedoState = UndoRedoState.Undoing;
            // Screen updating stays off until OnUndoRedo finishes replaying.
            DocumentManager.Document.Application.ScreenUpdating = false;
            _undoRedoAction.Execute();
        }

        private void StopUndo()
        {
            _undoRedoState = UndoRedoState.Idle;
        }

        public void StartCommand()
        {
            // For Start, Start, End, End, the level goes 1, 2, 1, 0, so one marker pair is
            // written.
            if (++_commandLevel == 1)
            {
                CustomXMLPart commandsPart = CommandsPart;
                CommandsPart.AddNode(commandsPart.DocumentElement, "StartCommand", CommandsNamespaceUri, null,
                                     MsoCustomXMLNodeType.msoCustomXMLNodeElement, null);
            }
        }

        public void EndCommand()
        {
            if (--_commandLevel == 0)
            {
                CustomXMLPart commandsPart = CommandsPart;
                commandsPart.AddNode(commandsPart.DocumentElement, "EndCommand", CommandsNamespaceUri, null,
                                     MsoCustomXMLNodeType.msoCustomXMLNodeElement, null);
            }
        }
    }
}
