using System;
namespace ILOG.Rules
{
	/// <summary>
	/// Provides event data related to the rule engine agenda.
	/// </summary>
	public class AgendaEventArgs : EventArgs
	{
		private RuleInstance instance;
		private RuleInstance previous;

		internal AgendaEventArgs(RuleInstance instance)
		{
			this.instance = instance;
		}
		/// <summary>
		/// The previous instance is stored, but no public member exposes it.
		/// </summary>
		internal AgendaEventArgs(RuleInstance instance,
								  RuleInstance previous)
		{
			this.instance = instance;
			this.previous = previous;
		}

		/// <summary>
		/// Identifies a rule instance.
		/// </summary>
		public RuleInstance Instance
		{
			get { return instance; }
		}
	}
}
