/*
 * Works out which slot indexes to bind to each rule parameter, given the parameter classes in
 * ruleClasses and the slot classes in slotClasses. Every assignment is enumerated in which a
 * parameter's class is assignable from its slot's class, and one slot may fill several parameters.
 * Each candidate is then filtered against those kept so far, using the class relation between
 * their slots and a count of reused slots. Candidates are immutable linked IndexLists with the
 * newest rank at the head, turned into arrays ordered by parameter rank.
 */
using System.Collections;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrTupleRuleCallStrategy
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrTupleRuleCallStrategy()
		{

		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int[][] GetRuleCallIndexes(IlrReflectClass[] ruleClasses, IlrReflectClass[] slotClasses)
		{
			ArrayList callsIndexes = new ArrayList();
			// A null IndexList is the empty assignment at rank 0. With no rule classes the result
			// is one empty array; if some rule class matches no slot, the result is empty.
			UpdateRuleCalls(ruleClasses, slotClasses, 0, null, callsIndexes);
			int size = callsIndexes.Count;
			int[][] indexes = new int[size][];
			for (int i = 0; i < size; i++)
			{
				IndexList callIndexes = (IndexList) callsIndexes[i];
				// The head holds the last rank, so reversing yields entry i as the slot for rule
				// class i; a list built as 0 then 2 gives [0, 2].
				int[] callI = IndexList.ToReverseArray(callIndexes);
				indexes[i] = callI;
			}
			return indexes;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void UpdateRuleCalls(IlrReflectClass[] ruleClasses, IlrReflectClass[] slotClasses, int rank, IndexList callIndexes, ArrayList callsIndexes)
		{
			int ruleCount = ruleClasses.Length;
			if (rank == ruleCount)
			{
				UpdateRuleCalls(slotClasses, callIndexes, callsIndexes);
			}
			else
			{
				IlrReflectClass ruleClass = ruleClasses[rank];
				int slotCount = slotClasses.Length;
				for (int j = 0; j < slotCount; j++)
				{
					IlrReflectClass slotClass = slotClasses[j];
					if (ruleClass.IsAssignableFrom(slotClass))
					{
						UpdateRuleCalls(ruleClasses, slotClasses, rank + 1, new IndexList(j, callIndexes), callsIndexes);
					}
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void UpdateRuleCalls(IlrReflectClass[] slotClasses, IndexList callIndexes, ArrayList callsIndexes)
		{
			int dupCount = GetRuleCallDupCount(callIndexes);
			for (int size = callsIndexes.Count, i = 0; i < size; i++)
			{
				bool discard = false;
				IndexList otherIndexes = (IndexList) callsIndexes[i];
				int relation = GetRuleCallsRelation(slotClasses, callIndexes, otherIndexes);
				int result = relation;
				switch (result)
				{
					// Equal slot classes at every position: fewer reuses wins. On a tie the kept
					// candidate wins when IsRuleCallMoreNaturalThan returns true.
					case RULE_CALL_EQUIVALENT:
					{
						int otherDupCount = GetRuleCallDupCount(otherIndexes);
						if (otherDupCount < dupCount)
						{
							// Returning here leaves out the candidate, but kept candidates removed
							// earlier in this loop stay removed.
							return;
						}
						else
						{
							if (otherDupCount == dupCount)
							{
								if (IsRuleCallMoreNaturalThan(otherIndexes, callIndexes))
								{
									return;
								}
								discard = true;
							}
							else
							{
								discard = true;
							}
						}
						break;
					}

					// The candidate's slot classes are assignable from the kept one's at each
					// position, and the kept one goes if it reuses at least as many slots.
					case RULE_CALL_CONTAINS:
					{
						int otherDupCount = GetRuleCallDupCount(otherIndexes);
						if (otherDupCount >= dupCount)
						{
							discard = true;
						}
						break;
					}

					// In the reverse case, the candidate is dropped if the kept one has no more
					// reuses.
					case RULE_CALL_CONTAINED:
					{
						int otherDupCount = GetRuleCallDupCount(otherIndexes);
						if (otherDupCount <= dupCount)
						{
							return;
						}
						break;
					}

				}
				if (discard)
				{
					// After removal, the next entry shifts into position i, so the index and the
					// bound step back to visit it.
					Collections.RemoveAt(callsIndexes, i);
					i--;
					size--;
				}
			}
			Collections.Add(callsIndexes, callIndexes);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int GetRuleCallDupCount(IndexList callIndexes)
		{
			// Counts entries whose slot index appears again nearer the tail: [0, 0, 1] gives 1 and
			// [0, 0, 0] gives 2.
			int dupCount = 0;

			for (; callIndexes != null; callIndexes = callIndexes.tail)
			{
				if (IndexList.Contains(callIndexes.tail, callIndexes.head))
					dupCount++;
			}
			return dupCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int GetRuleCallsRelation(IlrReflectClass[] slotClasses, IndexList first, IndexList second)
		{
			// Lists of different lengths count as disjoint. Otherwise positions are compared from
			// rank 0 onward and merged into one relation, stopping early once it is disjoint.
			int fs = IndexList.Size(first);
			int ss = IndexList.Size(second);
			if (fs != ss)
			{
				return RULE_CALL_DISJOINT;
			}
			int relation = RULE_CALL_EQUIVALENT;
			for (int i = fs - 1; i >= 0; i--)
			{
				int firstIndex = first.Get(i);
				int secondIndex = second.Get(i);
				IlrReflectClass firstClass = slotClasses[firstIndex];
				IlrReflectClass secondClass = slotClasses[secondIndex];
				int r = GetClassRelation(firstClass, secondClass);
				relation = MergeRuleCallRelations(relation, r);
				if (relation == RULE_CALL_DISJOINT)
					break;
			}
			return relation;
		}

		/// <summary>
		/// Contains means the first side's classes are assignable from the second's, and contained
		/// means the opposite.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const int RULE_CALL_DISJOINT = 0;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const int RULE_CALL_EQUIVALENT = 1;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const int RULE_CALL_CONTAINS = 2;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const int RULE_CALL_CONTAINED = 3;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int GetClassRelation(IlrReflectClass c1, IlrReflectClass c2)
		{
			if (c1.Equals(c2))
				return RULE_CALL_EQUIVALENT;
			if (c1.IsAssignableFrom(c2))
				return RULE_CALL_CONTAINS;
			if (c2.IsAssignableFrom(c1))
				return RULE_CALL_CONTAINED;
			return RULE_CALL_DISJOINT;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int MergeRuleCallRelations(int r1, int r2)
		{
			// Equivalent is neutral and equal relations stay as they are; contains mixed with
			// contained, or anything mixed with disjoint, gives disjoint.
			switch (r1)
			{
				case RULE_CALL_EQUIVALENT:
					switch (r2)
					{
						case RULE_CALL_EQUIVALENT: return RULE_CALL_EQUIVALENT;
						case RULE_CALL_CONTAINS: return RULE_CALL_CONTAINS;
						case RULE_CALL_CONTAINED: return RULE_CALL_CONTAINED;
						default: return RULE_CALL_DISJOINT;
					}
				case RULE_CALL_CONTAINS:
					switch (r2)
					{
						case RULE_CALL_EQUIVALENT: return RULE_CALL_CONTAINS;
						case RULE_CALL_CONTAINS: return RULE_CALL_CONTAINS;
						case RULE_CALL_CONTAINED: return RULE_CALL_DISJOINT;
						default: return RULE_CALL_DISJOINT;
					}
				case RULE_CALL_CONTAINED:
					switch (r2)
					{
						case RULE_CALL_EQUIVALENT: return RULE_CALL_CONTAINED;
						case RULE_CALL_CONTAINS: return RULE_CALL_DISJOINT;
						case RULE_CALL_CONTAINED: return RULE_CALL_CONTAINED;
						default: return RULE_CALL_DISJOINT;
					}
				default:
					return RULE_CALL_DISJOINT;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool IsRuleCallMoreNaturalThan(IndexList first, IndexList second)
		{
			// A longer list counts as more natural. For equal lengths, the result is true as soon
			// as any rank, scanned from rank 0, has a smaller slot index in first, so [1, 0]
			// against [0, 2] gives true at rank 1.
			int fs = IndexList.Size(first);
			int ss = IndexList.Size(second);
			if (fs > ss)
				return true;
			if (fs == ss)
			{
				for (int i = fs - 1; i >= 0; i--)
				{
					int firstIndex = first.Get(i);
					int secondIndex = second.Get(i);
					if (firstIndex < secondIndex)
						return true;
				}
				return false;
			}
			else
				return false;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class IndexList
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal readonly int head;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal readonly IndexList tail;

			/// <summary>The empty list. </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IndexList()
			{
				this.head = -1;
				this.tail = null;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IndexList(int head_0, IndexList tail_1)
			{
				this.head = head_0;
				this.tail = tail_1;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal static readonly int[] NO_INDEXES = new int[0];

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int Get(int rank)
			{
				IndexList list = this;
				for (; rank != 0; rank--)
					list = list.tail;
				return list.head;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal static bool Contains(IndexList list, int index)
			{
				for (; list != null; list = list.tail)
				{
					if (list.head == index)
						return true;
				}
				return false;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal static int Size(IndexList list)
			{
				int size = 0;

				for (; list != null; list = list.tail)
					size++;
				return size;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal static int[] ToReverseArray(IndexList list)
			{
				if (list == null)
					return NO_INDEXES;
				int size = Size(list);
				int[] a = new int[size];
				// Fills the array from the end, so the head, which is the last rank, lands at the
				// highest index.
				for (int i = size; list != null; list = list.tail)
					a[--i] = list.head;
				return a;
			}
		}
	}
}
