/*
 * Wraps an existing value together with a target class, so the expression reads as that value
 * taken as the class. Its type is the target class, and GetOperator asks IlrAsEvaluator for the
 * conversion from the wrapped value's own type. Explorers reach it through ExploreValue, which
 * hands the node back to the visitor's own overload.
 */
using System;

using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public sealed class IlrAsValue : IlrValue
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private IlrReflectClass clazz;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private IlrValue value_ren;
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrAsValue(System.Type clazz, IlrValue value_ren):base(value_ren.reflect)
	{
		this.clazz = reflect.MapClass(clazz);
		this.value_ren = value_ren;
	}
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrAsValue(IlrType type, IlrValue value_ren):base(value_ren.reflect)
	{
		this.clazz = reflect.MapClass(type);
		this.value_ren = value_ren;
	}
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrAsValue(IlrReflectClass type, IlrValue value_ren):base(type.GetReflect())
	{
		this.clazz = type;
		this.value_ren = value_ren;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override IlrReflectClass GetReflectType()
	{
		return clazz;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrValue GetValue()
	{
		return value_ren;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public System.String GetClassName()
	{
		return clazz.GetClassName();
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public System.String GetShortClassName()
	{
		return clazz.GetShortClassName();
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool IsTautology()
	{
		return clazz == value_ren.GetReflectType();
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrUnaryOperator GetOperator()
	{
		return IlrAsEvaluator.GetEvaluator(clazz, value_ren.GetReflectType());
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override System.Object ExploreValue(IlrFactoryExplorer explorer)
	{
		return explorer.ExploreValue(this);
	}
}

}
