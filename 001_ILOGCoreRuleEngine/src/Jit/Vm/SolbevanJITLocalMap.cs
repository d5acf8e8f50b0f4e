
namespace ILOG.CoreRuleEngine.Jit.Vm
{
	/// <summary>
	/// This class defines a local frame mapper, which indicates all local variables
	/// defined in a scope.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class SolbevanJITLocalMap
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private SolbevanJITLocal local;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int size;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int index;

		/// <summary>
		/// Creates an empty local map.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private SolbevanJITLocalMap()
		{
			// Private constructor, so every map gets its values from the other constructors.
			this.local = null;
			this.size = 0;
			this.index = 0;
		}

		/// <summary>
		/// Creates a local map containing the name of the local at the position and its stack size.
		/// </summary>
		/// <param name="local">the local.</param>
		/// <param name="size">the stack size.</param>
		/// <param name="index">the index in the method's parameters table.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITLocalMap(SolbevanJITLocal local, int size, int index)
		{
			this.local = local;
			this.size = size;
			this.index = index;
		}

		/// <summary>
		/// Creates a local map containing the stack size of the local at the position.
		/// </summary>
		/// <param name="size">the stack size.</param>
		/// <param name="index">the index in the method's parameters table.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITLocalMap(int size, int index)
		{
			// Holds slots only; callers reading GetLocal must handle the null.
			this.local = null;
			this.size = size;
			this.index = index;
		}

		
		/// <summary>
		/// Returns the local stored.
		/// </summary>
		/// <returns>the local.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITLocal GetLocal()
		{
			return this.local;
		}

		/// <summary>
		/// Returns the stack size of the local.
		/// </summary>
		/// <returns>the stack size.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int GetSize()
		{
			return this.size;
		}

		/// <summary>
		/// Returns the local's index in the method's parameters table.
		/// </summary>
		/// <returns>the index in the parameters table.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int GetIndex()
		{
			// This is the starting slot handed out by the frame mapper's PushLocal, not a position
			// in a list.
			return this.index;
		}
	}
}
