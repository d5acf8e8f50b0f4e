namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Decimal-based stack class.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRTDecimalStack:IlrSEQRTStack
	{
		/// <summary> Constructs a decimal stack.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDecimalStack()
		{
			// The starting capacity matches INITIAL_SIZE, 32.
			elements = new decimal[32];
		}
		
		/// <summary> Returns the element at the top of this decimal stack.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public decimal Top()
		{
			// On an empty stack this reads index -1 and throws.
			return elements[size - 1];
		}
		
		/// <summary> Sets the element at the top of this decimal stack.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Top(decimal element)
		{
			elements[size - 1] = element;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Push(decimal element)
		{
			// The size goes up first, and the array is checked against it. On the 33rd push the
			// array grows from 32 to 64, by GROWTH_SIZE.
			if (++size > elements.Length)
			{
				decimal[] dummyelements = new decimal[elements.Length + 32];
				System.Array.Copy((System.Array) elements, 0, (System.Array) dummyelements, 0, elements.Length);
				elements = dummyelements;
			}
			elements[size - 1] = element;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed override void  Pop()
		{
			// Nothing checks for an empty stack. Popping when size is 0 makes it -1, and later
			// accesses then fail.
			size--;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private decimal[] elements;
	}
}
