namespace ILOG.Rules.Brl.SyntaxTree
{
	/// <summary>
	/// The kinds of node of a syntax tree.
	/// </summary>
	public enum IlrSyntaxTreeType
	{
		/// <summary>A construct of the language (rule, condition, definition, ...).</summary>
		NODE,
		/// <summary>A keyword of the language or of a vocabulary sentence.</summary>
		KEYWORD,
		/// <summary>A use of a vocabulary element (sentence, concept, concept instance).</summary>
		VOCABULARY,
		/// <summary>A literal value.</summary>
		VALUE,
		/// <summary>A variable, defined or used.</summary>
		VARIABLE,
		/// <summary>A text the parser could not place.</summary>
		ERROR
	}
}
