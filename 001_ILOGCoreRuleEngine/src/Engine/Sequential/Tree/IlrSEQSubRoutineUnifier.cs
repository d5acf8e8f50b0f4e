/*
 * Merges a subroutine tree with another sequential tree. UnifySubRoutine saves the current
 * operand, stores first_0, and lets second.Accept pick the Visit overload for second's runtime
 * type. That overload writes the merged tree into result, which UnifySubRoutine returns after the
 * previous operand is restored. Two subroutines are merged with no compatibility check: their
 * bodies are unified and every call node is re-pointed at the new subroutine. Seq, Rand and Unif
 * operands use base helpers, and other kinds go to UnifyUnrelated.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQSubRoutineUnifier : IlrSEQSecondTreeUnifier
	{
		/// <summary>
		/// The left operand shared by the Visit overloads during one UnifySubRoutine call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQSubRoutine first;

		/// <summary>
		/// Set by the chosen Visit overload and returned by UnifySubRoutine. It is not cleared
		/// between merges.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;

		/// <summary>
		/// Parameterless form, delegating with a null main unifier.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQSubRoutineUnifier() : this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQSubRoutineUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
		{
			first = null;
			result = null;
		}

		/// <summary>
		/// The returned tree is whatever the Visit overload for second's concrete type assigned to
		/// result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree UnifySubRoutine(IlrSEQSubRoutine first_0, IlrSEQTree second)
		{
			IlrSEQSubRoutine subRoutine = first;
			try
			{
				first = first_0;
				// Calls back into this visitor with second's own type, so that the matching
				// overload runs with first already set.
				second.Accept(this);
			}
			finally
			{
				// The finally block keeps the outer operand correct when calls nest on this
				// instance or the visit throws.
				first = subRoutine;
			}
			return result;
		}

		/// <summary>
		/// Non-subroutine node kinds, apart from Seq, Rand and Unif, go to UnifyUnrelated.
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
			result = UnifyUnrelated(first, second);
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
			// A call node is not merged with a subroutine here, even though calls refer to
			// subroutines.
			result = UnifyUnrelated(first, second);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Visit(IlrSEQSubRoutine second)
		{
			// Unlike the store unifiers, there is no index or type check, so any two subroutines
			// are combined.
			IlrSEQTree body = first.GetBody();
			IlrSEQTree body2 = second.GetBody();
			IlrSEQTree body3 = Unify(body, body2);
			// The merged subroutine starts with the unified body and an empty call list.
			IlrSEQSubRoutine ilrSEQSubRoutine = new IlrSEQSubRoutine(body3);
			int callCount = first.GetCallCount();
			int callCount2 = second.GetCallCount();
			// Each call is re-pointed at the new subroutine and recorded in its list, first's
			// calls before second's. For example, 2 calls plus 1 gives 3 calls, all referring to
			// the merged node. The call lists of first and second are read here but not changed.
			for (int i = 0; i < callCount; i++)
			{
				IlrSEQCall call = first.GetCall(i);
				call.SetSubRoutine(ilrSEQSubRoutine);
				ilrSEQSubRoutine.AddCall(call);
			}
			for (int j = 0; j < callCount2; j++)
			{
				IlrSEQCall call2 = second.GetCall(j);
				call2.SetSubRoutine(ilrSEQSubRoutine);
				ilrSEQSubRoutine.AddCall(call2);
			}
			result = ilrSEQSubRoutine;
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
