/*
 * Finds the jump address for a decimal by binary search over intervals. Each interval has a min, a
 * max, a flag per bound saying whether that bound is open or closed, and an address. A builder
 * allocates the table with a fixed size and fills every slot through Set. The slots must be in
 * ascending order of interval with no overlap, because the lookup steers by that order. The search
 * returns the address of the interval whose Contains accepts the value, or -1 if none does.
 */
using ILOG.CoreRuleEngine.Jit;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Decimal-based min/max binary jump tables.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRTDecimalMinMaxBinaryJumpTable
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDecimalMinMaxBinaryJumpTable()
		{
			elements = null;
		}
		
		/// <summary> Constructs a jump table.</summary>
		/// <param name="size">The size of the jump table.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDecimalMinMaxBinaryJumpTable(int size)
		{
			elements = new IlrSEQRTDecimalMinMaxBinaryJumpTable.Element[size];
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
		public IlrSEQRTDecimalMinMaxBinaryJumpTable.Element Get(int index)
		{
			return elements[index];
		}
		
		/// <summary> Sets the element at a given index.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Set(int index, bool minOpen, decimal min_0, decimal max_1, bool maxOpen, int address_2)
		{
			// An existing element is updated in place, so Element objects handed out earlier by
			// Get see the new bounds and address.
			IlrSEQRTDecimalMinMaxBinaryJumpTable.Element element = elements[index];
			if (element == null)
			{
				element = new IlrSEQRTDecimalMinMaxBinaryJumpTable.Element(minOpen, min_0, max_1, maxOpen, address_2);
				elements[index] = element;
			}
			else
			{
				element.Set(minOpen, min_0, max_1, maxOpen, address_2);
			}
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
				// An empty range means no interval on the search path holds the value; -1 is the
				// not-found address.
				return - 1;
			}
			// Midpoint of the half-open range; for example, begin 2 and end 7 give 4. Every slot
			// visited must already be filled through Set.
			int index = beginIndex + ((endIndex - beginIndex) >> 1);
			IlrSEQRTDecimalMinMaxBinaryJumpTable.Element element = elements[index];
			if (element.Contains(value_ren))
			{
				return element.address;
			}
			// A value at or below min goes left. For an interval (3, 7] with an open min, 3 fails
			// Contains and moves to the lower half, where an interval ending at 3 can hold it. A
			// value of 8 goes right.
			int condition = SolbevanJITCSharpComparator.Compare(value_ren, element.min);
			if (condition <= 0)
			{
				return GetAddress(value_ren, beginIndex, index);
			}
			else
			{
				return GetAddress(value_ren, (index + 1), endIndex);
			}
		}
		
		/// <summary> The jump table element class.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class Element:IlrSEQRTMinMaxInterval
		{
			/// <summary>
			/// Leaves both bounds closed and min, max and address at zero until Set fills them.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element()
			{
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element(bool minOpen, decimal min_0, decimal max_1, bool maxOpen, int address_2):base(minOpen, maxOpen)
			{
				min = min_0;
				max = max_1;
				address = address_2;
			}
			
			/// <summary>
			/// Replaces the bound flags through the base class, then the limits and the address, so
			/// all five values change together.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void  Set(bool minOpen, decimal min_0, decimal max_1, bool maxOpen, int address_2)
			{
				SetLimits(minOpen, maxOpen);
				this.min = min_0;
				this.max = max_1;
				this.address = address_2;
			}
			
			/// <summary>
			/// Each bound is tested by its own flag. An open min needs value &gt; min and a closed
			/// one value &gt;= min; an open max needs value &lt; max and a closed one value &lt;=
			/// max. For [1, 5), 1 is inside and 5 is outside.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public bool Contains(decimal value_ren)
			{
				if (minOpen)
				{
					if (maxOpen)
					{
						return SolbevanJITCSharpComparator.Compare(value_ren, min) > 0 && SolbevanJITCSharpComparator.Compare(value_ren, max) < 0;
					}
					else
					{
						return SolbevanJITCSharpComparator.Compare(value_ren, min) > 0 && !(SolbevanJITCSharpComparator.Compare(value_ren, max) > 0);
					}
				}
				else
				{
					if (maxOpen)
					{
						return SolbevanJITCSharpComparator.Compare(value_ren, min) >= 0 && SolbevanJITCSharpComparator.Compare(value_ren, max) < 0;
					}
					else
					{
						return SolbevanJITCSharpComparator.Compare(value_ren, min) >= 0 && !(SolbevanJITCSharpComparator.Compare(value_ren, max) > 0);
					}
				}
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public decimal min;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public decimal max;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int address;
		}
		/// <summary>
		/// Intervals in ascending, non-overlapping order; GetAddress reads the element at each
		/// midpoint.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDecimalMinMaxBinaryJumpTable.Element[] elements;
	}
}
