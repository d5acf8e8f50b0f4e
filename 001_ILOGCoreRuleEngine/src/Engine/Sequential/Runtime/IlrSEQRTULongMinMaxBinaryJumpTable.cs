using System.ComponentModel;
using ILOG.CoreRuleEngine.Jit;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQRTULongMinMaxBinaryJumpTable
	{
	    [EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class Element : IlrSEQRTMinMaxInterval
		{
		    [EditorBrowsable(EditorBrowsableState.Never)]
			public ulong min;
		    [EditorBrowsable(EditorBrowsableState.Never)]
			public ulong max;
		    [EditorBrowsable(EditorBrowsableState.Never)]
			public int address;
	
		    [EditorBrowsable(EditorBrowsableState.Never)]
			public Element()
		        : base()
		    {}
		    
			[EditorBrowsable(EditorBrowsableState.Never)]
			public Element(bool minOpen, ulong min_0, ulong max_1, bool maxOpen, int address_2)
                : base(minOpen, maxOpen)
		    {
				min = min_0;
				max = max_1;
				address = address_2;
			}
		    
			/// <summary>
			/// Set up this binary interval.
			/// </summary>
			/// <param name="minOpen"> is true if the lower bound is open, the lower bound
			///    is excluded from the interval. </param>
			/// <param name="min_0"> is the lower bound of the interval. </param>
			/// <param name="max_1"> is the upper bound of the interval. </param>
			/// <param name="maxOpen"> is true if the upper bound is open, the upper bound
			///    is excluded from the interval. </param>
			/// <param name="address_2"> is the address associated with the interval. </param>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Set(bool minOpen, ulong min_0, ulong max_1, bool maxOpen, 
				int address_2)
            {
                SetLimits(minOpen, maxOpen);
				min = min_0;
				max = max_1;
				address = address_2;
			}
		    
			/// <summary>
			/// Tells if a given value is contained in this binary interval.
			/// </summary>
			/// <param name="value_ren"> is the value being tested. </param>
			/// <returns> true if the value is contained in this binary interval. </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool Contains(ulong value_ren)
			{
				// Four cases, one per combination of open and closed bounds: an open bound uses a
				// strict comparison and a closed bound admits equality.
				if (minOpen) {
				    if (maxOpen) {
						return SolbevanJITCSharpComparator.Compare(value_ren, min) > 0
						       && SolbevanJITCSharpComparator.Compare(value_ren, max) < 0;
				    }
					return SolbevanJITCSharpComparator.Compare(value_ren, min) > 0
                           && !(SolbevanJITCSharpComparator.Compare(value_ren, max) > 0);
				}
			    if (maxOpen) {
					return SolbevanJITCSharpComparator.Compare(value_ren, min) >= 0
						   && SolbevanJITCSharpComparator.Compare(value_ren, max) < 0;
				}
			    	return SolbevanJITCSharpComparator.Compare(value_ren, min) >= 0
					       && !(SolbevanJITCSharpComparator.Compare(value_ren, max) > 0);
			}
		}

		/// <summary>
		/// The elements of this jump table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Element[] elements;
	
		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQRTULongMinMaxBinaryJumpTable()
		{}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRTULongMinMaxBinaryJumpTable(int size)
		{
			// Every slot starts null and has to be filled through Set before GetAddress reaches
			// it, or the lookup fails on a null element.
			elements = new Element[size];
		}
		
		/// <summary>
		/// Returns the number of elements of this jump table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Size()
		{
			return elements.Length;
		}
		
		/// <summary>
		/// Returns the element at the specified index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Element Get(int index)
		{
			return elements[index];
		}
		
		/// <summary>
		/// Sets up the element at the specified index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Set(int index, bool minOpen, ulong min_0, ulong max_1, bool maxOpen, 
			int address_2)
		{
			// An element already in the slot is reused in place rather than replaced, so callers
			// holding it through Get see the new bounds.
			Element element = elements[index];
			if (element != null) {
				element.Set(minOpen, min_0, max_1, maxOpen, address_2);
				return;
			}
			elements[index] = new Element(minOpen, min_0, max_1, maxOpen, address_2);
		}
		
		/// <summary>
		/// Returns the address corresponding to the specified value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetAddress(ulong value_ren)
		{
			// Searches the whole table; the result is -1 when no interval contains the value,
			// including when the table is empty.
			return GetAddress(value_ren, 0, elements.Length);
		}
		
		/// <summary>
		/// Returns the address corresponding to the specified value in the specified
		/// range.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetAddress(ulong value_ren, int beginIndex, int endIndex)
		{
			// An empty half-open range [beginIndex, endIndex) means the value falls in no
			// interval.
			if (beginIndex >= endIndex) {
			    return-1;
			}
		    // Computing the midpoint from the difference keeps the sum from overflowing int; for
		    // example, begin 4 and end 9 give index 6.
		    int index = beginIndex + ((endIndex - beginIndex) >> 1);
			Element element = elements[index];
			if (element.Contains(value_ren)) {
			    return element.address;
			}
		    // A value at or below this element's lower bound can only lie in an earlier element,
		    // so the search goes left, excluding index; otherwise it goes right from index + 1.
		    int comparison = SolbevanJITCSharpComparator.Compare(value_ren, element.min);
		    if (comparison <= 0) {
                return GetAddress(value_ren, beginIndex, index);
		    }
		    return GetAddress(value_ren, index + 1, endIndex);
		}
	}
}
