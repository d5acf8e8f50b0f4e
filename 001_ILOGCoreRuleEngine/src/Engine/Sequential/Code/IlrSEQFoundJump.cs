/*
 * Defines a conditional jump that adds an int index to the positive flag, target and next code of
 * IlrSEQConditionalJump. The jump simplifier handles it like other single jumps: it collapses the
 * target through IlrSEQJump chains and keeps both the target and the next code reachable.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQFoundJump : IlrSEQConditionalJump
	{
		/// <summary>
		/// Defaults to -1 through the parameterless constructor. It is not read by the simplifier.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int index;

		/// <summary>
		/// Gives index -1, positive false and null target and next codes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQFoundJump()
			: this(-1, false)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQFoundJump(int index_0, bool positive)
			: this(index_0, positive, (IlrSEQCode)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQFoundJump(int index_0, bool positive, IlrSEQCode targetCode)
			: this(index_0, positive, targetCode, (IlrSEQCode)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQFoundJump(int index_0, bool positive, IlrSEQCode targetCode, IlrSEQCode nextCode)
			: base(positive, targetCode, nextCode)
		{
			index = index_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndex()
		{
			return index;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIndex(int index_0)
		{
			index = index_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
