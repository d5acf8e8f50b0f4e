/*
 * Models a binary arithmetic expression whose kind is one of ADD through REMAINDER (100 to 104).
 * Its type is not stored but derived from the operator found for the two argument types. A custom
 * evaluator is tried first, then the built-in IlrBinaryEvaluator, and on a Java model with
 * autoboxing a second pass retries with unboxed types. When that second pass succeeds, both
 * arguments are replaced by their unboxed forms.
 */
using System;

using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrBinaryValue : IlrValue
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private int kind;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private IlrValue first;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private IlrValue second;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBinaryValue(int kind, IlrValue first, IlrValue second):base(first != null?first.reflect:second.reflect)
	{
		// MAX (105) and MIN (106) from IlrBinaryOperator_Constants are rejected along with
		// everything outside 100 to 104.
		if (kind < 100 || kind > 104)
		{
			throw new System.ArgumentException();
		}
		this.kind = kind;
		this.first = first;
		this.second = second;
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override IlrReflectClass GetReflectType()
	{
		// Returns null when no operator fits the argument types. Computing it may rewrite the
		// arguments, as GetOperator does.
		IlrBinaryOperator operator_Renamed = GetOperator();
		if (operator_Renamed == null)
		{
			return null;
		}
		return operator_Renamed.GetResultType(reflect);
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public int GetKind()
	{
		return kind;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetKind(int kind)
	{
		if (kind < 100 || kind > 104)
		{
			throw new System.ArgumentException();
		}
		this.kind = kind;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrValue GetFirstArgument()
	{
		return first;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetFirstArgument(IlrValue first)
	{
		this.first = first;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrValue GetSecondArgument()
	{
		return second;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetSecondArgument(IlrValue second)
	{
		this.second = second;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBinaryOperator GetOperator()
	{
		IlrReflectClass t1 = first.GetReflectType();
		IlrReflectClass t2 = second.GetReflectType();
		
		IlrBinaryOperator evaluator = GetOperator(t1, t2, kind);
		if (evaluator != null)
			return evaluator;
		
		evaluator = GetOperatorByUnboxing(t1, t2, kind);
		if (evaluator != null)
		{
			// Both arguments are replaced by their unboxed forms, so the stored expression changes
			// as a side effect of this lookup.
			first = first.Unbox();
			second = second.Unbox();
			return evaluator;
		}
		return null;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static IlrBinaryOperator GetOperatorByUnboxing(IlrReflectClass t1, IlrReflectClass t2, int kind)
	{
		// Each side is swapped for its unboxed type only when UnboxType gives one. If neither side
		// changes, null is returned instead of repeating the direct lookup.
		if (t1.GetReflect().GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA && t1.GetReflect().IsAutoboxing())
		{
			IlrType clazz = IlrValue.UnboxType(t1);
			if (clazz != null)
			{
				t1 = (IlrReflectClass) clazz;
			}
			IlrType clazz2 = IlrValue.UnboxType(t2);
			if (clazz2 != null)
			{
				t2 = (IlrReflectClass) clazz2;
			}
			if (clazz != null || clazz2 != null)
			{
				IlrBinaryOperator evaluator = GetOperator(t1, t2, kind);
				return evaluator;
			}
		}
		return null;
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static IlrBinaryOperator GetOperator(IlrReflectClass t1, IlrReflectClass t2, int kind)
	{
	    // A custom evaluator, when IlrCustomBinaryEvaluator returns one, takes precedence over the
	    // built-in one.
	    IlrBinaryOperator operator_Renamed = IlrCustomBinaryEvaluator.GetOperator(t1, t2, kind);
		if (operator_Renamed != null)
			return operator_Renamed;
		return GetBuiltInOperator(kind, t1, t2);
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private static IlrBinaryOperator GetBuiltInOperator(int kind, IlrReflectClass t1, IlrReflectClass t2)
	{
		// Each valid kind is forwarded unchanged as the evaluator code; any other kind yields
		// null.
		switch (kind)
		{
			
			case 100: 
			{
				return IlrBinaryEvaluator.GetEvaluator(t1, t2, 100);
			}
			
			case 101: 
			{
				return IlrBinaryEvaluator.GetEvaluator(t1, t2, 101);
			}
			
			case 102: 
			{
				return IlrBinaryEvaluator.GetEvaluator(t1, t2, 102);
			}
			
			case 103: 
			{
				return IlrBinaryEvaluator.GetEvaluator(t1, t2, 103);
			}
			
			case 104: 
			{
				return IlrBinaryEvaluator.GetEvaluator(t1, t2, 104);
			}
			
			default: 
			{
				return null;
			}
			
		}
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override System.Object ExploreValue(IlrFactoryExplorer explorer)
	{
		return explorer.ExploreValue(this);
	}
}

}
