/*
 * A concrete rule block whose only addition to IlrSEQRuleBlock is dispatching itself to the
 * visitor; its constructors just forward the rule and agenda flag.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// This class represents the else block of a rule.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQRuleElseBlock : IlrSEQRuleBlock
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRuleElseBlock() : base()
		{
		}
    	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRuleElseBlock(ILOG.Rules.RuleBase rule) : base(rule)
		{
		}
    	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRuleElseBlock(bool agendaNeeded, ILOG.Rules.RuleBase rule) : base(agendaNeeded, rule)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQStatementVisitor visitor)
		{
			// Passing this with its static type selects the visitor's IlrSEQRuleElseBlock
			// overload.
			visitor.Visit(this);
		}
	} // IlrSEQRuleElseBlock
}
