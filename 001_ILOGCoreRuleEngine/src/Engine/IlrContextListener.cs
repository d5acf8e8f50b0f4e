/*
 * Declares a hidden listener contract with void callbacks for engine activity. These cover time
 * changes and rule firing, objects asserted, updated and retracted, partials passing through left,
 * beta, join and rule memories, events released and collected, timers posted, cancelled and fired,
 * event count changes, and test results. Many callbacks come as a pair: a present-participle form
 * such as AddingObject, which takes the raw object or partial, and a past-tense form such as
 * ObjectAdded, which takes an IlrInfo or IlrPartial. Overloads are split by memory type, so the
 * declared type of the memory chooses the method.
 */
using ILOG.CoreRuleEngine.Engine.Util;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrContextListener
	{
		/// <summary>
		/// The time is a long, like the dates passed to the three timer callbacks below and the
		/// value IlrEvent.Time returns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void TimeChanged(long newTime);

		/// <summary>
		/// Takes the same two types, a rule memory and a partial, as PartialAdded(IlrRuleMem,
		/// IlrPartial) further down.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void FiringRule(IlrRuleMem mem, IlrPartial partial);

		/// <summary>
		/// Takes only the object and no memory, as do UpdatingObject(object, bool) and
		/// RetractingObject.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void AssertingObject(object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectAdded(IlrClassMem mem, IlrInfo info);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddingObject(IlrDefaultDiscMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectAdded(IlrDefaultDiscMem mem, IlrInfo info);

		/// <summary>
		/// ObjectAdded and ObjectAddedSecondary take identical parameters for IlrDefaultDiscMem, so
		/// an implementer tells them apart only by the method called. ObjectRemovedSecondary
		/// mirrors this on removal.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectAddedSecondary(IlrDefaultDiscMem mem, IlrInfo info);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddingObject(IlrHashingDiscMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectAdded(IlrHashingDiscMem mem, IlrInfo info);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddingObject(IlrAlphaMem mem, object obj0);

		/// <summary>
		/// The int mask also appears in the join AddingPartial overloads and in every
		/// UpdatingPartial overload, but no RemovingPartial overload has one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddingPartial(IlrBetaMem mem, IlrPartial partial, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialAdded(IlrLeftMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialAddedSecondary(IlrLeftMem mem, IlrPartial partial);

		/// <summary>
		/// The ternary variant exists only for IlrNotBetaMem. The primary and secondary variants
		/// take the more general IlrLeftMem.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialAddedTernary(IlrNotBetaMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddingObject(IlrDefaultJoinMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddingPartial(IlrDefaultJoinMem mem, IlrPartial partial, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialAdded(IlrDefaultJoinMem mem, IlrPartial partial);

		/// <summary>
		/// For IlrDefaultJoinMem, and again for IlrHashingJoinMem, PartialAdded has two overloads
		/// that differ only by this trailing int mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialAdded(IlrDefaultJoinMem mem, IlrPartial partial, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddingObject(IlrHashingJoinMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddingPartial(IlrHashingJoinMem mem, IlrPartial partial, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialAdded(IlrHashingJoinMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialAdded(IlrHashingJoinMem mem, IlrPartial partial, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialAdded(IlrRuleMem mem, IlrPartial partial);

		/// <summary>
		/// Every UpdatingObject and UpdatingPartial overload carries this bool refresh.
		/// ObjectUpdated does not.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingObject(object obj0, bool refresh);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingObject(IlrClassMem mem, object obj0, bool refresh);

		/// <summary>
		/// ObjectUpdated exists only for IlrHashingDiscMem, and it takes the object itself rather
		/// than the IlrInfo that ObjectAdded and ObjectRemoved take for that memory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectUpdated(IlrHashingDiscMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingObject(IlrDefaultDiscMem mem, object obj0, bool refresh);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingObject(IlrHashingDiscMem mem, object obj0, bool refresh);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingObject(IlrAlphaMem mem, object obj0, bool refresh);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingPartial(IlrBetaMem mem, IlrPartial partial, bool refresh, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingObject(IlrDefaultJoinMem mem, object obj0, bool refresh);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingPartial(IlrDefaultJoinMem mem, IlrPartial partial, bool refresh, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingObject(IlrHashingJoinMem mem, object obj0, bool refresh);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingPartial(IlrHashingJoinMem mem, IlrPartial partial, bool refresh, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdatingPartial(IlrRuleMem mem, IlrPartial partial, bool refresh, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RetractingObject(object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectRemoved(IlrClassMem mem, IlrInfo info);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemovingObject(IlrHashingDiscMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectRemoved(IlrHashingDiscMem mem, IlrInfo info);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemovingObject(IlrDefaultDiscMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectRemoved(IlrDefaultDiscMem mem, IlrInfo info);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ObjectRemovedSecondary(IlrDefaultDiscMem mem, IlrInfo info);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemovingObject(IlrAlphaMem mem, object obj0);

		/// <summary>
		/// RemovingPartial has no mask, unlike AddingPartial and UpdatingPartial for the same
		/// memory types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemovingPartial(IlrBetaMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialRemoved(IlrLeftMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialRemovedSecondary(IlrLeftMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialRemovedTernary(IlrNotBetaMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemovingObject(IlrDefaultJoinMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemovingPartial(IlrDefaultJoinMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialRemoved(IlrDefaultJoinMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemovingObject(IlrHashingJoinMem mem, object obj0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemovingPartial(IlrHashingJoinMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialRemoved(IlrHashingJoinMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PartialRemoved(IlrRuleMem mem, IlrPartial partial);

		/// <summary>
		/// Event release is reported with an IlrInfo for a discrimination memory, and
		/// ReleasingPartial reports it with an IlrPartial for a left memory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ReleasingEvent(IlrDefaultDiscMem mem, IlrInfo info);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ReleasingPartial(IlrLeftMem mem, IlrPartial partial);

		/// <summary>
		/// The three timer callbacks share the shape (long, object, IlrJoinMem); only
		/// TimerCancelled names its long date instead of timerDate.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void TimerPosted(long timerDate, object obj0, IlrJoinMem joinMem);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void TimerCancelled(long date, object obj0, IlrJoinMem joinMem);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void FiringTimer(long timerDate, object obj0, IlrJoinMem joinMem);

		/// <summary>
		/// Passes the event with two ints, count and change, and no memory or IlrInfo.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void EventCountChanged(object evt0, int count, int change);

		/// <summary>
		/// CollectingEvent has four overloads: one without a memory, and one each for default
		/// discrimination, alpha and default join memories. CollectingPartial covers default join
		/// and beta memories.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void CollectingEvent(object evt0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void CollectingEvent(IlrDefaultDiscMem mem, object evt0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void CollectingEvent(IlrAlphaMem mem, object evt0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void CollectingEvent(IlrDefaultJoinMem mem, object evt0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void CollectingPartial(IlrDefaultJoinMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void CollectingPartial(IlrBetaMem mem, IlrPartial partial);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void TestEvaluated(IlrDiscMem mem, object obj0, bool result);

		/// <summary>
		/// The join form passes a head object and a tail IlrPartial, whereas the discrimination
		/// form above passes a single object; both end with the bool result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void TestEvaluated(IlrJoinMem mem, object head, IlrPartial tail, bool result);
	}
}
