/*
 * Wraps a user-defined unary or conversion operator method as a unary operator. GetOperator maps
 * kinds 10 to 17, except 13, to "+", "-", "!", "++" or "--" (14 and 16 share "++", 15 and 17 share
 * "--") and looks that operator up on the operand type only. GetEvaluator looks for a conversion
 * operator named by the result class's fully qualified name, first on the result class, then on
 * the initial class, and always builds kind 13. Both factories return null under non-business
 * reflection when the class tested has native type System.Decimal. Evaluate calls the method
 * statically and returns null when the call fails.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrCustomUnaryEvaluator : IlrUnaryOperator
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectMethod method;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int kind;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCustomUnaryEvaluator(int kind, IlrReflectMethod method)
		{
			this.kind = kind;
			this.method = method;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object Evaluate(object arg)
		{
			object obj;
			try
			{
				// The null target makes this a static call with the single argument; the returned
				// object is passed back unchanged.
				obj = method.GetReflect().Invoke(null, method.GetXOMMethod(), new object[] { arg });
			}
			catch (MemberAccessException)
			{
				// A failed call returns null, the same value a successful operator returning null
				// would give.
				return null;
			}
			catch (TargetInvocationException)
			{
				return null;
			}
			return obj;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetCustomOperator()
		{
			return method;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetKind()
		{
			return kind;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Type GetResultType()
		{
			// A dynamic return type has no native class to report, so null stands for an unknown
			// CLR result type.
			if (method.GetReflectReturnType().IsDynamic())
			{
				return null;
			}
			return ((IlrType)method.GetReflectReturnType()).GetNativeClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetResultType(IlrReflect reflect)
		{
			// The reflect argument is not consulted; the result is the method's own reflected
			// return type.
			return method.GetReflectReturnType();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrUnaryOperator GetOperator(IlrReflectClass type, int kind_0)
		{
			if (type == null)
			{
				return null;
			}
			string text = null;
			switch (kind_0)
			{
			case 10:
				text = "+";
				break;
			case 11:
				text = "-";
				break;
			case 12:
				text = "!";
				break;
			case 14:
			case 16:
				text = "++";
				break;
			case 15:
			case 17:
				text = "--";
				break;
			default:
				return null;
			}
			IlrReflectClass[] array = new IlrReflectClass[1] { type };
			// Unlike the binary lookup, only the operand's own type is searched for a unary
			// operator.
			IlrReflectMethod @operator = type.GetOperator(text, array);
			if (@operator != null)
			{
				// Example: non-business reflection with native type System.Decimal makes flag
				// false and gives null; any other native type, or any business reflection, is
				// accepted.
				bool flag = type.GetReflect().IsBusiness() || !"System.Decimal".Equals(((IlrType)type).GetNativeClass().FullName);
				if (flag)
				{
					return new IlrCustomUnaryEvaluator(kind_0, @operator);
				}
				return null;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrUnaryOperator GetEvaluator(IlrReflectClass resultClass, IlrReflectClass initialClass)
		{
			if (initialClass == null || resultClass == null)
			{
				return null;
			}
			IlrReflectClass[] array = new IlrReflectClass[1] { initialClass };
			// The conversion operator is named by the target type, so for a result class whose
			// full name is N, the lookup is for an operator N taking one initialClass argument.
			string fullyQualifiedName = ((IlrModelElement)resultClass).GetFullyQualifiedName();
			IlrReflectMethod ilrReflectMethod = resultClass.GetOperator(fullyQualifiedName, array);
			if (ilrReflectMethod == null)
			{
				// Falls back to the source type when the target type defines no such conversion.
				ilrReflectMethod = initialClass.GetOperator(fullyQualifiedName, array);
			}
			if (ilrReflectMethod != null)
			{
				// Only the result class is checked for System.Decimal here, not the initial class.
				bool flag = resultClass.GetReflect().IsBusiness() || !"System.Decimal".Equals(((IlrType)resultClass).GetNativeClass().FullName);
				if (flag)
				{
					return new IlrCustomUnaryEvaluator(13, ilrReflectMethod);
				}
				return null;
			}
			return null;
		}
	}
}
