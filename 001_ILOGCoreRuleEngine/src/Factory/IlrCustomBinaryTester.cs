/*
 * Wraps a user-defined comparison operator method, found on a reflected class, so that it can be
 * evaluated as a binary test. GetOperator maps a comparison kind to an operator symbol (2 "==", 3
 * "!=", 4 ">", 5 ">=", 6 "<", 7 "<="), searches both operand types for that operator, and accepts
 * only a method whose return type is the model's boolean type. Under non-business reflection it
 * also returns null when either operand's native type is System.Decimal, System.Single or
 * System.Double. Evaluate calls the stored method statically with both arguments and reports
 * access or invocation failures as false.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrCustomBinaryTester : IlrBinaryTester
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectMethod method;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int kind;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrCustomBinaryTester(int kind, IlrReflectMethod method)
		{
			this.kind = kind;
			this.method = method;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool Evaluate(object arg1, object arg2)
		{
			object obj;
			bool flag;
			try
			{
				// The null target makes this a static call, with the arguments in declared order;
				// the result is unboxed to bool, and any exception other than the two caught below
				// propagates.
				obj = method.GetReflect().Invoke(null, method.GetXOMMethod(), new object[] { arg1, arg2 });
				flag = (bool)obj;
			}
			catch (MemberAccessException)
			{
				return false;
			}
			catch (TargetInvocationException)
			{
				return false;
			}
			return flag;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetCustomOperator()
		{
			return method;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetReflectType()
		{
			// GetOperator only builds a tester whose method returns the boolean type, so instances
			// made there report that type.
			return method.GetReflectReturnType();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetKind()
		{
			return kind;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrBinaryTester GetOperator(IlrReflectClass type1, IlrReflectClass type2, int kind_0)
		{
			if (type1 == null || type2 == null)
			{
				return null;
			}
			string text = null;
			switch (kind_0)
			{
			case 2:
				text = "==";
				break;
			case 3:
				text = "!=";
				break;
			case 4:
				text = ">";
				break;
			case 5:
				text = ">=";
				break;
			case 6:
				text = "<";
				break;
			case 7:
				text = "<=";
				break;
			default:
				return null;
			}
			IlrReflectClass[] array = new IlrReflectClass[2] { type1, type2 };
			// Both operand types are searched with the same two-type signature; when both define
			// the operator, the one on type1 wins.
			IlrReflectMethod @operator = type1.GetOperator(text, array);
			IlrReflectMethod operator2 = type2.GetOperator(text, array);
			IlrReflectMethod ilrReflectMethod = ((@operator != null) ? @operator : operator2);
			// Reference comparison: the return type must be the same boolean class object that
			// type1's reflection model supplies.
			if (ilrReflectMethod != null && (object)ilrReflectMethod.GetReflectReturnType() == (object)type1.GetReflect().BooleanType())
			{
				if (type1.GetReflect().IsBusiness())
				{
					return new IlrCustomBinaryTester(kind_0, ilrReflectMethod);
				}
				// Each flag checks both operands, so one decimal, float or double operand is
				// enough to return null.
				bool flag = "System.Decimal".Equals(((IlrType)type1).GetNativeClass().FullName) || "System.Decimal".Equals(((IlrType)type2).GetNativeClass().FullName);
				bool flag2 = "System.Single".Equals(((IlrType)type1).GetNativeClass().FullName) || "System.Single".Equals(((IlrType)type2).GetNativeClass().FullName);
				bool flag3 = "System.Double".Equals(((IlrType)type1).GetNativeClass().FullName) || "System.Double".Equals(((IlrType)type2).GetNativeClass().FullName);
				if (!flag && !flag2 && !flag3)
				{
					return new IlrCustomBinaryTester(kind_0, ilrReflectMethod);
				}
			}
			return null;
		}
	}
}
