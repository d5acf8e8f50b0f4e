/*
 * Enumerates every combination of working-memory objects for a fixed list of slot classes and
 * passes each combination to a tuple matcher, adding up the counts the matcher returns. The
 * constructor sizes a reusable tuple buffer and one object-list slot per class. Iterate first
 * fetches the object lists, sharing one list among slots of equal class. It then fills the tuple
 * recursively, slot by slot, and calls the matcher once the tuple is full, stopping early when the
 * matcher's firing limit is reached. Afterwards it clears both buffers, whether the run succeeds
 * or fails.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine.Sequential {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrWorkingMemoryTupleIterator {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrReflectClass[] slotClasses;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private RuleEngineBase context;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrTupleMatcher tupleMatcher;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int firingLimit;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int fired;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool firingLimitReached;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private object[] tuple;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList tupleObjects;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrWorkingMemoryTupleIterator() {
			this.slotClasses = null;
			this.context = null;
			this.tupleMatcher = null;
			this.firingLimit = 0;
			this.fired = 0;
			this.firingLimitReached = false;
			this.tuple = null;
			this.tupleObjects = null;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrWorkingMemoryTupleIterator(
			IlrReflectClass[] slotClasses,
			RuleEngineBase   context,
			IlrTupleMatcher  tupleMatcher
		) {
			int slotCount                     = slotClasses.Length;
			this.slotClasses                  = slotClasses;
			this.context                      = context;
			this.tupleMatcher                 = tupleMatcher;
			this.firingLimit                  = tupleMatcher.GetFiringLimit();
			this.fired                        = 0;
			this.firingLimitReached           = false;
			this.tuple                        = new object[slotCount];
			this.tupleObjects                 = new ArrayList(slotCount);
			// ArrayList(capacity) starts with Count 0, so it is pre-filled with nulls; otherwise
			// the indexed assignments in CollectSlotObjects would throw
			// ArgumentOutOfRangeException.
			for (int index = 0; index < slotCount; index++) {
				tupleObjects.Add(null);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Iterate() {
			try {
				// The fired count is reset for each run; the result is the sum of the matcher's
				// return values over all combinations visited.
				if (CollectSlotObjects()) {
					fired = 0;
					if (firingLimit == 0) {
						IterateWithoutFiringLimitCheck(0);
					}
					else {
						IterateWithFiringLimitCheck(0);
					}
					return fired;
				}
				else {
					// Reached when every fetched list is empty or there are no slots; the matcher
					// is then called once with the tuple as it stands, which is all nulls because
					// it is cleared after every run.
					return tupleMatcher.MatchObjects(tuple);
				}
			}
			catch (Exception ex) {
				// Any exception raised while collecting or matching is rethrown wrapped in a
				// UserRuntimeException.
				UserRuntimeException ex1 = new UserRuntimeException(ex);
				throw ex1;
			}
			finally {
				// The buffers are cleared on every exit so that the iterator keeps no references
				// to working-memory objects between runs.
				ClearTuple();
				ClearTupleObjects();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool CollectSlotObjects() {
			bool emptyTuple                 = false;
			int slotCount                   = tuple.Length;
			for (int index = 0; index < slotCount; index++) {
				IlrReflectClass class_      = slotClasses[index];
				// A slot whose class equals an earlier slot's class reuses that slot's list, so
				// the context is queried only once for each distinct class.
				int classIndex_             = GetClassIndex(class_, index);
				if (classIndex_ == - 1) {
					ArrayList objects_       = context.IterateForClass(class_);
					int size_                = (objects_).Count;
					tupleObjects[index]      = objects_;
					// Despite its name, this flag becomes true as soon as any fetched list is
					// non-empty, and true selects the combination walk in Iterate.
					emptyTuple               = emptyTuple || size_ != 0;
				}
				else {
					ArrayList objects_       = (ArrayList) tupleObjects[classIndex_];
					tupleObjects[index]      = objects_;
				}
			}
			return emptyTuple;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int GetClassIndex(IlrReflectClass clazz, int index) {
			// Returns the first earlier slot with an equal class; -1 means this slot is the first
			// of its class.
			for (int i = 0; i < index; i++) {
				IlrReflectClass slotClass = slotClasses[i];
				if (clazz.Equals(slotClass)) return i;
			}
			return - 1;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void IterateWithoutFiringLimitCheck(int index) {
			int length_                     = tuple.Length;
			// Depth equal to the slot count means every slot holds an object; this is the only
			// place the matcher is called in this walk.
			if (index == length_) {
				fired += tupleMatcher.MatchObjects(tuple);
				return;
			}
			ArrayList objects_              = (ArrayList) tupleObjects[index];
			int objectCount                 = objects_.Count;
			// The nested loops visit the Cartesian product: lists of sizes 2 and 3 give 6 matcher
			// calls, and any empty list gives none.
			for (int tindex = 0; tindex < objectCount; tindex++) {
				object object_ = objects_[tindex];
				tuple[index]              = object_;
				IterateWithoutFiringLimitCheck(index + 1);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void IterateWithFiringLimitCheck(int index) {
			int length_ = tuple.Length;
			if (index == length_) {
				fired += tupleMatcher.MatchObjects(tuple);
				// The flag is recomputed at every leaf; with a limit of 2 and matches returning 1
				// each, it turns true after the second match.
				this.firingLimitReached = fired >= firingLimit;
				return;
			}
			ArrayList objects_              = (ArrayList) tupleObjects[index];
			int objectCount                 = objects_.Count;
			for (int tindex = 0; tindex < objectCount; tindex++) {
				object object_              = objects_[tindex];
				tuple[index]              = object_;
				IterateWithFiringLimitCheck(index + 1);
				// Breaking at every level unwinds the whole recursion as soon as the limit is
				// reached, so no further tuples are matched.
				if (firingLimitReached) {
					break;
				}
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void ClearTupleObjects() {
			int size_                       = tupleObjects.Count;
			for (int index = 0; index < size_; index++) {
				tupleObjects[index] = null;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void ClearTuple() {
			int length_                     = tuple.Length;
			for (int index = 0; index < length_; index++) {
				tuple[index]              = null;
			}
		}
	}
}
