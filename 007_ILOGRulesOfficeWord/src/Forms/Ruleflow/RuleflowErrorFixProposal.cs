/*
 * Wraps one editor fix so it can be listed, ordered and applied from the checker's suggestion
 * list. The shared NoSuggestion instance, which has no fix, stands for the case with nothing to
 * offer.
 */
using System;
using ILOG.Rules.Rfx.Forms;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
    internal class RuleflowErrorFixProposal : IComparable<RuleflowErrorFixProposal> {
        readonly RuleflowEditor _editor;
        readonly RuleflowErrorFix _errorFix;

        public static readonly RuleflowErrorFixProposal NoSuggestion = new RuleflowErrorFixProposal(null, null);

        public RuleflowErrorFixProposal(RuleflowEditor editor, RuleflowErrorFix errorFix) {
            _editor = editor;
            _errorFix = errorFix;
        }

        public bool CanFix {
            get { return _errorFix != null; }
        }

        public bool ApplyFix() {
            // Short-circuits, so a proposal without a fix returns false and never touches
            // _errorFix; otherwise the result is whatever the fix reports.
            return CanFix && _errorFix.ApplyFix(_editor);
        }

        #region IComparable Members

        public int CompareTo(RuleflowErrorFixProposal other) {
            // Higher relevance sorts first: with this at 3 and other at 5 the result is 2, which
            // places this one after. Equal relevance falls back to comparing the display text.
            int result = other._errorFix.Relevance - _errorFix.Relevance;
            if (result == 0) return ToString().CompareTo(other.ToString());
            else return result;
        }

        #endregion

        public override string ToString() {
            if (_errorFix == null) {
                return WordAddInMessages.GetString("NoSuggestionText");
            }
            return _errorFix.Message;
        }
    }
}
