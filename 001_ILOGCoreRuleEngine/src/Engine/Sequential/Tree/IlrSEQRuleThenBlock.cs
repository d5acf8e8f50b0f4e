/*
 * Defines a then-block node for a rule. It adds nothing to IlrSEQRuleBlock beyond constructors
 * that forward to it and an Accept hook for IlrSEQStatementVisitor.
 */
using System.ComponentModel;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// Class that represents the then block of a rule.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQRuleThenBlock : IlrSEQRuleBlock
	{ 
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRuleThenBlock()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRuleThenBlock(RuleBase rule):base (rule)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRuleThenBlock(bool agendaNeeded, RuleBase rule):base (agendaNeeded, rule)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQStatementVisitor visitor)
		{
			// Passing this picks the IlrSEQRuleThenBlock overload of Visit at compile time, and
			// sealing keeps every subclass on that overload.
			visitor.Visit(this);
		}
	}
}
