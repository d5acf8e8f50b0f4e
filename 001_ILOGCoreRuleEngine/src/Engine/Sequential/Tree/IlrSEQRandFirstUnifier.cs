/*
 * Unifies any tree with a rand tree by double dispatch. UnifyRand stores the rand in a field and
 * asks the first tree to accept this visitor. The Visit overload chosen by that tree's node type
 * calls the matching helper inherited from IlrSEQSeqOrRandUnifier and leaves its answer in a
 * field, which UnifyRand then returns. Seq and rand first trees get structural merges, unif trees
 * go to UnifyUnif, and every other node kind shares one path.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// This class represents an unifier of trees where the first tree to unify is a rand tree.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQRandFirstUnifier : IlrSEQSeqOrRandUnifier
	{
		/// <summary>
		/// The rand of the UnifyRand call in progress, used as the right-hand operand by every
		/// Visit overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQRand second;

		/// <summary>
		/// Written by whichever Visit overload runs, then returned by UnifyRand.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQRandFirstUnifier() : this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRandFirstUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
		{
			second = null;
			result = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override IlrSEQTree UnifyRand(IlrSEQTree first, IlrSEQRand second)
		{
			// Saving and restoring the field lets calls nest. If unifying the children re-enters
			// UnifyRand on this instance, the outer rand is back in place once the inner call
			// returns or throws.
			IlrSEQRand old = this.second;
			try
			{
				this.second = second;
				first.Accept(this);
			}
			finally
			{
				this.second = old;
			}
			// Each Visit overload assigns result only after its helper returns. Any value a nested
			// call left there has therefore already been replaced by this call's answer.
			return result;
		}

		/// <summary>
		/// This overload and the ones below it, up to IlrSEQSubRoutine, all go to
		/// UnifyNotSeqNorRandRand. An empty rand returns first unchanged, a single alternative e
		/// gives Unify(first, e), and two or more alternatives go to UnifyUnrelated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryForeach first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryAdd first)
		{
			result = UnifyNotSeqNorRandRand(first, second);   
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreForeach first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQLoadValue first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueForeach first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreCollect first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryCollect first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueCollect first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQCollectorAdd first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreFind first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryFind first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueFind first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQFound first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfFound first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfNull first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfTest first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQDisjTests first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfType first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQDisjTypes first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQAction first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMapTuple first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQCall first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQSubRoutine first)
		{
			result = UnifyNotSeqNorRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQSeq first)
		{
			// UnifySeqRand keeps all but the last seq element and unifies that element with the
			// best-ranked rand alternative, then appends a new rand of the remaining alternatives.
			// Example: seq [a, b, c] and rand {x, y, z} with y best give [a, b, Unify(c, y), {x,
			// z}]. When nothing unifies, the result is [a, b, c, {x, y, z}].
			result = UnifySeqRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQRand first)
		{
			// UnifyRandRand starts from a copy of first's alternatives and merges each alternative
			// of the stored rand into the best unifiable one, appending it when none unify. An
			// empty operand yields the other operand.
			result = UnifyRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQUnif first)
		{
			result = UnifyUnif(first, second);
		}
	} // IlrSEQRandFirstUnifier
} // ILOG.CoreRuleEngine.Engine.Sequential.Tree
