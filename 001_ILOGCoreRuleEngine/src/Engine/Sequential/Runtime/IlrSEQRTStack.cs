namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Stack base class.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrSEQRTStack
	{
		/// <summary> Stack initial size.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const int INITIAL_SIZE = 32;
		/// <summary> Stack growth size.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const int GROWTH_SIZE = 32;
		/// <summary> Stack size.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal int size;
		
		/// <summary> Constructs a stack.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrSEQRTStack()
		{
			// size is the count of live entries; the top entry is at index size - 1.
			size = 0;
		}
		
		/// <summary> Returns the size of this stack.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Size()
		{
			return size;
		}
		
		/// <summary> Pops a value from the stack.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract void  Pop();
		
		/// <summary> Clears the stack.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void  Clear()
		{
			// Only the count is reset. The old values stay in the subclass array until they are
			// written over.
			size = 0;
		}
	}
}
