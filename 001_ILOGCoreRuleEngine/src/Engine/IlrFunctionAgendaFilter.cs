/*
 * Agenda filter that decides whether a rule instance may fire by running a rule-engine function on
 * it through the match context's executer.
 */
using ILOG.CoreRuleEngine.Inset;

namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrFunctionAgendaFilter : IlrAgendaFilter
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecFunction function;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrMatchContext env;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionAgendaFilter(IlrExecFunction function_0, IlrMatchContext env_1)
		{
			this.function = function_0;
			this.env = env_1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool ToFire(ILOG.Rules.RuleInstance instance)
		{
			object[] arguments = new object[1];
			arguments[0] = instance;
			// Debug notification is switched off while the function runs and restored afterwards.
			// A null result or false makes ToFire return false.
			bool debugNotification = this.env.debugNotification;
			this.env.debugNotification = false;
			object result = this.env.executer.ExecuteTaskFunction(this.env, this.function, arguments);
			this.env.debugNotification = debugNotification;
			return result != null && ((bool)result);
		}
	}
}
