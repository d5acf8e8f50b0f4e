namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Indexed-based jump tables.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrSEQRTIndexedJumpTable
	{
		/// <summary>
		/// Sets no address array; the subclass or the caller must supply one before use.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrSEQRTIndexedJumpTable()
		{
			addresses = null;
		}
		
		/// <summary> Constructs a jump table.</summary>
		/// <param name="size">The size of the jump table.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrSEQRTIndexedJumpTable(int size)
		{
			// Every slot starts at address 0, not -1, so an index that is never set jumps to
			// address 0.
			addresses = new int[size];
		}
		
		/// <summary> Returns the size of this jump table.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Size()
		{
			return addresses.Length;
		}
		
		/// <summary> Returns the element at a given index.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Get(int index)
		{
			return addresses[index];
		}
		
		/// <summary> Sets the element at a given index.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Set(int index, int address)
		{
			// The index must lie in [0, Size()); nothing else is checked.
			addresses[index] = address;
		}
		
		/// <summary> The jump table address array.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal int[] addresses;
	}
}
