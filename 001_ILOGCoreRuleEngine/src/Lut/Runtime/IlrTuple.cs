/*
 * Stores a row of values addressed by position or by parameter name, with an IlrArrayIndexer
 * turning names into positions. Named accessors look up the index, throw ArgumentException for -1,
 * then read or write the backing array. Typed getters unbox with a cast, so they throw when the
 * stored value has a different type; GetBooleanValue instead compares with true. The copy
 * constructor shares the backing array, so writes through either tuple appear in both.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Base;

namespace ILOG.CoreRuleEngine.Lut.Runtime
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTuple
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrArrayIndexer arrayIndexer;

		/// <summary>
		/// Backing array; the array given to the first constructor is kept as is, not copied.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object[] values;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTuple(object[] tuple, IlrArrayIndexer arrayIndexer_0)
		{
			values = tuple;
			arrayIndexer = arrayIndexer_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTuple(IlrArrayIndexer arrayIndexer_0)
			: this(new object[arrayIndexer_0.Size()], arrayIndexer_0)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTuple(IlrTuple tuple)
		{
			// Shares the source's array and indexer rather than copying the values.
			values = tuple.values;
			arrayIndexer = tuple.arrayIndexer;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetParameterIndex(string parameterName)
		{
			return arrayIndexer.GetIndex(parameterName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CheckIndex(int ix)
		{
			// -1 is the index value treated as an unknown name; the exception carries no message.
			bool flag = ix == -1;
			if (flag)
			{
				throw new ArgumentException();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			return values[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(string parameterName, object value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(int ix, object value)
		{
			// Only -1 is rejected; another out-of-range index raises the array's own
			// IndexOutOfRangeException.
			CheckIndex(ix);
			values[ix] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object[] GetValues()
		{
			return values;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValues(object[] values_0)
		{
			// Copies into the existing array from position 0: a shorter source leaves later
			// entries unchanged, a longer one throws.
			Array.Copy(values_0, 0, values, 0, values_0.Length);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetValue(int ix)
		{
			// No CheckIndex here, so -1 raises IndexOutOfRangeException rather than
			// ArgumentException.
			return values[ix];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Size()
		{
			// Size comes from the indexer, not the array, and can differ when the first
			// constructor gets an array of another length.
			return arrayIndexer.Size();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIntValue(string parameterName, int value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			// Stored boxed as int; the typed getter below needs exactly that boxed type.
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIntValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			// Unboxing needs a boxed int: a stored long such as 5L throws InvalidCastException,
			// and a null value throws NullReferenceException.
			return (int)values[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetByteValue(string parameterName, byte value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte GetByteValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			return (byte)values[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetShortValue(string parameterName, short value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short GetShortValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			return (short)values[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetLongValue(string parameterName, long value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetLongValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			return (long)values[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFloatValue(string parameterName, float value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public float GetFloatValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			// Like the other typed getters, a boxed double does not unbox to float and throws.
			return (float)values[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDoubleValue(string parameterName, double value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetDoubleValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			return (double)values[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetStringValue(string parameterName, string value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetStringValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			return (string)values[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetBooleanValue(string parameterName, bool value)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			values[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetBooleanValue(string parameterName)
		{
			int index = arrayIndexer.GetIndex(parameterName);
			CheckIndex(index);
			// Comparing with true gives false for null or a non-bool value instead of throwing.
			return true.Equals(values[index]);
		}
	}
}
