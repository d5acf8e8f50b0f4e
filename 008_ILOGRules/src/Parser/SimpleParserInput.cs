/*
 * Holds rule text and records what a parser reports about it. OnStartParsing resets the
 * syntax-validity flag. OnParsingError collects errors and updates the validity and
 * pattern-recovery flags, and OnEndParsing stores the syntax tree. LastParsedText, Categories, the
 * BRL input and the configuration all return null.
 */
using System;
using System.Collections.Generic;

using ILOG.Rules.Brl;
using ILOG.Rules.Brl.SyntaxTree;

using ILOG.Rules.Brl.Parsing;


namespace ILOG.Rules.Parser
{
    /// <summary>
	/// A simple implementation of IRuleParserInput.
	/// </summary>
    public class SimpleParserInput : IRuleParserInput
    {
        private readonly string _ruleText;
        private IlrSyntaxTree _syntaxTree;
        /// <summary>
        /// Null unless error reporting was requested; IsReportingErrors tests exactly this.
        /// </summary>
        private readonly List<RuleParsingError> _errors;
        private bool _patternRecoveryInvolved;

        public SimpleParserInput(string ruleText)
            : this(ruleText, false)
        {
        }

	    private bool _isSyntaxValid = true;

        public SimpleParserInput(string ruleText, bool isReportingErrors)
		{
			_ruleText = ruleText;
			if (isReportingErrors)
				_errors = new List<RuleParsingError>();
		}

        public IlrSyntaxTree SyntaxTree
		{
			get { return _syntaxTree; }
		}

        public List<RuleParsingError> Errors
		{
			get
			{
				// Throws instead of returning null when reporting is off.
				if (!IsReportingErrors)
					throw new InvalidOperationException("This object has not been configured to report errors");
				return _errors;
			}
		}

		public bool IsSyntaxValid
		{
			get
			{
				// Validity is tracked even without reporting, but can be read only when reporting
				// is on.
				if (!IsReportingErrors)
					throw new InvalidOperationException("This object has not been configured to report errors");
				return _isSyntaxValid;
			}
		}

		public bool PatternRecoveryInvolved
		{
			get { return _patternRecoveryInvolved; }
		}

		public string RuleText
		{
			get { return _ruleText; }
		}

		public string LastParsedText
		{
			get { return null; }
			set { /* Do nothing*/ }
		}

		public bool IsReportingErrors
        {
            get { return _errors != null; }
        }

        public string[] Categories
        {
            get { return null; }
        }

        public virtual IlrBRLParserInput ConvertToBRLParserInput()
        {
            return null;
        }

        public virtual IlrBRLParserConfigurationDef ParserConfiguration
        {
            get
            {
                return null;
            }
        }

        public void OnStartParsing(RuleParser parser)
        {
            // Only the validity flag is reset; collected errors and the pattern-recovery flag
            // carry over between parses.
            _isSyntaxValid = true;
        }

        public void OnEndParsing(RuleParser parser, IlrSyntaxTree syntaxTree)
        {
            _syntaxTree = syntaxTree;
        }

        public void OnParsingError(RuleParser parser, RuleParsingError error)
        {
            if (_errors != null)
                _errors.Add(error);

            // AND-accumulated: any non-semantic error makes the syntax invalid until the next
            // OnStartParsing, while semantic errors keep it valid.
            _isSyntaxValid &= error.IsSemantic;

            // A marker with this descriptor id forces invalid syntax even when the error is
            // semantic.
            if (error.Marker.GetDescriptor().GetId() == "UnrepresentableValue")
            {
                _isSyntaxValid = false;
            }

            // OR-accumulated: once set, it is never cleared by this class.
            _patternRecoveryInvolved |= error.IsPatternRecover(parser);
        }
    }
}
