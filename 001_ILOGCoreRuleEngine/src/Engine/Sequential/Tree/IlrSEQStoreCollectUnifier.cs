/*
 * Unifies a store-collect loop with any second tree by dispatching on the second tree's node type.
 * UnifyStoreCollect keeps the loop in the first field, calls Accept on the second tree, and
 * returns whatever the chosen Visit wrote to result. Two store-collect loops with the same index
 * and equivalent types merge into one new loop. Its body is the unification of both bodies, and it
 * carries both collector lists and both memory sets. A mismatched store collect and every other
 * plain node kind go to UnifyUnrelated, while sequences, IlrSEQRand and IlrSEQUnif go to their own
 * inherited helpers.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// Specialized visitor who collect loops into one single store-collect loop.
	/// To do it two store collect loops must be combined into one. So, by visiting
	/// the first loop we can visit all loops like
	/// <p>  S1     S2
	/// &lt;from1&gt; &lt;from2&gt;
	/// ----------------->---------------->
	/// |                 |
	/// |                 |
	/// where S1 and S2 are store loops and &lt;fromi&gt; are body tests like
	/// iftest..., disjtests.. There is a recursive call of this visitor
	/// to eliminate second ordinary sequences between S1 and S2 :
	/// <p> S1    S2
	/// &lt;from1&gt; ----->----|---&lt;from2&gt;
	/// | |
	/// | |
	/// -------------------
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQStoreCollectUnifier : IlrSEQSecondTreeUnifier
	{
		/// <summary>
		/// Holds the store-collect operand of the call in progress; the Visit overloads read it
		/// because Accept hands over only the second tree.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQStoreCollect first;
		/// <summary>
		/// Written by each Visit overload and returned by UnifyStoreCollect after the second tree's
		/// Accept returns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQStoreCollectUnifier():this(null)
		{
		}
		
		/// <summary>Contructor for IlrSEQStoreCollectUnifier.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreCollectUnifier(IlrSEQTreeUnifier mainUnifier):base (mainUnifier)
		{
			first = null;
			result = null;
		}

		/// <summary>Answer the result of unification of two trees
			/// @param first a tree as result of <tt>ILOG.CoreRuleEngine.Engine.Compiler.IlrSEQCompiler</tt> or
			/// of unification. It must be the store collect type.
			/// @param second a sequential tree
		///@see ILOG.CoreRuleEngine.Engine.Sequential.Tree.IlrSEQTreeUnifier
			/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree UnifyStoreCollect(IlrSEQStoreCollect first_0, IlrSEQTree second)
		{
			// Restoring the saved loop in finally keeps an outer call's first intact when a nested
			// UnifyStoreCollect on this instance returns or throws.
			IlrSEQStoreCollect saved = first;
			try
			{
				first = first_0;
				second.Accept(this);
			}
			finally
			{
				first = saved;
			}
			return result;
		}
		
		/// <summary>This visits two store collects. </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreCollect second)
		{
			// Loops with different indices are never merged; for example, indices 2 and 3 lead to
			// UnifyUnrelated(first, second).
			int index = first.GetIndex();
			int index2 = second.GetIndex();
			if (index != index2)
			{
				
				// Do not concern : U1-(X1)->C1-(X2)->S2-(X2')->C2-(X1')
				result = UnifyUnrelated(first, second);
				return ;
			}
			// GetType here is IlrSEQStoreLoopTree's method returning the loop's IlrReflectClass,
			// not the runtime object.GetType.
			IlrReflectClass type = first.GetType();
			IlrReflectClass type2 = second.GetType();
			// The merge is allowed or refused by AreEquivalent on the two element types, not by
			// reference equality.
			if (!AreEquivalent(type, type2))
			{
				
				// Do not concern: U1-(X1)->C1-(X2)->S2-(X2')->C2-(X1')
				result = UnifyUnrelated(first, second);
				return ;
			}
			int n1 = first.GetCollectorCount();
			int n2 = second.GetCollectorCount();
			IlrSEQTree body1 = first.GetBody();
			IlrSEQTree body2 = second.GetBody();
			// The merged body comes from recursive unification of both loop bodies before the new
			// node is built.
			IlrSEQTree newBody = Unify(body1, body2);
			// The new loop takes first's index, equal to second's at this point, and first's type,
			// which AreEquivalent has accepted as matching second's.
			IlrSEQStoreCollect unified = new IlrSEQStoreCollect(index, type, newBody);
			// Collectors keep their order, first's before second's. For example, collectors a and
			// b in first plus c in second give a, b, c, so each of second's collector positions
			// shifts up by n1.
			for (int i = 0; i < n1; i++)
			{
				IlrSEQCollector collector = first.GetCollector(i);
				unified.AddCollector(collector);
			}
			for (int i = 0; i < n2; i++)
			{
				IlrSEQCollector collector = second.GetCollector(i);
				unified.AddCollector(collector);
			}
			// Memories are added in the same first-then-second order, each call taking a whole
			// loop as its source.
			unified.AddMemories(first);
			unified.AddMemories(second);
			result = unified;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryForeach second)
		{
			// Each node kind from here down to IlrSEQSubRoutine, including other store loops such
			// as IlrSEQStoreForeach and IlrSEQStoreFind, goes to UnifyUnrelated with the loop as
			// first operand.
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryAdd second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreForeach second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQLoadValue second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueForeach second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryCollect second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueCollect second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQCollectorAdd second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQStoreFind second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMemoryFind second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQValueFind second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQFound second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfFound second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfNull second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfTest second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQDisjTests second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQIfType second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQDisjTypes second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQAction second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQMapTuple second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQCall second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQSubRoutine second)
		{
			result = UnifyUnrelated(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQSeq second)
		{
			// A sequence second operand goes to UnifySeq, with the store-collect loop still as the
			// first argument.
			result = UnifySeq(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQRand second)
		{
			// An IlrSEQRand second operand goes to UnifyRand in the same loop-first order.
			result = UnifyRand(first, second);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void  Visit(IlrSEQUnif second)
		{
			// An IlrSEQUnif second operand is delegated to UnifyUnif.
			result = UnifyUnif(first, second);
		}
	}
}
