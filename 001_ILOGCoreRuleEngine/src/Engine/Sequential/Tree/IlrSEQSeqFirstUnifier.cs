/*
 * Unifies an arbitrary first tree with a sequence tree by dispatching on the first tree's node
 * type. UnifySeq parks the sequence in the second field and calls Accept on the first tree. The
 * matching Visit overload then writes result through one inherited helper: UnifySeqSeq for a
 * sequence, UnifyRandSeq for an IlrSEQRand, UnifyUnif for an IlrSEQUnif, and UnifyNotSeqNorRandSeq
 * for every other node kind handled here. UnifySeq returns result afterwards, so the Visit call
 * must come before the read.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// Specialized visitor who unify the first tree of a sequential tree. This visitor
	/// is used in the <tt>IlrSEQTreeUnifier</tt>.
	///@see ILOG.CoreRuleEngine.Engine.Sequential.Tree.IlrSEQTreeUnifier
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQSeqFirstUnifier : IlrSEQSeqOrRandUnifier
	{
		/// <summary>
		/// Holds the sequence operand of the call in progress; the Visit overloads read it because
		/// Accept hands over only the first tree.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQSeq second;
		/// <summary>
		/// Output slot that each Visit overload writes and UnifySeq reads right after Accept
		/// returns; unlike second, it is not restored when a call ends.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;
		
		/// <summary>
		/// Chains to the public constructor with no main unifier, so both fields start out null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQSeqFirstUnifier():this((IlrSEQTreeUnifier) null)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQSeqFirstUnifier(IlrSEQTreeUnifier mainUnifier):base (mainUnifier)
		{
			second = null;
			result = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override IlrSEQTree UnifySeq(IlrSEQTree first, IlrSEQSeq second_0)
		{
			// Saving the previous operand and restoring it in finally lets a nested UnifySeq on
			// this same instance leave the outer call's second intact, even when the nested call
			// throws.
			IlrSEQSeq saved = second;
			try
			{
				second = second_0;
				// Dispatches on first's runtime type; for example, an IlrSEQIfTest lands in
				// Visit(IlrSEQIfTest), and result becomes UnifyNotSeqNorRandSeq(first, second).
				first.Accept(this);
			}
			finally
			{
				second = saved;
			}
			// Nested calls also write result, but the outer Visit assigns its own value after its
			// helper returns, so the value read here belongs to this call.
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryForeach first)
		{
			// Every node kind from here down to IlrSEQSubRoutine takes the same case: the first
			// tree is neither a sequence nor a random tree.
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryAdd first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreForeach first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQLoadValue first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueForeach first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreCollect first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryCollect first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueCollect first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQCollectorAdd first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreFind first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryFind first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueFind first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQFound first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfFound first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfNull first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfTest first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQDisjTests first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfType first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQDisjTypes first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQAction first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMapTuple first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQCall first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQSubRoutine first)
		{
			result = UnifyNotSeqNorRandSeq(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQSeq first)
		{
			// Both operands are sequences, so the sequence-with-sequence helper is used.
			result = UnifySeqSeq(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQRand first)
		{
			// The first operand is an IlrSEQRand and the second is a sequence, matching the
			// helper's argument order.
			result = UnifyRandSeq(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQUnif first)
		{
			// An IlrSEQUnif first operand always goes to UnifyUnif, with the sequence passed as
			// its second argument.
			result = UnifyUnif(first, second);
		}
	}
}
