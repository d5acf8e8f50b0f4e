/*
 * Builds arrays at rule execution time from an element type and either evaluated argument values
 * or nested lists of length and initial-value expressions. GetValue evaluates the sizes first,
 * then takes one of three paths: a single array optionally filled from initValues, a jagged array
 * built level by level from the evaluated arguments, or a recursive build driven by the nested
 * lengths and values lists. Both multi-level paths walk the element types of arrayType, so
 * SetArrayType must be called beforehand. Exceptions raised while building are passed to the
 * context's exception handler, and the call then returns null.
 */
using System;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	/// <summary>Execution class for new array.
	/// 
	/// </summary>
	public sealed class IlrExecNewArrayInstanceValue : IlrExecNaryValue
	{
		/// <summary>
		/// Element type used by the single-level path; the multi-level paths take their element
		/// types from arrayType instead.
		/// </summary>
		public System.Type componentType;
        /// <summary>
        /// Expressions for the elements of a single-level array, or lists holding either nested
        /// lists or IlrExecValues for the lengths-driven path; null means no filling.
        /// </summary>
        internal System.Collections.IList initValues;
        /// <summary>
        /// Number of array levels; 1 selects the single-array path in GetValue, and any other value
        /// selects a jagged build.
        /// </summary>
        internal int dimension;
        /// <summary>
        /// Nested list of length expressions, read only when arguments is null and evaluated
        /// through ComputeLengths before use.
        /// </summary>
        internal System.Collections.IList lengths;
        /// <summary>
        /// Full array type, for example int[][] for two levels; only the multi-level paths read it,
        /// and it stays null unless SetArrayType is called.
        /// </summary>
        internal System.Type arrayType;

		/// <summary>Constructor of IlrExecNewArrayInstanceValue.
		/// 
		/// param type The element type of the array to instanciate
		/// param arguments The size of the dimensions of the array or initial values
		/// param dimension The dimension of the vector
		/// 
		/// </summary>
		public IlrExecNewArrayInstanceValue(System.Type clazz, IlrExecValue[] arguments, int dimension):base(arguments)
		{
			this.componentType = clazz;
			this.dimension = dimension;
		}
		
		
		/// <summary>Constructor of IlrExecNewArrayInstanceValue.
		/// 
		/// param clazz The element clazz of the array to instanciate
		/// param args The size of the dimensions of the array or
		/// initial values as IlrExecValues
		/// param dimension The dimension of the vector
		/// param lengths a list of IlrExecValues or the dimensions
		/// if args is null/unknown (should be calculated with explorer)
		/// param initValues a list of lists/IlrExecValues used to initialize the array they are created while the according executable
		/// if args is null/unknown (should be calculated with explorer)
		/// 
		/// </summary>
		public IlrExecNewArrayInstanceValue(System.Type clazz, IlrExecValue[] arguments, int dimension, System.Collections.IList lengths, System.Collections.IList initValues):base(arguments)
		{
			// This form lets GetValue fall back to lengths and initValues when arguments is null.
			this.componentType = clazz;
			this.initValues = initValues;
			this.dimension = dimension;
			this.lengths = lengths;
		}

		/// <summary>For .NET use only: calculate array type at compile time.
		/// 
		/// </summary>
		public void  SetArrayType(System.Type arrayType)
		{
			// Must be called before GetValue whenever dimension is not 1, because
			// CreateMultiDimensionalArray calls GetElementType on this type.
			this.arrayType = arrayType;
		}

		
		/// <summary>Compute an array when the size of the dimension of this array is known
		/// and the array is one dimensionn. The elements of the array are reference
		/// values.
		/// 
		/// param  env      The match environment
		/// 
		/// return The instanciated array.
		/// 
		/// </summary>
		public override System.Object GetValue(IlrMatchContext env)
		{
			int dim = 0;
			System.Object[] dims = null;
			System.Collections.IList computedLenghts = null;
			// Sizes are evaluated outside the try block below, so failures here are not routed to
			// the handler. When arguments is present, its values are the sizes and lengths is
			// ignored.
			if (this.arguments != null)
			{
				dims = ComputeArguments(env);
			}
			else
			{
				computedLenghts = ComputeLengths(env, this.lengths);
			}
			
			try
			{
				if (dimension == 1)
				{
					System.Object o = null;
					if (this.arguments != null)
					{
						// Only the first evaluated size is used; Convert.ToInt32 accepts any boxed
						// number, so a size of 3L gives a three-element array.
						dim = System.Convert.ToInt32(dims[0]);
						o = ILOG.J2CsMapping.Collections.Arrays.CreateArray(componentType, dim);
					}
					else
					{
						// we know that computedLengths.Count == 1
						dim = System.Convert.ToInt32(computedLenghts[0]);
                        o = ILOG.J2CsMapping.Collections.Arrays.CreateArray(componentType, dim);

                    }
					
					// Filling reads exactly dim entries from initValues, so the list must hold at
					// least that many expressions.
					if (initValues != null)
					{
						FillInitValues(env, o, dim, initValues);
					}
					
					return o;
				}
				else if (dims != null)
				{
					// A null size becomes -1, which CreateMultiDimensionalArray turns into a null
					// slot; for sizes {2, null} and arrayType int[][], the result is an int[][]
					// holding two null entries.
					int[] dimensionLengths = new int[dimension];
					for (int i = 0; i < dimension; i++)
					{
						if (dims[i] == null)
						{
							dimensionLengths[i] = - 1;
						}
						else
						{
							dimensionLengths[i] = System.Convert.ToInt32(dims[i]);
						}
					}
					// Starts the recursion at the outermost level; initValues are not applied on
					// this path.
					return CreateMultiDimensionalArray(this.arrayType, dimensionLengths, 0);
				}
				else
				{
					// With arguments null and more than one level, the evaluated nested lengths
					// and initValues drive the build.
					System.Object result = CreateMultiDimensionalArray(env, this.arrayType, computedLenghts, initValues);
					return result;
				}
			}
			catch (System.ArgumentException e)
			{
				// The flag passed to the handler is true for argument and index errors, such as a
				// negative size, and false for any other exception; the caller then receives null.
				env.context.HandleException(e, null, true);
				return null;
			}
			catch (System.IndexOutOfRangeException e)
			{
				env.context.HandleException(e, null, true);
				return null;
			}
			catch (System.Exception e)
			{
				env.context.HandleException(e, null, false);
				return null;
			}
		}
		
		/// <summary>
		/// Builds a jagged array top-down: each level removes one array rank from type and creates
		/// lengths[index] slots, recursing into every slot except at the last level. For lengths
		/// {2, 3} and int[][], this makes an int[][] holding two int[3] arrays of zeros. A -1 at
		/// any level yields null for that slot, and a -1 at the outermost level makes the whole
		/// result null.
		/// </summary>
		private System.Object CreateMultiDimensionalArray(System.Type type, int[] lengths, int index)
		{
			System.Object result = null;
			int dim = lengths[index];
            if (dim == -1)
            {
                return (null);
            }
            else
            {
                type = type.GetElementType();
                result = System.Array.CreateInstance(type, dim);
                // Only levels before the last recurse, so the innermost arrays keep their element
                // type's default values.
                if (index < lengths.Length - 1)
                {
                    for (int i = 0; i < dim; i++)
                    {
                        System.Object subResult = CreateMultiDimensionalArray(type, lengths, index + 1);
                        ((Array)result).SetValue(subResult, i);
                    }
                }
                return result;
            }
        }
	
		internal System.Object CreateMultiDimensionalArray(IlrMatchContext env, System.Type type, System.Collections.IList lghts, System.Collections.IList values)
		{
            System.Object lo1 = lghts[0];
            int demiLength = 0;
            // If the first entry is a list or null, the level's length is the number of entries in
            // lghts; otherwise that first entry is itself the length.
            if (lo1 is System.Collections.IList || lo1 == null)
            {
                demiLength = lghts.Count;
            }
            else
            {
                demiLength = System.Convert.ToInt32(lo1);
            }
            System.Object result;
            System.Type elementType;
            result = ILOG.J2CsMapping.Collections.Arrays.CreateArray(type.GetElementType(), (int)(demiLength));
            elementType = type.GetElementType();
            // An element type that is not an array marks the innermost level, which is filled from
            // values using lghts[0] as the element count.
            if (!elementType.IsArray)
            {
                System.Object el = lghts[0];
				FillInitValues(env, result, System.Convert.ToInt32(el), values);
			}
			else
			{
				// Each slot takes the lengths sub-list and the value entry at the same position. A
				// nested list recurses one level deeper, while a plain IlrExecValue is evaluated
				// and stored as that sub-array directly.
				for (int counter = 0; counter < demiLength; counter++)
				{
                    System.Collections.IList lghtO = (System.Collections.IList)lghts[counter];
                    System.Object tmp = (System.Object)values[counter];
					System.Object subresult;
					if (tmp is System.Collections.IList)
					{
						subresult = CreateMultiDimensionalArray(env, elementType, lghtO, (System.Collections.IList) tmp);
					}
					else
					{
						subresult = ((IlrExecValue) tmp).GetValue(env);
					}
                    ((System.Array)result).SetValue(subresult, counter);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Evaluates the first len expressions of values in order and stores the results into obj,
		/// choosing a filler by element type so that each result is converted to that type.
		/// </summary>
		internal void  FillInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			System.Type type = obj.GetType();
            System.Type c = type.GetElementType();
            // Reference and non-primitive value elements take this path; decimal has its own
            // filler below.
            if (!c.IsPrimitive && System.Type.GetTypeCode(c) != System.TypeCode.Decimal)
            {
				// Elements are set through System.Array so that reference and non-primitive value
				// element types are both stored; primitives use the typed fillers below.
				System.Array initValues = (System.Array) obj;
				IlrExecValue value_Renamed;
				for (int index = 0; index < len; index++)
				{
					value_Renamed = (IlrExecValue) values[index];
					initValues.SetValue(value_Renamed.GetValue(env), index);
				}
			}
			else if (c == typeof(bool))
			{
				FillBooleanInitValues(env, obj, len, values);
			}
			else if (c == typeof(char))
			{
				FillCharacterInitValues(env, obj, len, values);
			}
			else if (c == typeof(byte))
			{
				FillByteInitValues(env, obj, len, values);
			}
			else if (c == typeof(sbyte))
			{
				FillSByteInitValues(env, obj, len, values);
			}
			else if (c == typeof(short))
			{
				FillShortInitValues(env, obj, len, values);
			}
			else if (c == typeof(int))
			{
				FillIntegerInitValues(env, obj, len, values);
			}
			else if (c == typeof(long))
			{
				FillLongInitValues(env, obj, len, values);
			}
			else if (c == typeof(float))
			{
				FillFloatInitValues(env, obj, len, values);
			}
			else if (c == typeof(double))
			{
				FillDoubleInitValues(env, obj, len, values);
			}
			else if (c == typeof(decimal))
            {
				FillDecimalInitValues(env, obj, len, values);
			}
			else if (c == typeof(ushort))
			{
				FillUShortInitValues(env, obj, len, values);
			}
			else if (c == typeof(uint))
			{
				FillUIntegerInitValues(env, obj, len, values);
			}
			else if (c == typeof(ulong))
			{
				FillULongInitValues(env, obj, len, values);
			}
		}
		
		
		/// <summary>
		/// Uses a direct unboxing cast rather than Convert, so each value must be a boxed bool; any
		/// other type throws InvalidCastException.
		/// </summary>
		internal void  FillBooleanInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			bool[] initValues = (bool[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = (bool) value_Renamed.GetValue(env);
			}
		}
		
		/// <summary>
		/// Also a direct unboxing cast, so a boxed int such as 65 throws InvalidCastException
		/// instead of becoming a char.
		/// </summary>
		internal void  FillCharacterInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			char[] initValues = (char[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = (char) value_Renamed.GetValue(env);
			}
		}
		
		/// <summary>
		/// Convert.ToByte throws OverflowException outside 0 to 255, for example for 300, and that
		/// exception reaches the handler in GetValue.
		/// </summary>
		internal void  FillByteInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			byte[] initValues = (byte[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToByte(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Values outside -128 to 127 throw OverflowException.
		/// </summary>
		internal void  FillSByteInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			sbyte[] initValues = (sbyte[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToSByte(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Convert.ToInt16 rounds fractional values to the nearest even integer, so 2.5 becomes 2,
		/// and it throws outside -32768 to 32767.
		/// </summary>
		internal void  FillShortInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			short[] initValues = (short[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToInt16(value_Renamed.GetValue(env));
			}
		}
		

		/// <summary>
		/// Negative values such as -1 throw OverflowException rather than wrapping around.
		/// </summary>
		internal void  FillUShortInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			ushort[] initValues = (ushort[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToUInt16(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Convert.ToInt32 also accepts numeric strings, so "42" becomes 42, and a null result
		/// becomes 0.
		/// </summary>
		internal void  FillIntegerInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			int[] initValues = (int[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToInt32(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Negative values and values above uint.MaxValue throw OverflowException.
		/// </summary>
		internal void  FillUIntegerInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			uint[] initValues = (uint[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToUInt32(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Fractional values are rounded to the nearest even integer, so 3.5 becomes 4.
		/// </summary>
		internal void  FillLongInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			long[] initValues = (long[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToInt64(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Negative values such as -1L throw OverflowException.
		/// </summary>
		internal void  FillULongInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			ulong[] initValues = (ulong[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToUInt64(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Double results are narrowed, so precision beyond about seven significant digits is lost.
		/// </summary>
		internal void  FillFloatInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			float[] initValues = (float[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToSingle(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Integer results widen exactly up to 2^53; larger longs may round.
		/// </summary>
		internal void  FillDoubleInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			double[] initValues = (double[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToDouble(value_Renamed.GetValue(env));
			}
		}
		
		/// <summary>
		/// Convert.ToDecimal throws OverflowException for NaN, infinity, or doubles outside the
		/// decimal range.
		/// </summary>
		internal void  FillDecimalInitValues(IlrMatchContext env, System.Object obj, int len, System.Collections.IList values)
		{
			decimal[] initValues = (decimal[]) obj;
			IlrExecValue value_Renamed;
			for (int index = 0; index < len; index++)
			{
				value_Renamed = (IlrExecValue) values[index];
				initValues[index] = System.Convert.ToDecimal(value_Renamed.GetValue(env));
			}
		}
        /// <summary>
        /// Hands this node to the explorer's overload for its type.
        /// </summary>
        public override System.Object Explore(IlrExecValueExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
    }
}
