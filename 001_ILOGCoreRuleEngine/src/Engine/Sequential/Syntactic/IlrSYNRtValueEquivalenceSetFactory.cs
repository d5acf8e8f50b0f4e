/*
 * Records value equivalences by first bucketing runtime values under the variable set the
 * collector returns for each, then comparing values only inside a bucket.
 * UpdateValueEquivalenceSet fills a hashtable keyed by those sets and hands each bucket to
 * UpdateValueBucketEquivalenceSet, which adds every value as equivalent to itself and to each
 * later value it matches.
 */
using System.ComponentModel;
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Syntactic
{
	/// <summary>
	/// The equivalence set factory for the syntactic engine.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSYNRtValueEquivalenceSetFactory : IlrRtValueEquivalenceSetFactory
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValueVariableCollector variableCollector;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSYNRtValueEquivalenceSetFactory()
		{}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSYNRtValueEquivalenceSetFactory(IlrRtValueVariableCollector variableCollector)
		{
			this.variableCollector = variableCollector;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateValueEquivalenceSet(IlrRtValueEquivalenceSet set, IlrRtValue[] values)
		{
			// Values whose collected variable sets compare equal share one bucket; values in
			// different buckets are never recorded as equivalent.
			Hashtable valueBuckets = new Hashtable();
			int count, i;
			for (count = values.Length, i = 0; i < count; i++) {
				IlrRtValue value_ren = values[i];
				IlrRtValueSet variables = GetVariables(value_ren);
				ArrayList valueBucket = (ArrayList) valueBuckets[variables];
				if (valueBucket == null) {
					valueBucket = new ArrayList();
					valueBuckets[variables] = valueBucket;
				}
				valueBucket.Add(value_ren);
			}
		    for (IEnumerator it = valueBuckets.Values.GetEnumerator(); it.MoveNext(); ) {
		        ArrayList valueBucket = (ArrayList) it.Current;
				UpdateValueBucketEquivalenceSet(valueBucket, set);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValueSet GetVariables(IlrRtValue value_ren)
		{
			return variableCollector.GetVariables(value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        private void UpdateValueBucketEquivalenceSet(ArrayList values,
			IlrRtValueEquivalenceSet set)
		{
            int count = values.Count;
            ArrayList value1 = new ArrayList();
            ArrayList value2 = new ArrayList();
            ArrayList nextValues = value1;
			// Each pass keeps only values that did not match the current representative; e.g.
			// values P, Q, R where only Q matches P add (P,P) and (P,Q), then R alone yields (R,R)
			// and the loop stops with an empty list.
			for (int i = 0; i < count; ) {
				IlrRtValue current = (IlrRtValue) values[i];
				set.AddEquivalence(current, current);
				for (int k = i + 1; k < count; k++) {
					IlrRtValue s = (IlrRtValue) values[k];
					if (IsEquivalentTo(current, s)) {
						set.AddEquivalence(current, s);
						continue;
					}
					nextValues.Add(s);
				}
				// Swapping between the two lists avoids allocating a new list per pass; the list
				// that was just the input is cleared before it receives the next survivors.
				values = nextValues;
				count = values.Count;
                nextValues = ReferenceEquals(nextValues, value1) ? value2 : value1;
                nextValues.Clear(); // free memory
			}
		}
		
		/// <summary>
		/// Only the first value's IsEquivalentTo is consulted, so callers get a result that can
		/// depend on argument order if that method is not symmetric.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEquivalentTo(IlrRtValue first, IlrRtValue second)
        {
            return first.IsEquivalentTo(second, -1);
        }
	}
}
