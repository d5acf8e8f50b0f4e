/*
 * Merges an IlrSEQIfFound node with another sequential tree by double dispatch. UnifyIfFound
 * stores the IfFound node in a field and lets the second tree call back the Visit overload for its
 * own node type. It then returns whatever that overload left in the result field. A second IfFound
 * whose register is equivalent is merged node by node, pairing true branch with true branch and
 * false branch with false branch through the inherited Unify. Seq, Rand and Unif nodes go to the
 * matching inherited helpers, and every other node type goes to UnifyUnrelated. Because first is
 * null outside UnifyIfFound, a Visit overload called directly works on a null first node.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	
	/// <summary>Allows unification of a IlrSEQIfFound tree.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQIfFoundUnifier:IlrSEQSecondTreeUnifier
	{
		/// <summary>
		/// The IfFound node on the left-hand side of the current unification, read by every Visit
		/// overload; it holds a non-null node only while UnifyIfFound is running.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQIfFound first;
		/// <summary>
		/// Output slot written by whichever Visit overload second.Accept dispatches to; it is never
		/// cleared, so after UnifyIfFound returns it still holds the last tree produced.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;
		
		/// <summary>Forbids default constructor</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQIfFoundUnifier():this(null)
		{
		}
		
		/// <summary>Constructs an IlrSEQIfFoundUnifier instance with specified main unifier.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIfFoundUnifier(IlrSEQTreeUnifier mainUnifier):base(mainUnifier)
		{
			// Both fields start null; first returns to null after each outermost UnifyIfFound
			// because the finally block puts back the saved value.
			first = null;
			result = null;
		}
		
		/// <summary>Unifies IlrSEQIfFound tree with specified tree. Result can be null if there is no possible unification.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree UnifyIfFound(IlrSEQIfFound first_0, IlrSEQTree second)
		{
			// Saving the previous first lets a nested UnifyIfFound on this same instance finish
			// without losing the outer node, since the outer call gets its own node back when the
			// inner one returns.
			IlrSEQIfFound temp = this.first;
			try
			{
				this.first = first_0;
				// Accept calls back the Visit overload for the runtime type of second, and that
				// overload writes the unified tree to result; a null second throws here before any
				// Visit runs.
				second.Accept(this);
			}
			finally
			{
				// Runs even when a Visit throws, so a failed unification does not leave this
				// unifier holding the wrong first node.
				this.first = temp;
			}
			// Read after first is restored; the value is the one written by the last Visit
			// overload to finish on this instance.
			return result;
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQMemoryForeach second)
		{
			// A node of a different kind is not merged node by node here but handed, together with
			// first, to the inherited UnifyUnrelated; each overload below that calls
			// UnifyUnrelated follows the same rule.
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
			// A plain Found node is not an IfFound, so even a matching register does not lead to a
			// branch merge.
			result = UnifyUnrelated(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQIfFound second)
		{
			// on enregistre les registres
			IlrSEQFindRegister reg1 = first.GetRegister();
			// Equivalence of the two registers, checked by IsEquivalentTo rather than by
			// reference, decides whether the two tests can share one node.
			IlrSEQFindRegister reg2 = second.GetRegister();
			if (reg1.IsEquivalentTo(reg2))
			{
				IlrSEQTree thenTree1 = first.GetTrueTree();
				IlrSEQTree elseTree1 = first.GetFalseTree();
				IlrSEQTree thenTree2 = second.GetTrueTree();
				IlrSEQTree elseTree2 = second.GetFalseTree();
				// Branches are paired by position: the first node's true branch is only unified
				// with the second node's true branch, and false with false, each through the main
				// Unify recursion.
				IlrSEQTree newThen = Unify(thenTree1, thenTree2);
				IlrSEQTree newElse = Unify(elseTree1, elseTree2);

				// A new node is built instead of changing either input; it keeps reg1, which has
				// just passed IsEquivalentTo against reg2.
				IlrSEQIfFound newIfFound = new IlrSEQIfFound(reg1, newThen, newElse);
				result = newIfFound;
			}
			else
			{
				// Registers that are not equivalent mean the two tests differ, so the pair goes to
				// UnifyUnrelated instead of being merged into one IfFound.
				result = UnifyUnrelated(first, second);
			}
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQIfNull second)
		{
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
			// A sequence on the second side goes to the inherited UnifySeq instead of
			// UnifyUnrelated, so the IfFound can be unified against the sequence's contents by
			// that helper.
			result = UnifySeq(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQRand second)
		{
			// Rand nodes likewise have their own inherited helper, UnifyRand.
			result = UnifyRand(first, second);
		}
		
        /// <summary>Virtual method from IlrSEQSecondTreeUnifier</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Visit(IlrSEQUnif second)
		{
			// Unif nodes use the inherited UnifyUnif, the last of the three container-like cases
			// handled apart from UnifyUnrelated.
			result = UnifyUnif(first, second);
		}
	}
}
