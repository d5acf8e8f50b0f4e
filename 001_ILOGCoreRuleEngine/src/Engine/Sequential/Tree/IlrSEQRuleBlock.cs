/*
 * Base types for statements of a sequential rule tree. IlrSEQStatement carries an agenda-needed
 * flag that is off unless a constructor or SetAgendaNeeded turns it on, and it leaves rule lookup
 * and visitor dispatch to subclasses. IlrSEQRuleBlock answers GetRule from a rule stored by its
 * constructors or SetRule.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// This class is an abstraction for all blocks associated to a rule.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrSEQStatement
	{
		/// <summary>
		/// A plain mutable flag with no effect inside these classes; it is only read back through
		/// IsAgendaNeeded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool agendaNeeded;

		/// <summary>
		/// Returns the rule to which this block belongs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract ILOG.Rules.RuleBase GetRule();

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void Accept(IlrSEQStatementVisitor visitor);

		[EditorBrowsable(EditorBrowsableState.Never)]
    	protected internal IlrSEQStatement() : this(false)
    	{
    	}

    	[EditorBrowsable(EditorBrowsableState.Never)]
    	protected internal IlrSEQStatement(bool agendaNeeded) : base()
    	{
    		this.agendaNeeded = agendaNeeded;
    	}

    	[EditorBrowsable(EditorBrowsableState.Never)]
    	public bool IsAgendaNeeded()
    	{
    		return agendaNeeded;
    	}

    	[EditorBrowsable(EditorBrowsableState.Never)]
    	public void SetAgendaNeeded(bool on)
    	{
    		agendaNeeded = on;
    	}
	} // IlrSEQStatement 
	
	/// <summary>
    /// This class is an abstraction for all blocks associated to a rule.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrSEQRuleBlock : IlrSEQStatement
	{
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ILOG.Rules.RuleBase rule;

		/// <summary>
		/// The constructors chain down to (agendaNeeded, rule), so a block built without arguments
		/// has a null rule and the flag off.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
    	protected internal IlrSEQRuleBlock() : this(null)
    	{
    	}
    	
    	[EditorBrowsable(EditorBrowsableState.Never)]
    	protected internal IlrSEQRuleBlock(ILOG.Rules.RuleBase rule) : this(false, rule)
    	{
    	}
    	
    	[EditorBrowsable(EditorBrowsableState.Never)]
    	protected internal IlrSEQRuleBlock(bool agendaNeeded, ILOG.Rules.RuleBase rule) : base(agendaNeeded)
    	{
    		this.rule = rule;
    	}
    	
    	/// <summary>
    	/// Sealed, so every subclass reports the stored rule, which may be null until SetRule is
    	/// called.
    	/// </summary>
    	[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override ILOG.Rules.RuleBase GetRule()
		{
			return rule;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRule(ILOG.Rules.RuleBase rule)
		{
			this.rule = rule;
		}
	} // IlrSEQRuleBlock
}
