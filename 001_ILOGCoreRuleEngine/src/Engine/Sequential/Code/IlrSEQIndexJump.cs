/*
 * Defines a plain holder, not itself an IlrSEQCode, pairing a key object and its runtime value
 * with the code to branch to. Lookup jumps expose a list of these. The jump simplifier walks that
 * list by position and rewrites each entry's code through SetCode after collapsing jump chains.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQIndexJump
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object index;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Engine.Base.IlrRtValue indexValue;

		/// <summary>
		/// The destination for this entry. It may be null, in which case the simplifier pushes
		/// nothing for it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQCode code;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIndexJump()
			: this((object)null, (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)null, (IlrSEQCode)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIndexJump(object index_0, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue indexValue_1, IlrSEQCode code_2)
		{
			index = index_0;
			indexValue = indexValue_1;
			code = code_2;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetIndex()
		{
			return index;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIndex(object index_0)
		{
			index = index_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Engine.Base.IlrRtValue GetIndexValue()
		{
			return indexValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIndexValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue indexValue_0)
		{
			indexValue = indexValue_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQCode GetCode()
		{
			return code;
		}

		/// <summary>
		/// The simplifier calls this with the final non-IlrSEQJump code of a chain, so the stored
		/// code can change after construction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetCode(IlrSEQCode code_0)
		{
			code = code_0;
		}
	}
}
