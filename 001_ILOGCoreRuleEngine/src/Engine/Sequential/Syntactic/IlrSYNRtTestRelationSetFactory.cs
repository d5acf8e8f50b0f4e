/*
 * Records kind-4 relations among runtime tests by grouping them by the variable set the collector
 * returns for each test, then comparing tests only within a group. UpdateTestRelationSet builds
 * the groups and passes each one to UpdateTestBucketRelationSet, which splits it into equivalence
 * classes.
 */
using System.ComponentModel;
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Syntactic
{
	/// <summary>
	/// The relation set factory for the syntactic engine.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSYNRtTestRelationSetFactory : IlrRtTestRelationSetFactory
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtTestVariableCollector variableCollector;

	    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSYNRtTestRelationSetFactory()
		{}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSYNRtTestRelationSetFactory(IlrRtTestVariableCollector variableCollector)
		{
			this.variableCollector = variableCollector;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateTestRelationSet(IlrRtTestRelationSet relations, IlrRtTest[] tests)
		{
			// Buckets are keyed by the value sets themselves, so grouping depends on their hashing
			// and equality; tests in different buckets are never compared or related.
			Hashtable testBuckets = new Hashtable();
			int count, i;
			for (count = tests.Length, i = 0; i < count; i++) {
				IlrRtTest test = tests[i];
				IlrRtValueSet variables = GetVariables(test);
				ArrayList testBucket = (ArrayList) testBuckets[variables];
				if (testBucket == null) {
					testBucket = new ArrayList();
					testBuckets[variables] = testBucket;
				}
				testBucket.Add(test);
			}
		    for (IEnumerator it = testBuckets.Values.GetEnumerator(); it.MoveNext(); ) {
		    	ArrayList testBucket = (ArrayList) it.Current;
				UpdateTestBucketRelationSet(testBucket, relations);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValueSet GetVariables(IlrRtTest test)
		{
			return variableCollector.GetVariables(test);
		}
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void UpdateTestBucketRelationSet(ArrayList tests, IlrRtTestRelationSet relations)
		{
			int count = tests.Count;
			ArrayList test1 = new ArrayList();
			ArrayList test2 = new ArrayList();
			ArrayList nextTests = test1;
			// i stays 0: each pass takes the first remaining test as representative, relates it to
			// itself and to every later equivalent test, and carries the rest forward; e.g. A, B,
			// C with only A equivalent to C gives (A,A), (A,C), then (B,B).
			for (int i = 0; i < count; ) {
				IlrRtTest current = (IlrRtTest) tests[i];
				relations.AddRelation(4, current, current);
				for (int k = i + 1; k < count; k++) {
					IlrRtTest s = (IlrRtTest) tests[k];
					if (IsEquivalentTo(current, s)) {
						relations.AddRelation(4, current, s);
						continue;
					}
					nextTests.Add(s);
				}
				// The two lists alternate roles, so the survivors become the input and the other
				// list is emptied to collect the next pass; the loop ends when a pass leaves
				// nothing.
				tests = nextTests;
				count = tests.Count;
				nextTests = ReferenceEquals(nextTests, test1) ? test2 : test1;
				nextTests.Clear(); // free memory
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsEquivalentTo(IlrRtTest first, IlrRtTest second)
		{
			return first.IsEquivalentTo(second, -1);
		}
	}
	
}
