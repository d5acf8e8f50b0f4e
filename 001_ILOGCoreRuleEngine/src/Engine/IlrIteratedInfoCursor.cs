/*
 * Marks a position in a linked list of info cells together with the recency of the info there, as
 * read through the owning observer's GetRecency. Set repositions it, PopInfo advances it and
 * SetEmpty clears it. ProcessRemoveInfo steps it past a removed info and raises
 * cellRemovalDetected, which stays raised until the next Set.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Engine {
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrIteratedInfoCursor {
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCell currentCell;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int currentRecency;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool cellRemovalDetected;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedDiscMemObserver obs;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrIteratedInfoCursor(IlrCell currentCell, int currentRecency, IlrIteratedDiscMemObserver obs) {
			this.currentCell = currentCell;
			this.currentRecency = currentRecency;
			this.obs = obs;
		}

		/// <summary>
		/// Copies the position and recency of another cursor and clears the removal flag.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Set(IlrIteratedInfoCursor c) {
			currentCell = c.currentCell;
			currentRecency = c.currentRecency;
			cellRemovalDetected = false;
		}
		
		/// <summary>
		/// Passing null empties the cursor but leaves the previous currentRecency in place.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Set(IlrCell cell) {
			currentCell = cell;
			cellRemovalDetected = false;
			if (cell != null) {
				currentRecency = (int) System.Convert.ToInt32(obs.GetRecency((IlrInfo) currentCell.value_ren, int.MinValue, false));
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ComputeRecency() {
			if (currentCell != null) {
				currentRecency = (int) System.Convert.ToInt32(obs.GetRecency((IlrInfo) currentCell.value_ren, int.MinValue, false));
			}
		}
		
		/// <summary>
		/// When the removed info is under the cursor, the cursor moves to the next cell and takes
		/// the removed info's recency. The flag is sticky, so later calls return true even for
		/// unrelated infos until Set is called.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessRemoveInfo(IlrInfo info, int infoRecency) {
			if (currentCell != null && info == currentCell.value_ren) {
				currentCell = currentCell.next;
				if (currentCell != null) {
					currentRecency = infoRecency;
				}
				cellRemovalDetected = true;
			}
			return cellRemovalDetected;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsEmpty() {
			return currentCell == null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetEmpty() {
			currentCell = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrInfo PeekInfo() {
			if (currentCell != null) {
				return (IlrInfo) currentCell.value_ren;
			}
			else {
				return null;
			}
		}
		
		/// <summary>
		/// Returns the current info and steps forward, reading the next info's recency; an empty
		/// cursor returns null and stays unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrInfo PopInfo() {
			IlrInfo result = null;
			if (currentCell != null) {
				result = (IlrInfo) currentCell.value_ren;
				currentCell = currentCell.next;
				if (currentCell != null) {
					currentRecency = (int) System.Convert.ToInt32(obs.GetRecency((IlrInfo) currentCell.value_ren, int.MinValue, false));
				}
			}
			return result;
		}
	}
}
