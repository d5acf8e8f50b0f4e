using System;
using System.Reflection;

using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary> The <code>IlrCustomBinaryEvaluator</code> class represents a custom binary
	/// operators in an expression, like <code>+</code>,
	/// <code>-</code>&quot;,&quot;<code>/</code>&quot;,&quot;<code>%</code>.
	/// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrCustomBinaryEvaluator:IlrBinaryOperator
	{
        /// <summary>
        /// Binary operator backed by a custom operator method found on one of the operand types.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrReflectMethod method;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int kind;

		// prevent construction outside of IlrCustomBinaryEvaluator
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrCustomBinaryEvaluator(int kind, IlrReflectMethod method)
		{
			this.kind = kind;
			this.method = method;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object Evaluate(object arg1, object arg2)
		{
		    // The call is static: there is no target instance and both operands are passed as
		    // arguments. Access or invocation failures are passed on to the caller.
		    return method.GetReflect().Invoke(null, method.GetXOMMethod(), new object[]{arg1, arg2});
		}

		// retrieves custom evaluator IlrReflectMethod
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetCustomOperator()
		{
			return method;
		}

		// returns the kind of custom operator
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual int GetKind()
		{
			return kind;
		}

		// returns custom operator result type
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Type GetResultType()
		{
			IlrReflectClass c = method.GetReflectReturnType();
			// A dynamic return type has no native class, so null is returned for it.
			if (c.IsDynamic())
				return null;
			return ((IlrType)c).GetNativeClass();
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetResultType(IlrReflect reflect)
		{
			return method.GetReflectReturnType();
		}

		// Returns custom operator taking type1 and type2 as parameters
		// If none is found, return null.
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrBinaryOperator GetOperator(IlrReflectClass type1, IlrReflectClass type2, int kind)
		{
			// Returns null when either operand type is missing or the kind is not one of the codes
			// 100 to 104.
			if (type1 == null || type2 == null)
				return null;

			// get operator name
			string name = null;
			switch (kind)
			{
				case 100:
					name = "+";
					break;
				case 101:
					name = "-";
					break;
				case 102:
					name = "*";
					break;
				case 103:
					name = "/";
					break;
				case 104:
					name = "%";
					break;
				default:
					return null;
			}
			IlrReflectClass[] argumentTypes = new IlrReflectClass[]{type1, type2};
			IlrReflectMethod evaluator1 = type1.GetOperator(name, argumentTypes);
			IlrReflectMethod evaluator2 = type2.GetOperator(name, argumentTypes);
			// An operator declared on the left operand's type takes precedence over one declared
			// on the right operand's type.
			IlrReflectMethod evaluator = evaluator1 != null ? evaluator1 : evaluator2;
			if (evaluator != null)
			{
				// A business model always uses the custom operator. In other models, the custom
				// operator is refused when either operand is System.Decimal, so this method
				// returns null for it.
				if (type1.GetReflect().IsBusiness())
				{
					return new IlrCustomBinaryEvaluator(kind, evaluator);
				}
				else
				{
				    bool decimalType =
				        "System.Decimal".Equals(((IlrType)type1).GetNativeClass().FullName)
				        || "System.Decimal".Equals(((IlrType)type2).GetNativeClass().FullName);
				    if (!decimalType)
				    {
				        return new IlrCustomBinaryEvaluator(kind, evaluator);
				    }
				}
			}
			return null;
		}
	}
}
