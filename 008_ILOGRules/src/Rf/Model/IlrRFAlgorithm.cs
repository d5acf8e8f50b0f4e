namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// The execution mode of a rule task ("RetePlus", "Sequential", "Fastpath").
	/// </summary>
	public enum IlrRFAlgorithm
	{
		RETEPLUS,
		SEQUENTIAL,
		FASTPATH
	}
}
