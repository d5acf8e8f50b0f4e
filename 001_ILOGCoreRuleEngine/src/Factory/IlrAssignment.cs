/*
 * Models an assignment statement made of a target, a value and a kind that is either a plain store
 * or a compound arithmetic one. Compound kinds reuse the arithmetic operator codes 100 to 104.
 * GetOperator passes the kind straight to IlrBinaryEvaluator together with the target's and the
 * value's types, which it reads afresh on each call. DummyValue stands in as an IlrValue that
 * carries the target's type.
 */
using System;


namespace ILOG.CoreRuleEngine.Factory
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrAssignment : IlrBaseStatement
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DummyValue : IlrValue
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrAssignment assignment;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public DummyValue(IlrAssignment assignment):base(assignment.GetAssignable().GetReflectType().GetReflect())
		{
			this.assignment = assignment;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrAssignment GetAssignment()
		{
			return assignment;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			return assignment.GetAssignable().GetReflectType();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrFactoryExplorer explorer)
		{
			return null;
		}
	}


	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int SIMPLE_ASSIGN = 1;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int ADD_ASSIGN = 100;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int SUBTRACT_ASSIGN = 101;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int MULTIPLY_ASSIGN = 102;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int DIVIDE_ASSIGN = 103;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int REMAINDER_ASSIGN = 104;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private int kind;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private IlrAssignable assignable;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private IlrValue value_ren;
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrAssignment(IlrAssignable assignable, IlrValue value_ren)
	{
		// This constructor takes no kind and skips the range check, so the statement starts as a
		// plain store.
		this.kind = SIMPLE_ASSIGN;
		this.assignable = assignable;
		this.value_ren = value_ren;
	}
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrAssignment(int kind, IlrAssignable assignable, IlrValue value_ren)
	{
		// Valid kinds are 1 and 100 through 104. For example, 1 and 103 pass, while 0, 2, 99 and
		// 105 throw with the rejected kind in the message.
		if ((kind != SIMPLE_ASSIGN) && ((kind < ADD_ASSIGN) || (kind > REMAINDER_ASSIGN)))
		{
			throw new System.ArgumentException("kind = " + kind);
		}
		this.kind = kind;
		this.assignable = assignable;
		this.value_ren = value_ren;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public int GetKind()
	{
		return kind;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetKind(int kind)
	{
		// Same range as the constructor, but the exception carries no message.
		if ((kind != SIMPLE_ASSIGN) && ((kind < ADD_ASSIGN) || (kind > REMAINDER_ASSIGN)))
		{
			throw new System.ArgumentException();
		}
		this.kind = kind;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrAssignable GetAssignable()
	{
		return assignable;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrValue GetValue()
	{
		return value_ren;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetValue(IlrValue value_ren)
	{
		this.value_ren = value_ren;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBinaryOperator GetOperator()
	{
		// Types are read from the current target and value, so after SetValue the next call may
		// return a different evaluator.
		IlrReflectClass target = assignable.GetReflectType();
		IlrReflectClass arg = value_ren.GetReflectType();
		switch (kind)
		{
			case ADD_ASSIGN: 
			{
				return IlrBinaryEvaluator.GetEvaluator(target, arg, ADD_ASSIGN);
			}
			
			case SUBTRACT_ASSIGN: 
			{
				return IlrBinaryEvaluator.GetEvaluator(target, arg, SUBTRACT_ASSIGN);
			}
			
			case MULTIPLY_ASSIGN: 
			{
				return IlrBinaryEvaluator.GetEvaluator(target, arg, MULTIPLY_ASSIGN);
			}
			
			case DIVIDE_ASSIGN: 
			{
				return IlrBinaryEvaluator.GetEvaluator(target, arg, DIVIDE_ASSIGN);
			}
			
			case REMAINDER_ASSIGN: 
			{
				return IlrBinaryEvaluator.GetEvaluator(target, arg, REMAINDER_ASSIGN);
			}
			
			// SIMPLE_ASSIGN is the only valid kind that lands here, so null means the assignment
			// is a plain store.
			default: 
			{
				return null;
			}
			
		}
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override System.Object ExploreStatement(IlrFactoryExplorer explorer)
	{
		return explorer.ExploreStatement(this);
	}
}
}
