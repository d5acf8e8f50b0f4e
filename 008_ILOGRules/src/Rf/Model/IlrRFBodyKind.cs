namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// What a body holds, which decides the grammar it is parsed with: actions and conditions use
	/// the business rule grammar, a select its own grammar.
	/// </summary>
	public enum IlrRFBodyKind
	{
		ACTION,
		CONDITION,
		SELECT,
		/// <summary>Another name of ACTION: with IRL, the two kinds parsed with the business rule grammar.</summary>
		SIMPLE = ACTION,
		/// <summary>Another name of CONDITION.</summary>
		IRL = CONDITION
	}
}
