/*
 * A store-foreach node in the sequential tree, built from an index, a reflected type and a body
 * through its base class. Its Accept dispatches to the visitor's Visit(IlrSEQStoreForeach)
 * overload.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQStoreForeach : IlrSEQStoreLoopTree
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreForeach() : this(-1, null, null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreForeach(int index, IlrReflectClass type, IlrSEQTree body) : base(index, type, body)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQTreeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
