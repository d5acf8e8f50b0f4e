/*
 * Merges a store-foreach tree with another sequential tree through visitor double dispatch.
 * UnifyStoreForeach stores the left operand in the first field and calls second.Accept. The Visit
 * overload that matches second's runtime type writes the merged tree into result, which is then
 * returned. Only another IlrSEQStoreForeach with an equal index and an equivalent type is merged
 * structurally. Seq, Rand and Unif operands use their base helpers, and all other node kinds go to
 * UnifyUnrelated.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQStoreForeachUnifier : IlrSEQSecondTreeUnifier
	{
		/// <summary>
		/// The left operand of the current merge, shared by every Visit overload. It is saved and
		/// restored around each UnifyStoreForeach call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQStoreForeach first;

		/// <summary>
		/// The output slot that the selected Visit overload fills and UnifyStoreForeach returns. It
		/// is left holding the last merge's value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree result;

		/// <summary>
		/// Parameterless form that passes a null main unifier to the public constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQStoreForeachUnifier() : this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreForeachUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
		{
			first = null;
			result = null;
		}

		/// <summary>
		/// The second operand's concrete class chooses the Visit overload, and that overload alone
		/// decides the returned tree.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree UnifyStoreForeach(IlrSEQStoreForeach first_0, IlrSEQTree second)
		{
			IlrSEQStoreForeach storeForeach = first;
			try
			{
				first = first_0;
				// Dispatches to the Visit overload for second's runtime type, which reads first
				// and sets result.
				second.Accept(this);
			}
			finally
			{
				// Done in finally so that a nested call on this instance, or an exception, still
				// leaves the enclosing call's operand in place.
				first = storeForeach;
			}
			return result;
		}

		/// <summary>
		/// Any node kind other than a store-foreach or the Seq, Rand and Unif variants is passed to
		/// UnifyUnrelated unchanged.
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
			// Both conditions must hold for a structural merge: equal index and equivalent type.
			// Failing either one, for example indexes 1 and 2, drops through to UnifyUnrelated
			// below.
			int index = first.GetIndex();
			int index2 = second.GetIndex();
			if (index == index2)
			{
				IlrReflectClass type = first.GetType();
				IlrReflectClass type2 = second.GetType();
				if (AreEquivalent(type, type2))
				{
					IlrSEQTree body = first.GetBody();
					IlrSEQTree body2 = second.GetBody();
					// Only the bodies are unified here. Unlike the store-find case, there is no
					// action tree or register list to combine.
					IlrSEQTree body3 = Unify(body, body2);
					// Built with first's index and type, which match second's at this point.
					IlrSEQStoreForeach ilrSEQStoreForeach = new IlrSEQStoreForeach(index, type, body3);
					// Memories from both operands are added to the merged loop, first's and then
					// second's.
					ilrSEQStoreForeach.AddMemories(first);
					ilrSEQStoreForeach.AddMemories(second);
					result = ilrSEQStoreForeach;
					return;
				}
			}
			// Reached whenever the index or the type check fails.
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
			// A store-find is a different node kind from a store-foreach, so it gets no structural
			// merge here.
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
