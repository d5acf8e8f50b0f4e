using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;

using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Parser;
using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word.Services
{
    /// <summary>
    /// Represents a fix that can be applied to a rule.
    /// </summary>
    internal abstract class RuleDocumentErrorFix
    {
        #region Properties

        /// <summary>
        /// Gets the message to display in the tooltip.
        /// </summary>
        /// <value>
        /// The message to display in the tooltip.
        /// </value>
        public abstract string Message { get; }

        /// <summary>
        /// Gets the SortIndex.
        /// </summary>
        /// <value>
        /// The SortIndex.
        /// </value>
        public abstract int SortIndex { get; }
        #endregion

        public abstract void ApplyFix();
    }

    /// <summary>
    /// Fix for a syntax error due to place holders being unsatisfied.
    /// </summary>
    internal class RulePlaceHolderErrorFix : RuleDocumentErrorFix
    {
        #region Ctors

        public RulePlaceHolderErrorFix(RuleDocumentArtifact rule,
                                       RulePlaceHolderError error, IlrParserPrediction prediction)
        {
            _rule = rule;
            _error = error;
            _prediction = prediction;
        }

        #endregion

        public override void ApplyFix()
        {
            // The error region is replaced by the proposal text in one Word edit.
            Range range = _rule.RegionToRange(_error);

            string correctedText = _prediction.GetProposal();

            range.Text = correctedText;

            // We need to re-parse because the selecton may be at a position not updated in the
            // document.
            _rule.DocumentManager.Parser.ParseRule(_rule, false, true);
        }

        #region Overrides

        public override string Message
        {
            get { return _prediction.GetDisplay(); }
        }

        public override int SortIndex
        {
            get { return 0; }
        }

        #endregion

        #region Fields

        private readonly RuleDocumentArtifact _rule;
        private readonly RulePlaceHolderError _error;
        private readonly IlrParserPrediction _prediction;

        #endregion
    }

    /// <summary>
    /// Fix for a missing rule body. Such a fix simply consists in promoting the selection to
    /// the rule body.
    /// </summary>
    internal partial class MissingRuleBodyFix : RuleDocumentErrorFix
    {
        #region Ctors

        public MissingRuleBodyFix(RuleDocumentArtifact rule)
        {
            _rule = rule;
        }

        public override void ApplyFix()
        {
            // The selected text becomes the rule body: it is wrapped in a rich text control
            // tagged as the body, then the rule is parsed again.
            object range = _rule.DocumentManager.Application.Selection.Range;
            ContentControl body = _rule.DocumentManager.Document.ContentControls.Add(
                WdContentControlType.wdContentControlRichText, ref range);
            body.Tag = ILOG.Rules.Blx.Office.WordDocumentUtilities.RuleBodyTag;
            // The control was added before it was tagged, so the rule looks its body up again.
            _rule.InvalidateBody();
            _rule.DocumentManager.Parser.ParseRule(_rule, false, true);
        }
        public override String Message
        {
            get { return WordAddInMessages.GetString("MissingRuleBody.FixMessage"); }
        }
        public override int SortIndex
        {
            get { return 0; }
        }

        #endregion

        #region Conditions

        public static bool CanPromoteSelection(RuleDocumentArtifact rule)
        {
            // The selection can only be promoted for the rule that is currently selected.
            if (rule.DocumentManager.SelectedRuleArtifact == rule)
            {
                Selection selection = rule.DocumentManager.Application.Selection;
                // The selection must be a plain text span holding no content control and no table,
                // so it can become the body.
                if (selection.Type == WdSelectionType.wdSelectionNormal &&
                    selection.ContentControls.Count == 0 &&
                    selection.Tables.Count == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Fields

        private readonly RuleDocumentArtifact _rule;

        #endregion
    }

    /// <summary>
    /// Repair a nested control into the rule body by removing it from the body rich text
    /// file but without removing the text.
    /// </summary>
    internal class NestedControlIxbeLixBodyFix : RuleDocumentErrorFix
    {
        #region Ctors

        public NestedControlIxbeLixBodyFix(RuleDocumentArtifact rule)
        {
            _rule = rule;
        }

        #endregion

        public override void ApplyFix()
        {
            ContentControl body = _rule.BodyControl;

            if (body != null)
            {
                try
                {
                    List<ContentControl> nestedControls =
                        new List<ContentControl>(WordUtilities.GetChildControls(body));
                    foreach (ContentControl control in nestedControls)
                    {
                        // Deleting with false removes the nested controls but keeps their text in
                        // the body.
                        control.Delete(false);
                    }
                }
                catch (COMException)
                {
                }
                // The cached body is dropped before reparsing so the parse reads the text without
                // the removed controls.
                _rule.InvalidateBody();
                _rule.DocumentManager.Parser.ParseRule(_rule, false, true);
            }
        }

        #region Overrides

        public override string Message
        {
            get { return WordAddInMessages.GetString("NestedControlIxbeLixBody.FixMessage"); }
        }

        public override int SortIndex
        {
            get { return 0; }
        }

        #endregion

        #region Fields

        private readonly RuleDocumentArtifact _rule;

        #endregion
    }

    /// <summary>
    /// Common class for all fixes generated from fix proposals.
    /// </summary>
    internal abstract class RuleParsingErrorFix : RuleDocumentErrorFix
    {

        #region Ctors

        protected RuleParsingErrorFix(RuleDocumentArtifact rule,
                                      RuleParsingError error,
                                      IlrBRLMarkerFixProposal fixProposal)
        {
            _rule = rule;
            _error = error;
            _fixProposal = fixProposal;
        }

        #endregion

        #region Properties

        protected RuleDocumentArtifact Rule
        {
            get { return _rule; }
        }

        protected RuleParsingError Error
        {
            get { return _error; }
        }

        public IlrBRLMarkerFixProposal FixProposal
        {
            get { return _fixProposal; }
        }

        #endregion

        #region Overrides

        public override string Message
        {
            get { return _fixProposal.GetDisplayString(); }
        }

        #endregion

        #region Fields

        private readonly RuleDocumentArtifact _rule;
        private readonly RuleParsingError _error;
        private readonly IlrBRLMarkerFixProposal _fixProposal;

        #endregion
    }


    internal class RuleTextFix : RuleParsingErrorFix
    {
        #region ctor

        public RuleTextFix(RuleDocumentArtifact rule,
                           RuleParsingError error,
                           IlrBRLMarkerFixProposal fixProposal)
            : base(rule, error, fixProposal)
        {
        }
        #endregion

        #region Overrides

        public override void ApplyFix()
        {
            // Corrections are applied one by one in the order given, each at its own offset
            // converted from the proposal.
            foreach (IlrBRLMarkerFixTextCorrection correction in
                FixProposal.GetTextCorrections())
            {
                ApplyCorrection(correction.GetOffset(),
                                correction.GetLength(),
                                correction.GetReplacementText());
            }

            // We need to re-parse because the selecton may be at a position not updated in the
            // document.
            Rule.DocumentManager.Parser.ParseRule(Rule, false, true);
        }

        private void ApplyCorrection(int offset, int length, string replacementText)
        {
            int start = Rule.OffsetToPosition(offset);
            // A negative position means the offset could not be mapped into the document, and that
            // correction is skipped.
            if (start >= 0)
            {
                // The length is added to the document position as is, which assumes the corrected
                // span maps onto the document without gaps.
                Range range = WordUtilities.CreateRange(Rule.DocumentManager.Document, start, start + length);
                range.Text = replacementText;
            }
        }

        public override String Message
        {
            get
            {
                // The short suggestion text replaces the proposal's display string used by the
                // base class.
                return RuleParserUtilities.GetShortSuggestionText(Error, FixProposal);
            }
        }

        public override int SortIndex
        {
            get { return 0; }
        }

        #endregion
    }

}
