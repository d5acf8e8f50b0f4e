using ArrayList = System.Collections.ArrayList;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
	/// <summary>
	/// This class defines a scoped map containing all scopes where variables have their name and
	/// size for the stack defined.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class SolbevanJITLocalScopeMap
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList localMaps;

		/// <summary>
		/// Builds a scoped map with a bottom scope.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITLocalScopeMap()
		{
			this.localMaps = new ArrayList();
		}

		/// <summary>
		/// Returns the count of local variables in this scope.
		/// </summary>
		/// <returns>the local variables count.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int GetLocalMapCount()
		{
			return this.localMaps.Count;
		}

/// <summary>
		/// Returns the local variable stored at the specified index.
		/// </summary>
		/// <param name="index">the index where the variable was stored.</param>
		/// <returns>the local variable.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITLocalMap GetLocalMapAt(int index)
		{
			// Index is a position in this scope, 0 is the first pushed; out of range throws.
			return (SolbevanJITLocalMap) this.localMaps[index];
		}

		/// <summary>
		/// Pushes the local in the map.
		/// </summary>
		/// <param name="map">the frame's local.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void PushLocalMap(SolbevanJITLocalMap map)
		{
			// Appends, so locals keep declaration order.
			Collections.Add(this.localMaps, map);
		}

		/// <summary>
		/// Pops the local in the map.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal SolbevanJITLocalMap PopLocalMap()
		{
			// Removes and returns the last entry; an empty scope makes the index -1 and throws.
			return (SolbevanJITLocalMap)Collections.RemoveAt(this.localMaps, this.localMaps.Count - 1);
		}
	}
}
