using System;
namespace ILOG.Rules
{
	/// <summary>
	/// Summary description for RuleEventArgs.
	/// </summary>
	public class RuleEventArgs : EventArgs
	{
		private RuleBase rule;

		internal RuleEventArgs(RuleBase rule)
		{
			this.rule = rule;
		}

		/// <summary>
		/// Returns the name of the rule to which this event refers.
		/// </summary>
		public string RuleName
		{
			// Reads the name when the property is accessed, so a null rule throws at that point,
			// not at construction.
			get { return rule.Name; }
		}
	}
}
