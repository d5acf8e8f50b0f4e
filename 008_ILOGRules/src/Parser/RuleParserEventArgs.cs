using System;
using ILOG.Rules.Brl.SyntaxTree;

namespace ILOG.Rules.Parser {
    /// <summary>
    /// Arguments for RuleParserEvents: these are sent along with specific events
    /// of the RuleParser and are passed to subscribers.
    /// </summary>
    public class RuleParserEventArgs: EventArgs {
	    private IRuleParserInput _input;
	    private IlrSyntaxTree _syntaxTree;

	    /// <summary>
	    /// Gets the syntax tree resulting from the parsing.
	    /// </summary>
	    public IlrSyntaxTree SyntaxTree {
	        get { return _syntaxTree; }
	    }

	    /// <summary>
	    /// Gets the rule parser input.
	    /// </summary>
	    public IRuleParserInput Input {
	        get { return _input; }
	    }

	    /// <summary>
	    /// Constructs the RuleParserEventArgs with a given RuleParserInput.
	    /// </summary>
	    /// <param name="input">the RuleParserInput</param>
	    public RuleParserEventArgs(IRuleParserInput input) : this(input, null) {}

	    /// <summary>
	    /// Constructs the RuleParserEventArgs with a specific RuleParserInput
	    /// and a specific syntax tree.
	    /// </summary>
	    /// <param name="input">the rule parser input object</param>
	    /// <param name="syntaxTree">The resulting syntax tree.</param>
		public RuleParserEventArgs(IRuleParserInput input, IlrSyntaxTree syntaxTree) {
	        _input = input;
	        _syntaxTree = syntaxTree;
	    }
    }
}
