using ArrayList = System.Collections.ArrayList;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
	/// <summary>
	/// This class defines a frame mapper, which indicates all local variables
	/// defined in a method frame.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITFrameMapper
	{
		/// <summary>
		/// Stack of scopes, innermost last; the bottom scope is pushed by the constructor and
		/// Clear, so it is never empty after them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList scopeMaps;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int localCount;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int index;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int size;

		/// <summary>
		/// Creates a reference frame mapper with a bottom scope.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITFrameMapper()
		{
			this.scopeMaps = new ArrayList();
			this.localCount = 0;
			this.index = 0;
			this.size = 0;
			// Starts with one scope so PushLocal always has a current scope to add to.
			PushScope();
		}

		/// <summary>
		/// Clears the frameMapper's state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Clear()
		{
			Collections.Clear(this.scopeMaps);
			this.localCount = 0;
			this.index = 0;
			this.size = 0;
			// Clearing removes the bottom scope too, so a fresh one is pushed back.
			PushScope();
		}

		/// <summary>
		/// Returns the current stack index of the frame mapping.
		/// </summary>
		/// <returns> the current stack index.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStackIndex()
		{
			return this.index;
		}

		/// <summary>
		/// Returns the frame size. It actually returns the "higher" declared index plus its
		/// stack size if it is a Long or Double.
		/// </summary>
		/// <returns>the frame size, as it is in use.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStackSize()
		{
			return this.size;
		}

		/// <summary>
		/// Pushes a new scope depth level.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PushScope()
		{
			SolbevanJITLocalScopeMap scope = new SolbevanJITLocalScopeMap();
			scopeMaps.Add(scope);
		}

		/// <summary>
		/// Pushes a local variable at the specified position.
		/// </summary>
		/// <param name="stackSize">the stack's size to push.</param>
		/// <returns>the stack's last position.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int PushLocal(int stackSize)
		{
			int pos = this.index;
			int count = this.scopeMaps.Count;
			// Locals always go into the innermost scope.
			SolbevanJITLocalScopeMap scope = (SolbevanJITLocalScopeMap) scopeMaps[count - 1];
			// No local object is kept here, so GetLocalAt returns null for this slot.
			SolbevanJITLocalMap map = new SolbevanJITLocalMap(stackSize, pos);
			scope.PushLocalMap(map);
			// For example, pushing sizes 1, 2 and 1 returns positions 0, 1 and 3, and leaves index
			// 4.
			this.index += stackSize;

			if (this.index > this.size)
			{
				this.size = this.index;
			}

			this.localCount++;

			return pos;
		}


		/// <summary>
		/// Pushes a local variable at the specified position.
		/// </summary>
		/// <param name="local">the SolbevanJITLocal to push.</param>
		/// <returns>the stack's last position.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int PushLocal(SolbevanJITLocal local)
		{
			int pos = this.index;
			SolbevanJITType type = local.GetType();
			// The slot count comes from the local's type, such as 2 for Long or Double.
			int stack = type.GetStackSize();
			int count = this.scopeMaps.Count;
			SolbevanJITLocalScopeMap scope = (SolbevanJITLocalScopeMap) scopeMaps[count - 1];
			SolbevanJITLocalMap map = new SolbevanJITLocalMap(local, stack, pos);
			scope.PushLocalMap(map);
			this.index += stack;

			if (this.index > this.size)
			{
				this.size = this.index;
			}

			this.localCount++;

			return pos;
		}
		
		
		/// <summary>
		/// Returns the local variables count at the whole frame.
		/// </summary>
		/// <returns>the variables count at the whole frame.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetLocalCount()
		{
			return this.localCount;
		}
		
		/// <summary>
		/// Returns the variable stored at the specified position. But the variable may be referred
		/// by the next index if the variable is Long or Double. Only while using the SolbevanJITAssembler,
		/// the "stkxxx_var" variables can be null. The FrameMapper doesn't know the type of the variables
		/// when stacking them.
		/// </summary>
		/// <param name="index">the index from where the variable is required.</param>
		/// <returns>the variable from the frame.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLocal GetLocalAt(int index)
		{
			// The index counts locals across scopes, bottom first, not stack slots; for example,
			// with scopes of 2 and 3 locals, index 3 is the second local of the inner scope.
			for (int i = this.scopeMaps.Count, j = 0; j < i; j++)
			{
				SolbevanJITLocalScopeMap scope = (SolbevanJITLocalScopeMap) scopeMaps[j];
				int count = scope.GetLocalMapCount();

				if (count <= index)
				{
					index = index - count;
					continue;
				}

				SolbevanJITLocalMap map = scope.GetLocalMapAt(index);
				SolbevanJITLocal local = map.GetLocal();

				return local;
			}

			// Null when the index is past the last local.
			return null;
		}

		/// <summary>
		/// Returns the variable index stored in the SolbevanJITFrameMapper scopes table.
		/// </summary>
		/// <param name="local">the local to found.</param>
		/// <returns>its declared position.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetLocalIndex(SolbevanJITLocal local)
		{
			int count = scopeMaps.Count;

			// Searches from the innermost scope and latest local, so a shadowing local is found
			// first.
			for (int j = count - 1; j >= 0; j--)
			{
				SolbevanJITLocalScopeMap scope = (SolbevanJITLocalScopeMap) scopeMaps[j];
				int mapsCount = scope.GetLocalMapCount();

				for (int j2 = mapsCount - 1; j2 >= 0; j2--)
				{
					SolbevanJITLocalMap map = scope.GetLocalMapAt(j2);
					SolbevanJITLocal localCompared = map.GetLocal();

					if ((localCompared != null) && localCompared.Equals(local))
					{
						int index = map.GetIndex();

						return index;
					}
				}
			}

			// -1 when the local is not in any open scope.
			return -1;
		}

		
				/// <summary>
		/// Returns the count of local variables for the current scope.
		/// </summary>
		/// <returns>the count.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetScopeLocalCount()
		{
			int count = this.scopeMaps.Count;
			SolbevanJITLocalScopeMap scope = (SolbevanJITLocalScopeMap) scopeMaps[count - 1];
			int localCount = scope.GetLocalMapCount();

			return localCount;
		}
		
		/// <summary>
		/// Returns the local variable stored at the specified index in the current scope.
		/// </summary>
		/// <param name="index">the index where the variable must be stored.</param>
		/// <returns>the variable stored.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLocal GetScopeLocalAt(int index)
		{
			int count = this.scopeMaps.Count;
			SolbevanJITLocalScopeMap scope = (SolbevanJITLocalScopeMap) scopeMaps[count - 1];
			SolbevanJITLocalMap map = scope.GetLocalMapAt(index);
			SolbevanJITLocal localVariable = map.GetLocal();

			return localVariable;
		}

		/// <summary>
		/// Pops the local variable at the top of the stack. The details about
		/// the localVariable will return as well: its declared type, its size for
		/// the stack and its declared index.
		/// 
		/// </summary>
		/// <returns>the local variable and its details.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLocal PopLocal()
		{
			int count = this.scopeMaps.Count;
			SolbevanJITLocalScopeMap scope = (SolbevanJITLocalScopeMap) scopeMaps[count - 1];
			SolbevanJITLocalMap map = scope.PopLocalMap();
			int size = map.GetSize();
			SolbevanJITLocal var = map.GetLocal();

			// Size is not lowered, so the frame keeps its maximum.
			this.index -= size;
			this.localCount--;

			return var;
		}

		/// <summary>
		/// Pops the local variables at the same scope depth.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PopScope()
		{
			int count = this.scopeMaps.Count;
			SolbevanJITLocalScopeMap scopeMap = (SolbevanJITLocalScopeMap) scopeMaps[count - 1];
			int localsCount = scopeMap.GetLocalMapCount();
			
			// Fixed count: each PopLocalMap shortens the list.
			for (int i = 0; i < localsCount; i++)
			{
				SolbevanJITLocalMap map = scopeMap.PopLocalMap();
				int size = map.GetSize();

				this.index -= size;
			}

			this.localCount -= localsCount;
			// Removes the scope itself; popping the bottom scope leaves none, and later pushes
			// then fail on index -1.
			scopeMaps.RemoveAt(count - 1);
		}
	}
}
