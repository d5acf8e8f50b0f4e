/*
 * Unifies a sequence tree with an arbitrary second tree by dispatching on the second tree's node
 * type. UnifySeq keeps the sequence in the first field and calls Accept on the second tree. The
 * Visit overload for that type stores result through one inherited helper: UnifySeqSeq when both
 * operands are sequences, UnifySeqRand for an IlrSEQRand, UnifyUnif for an IlrSEQUnif, and
 * UnifySeqNotSeqNorRand for every other node kind listed. The sequence always stays the first
 * argument, so operand order is kept even though dispatch runs on the second tree.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// Specialized visitor who unify the second tree of a sequential tree. This visitor
	/// is used in the <tt>IlrSEQTreeUnifier</tt>.
	///@see ILOG.CoreRuleEngine.Engine.Sequential.Tree.IlrSEQTreeUnifier
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQSeqSecondUnifier : IlrSEQSeqOrRandUnifier
	{
		/// <summary>
		/// Holds the sequence operand of the call in progress; the Visit overloads read it because
		/// Accept passes only the second tree in.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQSeq first;
		/// <summary>
		/// Written by whichever Visit overload Accept reaches, then returned by UnifySeq; it is
		/// left as is after the call rather than restored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;
		
		/// <summary>
		/// Delegates to the public constructor with a null main unifier, leaving first and result
		/// null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQSeqSecondUnifier():this((IlrSEQTreeUnifier) null)
		{
		}
		
		/// <summary>Contructor for IlrSEQSeqSecondUnifier.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQSeqSecondUnifier(IlrSEQTreeUnifier mainUnifier):base (mainUnifier)
		{
			first = null;
			result = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override IlrSEQTree UnifySeq(IlrSEQSeq first_0, IlrSEQTree second)
		{
			// The previous first is saved and put back in finally, so a reentrant UnifySeq on this
			// instance cannot leave an outer call pointing at the wrong sequence, whether the
			// inner call returns or throws.
			IlrSEQSeq saved = first;
			try
			{
				first = first_0;
				// Dispatch runs on the second tree; for example, an IlrSEQAction reaches
				// Visit(IlrSEQAction), which sets result to UnifySeqNotSeqNorRand(first, second).
				second.Accept(this);
			}
			finally
			{
				first = saved;
			}
			// Any inner call's write to result is overwritten by the outer Visit once its helper
			// returns, so this value comes from the current call.
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryForeach second)
		{
			// This overload and the ones down to IlrSEQSubRoutine share a single case: the second
			// tree is neither a sequence nor a random tree.
			result = UnifySeqNotSeqNorRand(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryAdd second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreForeach second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQLoadValue second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueForeach second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreCollect second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryCollect second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueCollect second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQCollectorAdd second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreFind second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryFind second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueFind second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQFound second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfFound second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfNull second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfTest second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQDisjTests second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfType second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQDisjTypes second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQAction second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMapTuple second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQCall second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQSubRoutine second)
		{
			result = UnifySeqNotSeqNorRand(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQSeq second)
		{
			// Two sequences meet, and the same sequence-with-sequence helper as in
			// IlrSEQSeqFirstUnifier is used.
			result = UnifySeqSeq(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQRand second)
		{
			// An IlrSEQRand second operand uses the sequence-then-random helper.
			result = UnifySeqRand(first, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQUnif second)
		{
			// An IlrSEQUnif second operand is handled by UnifyUnif, whatever the first tree is.
			result = UnifyUnif(first, second);
		}
	}
}
