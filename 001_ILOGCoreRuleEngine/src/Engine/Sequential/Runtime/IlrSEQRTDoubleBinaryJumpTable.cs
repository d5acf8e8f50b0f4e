namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Double-based binary jump tables.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRTDoubleBinaryJumpTable
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDoubleBinaryJumpTable()
		{
			elements = null;
		}
		
		/// <summary> Constructs a jump table.</summary>
		/// <param name="size">The size of the jump table.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDoubleBinaryJumpTable(int size)
		{
			// Elements must be set in ascending value order before any lookup.
			elements = new IlrSEQRTDoubleBinaryJumpTable.Element[size];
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
		public IlrSEQRTDoubleBinaryJumpTable.Element Get(int index)
		{
			return elements[index];
		}
		
		/// <summary> Sets the element at a given index.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Set(int index, double value_ren, int address_0)
		{
			IlrSEQRTDoubleBinaryJumpTable.Element element = elements[index];
			if (element == null)
			{
				element = new IlrSEQRTDoubleBinaryJumpTable.Element(value_ren, address_0);
				elements[index] = element;
			}
			else
			{
				element.Set(value_ren, address_0);
			}
		}

        /// <summary> Returns the address in the jump table for a given double value.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetAddress(double value_ren)
		{
			return GetAddress(value_ren, 0, elements.Length);
		}
		
		/// <summary> Returns the address in the jump table for a given double value using
		/// a binary-based cut algorithm.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int GetAddress(double value_ren, int beginIndex, int endIndex)
		{
			// Empty range: value not present.
			if (beginIndex >= endIndex)
			{
				return - 1;
			}
			int index = beginIndex + ((endIndex - beginIndex) >> 1);
			IlrSEQRTDoubleBinaryJumpTable.Element element = elements[index];
			// This uses plain double comparisons. NaN is never equal to, less than or greater than
			// anything, so a NaN key always ends with -1.
			double condition = element.value_ren;
			// Equality is exact, so a value that differs only by rounding is not found.
			if (value_ren == condition)
			{
				return element.address;
			}
			else if (value_ren < condition)
			{
				return GetAddress(value_ren, beginIndex, index);
			}
			else
			{
				return GetAddress(value_ren, (index + 1), endIndex);
			}
		}
		
		/// <summary> Double jump table element class.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class Element
		{
			/// <summary>
			/// The default element has value 0 and address 0.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element():this(0, 0)
			{
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Element(double value_ren, int address_0)
			{
				this.value_ren = value_ren;
				this.address = address_0;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public void  Set(double value_ren, int address_0)
			{
				this.value_ren = value_ren;
				this.address = address_0;
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public double value_ren;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int address;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDoubleBinaryJumpTable.Element[] elements;
	}
}
