/*
 * Splits overlapping intervals, each tagged with one integer index, into disjoint pieces that each
 * carry the set of indexes covering them, and merges singleton values that are equal.
 * PartitionIntervals sorts the input by lower bound, then cuts it into runs of connected intervals
 * with GetConnexityIndex. Each run of two or more intervals then goes through four helpers in
 * order. DetectIntervalBounds collects the endpoints, AddIntermediateIntervals fills the gaps
 * between them, SetIntervalBelonging attaches indexes and MergeIntervals fuses neighbours.
 * PartitionSingletons does the matching job for point values, keyed by value in a hashtable.
 */
namespace ILOG.CoreRuleEngine.Lut.Compilation {
using System;
using System.Collections;
using Exception = System.Exception;
using ArrayList = System.Collections.ArrayList;
using Collections = ILOG.J2CsMapping.Collections.Collections;
using Interval = ILOG.CoreRuleEngine.Lut.Interval.IlrInterval;
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrIntervalPartitioner
{
    /// <summary>
    /// A single value together with the set of indexes that hold it, or a wildcard entry that
    /// stands only for indexes.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class Singleton
    {
        /// <summary>
        /// A set, so adding the same index twice keeps one copy.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.J2CsMapping.Collections.HashedSet indexes;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object value_ren;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool wildcard;
        /// <summary>
        /// Builds a wildcard entry: it has no value and wildcard ends up true.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Singleton(int index)
        {
            this.wildcard = false;
            this.indexes = new ILOG.J2CsMapping.Collections.HashedSet();
            this.wildcard = true;
            Collections.Add(this.indexes, ((System.Nullable<int>)index));
        }
        /// <summary>
        /// Builds a concrete-value entry, with wildcard false and one starting index.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Singleton(object value_ren, int index)
        {
            this.wildcard = false;
            this.indexes = new ILOG.J2CsMapping.Collections.HashedSet();
            this.value_ren = value_ren;
            Collections.Add(this.indexes, ((System.Nullable<int>)index));
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddIndex(int index)
        {
            Collections.Add(this.indexes, ((System.Nullable<int>)index));
        }
        /// <summary>
        /// Combines the indexes of s with this entry's through Collections.AddAll;
        /// PartitionSingletons relies on this to pool indexes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddIndexes(Singleton s)
        {
            Collections.AddAll(s.indexes, this.indexes);
        }
    }
    
    /// <summary>
    /// An interval paired with the set of indexes whose source intervals include it; this is the
    /// output element of PartitionIntervals.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IndexedInterval
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.J2CsMapping.Collections.HashedSet indexes;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Interval interval;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IndexedInterval(Interval interval, int index)
        {
            this.indexes = new ILOG.J2CsMapping.Collections.HashedSet();
            this.interval = interval;
            Collections.Add(this.indexes, ((System.Nullable<int>)index));
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IndexedInterval(Interval interval)
        {
            this.indexes = new ILOG.J2CsMapping.Collections.HashedSet();
            this.interval = interval;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void  AddIndex(int index)
        {
            Collections.Add(this.indexes, ((System.Nullable<int>)index));
        }
        
        /// <summary>
        /// Because both are sets, equal sizes plus containment means the sets are equal, e.g. {0,1}
        /// and {1,0} match but {0} and {0,1} do not.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool  HaveSameIndexes(IlrIntervalPartitioner.IndexedInterval v)
        {
            return this.indexes.Count == v.indexes.Count && Collections.ContainsAll(indexes, v.indexes);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IComparer GetComparator()
        {
            return new IlrIntervalPartitioner.IndexedInterval.MinComparator(this.interval.GetMinComparator());
        }
        
        /// <summary>
        /// Unwraps two IndexedInterval objects and orders them by the interval's own lower-bound
        /// comparator; any other type fails the cast.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal class MinComparator : IComparer
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IComparer intervalComparator;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public MinComparator(IComparer intervalComparator)
            {
                this.intervalComparator = intervalComparator;
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual int Compare(object o1, object o2)
            {
                IlrIntervalPartitioner.IndexedInterval i1 = (IlrIntervalPartitioner.IndexedInterval) o1;
                IlrIntervalPartitioner.IndexedInterval i2 = (IlrIntervalPartitioner.IndexedInterval) o2;
                
                return this.intervalComparator.Compare(i1.interval, i2.interval);
            }
        }
        
    }
    
    /// <summary>
    /// One input interval with the single index that owns it, as passed to PartitionIntervals.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SingleIndexInterval
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int index;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Interval interval;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SingleIndexInterval(Interval interval, int index)
        {
            this.interval = interval;
            this.index = index;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IComparer GetComparator()
        {
            return new IlrIntervalPartitioner.SingleIndexInterval.MinComparator(this.interval.GetMinComparator());
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal class MinComparator : IComparer
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IComparer intervalComparator;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public MinComparator(IComparer intervalComparator)
            {
                this.intervalComparator = intervalComparator;
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual int Compare(object o1, object o2)
            {
                IlrIntervalPartitioner.SingleIndexInterval i1 = (IlrIntervalPartitioner.SingleIndexInterval) o1;
                IlrIntervalPartitioner.SingleIndexInterval i2 = (IlrIntervalPartitioner.SingleIndexInterval) o2;
                
                return this.intervalComparator.Compare(i1.interval, i2.interval);
            }
        }
        
    }
    
    /// <summary>
    /// Every singleton first receives the wildcard's indexes, then singletons with equal values are
    /// pooled; the input objects themselves are modified. The result follows hashtable enumeration
    /// order, not input order.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static ArrayList PartitionSingletons(ArrayList singletons, IlrIntervalPartitioner.Singleton wildcardSingleton)
    {
        System.Collections.Hashtable singletonMap = new System.Collections.Hashtable();
        
        // Merge singletons that have the same value (union of the indexes)
        for (int i = 0; i < singletons.Count; i++)
        {
            var ss0 = ((IlrIntervalPartitioner.Singleton) singletons[i]);
            
            if (wildcardSingleton != null)
            {
                ss0.AddIndexes(wildcardSingleton);
            }
            
            // The first singleton seen for a value stays in the map; later ones with that value
            // only pass their indexes to it through AddIndexes.
            var ss1 = (IlrIntervalPartitioner.Singleton) Collections.Get(singletonMap, ss0.value_ren);
            
            if (ss1 == null)
            {
                Collections.Put(singletonMap, ss0.value_ren, ss0);
            }
            else
            {
                ss1.AddIndexes(ss0);
            }
        }
        
        ArrayList result = new ArrayList();
        result.AddRange(singletonMap.Values);
        return result;
    }
    
    /// <summary>
    /// Returns disjoint IndexedInterval pieces in ascending order. For example, [1,5] with index 0
    /// and [3,8] with index 1 give pieces for {0}, {0,1} and {1}. The caller's array is reordered
    /// by the sort.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static ArrayList PartitionIntervals(IlrIntervalPartitioner.SingleIndexInterval[] intervals)
    {
        ArrayList res = new ArrayList();
        
        if (intervals.Length == 0)
        {
            return res;
        }
        
        // The comparator comes from the first element, so all elements are assumed to share its
        // interval kind. Sorting by lower bound is what lets GetConnexityIndex find each connected
        // run in one forward scan.
        System.Array.Sort(intervals, intervals[0].GetComparator());
        
        int length = intervals.Length;
        
        int i0 = 0;

        while (i0 < length)
        {
            // lastIx is the end of the connected run that starts at i0; intervals outside the run
            // cannot overlap it, so each run is partitioned on its own.
            int lastIx = GetConnexityIndex(intervals, i0);

            // A lone interval overlaps nothing, so it is emitted unchanged with its single index.
            if (i0 == lastIx)
            {
                // The range consists of a single interval.
                // The result is single range.

                IlrIntervalPartitioner.SingleIndexInterval comp = intervals[i0];
                    
                Collections.Add(res, new IlrIntervalPartitioner.IndexedInterval(comp.interval, comp.index));
            }
            else
            {
                // Cuts the run into elementary pieces at every distinct endpoint, tags each piece
                // with its covering indexes, and appends the merged pieces to res.
                ArrayList bounds = DetectIntervalBounds(intervals, i0, lastIx);
                    
                ArrayList intervals2 = AddIntermediateIntervals(bounds);
                    
                SetIntervalBelonging(intervals, i0, lastIx, intervals2);
                    
                MergeIntervals(intervals2, res);
            }

            // Moves on to the first interval past the current run, so each interval is processed
            // exactly once.
            i0 = lastIx + 1;
        }
        
        return res;
    }
    
    /// <summary>
    /// Walks the pieces left to right. Pieces with no index are dropped. Each run of adjacent
    /// pieces with identical index sets is folded into its first piece, which is then appended.
    /// Example: [1]{0}, (1,3){0}, [3]{0,1} yields one piece for {0} spanning [1] and (1,3),
    /// followed by [3]{0,1}.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private static void MergeIntervals(ArrayList inIntervals, ArrayList outIntervals)
    {
        int length = inIntervals.Count;
        
        int i0 = 0;
        while (i0 < length)
        {            
            IlrIntervalPartitioner.IndexedInterval interval = (IlrIntervalPartitioner.IndexedInterval) inIntervals[i0];
            
            if (interval.indexes.Count == 0)
            {
                // The interval doesn't contain any matching element, discard it
                i0++;
            }
            else
            {
                i0++;

                // Check if i0 can be merged with the next interval(s)
                for (; i0 < length; i0++)
                {
                    IlrIntervalPartitioner.IndexedInterval interval1 = (IlrIntervalPartitioner.IndexedInterval) inIntervals[i0];
                    
                    // The first piece whose index set differs ends the run; the outer loop then
                    // starts from that piece.
                    if (!interval.HaveSameIndexes(interval1))
                    {
                        break;
                    }
                    
                    // Runs JoinsConvex on the first piece of the run with each following piece;
                    // the return value is not used.
                    interval.interval.JoinsConvex(interval1.interval);
                }
                
                Collections.Add(outIntervals, interval);
            }
        }
    }
    
    /// <summary>
    /// Compares every piece against every interval of the run, firstIx to lastIx inclusive, and
    /// adds an interval's index wherever IsIncludedIn holds. The cost grows as pieces times run
    /// length.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private static void SetIntervalBelonging(IlrIntervalPartitioner.SingleIndexInterval[] intervals, int firstIx, int lastIx, ArrayList intervals2)
    {
        for (int j = 0; j < intervals2.Count; j++)
        {
            IlrIntervalPartitioner.IndexedInterval comp = (IlrIntervalPartitioner.IndexedInterval) intervals2[j];

            for (int i = firstIx; i <= lastIx; i++)
            {
                IlrIntervalPartitioner.SingleIndexInterval comp2 = intervals[i];

                if (comp.interval.IsIncludedIn(comp2.interval))
                {
                    int index = comp2.index;
                    
                    comp.AddIndex(index);
                }
            }
        }
    }
    
    /// <summary>
    /// Puts an open gap interval between each pair of consecutive point intervals, so n points give
    /// 2n-1 pieces. Example: points 1,3,5,8 give [1],(1,3),[3],(3,5),[5],(5,8),[8]. bounds must
    /// hold at least one element.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private static ArrayList AddIntermediateIntervals(ArrayList bounds)
    {
        ArrayList res = new ArrayList();
        
        IlrIntervalPartitioner.IndexedInterval boundInterval = (IlrIntervalPartitioner.IndexedInterval) bounds[0];
        Interval previousInterval = boundInterval.interval;
        
        Collections.Add(res, boundInterval);
        
        for (int i = 1; i < bounds.Count; i++)
        {
            IlrIntervalPartitioner.IndexedInterval boundInterval2 = (IlrIntervalPartitioner.IndexedInterval) bounds[i];
            Interval interval2 = boundInterval2.interval;
            
            // The bound intervals are points, so previousInterval's lower bound is its single
            // value; both ends are open so the gap excludes the neighbouring points.
            Interval intermediateInterval = interval2.NewInterval(previousInterval.GetMinBound(), interval2.GetMinBound(), false, false);
            
            Collections.Add(res, new IlrIntervalPartitioner.IndexedInterval(intermediateInterval));
            
            Collections.Add(res, boundInterval2);
            
            previousInterval = interval2;
        }
        
        return res;
    }
    
    /// <summary>
    /// Makes one closed point interval [b,b] for each distinct lower or upper bound in the run,
    /// then sorts them. Example: [1,5] and [3,8] give points 1,3,5,8; [1,5] and [5,8] give 1,5,8,
    /// since 5 is counted once.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private static ArrayList DetectIntervalBounds(IlrIntervalPartitioner.SingleIndexInterval[] intervals, int firstIndex, int lastIndex)
    {
        ArrayList res = new ArrayList();
        ILOG.J2CsMapping.Collections.HashedSet resBounds = new ILOG.J2CsMapping.Collections.HashedSet();
        
        for (int i = firstIndex; i <= lastIndex; i++)
        {
            IlrIntervalPartitioner.SingleIndexInterval comp = intervals[i];
            
            Interval interval0 = comp.interval;
            
            object minBound = interval0.GetMinBound();
            
            // resBounds holds the bounds already turned into points, so an endpoint shared by
            // several intervals produces a single point.
            if (!Collections.Contains(minBound, resBounds))
            {
                Interval boundInterval = interval0.NewInterval(interval0.GetMinBound(), interval0.GetMinBound(), true, true);
                
                IlrIntervalPartitioner.IndexedInterval hintv = new IlrIntervalPartitioner.IndexedInterval(boundInterval);
                
                Collections.Add(res, hintv);

                Collections.Add(resBounds, minBound);
            }
            
            object maxBound = interval0.GetMaxBound();
            
            if (!Collections.Contains(maxBound, resBounds))
            {
                Interval boundInterval = interval0.NewInterval(interval0.GetMaxBound(), interval0.GetMaxBound(), true, true);
                
                IlrIntervalPartitioner.IndexedInterval hintv = new IlrIntervalPartitioner.IndexedInterval(boundInterval);
                
                Collections.Add(res, hintv);

                Collections.Add(resBounds, maxBound);
            }
        }
        
        // res is never empty here because the run holds at least one interval, so res[0] always
        // exists to supply the comparator.
        IComparer minComparator = ((IlrIntervalPartitioner.IndexedInterval) res[0]).GetComparator();
        
        Collections.Sort(res, minComparator);
        
        return res;
    }
    
    /// <summary>
    /// Scans forward from refIndex over the sorted array and returns the index of the last interval
    /// that is connected to the run. It returns refIndex itself when the next interval does not
    /// intersect or when refIndex is the last element.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private static int GetConnexityIndex(IlrIntervalPartitioner.SingleIndexInterval[] intervals, int refIndex)
    {
        Interval interval0 = intervals[refIndex].interval;
        
        // The running hull is built by NewInterval on the reference interval's type, and every
        // accepted interval is joined into it.
        Interval interval1 = interval0.NewInterval();
        
        int i;
        for (i = refIndex + 1; i < intervals.Length; i++)
        {
            IlrIntervalPartitioner.SingleIndexInterval comp = intervals[i];
            
            Interval interval2 = comp.interval;
            
            // The scan stops at the first interval that does not intersect the hull; because of
            // the sort by lower bound, that marks the end of the run.
            if (!interval1.IsIntersecting(interval2))
            {
                break;
            }
            
            interval1.JoinsConvex(interval2);
        }
        
        // i is one past the last accepted interval, whether the loop broke early or ran to the end
        // of the array.
        return i - 1;
    }
}
}
