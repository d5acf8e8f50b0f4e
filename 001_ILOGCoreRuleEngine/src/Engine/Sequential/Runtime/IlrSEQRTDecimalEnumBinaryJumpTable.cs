/*
 * Finds the jump address for a decimal by binary search over groups. Each group holds its own set
 * of decimals, their min and max, and one address. A builder allocates the table with a fixed
 * group count, appends groups in order through Add, and fills each group with Element.Add, which
 * keeps min and max current. Lookup relies on the groups being stored in ascending order, with
 * ranges that do not overlap. Read and Write carry the whole table through a binary stream in the
 * same field order.
 */
using System.IO;
using ILOG.CoreRuleEngine.Jit;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Decimal-based enumeration jump tables.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRTDecimalEnumBinaryJumpTable
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDecimalEnumBinaryJumpTable()
		{
			elements = null;
			index = 0;
		}
		
		/// <summary> Constructs a jump table.</summary>
		/// <param name="size">The size of the jump table.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDecimalEnumBinaryJumpTable(int size)
		{
			elements = new IlrSEQRTDecimalEnumBinaryJumpTable.Element[size];
			index = 0;
		}
		
		/// <summary>
		/// Builds the table from a stream produced by Write. The private constructor only clears
		/// the fields before Read replaces the array.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDecimalEnumBinaryJumpTable(BinaryReader input):this()
		{
			Read(input);
		}
		
		/// <summary> Returns the size of this jump table.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Size()
		{
			return elements.Length;
		}
		
		/// <summary> Returns the element at a given index.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDecimalEnumBinaryJumpTable.Element Get(int index_0)
		{
			return elements[index_0];
		}
		
		/// <summary>
		/// Appends a group with room for size values at the next free slot. The returned element
		/// must then be filled through its own Add. Calling this more times than the table's
		/// allocated size runs past the array.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDecimalEnumBinaryJumpTable.Element Add(int size, int address_0)
		{
			IlrSEQRTDecimalEnumBinaryJumpTable.Element element = new IlrSEQRTDecimalEnumBinaryJumpTable.Element(size, address_0);
			elements[index++] = element;
			return element;
		}
		
		/// <summary> Returns the address in the jump table for a given decimal value.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetAddress(decimal value_ren)
		{
			return GetAddress(value_ren, 0, elements.Length);
		}
		
		/// <summary> Returns the address in the jump table for a given decimal value using
		/// a binary-based cut algorithm.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int GetAddress(decimal value_ren, int beginIndex, int endIndex)
		{
			if (beginIndex >= endIndex)
			{
				return - 1;
			}
			// This is the midpoint of the half-open range [beginIndex, endIndex); for example,
			// begin 0 and end 5 give 2. Each step drops the middle group and one side, so the
			// recursion depth grows with the logarithm of the group count.
			int index = beginIndex + ((endIndex - beginIndex) >> 1);
			IlrSEQRTDecimalEnumBinaryJumpTable.Element element = elements[index];
			if (element.Contains(value_ren))
			{
				return element.GetAddress();
			}
			// Tracing a group holding {2, 5, 9}: 5 matches through Contains; 1 is below min and
			// the search continues left; 12 is above max and it continues right; 7 lies between
			// min and max but is not a member.
			int condition = SolbevanJITCSharpComparator.Compare(value_ren, element.GetMin());
			if (condition < 0)
			{
				return GetAddress(value_ren, beginIndex, index);
			}
			else
			{
				condition = SolbevanJITCSharpComparator.Compare(value_ren, element.GetMax());
				if (condition > 0)
				{
					return GetAddress(value_ren, (index + 1), endIndex);
				}
				else
				{
					// A value inside this group's range but outside its set cannot belong to any
					// other group, because ranges do not overlap, so the search stops with -1.
					return - 1;
				}
			}
		}
		
		/// <summary>
		/// Replaces the array with as many groups as the leading count says, reading each through
		/// Element.Read. The append position in index is left unchanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Read(BinaryReader input)
		{
			int size = input.ReadInt32();
			elements = new IlrSEQRTDecimalEnumBinaryJumpTable.Element[size];
			for (int index = 0; index < size; index++)
			{
				IlrSEQRTDecimalEnumBinaryJumpTable.Element element = new IlrSEQRTDecimalEnumBinaryJumpTable.Element(input);
				elements[index] = element;
			}
		}
		
		/// <summary>
		/// Writes the group count and then each group, in the order Read expects. Every slot must
		/// hold a group.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Write(BinaryWriter output)
		{
			int size = elements.Length;
			output.Write(size);
			for (int index = 0; index < size; index++)
			{
				IlrSEQRTDecimalEnumBinaryJumpTable.Element element = elements[index];
				element.Write(output);
			}
		}
		
		/// <summary> IlrSEQRTDecimalEnumBinaryJumpTable element class.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class Element
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element():this(0, 0)
			{
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element(int size, int address_0)
			{
				// Allocates size value slots but leaves min and max unset; the first call to Add
				// sets them.
				values = new decimal[size];
				index = 0;
				address = address_0;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element(BinaryReader input):this()
			{
				Read(input);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int Size()
			{
				return values.Length;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public decimal Get(int index_0)
			{
				return values[index_0];
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public decimal GetMin()
			{
				return min;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public decimal GetMax()
			{
				return max;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int GetAddress()
			{
				return address;
			}
			
			/// <summary>
			/// Stores the value at the next slot and widens the bounds. The first value sets both
			/// min and max, so adding 5, 2, then 9 gives min 2 and max 9. Adding more values than
			/// the constructor's size runs past the array.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void  Add(decimal value_ren)
			{
				values[index++] = value_ren;
				if (index == 1)
				{
					min = value_ren;
					max = value_ren;
					return ;
				}
				int condition;
				condition = SolbevanJITCSharpComparator.Compare(value_ren, min);
				if (condition < 0)
				{
					min = value_ren;
				}
				condition = SolbevanJITCSharpComparator.Compare(value_ren, max);
				if (condition > 0)
				{
					max = value_ren;
				}
			}
			
			/// <summary>
			/// Two comparisons reject any value outside [min, max] before the loop scans every slot
			/// for an exact match. The scan runs from the end, but the order does not change the
			/// result.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public bool Contains(decimal value_ren)
			{
				int condition;
				condition = SolbevanJITCSharpComparator.Compare(value_ren, min);
				if (condition < 0)
				{
					return false;
				}
				condition = SolbevanJITCSharpComparator.Compare(value_ren, max);
				if (condition > 0)
				{
					return false;
				}
				int size = values.Length;
				for (int index_0 = size - 1; index_0 >= 0; index_0--)
				{
					condition = SolbevanJITCSharpComparator.Compare(value_ren, values[index_0]);
					if (condition == 0)
					{
						return true;
					}
				}
				return false;
			}
			
			/// <summary>
			/// The stream layout is: value count, the values, min, max, then address. Min and max
			/// are taken as stored rather than recomputed from the values.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void  Read(BinaryReader input)
			{
				int size = input.ReadInt32();
				values = new decimal[size];
				for (int i = 0; i < size; i++)
				{
					decimal value_Renamed = IlrSEQRTProgramData.ReadDecimal(input);
					values[i] = value_Renamed;
				}
				min = IlrSEQRTProgramData.ReadDecimal(input);
				max = IlrSEQRTProgramData.ReadDecimal(input);
				address = input.ReadInt32();
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void  Write(BinaryWriter output)
			{
				int size = values.Length;
				output.Write(size);
				for (int i = 0; i < size; i++)
				{
					decimal value_Renamed = values[i];
					IlrSEQRTProgramData.WriteDecimal(value_Renamed, output);
				}
				IlrSEQRTProgramData.WriteDecimal(min, output);
				IlrSEQRTProgramData.WriteDecimal(max, output);
				output.Write(address);
			}
			/// <summary>
			/// Member values of this group, compared for exact equality by Contains.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private decimal[] values;
			/// <summary>
			/// Next free slot for Add; it also tells Add whether the value is the first one.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private int index;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private decimal min;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private decimal max;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private int address;
		}
		/// <summary>
		/// Groups kept in ascending order of range, which the binary search depends on.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDecimalEnumBinaryJumpTable.Element[] elements;
		/// <summary>
		/// Next slot that the table's Add fills.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int index;
	}
}
