/*
 * Declares an abstract, stateless action whose single Execute method subclasses implement against
 * an IlrMatchContext; the empty constructor exists only for derived types to call.
 */
#pragma warning disable 1591


#pragma warning disable 1591

using ILOG.CoreRuleEngine.Inset;


namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrActionInvoker
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  Execute(IlrMatchContext env);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrActionInvoker()
		{
		}
	}
}
#pragma warning restore 1591
