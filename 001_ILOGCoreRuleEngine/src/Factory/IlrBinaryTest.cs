/*
 * Models a comparison test between two values, with the kind drawn from the
 * IlrBinaryTester_Constants codes 2 to 9. On a Java platform with autoboxing, the instance
 * GetTester reconciles primitive and boxed operand types by unboxing the non-primitive side and
 * storing the unboxed value back into the test. It then asks IlrTester for a tester matching the
 * final types. The static overloads do the same lookup from classes alone, and the extended value
 * is created lazily on first request.
 */
using System;

using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrBinaryTest : IlrBaseTest
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal int kind;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal IlrValue first;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal IlrValue second;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal IlrExtendedValue extendedValue;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBinaryTest(int kind, IlrValue first, IlrValue second)
	{
		// Accepts EQUAL (2) through NOT_IN (9); MATCH codes from 100 up are rejected here.
		if (kind < 2 || kind > 9)
		{
			throw new System.ArgumentException();
		}
		this.kind = kind;
		this.first = first;
		this.second = second;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	protected internal IlrBinaryTest()
	{
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public int GetKind()
	{
		return kind;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public virtual void SetKind(int kind)
	{
		if (kind < 2 || kind > 9)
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
	public virtual IlrBinaryTester GetTester()
	{
		IlrReflectClass c1 = first.GetReflectType();
		IlrReflectClass c2 = second.GetReflectType();
		if (c1 != null && c2 != null && c1.GetReflect().GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA && c1.GetReflect().IsAutoboxing())
		{
			// For IN and NOT_IN with an array on the right, the array's component class is
			// compared with the left type instead.
			if (kind == IlrBinaryTester_Constants.IN || kind == IlrBinaryTester_Constants.NOT_IN)
			{
				if (((IlrType) c2).IsArray())
				{
					c2 = c2.GetComponentClass();
				}
			}
			if (c1.IsPrimitive())
			{
				if (!c2.IsPrimitive())
				{
					// Unboxing replaces the stored argument, so this method changes the test and
					// later calls see the unboxed value. A null unbox aborts with no tester.
					IlrValue second = this.second.Unbox();
					if (second == null)
					{
						return null;
					}
					this.second = second;
				}
			}
			else if (c2.IsPrimitive())
			{
				IlrValue first = this.first.Unbox();
				if (first == null)
				{
					return null;
				}
				this.first = first;
			}
		}
		// Types are read again because an argument may have been swapped above, and the current
		// second argument is passed on as the right value.
		return GetTester(first.GetReflectType(), second.GetReflectType(), kind, second);
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static IlrBinaryTester GetTester(IlrReflectClass c1, IlrReflectClass c2, int kind)
	{
		return GetTester(c1, c2, kind, null);
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static IlrBinaryTester GetTesterByUnboxing(IlrReflectClass c1, IlrReflectClass c2, int kind)
	{
		// Only the types are unboxed and nothing is stored; outside a Java autoboxing model the
		// result is null. If neither type is primitive, both stay as they are and the plain lookup
		// runs.
		if (c1 != null && c2 != null && c1.GetReflect().GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA && c1.GetReflect().IsAutoboxing())
		{
			if (c1.IsPrimitive())
			{
				c2 = (IlrReflectClass) IlrValue.UnboxType(c2);
			}
			else if (c2.IsPrimitive())
			{
				c1 = (IlrReflectClass) IlrValue.UnboxType(c1);
			}
			if (c1 == null || c2 == null)
			{
				return null;
			}
			return GetTester(c1, c2, kind);
		}
		return null;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override System.Object ExploreTest(IlrFactoryExplorer explorer)
	{
		return explorer.ExploreTest(this);
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override IlrReflectClass GetCustomReflectType()
	{
		// Goes through the instance GetTester, so reading this type can also rewrite the
		// arguments.
		return GetTester().GetReflectType();
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrExtendedValue GetOrCreateExtendedValue()
	{
		// Created on first request and kept afterwards; GetExtendedValue returns null until then.
		if (extendedValue == null)
		{
			extendedValue = new IlrExtendedValue();
		}
		return extendedValue;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrExtendedValue GetExtendedValue()
	{
		return extendedValue;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void SetExtendedValue(IlrExtendedValue extendedValue)
	{
		this.extendedValue = extendedValue;
	}

	public static IlrBinaryTester GetTester(IlrReflectClass c1, IlrReflectClass c2, int kind, IlrValue rightValue)
    {
       return IlrTester.GetTester(kind, c1, c2, rightValue);
    }

}
}
