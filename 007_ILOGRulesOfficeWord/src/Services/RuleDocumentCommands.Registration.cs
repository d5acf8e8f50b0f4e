using Microsoft.Office.Core;

namespace ILOG.Rules.Office.Word.Services
{
    /// <summary>
    /// The commands part of the document and the listening to its markers, which Word's undo and
    /// redo remove and re-insert.
    /// </summary>
    internal partial class RuleDocumentCommands
    {
        /// <summary>
        /// The part that holds the command markers; created on first use.
        /// </summary>
        private CustomXMLPart CommandsPart
        {
            get
            {
                if (_commandsPart == null)
                {
                    _commandsPart = GetCommandsPart(true);
                    _commandsPart.NodeAfterInsert += OnNodeAfterInsert;
                    _commandsPart.NodeAfterDelete += OnNodeAfterDelete;
                }
                return _commandsPart;
            }
        }

        /// <inheritdoc />
        public override void Register()
        {
            _undoRedoAction = new ILOG.Rules.Windows.Forms.DelayedAction(10, OnUndoRedo);
            _undoRedoState = UndoRedoState.Idle;
            _commandsPart = GetCommandsPart(false);
            if (_commandsPart != null)
            {
                _commandsPart.NodeAfterInsert += OnNodeAfterInsert;
                _commandsPart.NodeAfterDelete += OnNodeAfterDelete;
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_commandsPart != null)
                {
                    _commandsPart.NodeAfterInsert -= OnNodeAfterInsert;
                    _commandsPart.NodeAfterDelete -= OnNodeAfterDelete;
                    _commandsPart = null;
                }
                _undoRedoAction.Dispose();
            }
        }
    }
}
