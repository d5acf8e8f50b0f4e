/*
 * Builds hash keys for objects of one type from the values of chosen fields or methods. Each
 * Argument pairs a member with a variable binding. Matches looks through a list of Pairs for one
 * right-hand side per argument and returns the left and right values in argument order.
 * GetHashingValue writes the given values into the argument variables and returns
 * finalHashingValue, and Reset sets those variables back to null.
 */
using System;
using System.Text;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine
{
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRtHasher : IlrOptimElement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class Pair
		{
			internal IlrRtValue left;
			internal IlrRtValue right;
			internal int score;
			internal Pair(IlrRtValue left_0, IlrRtValue right_1)
			{
				left = left_0;
				right = right_1;
			}
		}
		[Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Argument
		{
			internal IlrReflectMember member;
			internal IlrVariableBinding variable;
			internal Argument(IlrReflectMember member_0, IlrVariableBinding variable_1)
			{
				member = member_0;
				variable = variable_1;
			}
			/// <summary>
			/// Scans in list order and returns the first pair whose right value matches, or null if
			/// none does; every element must be a Pair or the cast throws.
			/// </summary>
			internal IlrRtHasher.Pair Matches(IList pairs)
			{
				int num = pairs.Count;
				int num2 = 0;
				while (num2 < num)
				{
					IlrRtHasher.Pair pair = (IlrRtHasher.Pair)pairs[num2];
					if (Matches(pair.right))
					{
						return pair;
					}
					num2++;
				}
				return null;
			}
			public IlrVariableBinding GetVariable()
			{
				return variable;
			}
			/// <summary>
			/// Members are compared by reference, not by equality; a matching member whose object
			/// value is not an IlrRtObjectValue still gives false, as does any value that is
			/// neither a field value nor a method value.
			/// </summary>
			public bool Matches(IlrRtValue arg)
			{
				bool result;
				if (arg is IlrRtFieldValue)
				{
					IlrRtFieldValue ilrRtFieldValue = (IlrRtFieldValue)arg;
					result = ((object)member == (object)ilrRtFieldValue.field && ilrRtFieldValue.objectValue is IlrRtObjectValue);
				}
				else
				{
					if (!(arg is IlrMethodValue))
					{
						result = false;
					}
					else
					{
						IlrMethodValue ilrMethodValue = (IlrMethodValue)arg;
						result = ((object)member == (object)ilrMethodValue.method && ilrMethodValue.objectValue is IlrRtObjectValue);
					}
				}
				return result;
			}
		}
		internal IlrVariableBinding variable;
		internal IlrRtValue originalHashingValue;
		internal IlrRtValue finalHashingValue;
		internal IlrRtHasher.Argument[] hashingArguments;
		internal int size;
		/// <summary>
		/// The size defaults to 31; the members go to SetMapping in the same order as the
		/// arguments, so index i means the same argument everywhere.
		/// </summary>
		internal IlrRtHasher(IlrVariableBinding variable_0, IlrRtValue originalValue, IlrRtValue finalValue, IlrRtHasher.Argument[] hashingArguments_1)
		{
			this.size = 31;
			this.variable = variable_0;
			this.originalHashingValue = originalValue;
			this.finalHashingValue = finalValue;
			this.hashingArguments = hashingArguments_1;
			int num = hashingArguments_1.Length;
			IlrReflectMember[] array = new IlrReflectMember[num];
			for (int i = 0; i < num; i++)
			{
				array[i] = hashingArguments_1[i].member;
			}
			this.SetMapping(array);
		}
		/// <summary>
		/// Runs the basic constructor first, so the given size replaces the default of 31.
		/// </summary>
		internal IlrRtHasher(IlrVariableBinding variable_0, IlrRtValue originalValue, IlrRtValue finalValue, IlrRtHasher.Argument[] hashingArguments_1, int size_2, bool constant, bool accurate, bool inequalitySupported) : this(variable_0, originalValue, finalValue, hashingArguments_1)
		{
			this.size = size_2;
			this.SetConstant(constant);
			this.SetAccurate(accurate);
			this.SetInequalitySupported(inequalitySupported);
		}
		/// <summary>
		/// Gives "hasher(" + the variable type's fully qualified name + ")", so two hashers on the
		/// same type get the same identifier.
		/// </summary>
		internal string GetIdentifier()
		{
			StringBuilder stringBuilder = new StringBuilder("hasher");
			stringBuilder.Append('(');
			stringBuilder.Append(((IlrModelElement)this.variable.type).GetFullyQualifiedName());
			stringBuilder.Append(')');
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Clears the values that GetHashingValue wrote into the argument variables.
		/// </summary>
		internal void Reset()
		{
			int num = this.hashingArguments.Length;
			for (int i = 0; i < num; i++)
			{
				this.hashingArguments[i].variable.value_ren = null;
			}
		}
		public IlrRtHasher.Argument[] GetHashingArguments()
		{
			return this.hashingArguments;
		}
		public override bool IsApplicable(IlrReflectClass clazz)
		{
			return ((IlrType)this.variable.type).IsAssignableFrom(clazz);
		}
		public override IlrReflectMethod GetMethod()
		{
			return null;
		}
		public IlrVariableBinding GetVariable()
		{
			return this.variable;
		}
		public IlrRtValue GetOriginalHashingValue()
		{
			return this.originalHashingValue;
		}
		public IlrRtValue GetFinalHashingValue()
		{
			return this.finalHashingValue;
		}
		public override bool IsFinder()
		{
			return false;
		}
		public override bool IsHasher()
		{
			return true;
		}
		public int GetSize()
		{
			return this.size;
		}
		/// <summary>
		/// Gives null as soon as one argument has no matching pair, so a partial match never yields
		/// a result.
		/// </summary>
		internal object[] Matches(IList pairs)
		{
			int num = this.hashingArguments.Length;
			IlrRtValue[] array = new IlrRtValue[num];
			IlrRtValue[] array2 = new IlrRtValue[num];
			for (int i = 0; i < num; i++)
			{
				IlrRtHasher.Pair pair = this.hashingArguments[i].Matches(pairs);
				if (pair == null)
				{
					return null;
				}
				array[i] = pair.left;
				array2[i] = pair.right;
			}
			// Slot 0 is this hasher, slot 1 the left values and slot 2 the right values, both in
			// argument order.
			object[] array3 = new object[3];
			array3[0] = this;
			array3[1] = array;
			array3[2] = array2;
			return array3;
		}
		/// <summary>
		/// args must hold at least one value per argument in argument order; a shorter array throws
		/// IndexOutOfRangeException after the earlier variables are already set.
		/// </summary>
		internal IlrRtValue GetHashingValue(IlrRtValue[] args)
		{
			int num = this.hashingArguments.Length;
			for (int i = 0; i < num; i++)
			{
				this.hashingArguments[i].variable.value_ren = args[i];
			}
			return this.finalHashingValue;
		}
		/// <summary>
		/// A null object gives 0; any other object gives its own GetHashCode result.
		/// </summary>
		public static int CastValueIntoInt(object obj)
		{
			int result;
			if (obj != null)
			{
				result = obj.GetHashCode();
			}
			else
			{
				result = 0;
			}
			return result;
		}
	}
}
