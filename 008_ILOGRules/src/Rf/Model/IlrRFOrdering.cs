namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// The ordering of a rule task ("Default", "Literal", "Priority").
	/// </summary>
	public enum IlrRFOrdering
	{
		DEFAULT,
		LITERAL,
		PRIORITY
	}
}
