/*
 * Unifies a rand tree with any tree by double dispatch, mirroring the rand-first unifier.
 * UnifyRand keeps the rand in a field while the second tree accepts this visitor. The Visit
 * overload picked by that tree's node type calls the matching inherited helper and stores the
 * answer for UnifyRand to return. Seq and rand second trees get structural merges, unif trees go
 * to UnifyUnif, and other kinds share one path. Every overload passes the stored rand as the first
 * operand.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// This class represents an unifier of trees where the second tree to unify is a rand tree.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQRandSecondUnifier : IlrSEQSeqOrRandUnifier
	{
		/// <summary>
		/// The rand of the UnifyRand call in progress, used as the left-hand operand by every Visit
		/// overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQRand first;

		/// <summary>
		/// Holds the answer of the last Visit overload run; UnifyRand returns it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;

		[EditorBrowsable(EditorBrowsableState.Never)]
    	private IlrSEQRandSecondUnifier() : this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRandSecondUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
		{
			first = null;
			result = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override IlrSEQTree UnifyRand(IlrSEQRand first, IlrSEQTree second)
		{
			// Restoring the previous rand in the finally lets calls nest. A re-entrant UnifyRand
			// on this instance leaves the outer call's operand intact, even if it throws.
			IlrSEQRand old = this.first;
			try
			{
				this.first = first;
				second.Accept(this);
			}
			finally
			{
				this.first = old;
			}
			// The Visit overload writes result after its helper returns, so a nested call's value
			// has already been overwritten here.
			return result;
		}

		/// <summary>
		/// Every node kind from here through IlrSEQSubRoutine goes to UnifyRandNotSeqNorRand. An
		/// empty rand yields second unchanged, a single alternative e yields Unify(e, second), and
		/// two or more alternatives go to UnifyUnrelated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryForeach second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryAdd second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreForeach second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQLoadValue second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueForeach second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreCollect second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryCollect second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueCollect second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQCollectorAdd second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreFind second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryFind second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueFind second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQFound second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfFound second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfNull second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfTest second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQDisjTests second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfType second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQDisjTypes second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQAction second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMapTuple second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQCall second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQSubRoutine second)
		{
			result = UnifyRandNotSeqNorRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQSeq second)
		{
			result = UnifyRandSeq(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQRand second)
		{
			result = UnifyRandRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQUnif second)
		{
			result = UnifyUnif(first, second);
		}
	} // IlrSEQRandSecondUnifier
} // ILOG.CoreRuleEngine.Engine.Sequential.Tree
