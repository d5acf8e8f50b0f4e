/*
 * Merges a store-find tree with another sequential tree into one tree, using the visitor pattern.
 * UnifyStoreFind records the store-find operand, and then the second tree's Accept calls back into
 * exactly one Visit overload, chosen by its runtime type. That overload writes the merged tree
 * into the shared result field, which UnifyStoreFind then returns. A real merge happens only
 * against another IlrSEQStoreFind with the same index and an equivalent type. Seq, Rand and Unif
 * operands go to the base class's dedicated helpers, and every other node kind falls back to
 * UnifyUnrelated.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQStoreFindUnifier : IlrSEQSecondTreeUnifier
	{
		/// <summary>
		/// The left-hand operand of the merge in progress, read by every Visit overload. It is null
		/// outside UnifyStoreFind, unless an outer call on this instance is still running.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQStoreFind first;

		/// <summary>
		/// Written by whichever Visit overload the second tree dispatches to, and read back by
		/// UnifyStoreFind. It is not restored afterwards, so it keeps the last merge's value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;

		/// <summary>
		/// Chains to the public constructor with a null main unifier, cast so that the call binds
		/// to the IlrSEQTreeUnifier overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQStoreFindUnifier() : this((IlrSEQTreeUnifier)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreFindUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
		{
			first = null;
			result = null;
		}

		/// <summary>
		/// Returns the merged tree for first_0 and second. The result always comes from the Visit
		/// overload that second.Accept selects, so the second tree's concrete type decides how the
		/// two are combined.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree UnifyStoreFind(IlrSEQStoreFind first_0, IlrSEQTree second)
		{
			IlrSEQStoreFind storeFind = first;
			try
			{
				first = first_0;
				// Double dispatch: second calls back the Visit overload that matches its own
				// class, with first already set.
				second.Accept(this);
			}
			finally
			{
				// Restoring in finally keeps an enclosing call's operand intact even if the visit
				// throws. A nested merge on this same instance therefore leaves the outer merge
				// able to continue.
				first = storeFind;
			}
			return result;
		}

		/// <summary>
		/// Node kinds that cannot be merged with a store-find are handed to the base class's
		/// UnifyUnrelated with both operands unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryForeach second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryAdd second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreForeach second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQLoadValue second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueForeach second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreCollect second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryCollect second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueCollect second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQCollectorAdd second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQStoreFind second)
		{
			// Two store-finds can merge only when they use the same index. For example, indexes 3
			// and 4 fall through to UnifyUnrelated, and so does any other mismatch.
			int index = first.GetIndex();
			int index2 = second.GetIndex();
			if (index != index2)
			{
				result = UnifyUnrelated(first, second);
				return;
			}
			// This is the tree's own GetType, which returns an IlrReflectClass, not
			// Object.GetType. Equivalence is judged by the base class's AreEquivalent.
			IlrReflectClass type = first.GetType();
			IlrReflectClass type2 = second.GetType();
			if (!AreEquivalent(type, type2))
			{
				result = UnifyUnrelated(first, second);
				return;
			}
			int registerCount = first.GetRegisterCount();
			int registerCount2 = second.GetRegisterCount();
			IlrSEQTree body = first.GetBody();
			IlrSEQTree body2 = second.GetBody();
			IlrSEQTree actionTree = first.GetActionTree();
			IlrSEQTree actionTree2 = second.GetActionTree();
			// The bodies and the action trees are unified separately, through the base Unify,
			// before the merged node is built.
			IlrSEQTree body3 = Unify(body, body2);
			IlrSEQTree actionTree3 = Unify(actionTree, actionTree2);
			// The new node takes first's index and type, which the checks above showed to match
			// second's.
			IlrSEQStoreFind ilrSEQStoreFind = new IlrSEQStoreFind(index, type, body3);
			ilrSEQStoreFind.SetActionTree(actionTree3);
			// Registers are appended in order, first's and then second's, with no de-duplication
			// here. For example, 2 registers plus 3 gives 5, with first's at positions 0 and 1.
			for (int i = 0; i < registerCount; i++)
			{
				IlrSEQFindRegister register = first.GetRegister(i);
				ilrSEQStoreFind.AddRegister(register);
			}
			for (int j = 0; j < registerCount2; j++)
			{
				IlrSEQFindRegister register2 = second.GetRegister(j);
				ilrSEQStoreFind.AddRegister(register2);
			}
			// The memories of both operands are carried over onto the merged node.
			ilrSEQStoreFind.AddMemories(first);
			ilrSEQStoreFind.AddMemories(second);
			result = ilrSEQStoreFind;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMemoryFind second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQValueFind second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQFound second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfFound second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfNull second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfTest second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQDisjTests second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQIfType second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQDisjTypes second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQAction second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQMapTuple second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQCall second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQSubRoutine second)
		{
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQSeq second)
		{
			result = UnifySeq(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQRand second)
		{
			result = UnifyRand(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQUnif second)
		{
			result = UnifyUnif(first, second);
		}
	}
}
