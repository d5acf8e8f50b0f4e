/*
 * Marks an n-ary tree as explicitly sequential. It holds no state of its own and only forwards
 * construction to IlrSEQNaryTree, so visitors tell it apart from other n-ary trees by its type
 * through Accept.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// Subclass of n-ary tree which represents explicitly sequentiality.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQSeq : IlrSEQNaryTree
	{

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQSeq()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQSeq(IlrSEQNaryTree tree):base (tree)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQSeq(IlrSEQNaryTree tree, int begin, int end):base (tree, begin, end)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQTreeVisitor visitor)
		{
			// Routes to the IlrSEQSeq overload, which the unifiers use to choose their sequence
			// cases.
			visitor.Visit(this);
		}
	}
}
