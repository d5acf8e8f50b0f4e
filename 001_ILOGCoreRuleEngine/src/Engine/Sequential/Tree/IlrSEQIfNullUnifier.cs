/*
 * Merges an IlrSEQIfNull node with another sequential tree using the same double dispatch as the
 * other second-tree unifiers. UnifyIfNull parks the IfNull node in a field and calls Accept on the
 * second tree, which calls back the Visit overload for that tree's runtime type. That overload
 * stores its output in result, which UnifyIfNull returns. Only a second IfNull testing the same
 * frame index is fused into a single IfNull whose branches are unified pairwise. Seq, Rand and
 * Unif nodes go to the inherited UnifySeq, UnifyRand and UnifyUnif. All other kinds go to
 * UnifyUnrelated.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	
	/// <summary>
	/// Provides the unification of a IlrSEQIfNull tree.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQIfNullUnifier:IlrSEQSecondTreeUnifier
	{
		/// <summary>
		/// Left-hand IfNull of the unification in progress; it is set by UnifyIfNull and restored
		/// when that call ends, so it is null when no call is active.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQIfNull first;
		/// <summary>
		/// Written by the dispatched Visit overload and returned by UnifyIfNull; it keeps its last
		/// value between calls because nothing resets it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;
		
		/// <summary>forbids default constructor</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQIfNullUnifier():this(null)
		{
		}
		
		/// <summary>Constructs an IlrSEQIfNullUnifier instance with specified main unifier.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQIfNullUnifier(IlrSEQTreeUnifier mainUnifier):base(mainUnifier)
		{
			// Starting from null matches the state that UnifyIfNull restores to after the
			// outermost call.
			first = null;
			result = null;
		}
		
		/// <summary>Unifies IlrSEQIfNull tree with specified tree. Result can be null if there is no possible unification.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree UnifyIfNull(IlrSEQIfNull first_0, IlrSEQTree second)
		{
			// Keeps the caller's first node so that a nested UnifyIfNull on this instance cannot
			// leave first pointing at the inner node.
			IlrSEQIfNull temp = this.first;
			try
			{
				this.first = first_0;
				// Dispatches to the Visit overload matching the runtime type of second; a null
				// second fails here with a NullReferenceException and first is still restored.
				second.Accept(this);
			}
			finally
			{
				// Restoring in finally keeps first correct even when unification throws.
				this.first = temp;
			}
			// Returned after first is restored, with whatever the dispatched overload wrote.
			return result;
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQMemoryForeach second)
		{
			// Node kinds other than IfNull, Seq, Rand and Unif are passed with first to the
			// inherited UnifyUnrelated; the overloads below that call it follow the same rule.
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQMemoryAdd second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQStoreForeach second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQLoadValue second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQValueForeach second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQStoreCollect second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQMemoryCollect second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQValueCollect second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQCollectorAdd second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQStoreFind second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQMemoryFind second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQValueFind second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQFound second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQIfFound second)
		{
			// An IfFound on the second side tests a register, not a frame index, so it is never
			// fused with an IfNull.
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQIfTest second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQDisjTests second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQIfType second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQIfNull second)
		{
			// Two null tests match only when they read the same index; a global variable uses -1,
			// so two global tests (-1 and -1) also match.
			int index1 = first.GetIndex();
			int index2 = second.GetIndex();
			// Example: indices 3 and 5 differ and go to UnifyUnrelated, while 3 and 3 fall through
			// to the branch merge below.
			if (index1 != index2)
			{
				result = UnifyUnrelated(first, second);
			}
			else
			{
				IlrSEQTree thenTree1 = first.GetTrueTree();
				IlrSEQTree elseTree1 = first.GetFalseTree();
				IlrSEQTree thenTree2 = second.GetTrueTree();
				IlrSEQTree elseTree2 = second.GetFalseTree();
				// True branches are unified only with each other and false branches only with each
				// other, each through the main Unify recursion.
				IlrSEQTree newThen = Unify(thenTree1, thenTree2);
				IlrSEQTree newElse = Unify(elseTree1, elseTree2);

				// A new node carries index1, which equals index2 at this point; neither input node
				// is changed.
				IlrSEQIfNull newIfNull = new IlrSEQIfNull(index1, newThen, newElse);
				result = newIfNull;
			}
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQDisjTypes second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQAction second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQMapTuple second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQCall second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQSubRoutine second)
		{
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQSeq second)
		{
			// Sequences are not treated as unrelated but passed to the inherited UnifySeq.
			result = UnifySeq(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQRand second)
		{
			// Rand nodes go to the inherited UnifyRand.
			result = UnifyRand(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQUnif second)
		{
			// Unif nodes go to the inherited UnifyUnif, like the Seq and Rand cases kept apart
			// from UnifyUnrelated.
			result = UnifyUnif(first, second);
		}
	}
}
