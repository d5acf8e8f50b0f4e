namespace ILOG.Rules.Brl.Brldf
{
	/// <summary>
	/// The nested types of <see cref="IlrBRLVariableProvider"/>.
	/// </summary>
	public static class IlrBRLVariableProvider_Constants
	{
		/// <summary>Visits the variables of a provider; returns false to stop.</summary>
		public interface Visitor
		{
			bool Visit(IlrBRLVariable variable);
		}
	}
}
