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
		/// <summary>Names the action bodies by the simple (business) language they are written in.</summary>
		SIMPLE = ACTION,
		/// <summary>Names the condition bodies, the other kind parsed with the business rule grammar.</summary>
		IRL = CONDITION
	}
}
