namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Decimal-based indexed jump tables.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRTDecimalJumpTable:IlrSEQRTIndexedJumpTable
	{
		/// <summary>
		/// Leaves addresses null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTDecimalJumpTable()
		{
		}
		
		/// <summary> Constructs a jump table.</summary>
		/// <param name="offset">The lower value of the values interval in the jump table.
		/// </param>
		/// <param name="size">The size of the interval in the jump table.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTDecimalJumpTable(decimal offset_0, int size):base(size)
		{
			offset = offset_0;
		}
		
		/// <summary> Returns the jump table offset.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public decimal GetOffset()
		{
			return offset;
		}
		
		/// <summary> Returns the address in the jump table for a given decimal value.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetAddress(decimal value)
		{
			// The value maps to slot value - offset. For example, offset 10 and value 13 give slot
			// 3.
			decimal index = value - offset;
			// A value outside [offset, offset + size) gives -1.
			if (index >= 0 && index < addresses.Length)
			{
				// The cast truncates a fractional index, so for offset 10, values 13 and 13.7 both
				// reach slot 3.
				return addresses[(int) index];
			}
			else
			{
				return - 1;
			}
		}
		
		/// <summary> The lower bound of the jump table.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private decimal offset;
	}
}
