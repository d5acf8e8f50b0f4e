using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Xml;
using Microsoft.Office.Interop.Word;
using Font = System.Drawing.Font;

namespace ILOG.Rules.Office.Word.Services
{
    /// <summary>
    /// The parser service of a rule document: parses its rules with the business rule language
    /// over the document's vocabulary (at once, or a moment after a change is requested), gives
    /// predictions, and shows the syntax of the rule bodies with the syntax styles.
    /// </summary>
    internal class RuleDocumentParser : RuleDocumentServiceBase, ILoaderEnvironment
    {
        private const string BrlDefinition = "ILOG/Rules/Brl/Bal60/bal";
        private const int ParsingDelay = 500;

        private RuleParser _ruleParser;
        private RuleParser _ruleflowSelectParser;
        private DelayedAction _parsingAction;

        /// <summary>
        /// Raised before a rule is parsed.
        /// </summary>
        public event EventHandler<RuleParserEventArgs> StartParsing;

        public RuleDocumentParser(RuleDocumentManager docManager)
            : base(docManager)
        {
        }

        /// <inheritdoc />
        public override void Register()
        {
            _parsingAction = new DelayedAction(ParsingDelay, OnParsingRequested);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && _parsingAction != null)
            {
                _parsingAction.Dispose();
                _parsingAction = null;
            }
        }

        /// <summary>
        /// The variables (ruleset parameters) that the rules may use.
        /// </summary>
        public IlrBRLVariableProvider VariableProvider
        {
            get { return GetRuleParser(RuleArtifactType.BalRule).VariableProvider; }
        }

        /// <summary>
        /// The parser of the ruleflow select conditions, over the ruleflow select vocabulary when
        /// the document has one.
        /// </summary>
        public RuleParser RuleflowSelectParser
        {
            get
            {
                if (_ruleflowSelectParser == null)
                {
                    _ruleflowSelectParser = RuleParser.Create(
                        DocumentManager.RuleflowSelectVocabulary ?? DocumentManager.Vocabulary,
                        DocumentManager.DocumentModel, BrlDefinition);
                }
                return _ruleflowSelectParser;
            }
        }

        /// <summary>
        /// The parser of rules of the given type; the rules of a document are all written in the
        /// same language, over the document's vocabulary.
        /// </summary>
        public RuleParser GetRuleParser(RuleArtifactType artifactType)
        {
            if (_ruleParser == null)
            {
                _ruleParser = RuleParser.Create(DocumentManager.Vocabulary, DocumentManager.DocumentModel, BrlDefinition);
            }
            return _ruleParser;
        }

        public RuleParser GetRuleParser(RuleDocumentArtifact rule)
        {
            return GetRuleParser(rule.ArtifactType);
        }

        CultureInfo ILoaderEnvironment.CurrentCulture
        {
            get { return DocumentManager.DocumentStore.RuleCulture; }
        }

        /// <summary>
        /// The document gives parsers over its vocabulary, not an object model: none to offer.
        /// </summary>
        BomModel ILoaderEnvironment.BusinessObjectModel
        {
            get { return null; }
        }

        RuleModel ILoaderEnvironment.RuleModel
        {
            get { return DocumentManager.DocumentModel; }
        }

        RuleParser ILoaderEnvironment.GetRuleParser(CultureInfo ci, string definition)
        {
            return definition == "ILOG/Rules/Rf/Balselect/select" ? RuleflowSelectParser : GetRuleParser(RuleArtifactType.BalRule);
        }

        /// <summary>
        /// Parses a rule, when its text changed or when forced; the errors are reported when asked.
        /// With syntax highlighting on, the body then shows the syntax styles.
        /// </summary>
        public void ParseRule(RuleDocumentArtifact rule, bool forceParsing, bool reportErrors)
        {
            if (!rule.IsA(RuleArtifactType.BrlRule))
            {
                return;
            }
            rule.IsReportingErrors = reportErrors;
            if (StartParsing != null)
            {
                StartParsing(this, new RuleParserEventArgs(rule));
            }
            GetRuleParser(rule).Parse(rule, forceParsing);
            if (DocumentManager.HighlightSyntax)
            {
                ApplyBodyStyles(rule, false);
            }
        }

        /// <summary>
        /// Parses every rule of the document.
        /// </summary>
        public void ParseDocument(bool forceParsing)
        {
            foreach (RuleDocumentArtifact rule in new List<RuleDocumentArtifact>(DocumentManager.DocumentModel.SortedArtifacts))
            {
                ParseRule(rule, forceParsing, true);
            }
        }

        /// <summary>
        /// Parses the rule a moment later, once the user has stopped changing it.
        /// </summary>
        public void RequestParsing(RuleDocumentArtifact rule)
        {
            rule.ParsingRequested = true;
            _parsingAction.Execute();
        }

        /// <summary>
        /// Puts off the requested parsing by the delay again.
        /// </summary>
        public void DelayParsing()
        {
            _parsingAction.Execute();
        }

        private void OnParsingRequested(object sender, EventArgs e)
        {
            foreach (RuleDocumentArtifact rule in new List<RuleDocumentArtifact>(DocumentManager.DocumentModel.SortedArtifacts))
            {
                if (rule.ParsingRequested)
                {
                    ParseRule(rule, false, true);
                }
            }
        }

