/*
 * Tracks event lifetimes for the engine through timers and reference counts. Timers expire
 * join-memory infos and tail partials at computed dates. Each timer is kept in two structures at
 * once: a hashtable keyed by object and join memory, used for cancellation, and a sorted set
 * ordered by date, used for expiry scans. AddTimer computes an expiry date from the per-level
 * delay expressions in JoinNodeInfo, falls back to the matching horizon of the right-hand class,
 * and posts a timer only if that date is after the engine's current time. ChangeTime expires due
 * timers, and event counts per partial hand an event to engine.CollectEvent once its count falls
 * to zero.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine {

    /// <summary>
    ///
    /// Timers and objects associated to events.
    ///
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class IlrEventCollector {

        /// <summary>
        /// A mutable box for an int, so a count stored in eventCounts can be changed in place
        /// without putting it back.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal class Count {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal int value_ren;
}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrEngine engine;
        /// Event counts in partial matches.
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IDictionary eventCounts;

        // Active timers, keyed by object and join memory.
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IList expiredTimers;
        /// <summary>
        /// Maps each Timer.Key to its Timer, so a timer can be found from its object and join
        /// memory.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IDictionary timers;
        /// <summary>
        /// Ordered by Timer.CompareTo, so the earliest date comes first.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SortedSet sortedTimers;

        // Join node info.
        // It provides methods to compute expiry dates which are callable from the engine.
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal class JoinNodeInfo {

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal int level;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal int eventMask;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrExecValue[] expiryDelays;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal JoinNodeInfo(IlrJoinNode joinNode)
            {
                // The level and event mask are copied from the join node, and the delay
                // expressions are computed once per node and indexed by tuple position.
                level = joinNode.level;
                eventMask = joinNode.eventMask;
                IlrExpiryDelayComputer computer =
                    new IlrExpiryDelayComputer(level, eventMask, joinNode.execTests);
                expiryDelays = computer.ComputeExpiryDelays();
            }

            /// Computes the expiry date of a join memory.
            /// Does not call DefaultToMatchingHorizon to compute the default value that should be done elsewhere.
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal long ComputeExpiryDate(IlrMatchContext env, IlrInfo info)
            {
                IlrEvent evt = (IlrEvent) info.obj0;
                long time = evt.Time();
                // The match context is cleared and the event is bound at this level before the
                // delay expression is evaluated.
                env.Reset(); env.Init(level, evt);
                // The delay comes from the entry at index level, which is the position of the
                // right-hand object.
                object delay = expiryDelays[level].GetValue(env);
                long expiryDelay = IlrTimestamp.DateValue(delay);
                // The expiry date is the event's time plus the delay, combined by
                // IlrTimestamp.Plus.
                return IlrTimestamp.Plus(time,expiryDelay);
            }

            /// Computes the expiry date of a partial match.
            /// Does not call DefaultToMatchingHorizon to compute the default value that should be done elsewhere.
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal long ComputeExpiryDate(IlrMatchContext env, IlrPartial partial)
            {
                // long.MaxValue stands for "no expiry found", and the callers then map it to the
                // matching horizon.
                long expiryDate = long.MaxValue;
                // The top bit matches the head of the partial, at position level-1. For example,
                // at level 3 the mask starts at 0b100 with i = 2, and each step to the tail shifts
                // the mask right and decrements i. With eventMask 0b101, only positions 2 and 0
                // contribute.
                int mask = 1 << (level - 1);
                partial.Init(env, level);
                // The unsigned shift stops a set bit 31 from being copied down by sign extension.
                for (int i = level - 1; partial != null; partial = partial.tail, mask = (int) ((uint) mask >> 1), i--)
                    if ((eventMask & mask) != 0) {
                        IlrEvent evt = (IlrEvent) partial.head;
                        if (evt != null) {
                            long time = evt.Time();
                            object delay = expiryDelays[i].GetValue(env);
                            long expiryDelay = IlrTimestamp.DateValue(delay);
                            long newExpiryDate = IlrTimestamp.Plus(time, expiryDelay);
                            // The earliest expiry among the event positions becomes the result.
                            expiryDate = IlrTimestamp.Min(newExpiryDate, expiryDate);
                        }
                    }
                return expiryDate;
            }
        }

        // End of class JoinNodeInfo

        // A timer object.
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract class Timer : IComparable {

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal class Key {

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                internal object obj0;
                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                internal IlrDefaultJoinMem joinMem;

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                internal Key(object obj0, IlrDefaultJoinMem joinMem) {
                    this.obj0 = obj0;
                    this.joinMem = joinMem;
                }

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                public override bool Equals(object other) {
                    if (this == other)
                        return true;
                    if (other is Key) {
                        Key that = (Key) other;
                        // Keys are equal only when both fields refer to the very same instances,
                        // because reference equality is used rather than Equals.
                        return obj0 == that.obj0 && joinMem == that.joinMem;
                    }
                    else
                        return false;
                }

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                public override int GetHashCode() {
                    // Both fields must be non-null here, or hashing throws.
                    return obj0.GetHashCode() + joinMem.GetHashCode();
                }
            }

            // End of class Key

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal long date;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal Key key; // to retrieve the object in a Dictionary.

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal abstract void Expired(long time);

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal object Object() {
                return key.obj0;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrDefaultJoinMem JoinMem() {
                return key.joinMem;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal Timer(long date, object obj0, IlrDefaultJoinMem joinMem) {
                this.date = date; key = new Key(obj0, joinMem);
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual int CompareTo(object that) {
                if (this == that)
                    return 0;
                // Timers are ordered by date first. For equal dates, the identity hashes break the
                // tie, for example hashes 7 and 3 give 4, so the first timer sorts after the
                // second. If the hashes also match, the result is 1, so two distinct timers never
                // compare as 0.
                int res = IlrTimestamp.Compare(date, ((Timer) that).date);
                if (res != 0)
                    return res;
                res = HashCodeUtil.IdentityHashCode(this) - HashCodeUtil.IdentityHashCode(that);
                if (res != 0)
                    return res;
                return 1;
            }
        }

        // End of class Timer

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private sealed class InfoTimer : Timer {

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal InfoTimer(
                long date,
                IlrInfo info,
                IlrDefaultJoinMem joinMem
            ) : base(date, info, joinMem)
            {
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal override void Expired(long time) {
                // When an info timer expires, its join memory releases the info.
                JoinMem().ReleaseInfo((IlrInfo)Object());
            }
        }

        // A PartialTimer is a Timer created by the join with a tail made of timed events.
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private sealed class PartialTimer : Timer {

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal PartialTimer(
                long date,
                IlrPartial partial,
                IlrDefaultJoinMem joinMem
            ) : base(date, partial, joinMem)
            {
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal override void Expired(long time) {
                // When a partial timer expires, its join memory releases the tail partial.
                JoinMem().ReleaseTail((IlrPartial)Object());
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrEventCollector(IlrEngine engine) {
            sortedTimers = new SortedSet();
            timers = new Hashtable();
            expiredTimers = new ArrayList();
            eventCounts = new Hashtable();
            this.engine = engine;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void Reset() {
            // Only the map, the sorted set and the counts are cleared; expiredTimers is a scratch
            // list that ChangeTime empties after each use.
            timers.Clear(); Collections.Clear(sortedTimers);
            eventCounts.Clear();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal JoinNodeInfo ComputeCollectorInfo(IlrJoinNode joinNode) {
            // The executable tests are built on demand, because the JoinNodeInfo constructor reads
            // execTests.
            if (joinNode.execTests == null) joinNode.MakeExecutableTests(engine.context.execCompiler);
            return new JoinNodeInfo(joinNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal long ComputeExpiryDate(IlrJoinMem joinMem,IlrInfo info)
        {
            IlrMatchContext env = engine.matchContext;
            long res = joinMem.joinNode.collectorInfo.ComputeExpiryDate(env, info);
            return DefaultToMatchingHorizon(res, joinMem);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal long ComputeExpiryDate(IlrJoinMem joinMem, IlrPartial partial)
        {
            IlrMatchContext env = engine.matchContext;
            long res = joinMem.joinNode.collectorInfo.ComputeExpiryDate(env, partial);
            return DefaultToMatchingHorizon(res, joinMem);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal long DefaultToMatchingHorizon(long date, IlrJoinMem joinMem)
        {
            // Any date below long.MaxValue is kept. Otherwise the matching horizon of the
            // right-hand discrimination class is used, and a class with no horizon gives
            // long.MaxValue.
            if (date < long.MaxValue) return date;
            IlrReflectClass clazz = joinMem.joinNode.right.discNode.classNode.clazz;
            object value_ren = clazz.GetMatchingHorizon();
            if (value_ren == null) return long.MaxValue;
            return IlrTimestamp.DateValue(value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void PostTimer(long date, IlrInfo info, IlrDefaultJoinMem joinMem) {
            InfoTimer timer = new InfoTimer(date, info, joinMem);
            // The timer is added to both the map and the sorted set, so that CancelTimer and
            // ChangeTime each find it.
            Collections.Put(timers, timer.key, timer);
            Collections.Add(sortedTimers, timer);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void PostTimer(long date, IlrPartial partial, IlrDefaultJoinMem joinMem) {
            PartialTimer timer = new PartialTimer(date, partial, joinMem);
            Collections.Put(timers, timer.key, timer);
            Collections.Add(sortedTimers, timer);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool CancelTimer(IlrDefaultJoinMem joinMem, object obj0) {
            // A new Key works for the lookup because Key equality depends only on the identity of
            // the pair.
            Timer timer = (Timer) Collections.Remove(
                timers,
                new Timer.Key(obj0, joinMem)
            );
            if (timer != null) {
                // The sorted set finds the instance through CompareTo, which returns 0 only for
                // that same timer.
                Collections.Remove(sortedTimers, timer);
                return true;
            }
            else
                return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool AddTimer(
            IlrDefaultJoinMem joinMem,
            IlrInfo info
        )
        {
            long expiryDate = ComputeExpiryDate(joinMem, info);
            // Only a date strictly after the current time posts a timer. A date equal to now or
            // earlier posts nothing and returns false.
            if (expiryDate > engine.context.Time()) {
                PostTimer(expiryDate, info, joinMem);
                return true;
            }
            else {
                return false;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool AddTimer(
            IlrDefaultJoinMem joinMem,
            IlrPartial tail
        )
        {
            long expiryDate = ComputeExpiryDate(joinMem, tail);
            if (expiryDate > engine.context.Time()) {
                PostTimer(expiryDate, tail, joinMem);
                return true;
            }
            else {
                return false;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void ChangeTime(long newTime) {
            // The first pass collects the due timers and removes them from the map. Removal from
            // sortedTimers waits for the second pass because the set is being enumerated here.
            IIterator elements = new IteratorAdapter(sortedTimers.GetEnumerator());
            while (elements.HasNext()) {
                Timer timer = (Timer) elements.Next();
                // Timers are sorted by date, so the scan stops at the first one due after
                // newTime; a timer dated exactly newTime expires.
                if (timer.date > newTime) break;
                Collections.Remove(timers, timer.key);
                Collections.Add(expiredTimers, timer);
            }
            if (expiredTimers.Count == 0) return;
            elements = new IteratorAdapter(expiredTimers.GetEnumerator());
            while (elements.HasNext()) {
                Timer timer = (Timer)elements.Next();
                Collections.Remove(sortedTimers, timer);
                // Expired runs only after the timer has left both structures, and it receives the
                // new time.
                timer.Expired(newTime);
            }
            Collections.Clear(expiredTimers);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void IncrEventCount(object evt0) {
            // An event seen for the first time gets a new Count at 0, which is then raised to 1.
            Count count = (Count) Collections.Get(eventCounts, evt0);
            if (count == null) Collections.Put(
                eventCounts,
                evt0,
                count = new Count()
            );
            count.value_ren++;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void DecrEventCount(object evt0) {
            Count count = (Count) Collections.Get(eventCounts, evt0);
            // Decrementing an event that has no count entry does nothing.
            if (count == null)
                return;
            count.value_ren--;
            // Notify the engine if the count reaches 0.
            CheckEventCollection(evt0, count);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void IncrEventCounts(IlrPartial partial, int eventMask)
        {
            // The walk matches the partial's positions against eventMask from the head down. For
            // example, a partial of length 2 with eventMask 0b10 counts only the head.
            int mask = 1 << (partial.Length() - 1);
            for (; partial != null; partial = partial.tail, mask = (int) ((uint) mask >> 1)) {
                if ((eventMask & mask) != 0) {
                    if (partial.head != null) IncrEventCount(partial.head);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void DecrEventCounts(IlrPartial partial, int eventMask)
        {
            // This is the same walk as in IncrEventCounts, so a matching pair of calls with the
            // same mask restores the earlier counts.
            int mask = 1 << (partial.Length()-1);
            for (; partial != null; partial = partial.tail, mask = (int) ((uint) mask >> 1)) {
                if ((eventMask & mask) != 0) {
                    if (partial.head != null) DecrEventCount(partial.head);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool CheckEventCollection(object evt0, Count count)
        {
            // A null count is looked up again. While the count is above zero the method returns
            // false. Otherwise the entry, if there is one, is removed and the event is passed to
            // engine.CollectEvent, which also happens for an event that never had a count.
            if (count == null) count = (Count) Collections.Get(eventCounts, evt0);
            if (count != null && count.value_ren > 0)
                return false;
            if (count != null) Collections.Remove(eventCounts, evt0);
            engine.CollectEvent(evt0);
            return true;
        }
    }
}
