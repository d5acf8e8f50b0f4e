namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// The guard of a transition: none (the only way out of its node), a condition (if), or else
	/// (the unconditioned way out among conditioned ones).
	/// </summary>
	public enum IlrRFGuardKind
	{
		NONE,
		IF,
		ELSE
	}
}
