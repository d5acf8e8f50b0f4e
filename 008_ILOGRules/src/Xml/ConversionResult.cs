using System.Collections.Generic;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Parser;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// The result of converting a rule between its text and its XML form.
    /// </summary>
    public class ConversionResult
    {
        /// <summary>
        /// Holds the results of one conversion between a rule's text and its XML form.
        /// </summary>
        private string text;
        private string blxText;
        private bool textValid;
        private bool blxTextValid;
        private bool compatible;
        private IlrSyntaxTree textSyntaxTree;
        private List<RuleParsingError> parsingErrors;
        private List<ErrorMessage> validationErrors;

        /// <summary>
        /// The lists are kept as passed in, not copied, so changes made through the properties are
        /// seen by every holder.
        /// </summary>
        internal ConversionResult(string text, string blxText, bool textValid, bool blxTextValid, bool compatible, IlrSyntaxTree textSyntaxTree, List<RuleParsingError> parsingErrors, List<ErrorMessage> validationErrors)
        {
            this.text = text;
            this.blxText = blxText;
            this.textValid = textValid;
            this.blxTextValid = blxTextValid;
            this.compatible = compatible;
            this.textSyntaxTree = textSyntaxTree;
            this.parsingErrors = parsingErrors;
            this.validationErrors = validationErrors;
        }

        /// <summary>
        /// Returns the validation errors.
        /// </summary>
        public List<ErrorMessage> ValidationErrors
        {
            get { return validationErrors; }
        }

        /// <summary>
        /// Returns the parsing errors.
        /// </summary>
        public List<RuleParsingError> ParsingErrors
        {
            get { return parsingErrors; }
        }

        /// <summary>
        /// Returns the rule text.
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Returns the rule in its XML form.
        /// </summary>
        public string BlxText
        {
            get { return blxText; }
        }

        /// <summary>
        /// Whether the rule text is valid.
        /// </summary>
        public bool IsTextValid
        {
            get { return textValid; }
        }

        /// <summary>
        /// Whether the XML form of the rule is valid.
        /// </summary>
        public bool IsBlxTextValid
        {
            get { return blxTextValid; }
        }

        /// <summary>
        /// Whether the text and the XML form are compatible.
        /// </summary>
        public bool IsCompatible
        {
            get { return compatible; }
        }

        /// <summary>
        /// Returns the syntax tree of the rule text.
        /// </summary>
        public IlrSyntaxTree TextSyntaxTree
        {
            get { return textSyntaxTree; }
        }
    }
}