        /// <summary>
        /// Fills the predictions of what may be written at an offset of a rule.
        /// </summary>
        public void Predict(RuleDocumentArtifact rule, int offset, IlrSyntaxTree.Node node,
            bool templateCompletion, IlrBRLPredictions predictions)
        {
            GetRuleParser(rule).Predict(rule, offset, node, templateCompletion, predictions);
        }

        /// <summary>
        /// The text of a new, empty rule: its keywords around the places to fill, one per line.
        /// </summary>
        public string GetEmptyRuleText(RuleArtifactType artifactType)
        {
            IlrBRLDefinition definition = GetRuleParser(artifactType).BrlParser.GetDefinition();
            return definition.GetKeyword("if") + "\r\n\t<condition>\r\n" + definition.GetKeyword("then") + "\r\n\t<action> ;";
        }

        /// <summary>
        /// The syntax styles: for each style, its font and its colour (keys "style.Font" and
        /// "style.ForeColor"), on the font of the document's rule bodies or on the font of dialogs.
        /// </summary>
        public IDictionary<string, object> ComputeSyntaxStyleSheet(bool documentFont)
        {
            Font baseFont = SystemFonts.DialogFont;
            if (documentFont)
            {
                foreach (RuleDocumentArtifact rule in DocumentManager.DocumentModel.SortedArtifacts)
                {
                    if (rule.BodyControl != null)
                    {
                        Microsoft.Office.Interop.Word.Font bodyFont = rule.BodyControl.Range.Font;
                        baseFont = new Font(bodyFont.Name, bodyFont.Size);
                        break;
                    }
                }
            }
            Dictionary<string, object> styleSheet = new Dictionary<string, object>();
            AddStyle(styleSheet, "RuleBodyNormal", baseFont, FontStyle.Regular, SystemColors.WindowText);
            AddStyle(styleSheet, "RuleBodyKeyword", baseFont, FontStyle.Bold, Color.Navy);
            AddStyle(styleSheet, "RuleBodySeparator", baseFont, FontStyle.Regular, SystemColors.WindowText);
            AddStyle(styleSheet, "RuleBodyTarget", baseFont, FontStyle.Regular, Color.DarkGreen);
            AddStyle(styleSheet, "RuleBodyVariable", baseFont, FontStyle.Regular, Color.Purple);
            AddStyle(styleSheet, "RuleBodyPlaceHolder", baseFont, FontStyle.Italic, Color.Gray);
            AddStyle(styleSheet, "RuleBodyLiteral", baseFont, FontStyle.Regular, Color.DarkRed);
            AddStyle(styleSheet, "RuleBodyError", baseFont, FontStyle.Underline, Color.Red);
            AddStyle(styleSheet, "RuleBodyMarker", baseFont, FontStyle.Regular, Color.Teal);
            return styleSheet;
        }

        private static void AddStyle(IDictionary<string, object> styleSheet, string name, Font baseFont, FontStyle style, Color color)
        {
            styleSheet[name + ".Font"] = new Font(baseFont, style);
            styleSheet[name + ".ForeColor"] = color;
        }

        /// <summary>
        /// Gives each token of the rule body the font and colour of its syntax style, when syntax
        /// highlighting is on and the body changed since it was last styled, or when forced.
        /// </summary>
        public void ApplyBodyStyles(RuleDocumentArtifact rule, bool force)
        {
            string ruleText = rule.RuleText;
            if (rule.BodyControl == null || (!force && (!DocumentManager.HighlightSyntax || rule.LastSyntaxStylingText == ruleText)))
            {
                return;
            }
            if (rule.SyntaxTree == null)
            {
                GetRuleParser(rule).Parse(rule, true);
                if (rule.SyntaxTree == null)
                {
                    return;
                }
            }
            IDictionary<string, object> styleSheet = ComputeSyntaxStyleSheet(true);
            IList<RuleTextToken> tokens = new RuleTextTokenBuilder().BuildTokens(ruleText, rule.SyntaxTree, null, RuleTextTokenBuilderModes.Syntax);
            foreach (RuleTextToken token in tokens)
            {
                if (token.StyleName != null && token.Length > 0)
                {
                    SetFont(rule.RegionToRange(token).Font, styleSheet, RuleTextToken.MapBrlStyle(token.StyleName));
                }
            }
            rule.LastSyntaxStylingText = ruleText;
        }

        /// <summary>
        /// Gives the whole rule body the normal style again.
        /// </summary>
        public void ClearSyntaxStyles(RuleDocumentArtifact rule)
        {
            if (rule.BodyControl != null)
            {
                SetFont(rule.BodyControl.Range.Font, ComputeSyntaxStyleSheet(true), "RuleBodyNormal");
                rule.LastSyntaxStylingText = null;
            }
        }

        private static void SetFont(Microsoft.Office.Interop.Word.Font wordFont, IDictionary<string, object> styleSheet, string styleName)
        {
            Font font = (Font)styleSheet[styleName + ".Font"];
            wordFont.Bold = font.Bold ? 1 : 0;
            wordFont.Italic = font.Italic ? 1 : 0;
            wordFont.Underline = font.Underline ? WdUnderline.wdUnderlineSingle : WdUnderline.wdUnderlineNone;
            wordFont.Color = ColorTranslator.ToOle((Color)styleSheet[styleName + ".ForeColor"]);
        }
    }
}
