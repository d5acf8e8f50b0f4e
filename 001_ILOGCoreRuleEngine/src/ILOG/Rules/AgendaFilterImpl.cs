/*
 * Adapts an AgendaFilter delegate to the core engine's IlrAgendaFilter interface.
 */
namespace ILOG.Rules
{
	/// <summary>
	/// Summary description for AgendaFilterImpl.
	/// </summary>
	internal class AgendaFilterImpl : ILOG.CoreRuleEngine.Engine.IlrAgendaFilter
	{
		private AgendaFilter filter;

		public AgendaFilterImpl(AgendaFilter filter)
		{
			this.filter = filter;
		}

		/// <summary>
		/// The instance fires only when the wrapped delegate returns true.
		/// </summary>
		public bool ToFire(RuleInstance ilrruleinstance)
		{
			return filter(ilrruleinstance);
		}
	}
}
