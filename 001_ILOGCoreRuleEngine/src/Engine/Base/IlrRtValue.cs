/*
 * Serializable base of run-time values that carries a reflect context, a static type, an extended
 * value and a source zone. It also has helpers to unwrap variable bindings and to check whether a
 * value can be assigned.
 */
using System;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.Serializable]
	public abstract class IlrRtValue : IlrRtSourceElement
	{
		public IlrReflect reflect;
		public IlrReflectClass type;
		internal IlrRtExtendedValue extendedValue;
		internal IlrSourceZone sourceZone;
		public abstract bool IsEquivalentTo(IlrRtValue value_ren, int level);
		public abstract object ExploreValue(IlrValueExplorer explorer);
		public IlrRtValue(IlrReflect reflect_0, IlrReflectClass type_1)
		{
			reflect = reflect_0;
			type = type_1;
		}
		public virtual IlrSourceZone GetSourceZone()
		{
			return sourceZone;
		}
		public virtual void SetSourceZone(IlrSourceZone zone)
		{
			sourceZone = zone;
		}
		public void SetExtendedValue(IlrRtExtendedValue extvalue)
		{
			extendedValue = extvalue;
		}
		public IlrRtExtendedValue GetExtendedValue()
		{
			return extendedValue;
		}
		/// <summary>
		/// Follows chains of bindings down to the value they hold; any value that is not a binding,
		/// null included, is returned as it is.
		/// </summary>
		public static IlrRtValue UnwrapValue(IlrRtValue arg)
		{
			while (arg is IlrVariableBinding)
			{
				arg = ((IlrVariableBinding)arg).value_ren;
			}
			return arg;
		}
		/// <summary>
		/// A null target type accepts only a value with no type or a non-primitive type. A numeric
		/// constant passes its actual value, so IsAssignableFrom can take that value into account.
		/// </summary>
		public bool IsAssignable(IlrRtValue value_ren)
		{
			object numericValue = null;
			IlrReflectClass valueType = value_ren.type;
			if (type == null)
			{
				return valueType == null || !valueType.IsPrimitive();
			}
			if (valueType != null && value_ren is IlrRtConstantValue && valueType.IsNumber())
			{
				numericValue = ((IlrRtConstantValue)value_ren).GetValue();
			}
			return type.IsAssignableFrom(valueType, numericValue);
		}
	}
}
