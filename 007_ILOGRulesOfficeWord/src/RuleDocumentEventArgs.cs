/*
 * Event data that carries a Word document and, optionally, the RuleDocumentManager for it. It can
 * be built from the document, the manager or both.
 */
using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word {
    internal class RuleDocumentEventArgs : System.ComponentModel.CancelEventArgs {

        readonly Document _document;
        readonly RuleDocumentManager _documentManager;

        public RuleDocumentEventArgs(Document document)
            : this(document, (RuleDocumentManager)null) {
        }

        public RuleDocumentEventArgs(RuleDocumentManager docManager)
            : this((docManager != null) ? docManager.Document : null, docManager) {
        }

        public RuleDocumentEventArgs(Document document, RuleDocumentManager documentManager) {
            _document = document;
            _documentManager = documentManager;
        }

        public Document Document {
            get { return _document; }
        }

        public RuleDocumentManager DocumentManager {
            get { return _documentManager; }
        }

        /// <summary>
        /// This declaration hides the inherited Cancel with separate storage, so code that reads it
        /// through a CancelEventArgs reference sees the base value.
        /// </summary>
        public new bool Cancel {
            get;
            set;
        }
    }
}
