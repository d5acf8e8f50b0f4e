/*
 * Declares a hidden one-method filter that returns a bool for a Rules.RuleInstance.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrAgendaFilter
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ToFire(Rules.RuleInstance instance);
	}
}
