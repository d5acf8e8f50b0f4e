using ILOG.CoreRuleEngine.Jit;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Decimal-based binary jump tables.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRTDecimalBinaryJumpTable
	{
		/// <summary>
		/// Used only by the runtime, which fills the elements later.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDecimalBinaryJumpTable()
		{
			elements = null;
		}
		
		/// <summary> Constructs a jump table.</summary>
		/// <param name="size">The size of the jump table.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDecimalBinaryJumpTable(int size)
		{
			elements = new IlrSEQRTDecimalBinaryJumpTable.Element[size];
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
		public IlrSEQRTDecimalBinaryJumpTable.Element Get(int index)
		{
			return elements[index];
		}
		
		/// <summary> Sets the element at a given index.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Set(int index, decimal value_ren, int address_0)
		{
			IlrSEQRTDecimalBinaryJumpTable.Element element = elements[index];
			if (element == null)
			{
				element = new IlrSEQRTDecimalBinaryJumpTable.Element(value_ren, address_0);
				elements[index] = element;
			}
			else
			{
				element.Set(value_ren, address_0);
			}
		}
		
		/// <summary> Returns the address in the jump table for a given decimal value.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetAddress(decimal value_ren)
		{
			// Every slot must be set and sorted in ascending value order for the binary search to
			// be correct; a null slot would throw when the search reaches it.
			return GetAddress(value_ren, 0, elements.Length);
		}
		
		/// <summary> Returns the address in the jump table for a given decimal value using
		/// a binary-based cut algorithm.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int GetAddress(decimal value_ren, int beginIndex, int endIndex)
		{
			// An empty range means the value is not present, so the search returns -1.
			if (beginIndex >= endIndex)
			{
				return - 1;
			}
			// Midpoint of the half-open range [beginIndex, endIndex); for begin 0 and end 5 it
			// gives 2. Written this way so the sum cannot overflow.
			int index = beginIndex + ((endIndex - beginIndex) >> 1);
			IlrSEQRTDecimalBinaryJumpTable.Element element = elements[index];
			// Values are compared through the comparator rather than with ==, so equality follows
			// its rules.
			int condition = SolbevanJITCSharpComparator.Compare(value_ren, element.value_ren);
			if (condition == 0)
			{
				return element.address;
			}
			else if (condition < 0)
			{
				// The upper bound is exclusive, so index itself is left out of the next search.
				return GetAddress(value_ren, beginIndex, index);
			}
			else
			{
				return GetAddress(value_ren, (index + 1), endIndex);
			}
		}
		
		/// <summary> Decimal jump table element class.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class Element
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element()
			{
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element(decimal value_ren, int address_0)
			{
				this.value_ren = value_ren;
				this.address = address_0;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void Set(decimal value_ren, int address_0)
			{
				this.value_ren = value_ren;
				this.address = address_0;
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public decimal value_ren;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int address;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDecimalBinaryJumpTable.Element[] elements;
	}
}
