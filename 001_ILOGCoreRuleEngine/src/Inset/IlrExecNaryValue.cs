/*
 * Base class for values computed from an array of argument expressions, with helpers that evaluate
 * them. ComputeArguments evaluates the arguments in order and leaves null for a null slot; its
 * variable-arity overload packs the trailing arguments into a typed array in the last slot.
 * ComputeLengths evaluates a nested list of length expressions and keeps its nesting.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecNaryValue : IlrComputingValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue[] arguments;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecNaryValue(IlrExecValue[] arguments_0)
		{
			this.arguments = arguments_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object[] ComputeArguments(IlrMatchContext env)
		{
			int count = arguments.Length;
			object[] objects = new object[count];
			for (int i = 0; i < count; i++)
			{
				if (arguments[i] == null)
				{
					objects[i] = null;
				}
				else
				{
					objects[i] = arguments[i].GetValue(env);
				}
			}
			return objects;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object[] ComputeArguments(int varArgIndex, Type varArgComponentType, IlrMatchContext env)
		{
			// A negative index means there is no variable-arity parameter, so the plain evaluation
			// is used.
			if (varArgIndex < 0)
			{
				return ComputeArguments(env);
			}
			// An index equal to the argument count is allowed and gives an empty trailing array.
			if (varArgIndex > arguments.Length)
			{
				throw new ArgumentException("varArgIndex > arguments.length");
			}
			if (varArgComponentType == null)
			{
				throw new NullReferenceException("Missing varArg component class");
			}
			// E.g. 5 arguments with varArgIndex 2 give 3 slots: arguments 0 and 1 evaluated, then
			// an array of length 3 holding arguments 2 to 4.
			object[] objects = new object[varArgIndex + 1];
			for (int i = 0; i < varArgIndex; i++)
			{
				if (arguments[i] == null)
				{
					objects[i] = null;
				}
				else
				{
					objects[i] = arguments[i].GetValue(env);
				}
			}
			// The trailing array is created with varArgComponentType as its element type, and null
			// argument slots stay null in it.
			object varArg = Arrays.NewInstance(varArgComponentType, new int[] { arguments.Length - varArgIndex });
			objects[varArgIndex] = varArg;
			for (int i = varArgIndex, j = 0; i < arguments.Length; i++, j++)
			{
				if (arguments[i] == null)
				{
					Arrays.Set(varArg, j, null);
				}
				else
				{
					Arrays.Set(varArg, j, arguments[i].GetValue(env));
				}
			}
			return objects;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IList ComputeLengths(IlrMatchContext env, IList lengths)
		{
			// A null list gives a null result.
			if (lengths == null)
			{
				return null;
			}
			IList dims = (IList)new ArrayList();
			for (int i = 0, count = lengths.Count; i < count; i++)
			{
				object length = lengths[i];
				// A nested list is evaluated recursively and added as a nested list, keeping the
				// original shape.
				if (length is IList)
				{
					IList l = ComputeLengths(env, (IList)length);
					if (l != null)
					{
						ILOG.J2CsMapping.Collections.Collections.Add((ICollection)dims, l);
					}
					else
					{
						return null;
					}
				}
				else
				{
					// Null entries are copied as null; any other entry is cast to IlrExecValue and
					// replaced by its value.
					if (length == null)
					{
						ILOG.J2CsMapping.Collections.Collections.Add((ICollection)dims, null);
					}
					else
					{
						IlrExecValue valueException = (IlrExecValue)length;
						object value_ = valueException.GetValue(env);
						ILOG.J2CsMapping.Collections.Collections.Add((ICollection)dims, value_);
					}
				}
			}
			return dims;
		}
	}
}
