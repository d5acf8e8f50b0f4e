namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// Anything a ruleflow is made of: the elements of the model and the statements the compiler
	/// makes from them. A printer is told when it starts and stops printing one.
	/// </summary>
	public abstract class IlrRFElement
	{
	}
}
