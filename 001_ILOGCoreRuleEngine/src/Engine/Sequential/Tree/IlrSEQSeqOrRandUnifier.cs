using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// This is the parent class for two tree unifier visitors when one of the two trees to unify is
	/// a seq or a rand tree. It factorizes the common behaviors of the unifiers.
	/// </summary>
	/// <seealso cref="IlrSEQRandFirstUnifier"/>
	/// <seealso cref="IlrSEQRandSecondUnifier"/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrSEQSeqOrRandUnifier : IlrSEQSecondTreeUnifier
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQSeqOrRandUnifier() : base()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQSeqOrRandUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
		{
		}

		/// <summary>
		/// This helper method unifies a seq tree with a tree which is not a seq nor a rand.
		/// The objective is to put the unified element at the end of the seq.
		/// </summary>
		/// <param name="first">The seq tree to unify.</param>
		/// <param name="second">The other tree.</param>
		/// <returns>The unified tree.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQTree UnifySeqNotSeqNorRand(IlrSEQSeq first, IlrSEQTree second)
		{
			// An empty seq contributes nothing, so the other tree is returned unchanged; a
			// single-element seq is unwrapped so its only element is unified directly.
			int firstCount = first.GetTreeCount();
			switch (firstCount)
			{
				case 0:
					return second;
				case 1:
					IlrSEQTree elem1 = first.GetTree(0);
					IlrSEQTree result1 = Unify(elem1, second);
					return result1;
				default:
					// Only the last element of the seq is unified with the other tree, so the
					// earlier steps keep running first. Example: with four elements, elements 0 to
					// 2 are kept and element 3 is unified.
					int index = firstCount - 1;
					// Copies the first index elements of the seq into a new seq, so the input seq
					// itself is never altered.
					IlrSEQSeq sequence = new IlrSEQSeq(first, 0, index);
					IlrSEQTree elem = first.GetTree(index);
					IlrSEQTree result = Unify(elem, second);
					// A seq result is spliced in element by element so the result stays one flat
					// seq rather than a seq nested inside a seq.
					if (result is IlrSEQSeq)
					{
						IlrSEQSeq resultSeq = (IlrSEQSeq) result;
						int resultSeqSize = resultSeq.GetTreeCount();
						for (int i = 0; i < resultSeqSize; i++)
						{
							IlrSEQTree elem2 = resultSeq.GetTree(i);
							sequence.AddTree(elem2);
						}
					}
					else
					{
						sequence.AddTree(result);
					}
					return sequence;
			}
		} // UnifySeqNotSeqNorRand

		/// <summary>
		/// This helper method unifies a tree which is not a seq nor a rand with a seq tree.
		/// The objective is to put the unified element at the beginning of the seq.
		/// </summary>
		/// <param name="first">The tree to unify.</param>
		/// <param name="second">The other seq tree.</param>
		/// <returns>The unified tree.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQTree UnifyNotSeqNorRandSeq(IlrSEQTree first, IlrSEQSeq second)
		{
			// Mirror image of UnifySeqNotSeqNorRand: here the first element of the seq is unified,
			// so the other tree runs before the rest of the seq.
			int secondCount = second.GetTreeCount();
			switch (secondCount)
			{
				case 0:
					return first;
				case 1:
					IlrSEQTree elem0 = second.GetTree(0);
					IlrSEQTree result0 = Unify(first, elem0);
					return result0;
				default:
					IlrSEQSeq sequence = new IlrSEQSeq();
					IlrSEQTree elem2 = second.GetTree(0);
					IlrSEQTree elem1 = Unify(first, elem2);
					// The unified head is flattened into the new seq before the tail is appended,
					// which keeps the original order of the second seq.
					if (elem1 is IlrSEQSeq)
					{
						IlrSEQSeq eSeq = (IlrSEQSeq) elem1;
						int eSeqSize = eSeq.GetTreeCount();
						for (int i = 0; i < eSeqSize; i++)
						{
							IlrSEQTree elem3 = eSeq.GetTree(i);
							sequence.AddTree(elem3);
						}
					}
					else
					{
						sequence.AddTree(elem1);
					}
					// Starts at 1 because element 0 has already been merged into the unified head.
					for (int i = 1; i < secondCount; i++)
					{
						IlrSEQTree elem4 = second.GetTree(i);
						sequence.AddTree(elem4);
					}
					return sequence;
			}
		} // UnifyNotSeqNorRandSeq

		/// <summary>
		/// This helper method unifies a rand tree with a tree which is not a seq nor a rand.
		/// </summary>
		/// <param name="first">The rand tree to unify.</param>
		/// <param name="second">The other tree.</param>
		/// <returns>The unified tree.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQTree UnifyRandNotSeqNorRand(IlrSEQRand first, IlrSEQTree second)
		{
			int firstCount = first.GetTreeCount();
			switch (firstCount)
			{
				case 0:
					return second;
				case 1:
					IlrSEQTree elem1 = first.GetTree(0);
					IlrSEQTree result1 = Unify(elem1, second);
					return result1;
				default:
					// With two or more any-order elements there is no single element to pair with,
					// so the trees are merged as unrelated.
					return UnifyUnrelated(first, second);
			}
		} // UnifyRandNotSeqNorRand

		/// <summary>
		/// This helper method unifies a tree which is not a seq nor a rand with a rand tree.
		/// </summary>
		/// <param name="first">The tree to unify.</param>
		/// <param name="second">The other rand tree.</param>
		/// <returns>The unified tree.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQTree UnifyNotSeqNorRandRand(IlrSEQTree first, IlrSEQRand second)
		{
			// Same rule as UnifyRandNotSeqNorRand with the operands swapped, so the order of first
			// and second is preserved in every nested Unify call.
			int secondCount = second.GetTreeCount();
			switch (secondCount)
			{
				case 0:
					return first;
				case 1:
					IlrSEQTree elem1 = second.GetTree(0);
					IlrSEQTree result1 = Unify(first, elem1);
					return result1;
				default:
					return UnifyUnrelated(first, second);
			}
		}

		/// <summary>
		/// This helper method unifies two seq trees.
		/// The method tries to find a suffix of the first seq tree that can be unified with a prefix of the second seq tree.
		/// If there is one, the method unifies these parts and keeps at the beginning and
		/// at the end the remaining parts of the two seq trees.
		/// If there is none, the method unifies the last element of the first seq with the first element of the second seq.
		/// </summary>
		/// <param name="first">The first seq tree.</param>
		/// <param name="second">The second seq tree.</param>
		/// <returns>The unified tree.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQTree UnifySeqSeq(IlrSEQSeq first, IlrSEQSeq second)
		{
			int firstCount1 = first.GetTreeCount();
			if (firstCount1 == 0)
			{
				return second;
			}
			int secondCount1 = second.GetTreeCount();
			if (secondCount1 == 0)
			{
				return first;
			}
			// The overlap can be no longer than the second seq, so the scan starts where the
			// suffix of first is as long as second. Example: with 5 and 2 elements it tries start
			// 3 and then 4.
			int max = System.Math.Max(0, firstCount1 - secondCount1);
			// Trying the smallest start first picks the longest overlap that unifies. A longer
			// overlap means more shared steps run only once.
			for (int i = max; i < firstCount1; i++)
			{
				if (CanUnifySeqSeq(first, i, second))
				{
					return UnifySeqSeq(first, i, second);
				}
			}
			// Reached only when no suffix matches, including the one-element suffix; both seqs are
			// non-empty at this point.
			return DefaultUnifySeqSeq(first, second);
		}

		/// <summary>
		/// Checks that every element of first from start onward unifies with the matching element
		/// of second. Callers keep start at or after firstSize minus secondSize, so index j always
		/// stays within second.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CanUnifySeqSeq(IlrSEQSeq first, int start, IlrSEQSeq second)
		{
			int firstSize = first.GetTreeCount();
			int i = start;
			int j = 0;
			while (i < firstSize)
			{
				IlrSEQTree elem = first.GetTree(i);
				IlrSEQTree elem2 = second.GetTree(j);
				// TryUnify is used only as a test; its result is discarded, and the real merge is
				// rebuilt later by Unify in UnifySeqSeq.
				IlrSEQTree result = TryUnify(elem, elem2);
				if (result == null)
				{
					return false;
				}
				i++;
				j++;
			}
			return true;
		}

		/// <summary>
		/// This method unifies two seq tree when a unifiable sub tree has been found.
		/// The method keeps at the front the unified elements of the first seq tree.
		/// The method keeps at the end the unified elements of the second seq tree.
		/// </summary>
		/// <param name="first">The first seq tree.</param>
		/// <param name="start">The position in the first seq tree where the sub tree has been found.</param>
		/// <param name="second">The second seq tree.</param>
		/// <returns>The unified sub trees.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree UnifySeqSeq(IlrSEQSeq first, int start, IlrSEQSeq second)
		{
			// The result has three parts: first's prefix before start, the overlap unified
			// pairwise, then second's elements beyond the overlap. Example: for [a,b,c] with
			// [b',c',d] at start 1 the result is [a, b·b', c·c', d].
			IlrSEQSeq result = new IlrSEQSeq();
			int firstSize = first.GetTreeCount();
			int secondSize = second.GetTreeCount();
			int i = 0;
			int j = 0;
			while (i < start)
			{
				IlrSEQTree firstElem = first.GetTree(i);
				result.AddTree(firstElem);
				i++;
			}
			while (i < firstSize)
			{
				IlrSEQTree firstElem2 = first.GetTree(i);
				IlrSEQTree secondElem = second.GetTree(j);
				// Unified elements are added as they are, without flattening, unlike the other
				// helpers; the shape of each element is kept.
				IlrSEQTree unifiedElem = Unify(firstElem2, secondElem);
				result.AddTree(unifiedElem);
				i++;
				j++;
			}
			while (j < secondSize)
			{
				IlrSEQTree secondElem2 = second.GetTree(j);
				result.AddTree(secondElem2);
				j++;
			}
			return result;
		}

		/// <summary>
		/// This method unifies two seq tree when there exists no unifiable sub tree.
		/// The objective is to put the unified element at the position of the two intermediates between the two seqs.
		/// The method keeps at the front the beginning parts of the first seq except its last element.
		/// The method keeps at the end the ending parts of the second seq except its first element.
		/// </summary>
		/// <param name="first">The first seq tree.</param>
		/// <param name="second">The second seq tree.</param>
		/// <returns>The unified sub trees.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree DefaultUnifySeqSeq(IlrSEQSeq first, IlrSEQSeq second)
		{
			IlrSEQSeq result = new IlrSEQSeq();
			int firstSize = first.GetTreeCount();
			int secondSize = second.GetTreeCount();
			int last1 = firstSize - 1;
			IlrSEQTree endTree1 = first.GetTree(last1);
			IlrSEQTree startTree2 = second.GetTree(0);
			// Unify runs before the prefix is copied, but the result is still placed between
			// first's prefix and second's tail.
			IlrSEQTree unifiedTree = Unify(endTree1, startTree2);
			for (int i = 0; i < last1; i++)
			{
				IlrSEQTree tree = first.GetTree(i);
				result.AddTree(tree);
			}
			// A seq result is flattened here so the combined seq does not nest.
			if (unifiedTree is IlrSEQSeq)
			{
				IlrSEQSeq seq = (IlrSEQSeq) unifiedTree;
				int seqSize = seq.GetTreeCount();
				for (int i = 0; i < seqSize; i++)
				{
					IlrSEQTree tree = seq.GetTree(i);
					result.AddTree(tree);
				}
			}
			else
			{
				result.AddTree(unifiedTree);
			}
			for (int i = 1; i < secondSize; i++)
			{
				IlrSEQTree tree = second.GetTree(i);
				result.AddTree(tree);
			}
			return result;
		}

		/// <summary>
		/// This helper method unifies a seq tree with a rand tree.
		/// The method keeps at the beginning all the elements from the seq except its last element.
		/// This last element is unified with the best choice from the rand.
		/// </summary>
		/// <param name="first">The seq tree to unify.</param>
		/// <param name="second">The rand tree.</param>
		/// <returns>The unified tree.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQTree UnifySeqRand(IlrSEQSeq first, IlrSEQRand second)
		{
			// Both sizes are checked first: an empty side returns the other tree, and a single
			// element is unwrapped before the general case.
			int firstCount = first.GetTreeCount();
			switch (firstCount)
			{
				case 0:
					return second;
				case 1:
					IlrSEQTree elem1 = first.GetTree(0);
					IlrSEQTree result1 = Unify(elem1, second);
					return result1;
				default:
					int secondCount = second.GetTreeCount();
					switch (secondCount)
					{
						case 0:
							return first;
						case 1:
							IlrSEQTree elem2 = second.GetTree(0);
							IlrSEQTree result2 = Unify(first, elem2);
							return result2;
						default:
							IlrSEQSeq sequence = new IlrSEQSeq();
							int index = firstCount - 1;
							IlrSEQTree last1 = first.GetTree(index);
							// Returns -1 when no element of the rand unifies with the last step of
							// the seq.
							int bestIndex = GetBestUnificationIndex(last1, second);
							for (int i = 0; i < index; i++)
							{
								IlrSEQTree firstElem = first.GetTree(i);
								sequence.AddTree(firstElem);
							}
							// If nothing unifies, the whole rand simply runs after the seq.
							if (bestIndex == -1)
							{
								sequence.AddTree(last1);
								sequence.AddTree(second);
							}
							else
							{
								IlrSEQTree last2 = second.GetTree(bestIndex);
								IlrSEQTree unifiedRest = Unify(last1, last2);
								// The chosen element moves out of the rand into the seq right
								// after the seq prefix. The remaining elements run afterwards in a
								// new rand without it.
								IlrSEQRand resultRand = new IlrSEQRand();
								sequence.AddTree(unifiedRest);
								for (int i = 0; i < bestIndex; i++)
								{
									IlrSEQTree element = second.GetTree(i);
									resultRand.AddTree(element);
								}
								for (int i = bestIndex + 1; i < secondCount; i++)
								{
									IlrSEQTree element = second.GetTree(i);
									resultRand.AddTree(element);
								}
								sequence.AddTree(resultRand);
							}
							return sequence;
					}
			}
		} // UnifySeqRand

		/// <summary>
		/// This method finds the element within the rand tree which provides the best unification with the first element.
		/// </summary>
		/// <param name="first">The element to unify.</param>
		/// <param name="seconds">The potential element to unify with.</param>
		/// <returns>The best element index.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetBestUnificationIndex(IlrSEQTree first, IlrSEQRand seconds)
		{
			// Among the elements that unify, the first one found wins ties; a later one replaces
			// it only when IsBetterUnificationThan says it is strictly better.
			int result = -1;
			IlrSEQTree resultTree = null;
			int secondsCount = seconds.GetTreeCount();
			for (int i = 0; i < secondsCount; i++)
			{
				IlrSEQTree second = seconds.GetTree(i);
				IlrSEQTree unified = TryUnify(first, second);
				if (unified != null)
				{
					if (resultTree == null || IsBetterUnificationThan(unified, resultTree))
					{
						result = i;
						resultTree = unified;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// This helper method unifies a rand tree with a seq tree.
		/// The method keeps at the end all the elements from the seq except its first element.
		/// This first element is unified with the best choice from the rand.
		/// </summary>
		/// <param name="first">The rand tree to unify.</param>
		/// <param name="second">The seq tree.</param>
		/// <returns>The unified trees.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQTree UnifyRandSeq(IlrSEQRand first, IlrSEQSeq second)
		{
			int secondCount = second.GetTreeCount();
			switch (secondCount)
			{
				case 0:
					return first;
				case 1:
					IlrSEQTree elem0 = second.GetTree(0);
					IlrSEQTree result0 = Unify(first, elem0);
					return result0;
				default:
					int firstCount = first.GetTreeCount();
					switch (firstCount)
					{
						case 0:
							return second;
						case 1:
							IlrSEQTree elem1 = first.GetTree(0);
							IlrSEQTree result1 = Unify(elem1, second);
							return result1;
						default:
							IlrSEQSeq sequence = new IlrSEQSeq();
							IlrSEQTree first1 = second.GetTree(0);
							// Picks the rand element that merges best with the seq's first step,
							// which is the step that runs right after the rand.
							int bestIndex = GetBestUnificationIndex(first, first1);
							if (bestIndex == -1)
							{
								// With no match, the rand runs first, followed by the seq's first
								// element; the rest of the seq is appended below.
								sequence.AddTree(first);
								sequence.AddTree(first1);
							}
							else
							{
								IlrSEQTree first2 = first.GetTree(bestIndex);
								IlrSEQTree unifiedRest = Unify(first2, first1);
								IlrSEQRand resultRand = new IlrSEQRand();
								for (int i = 0; i < bestIndex; i++)
								{
									IlrSEQTree element = first.GetTree(i);
									resultRand.AddTree(element);
								}
								// The unified element keeps its original position inside the new
								// rand.
								resultRand.AddTree(unifiedRest);
								for (int i = bestIndex + 1; i < firstCount; i++)
								{
									IlrSEQTree element = first.GetTree(i);
									resultRand.AddTree(element);
								}
								sequence.AddTree(resultRand);
							}
							for (int i = 1; i < secondCount; i++)
							{
								IlrSEQTree elem = second.GetTree(i);
								sequence.AddTree(elem);
							}
							return sequence;
					}
			}
		} // UnifyRandSeq

		/// <summary>
		/// This method finds the element within the rand tree which provides the best unification with the second element.
		/// </summary>
		/// <param name="firsts">The potential elements to unify with.</param>
		/// <param name="second">The element to unify.</param>
		/// <returns>The best element index.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetBestUnificationIndex(IlrSEQRand firsts, IlrSEQTree second)
		{
			int result = -1;
			IlrSEQTree resultTree = null;
			int firstsCount = firsts.GetTreeCount();
			for (int i = 0; i < firstsCount; i++)
			{
				IlrSEQTree first = firsts.GetTree(i);
				IlrSEQTree unified = TryUnify(first, second);
				if (unified != null)
				{
					if (resultTree == null || IsBetterUnificationThan(unified, resultTree))
					{
						result = i;
						resultTree = unified;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// This helper method unifies two rand trees.
		/// The method keeps the first rand tree except each element is unified with a potential element from the second rand tree.
		/// </summary>
		/// <param name="first">The first rand tree to unify.</param>
		/// <param name="second">The second rand tree.</param>
		/// <returns>The unified tree.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQTree UnifyRandRand(IlrSEQRand first, IlrSEQRand second)
		{
			int firstCount = first.GetTreeCount();
			if (firstCount == 0)
			{
				return second;
			}
			int secondCount = second.GetTreeCount();
			if (secondCount == 0)
			{
				return first;
			}
			// The result starts as a copy of first's elements, so first itself is not altered.
			// Each element of second is then merged into the result in turn.
			IlrSEQRand result = new IlrSEQRand();
			result.AddTrees(first);
			for (int i = 0; i < secondCount; i++)
			{
				IlrSEQTree element = second.GetTree(i);
				UnifyRandRandElement(result, element);
			}
			return result;
		}

		/// <summary>
		/// This method adds one element of the second rand to the first rand by
		/// unifying it to the best potential element of the first rand or by adding it to the end.
		/// </summary>
		/// <param name="first">The first rand tree to unify, will be altered.</param>
		/// <param name="element">The element of the second rand tree.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void UnifyRandRandElement(IlrSEQRand first, IlrSEQTree element)
		{
			// Alters first in place. Each element of second either replaces its best partner in
			// first or is appended, so the count grows only for elements with no partner.
			int firstCount = first.GetTreeCount();
			int bestIndex = -1;
			IlrSEQTree bestUnified = null;
			for (int i = 0; i < firstCount; i++)
			{
				IlrSEQTree tree = first.GetTree(i);
				IlrSEQTree unified = TryUnify(tree, element);
				if (unified != null)
				{
					if (bestUnified == null || IsBetterUnificationThan(unified, bestUnified))
					{
						bestIndex = i;
						bestUnified = unified;
					}
				}
			}
			if (bestUnified == null)
			{
				first.AddTree(element);
			}
			else
			{
				IlrSEQTree tree = first.GetTree(bestIndex);
				// The unification is recomputed with Unify instead of reusing the TryUnify result.
				// An element merged earlier can be picked again by a later element of second.
				bestUnified = Unify(tree, element);
				first.SetTree(bestIndex, bestUnified);
			}
		} // UnifyRandRandElement
	} // IlrSEQSeqOrRandUnifier
} // ILOG.CoreRuleEngine.Engine.Sequential.Tree
