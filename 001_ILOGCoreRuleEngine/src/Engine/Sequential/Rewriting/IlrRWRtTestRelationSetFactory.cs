
/*
 * Builds the relation set among a group of runtime tests. Each test is first normalized and the
 * pair is stored in the relation set. The tests are then cut into consecutive slices whose size
 * comes from the optimization ratio, and within a slice they are grouped by the variable set the
 * collector returns for them. Each group is compared pivot by pivot through the relation kind
 * computer, and the kinds found are recorded against the original tests. Tests in different slices
 * or in different groups are never compared with each other. SetNormalizedTests must run before
 * the grouping step, because grouping reads the mapping it stores.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
{
	using IlrReflect = ILOG.CoreRuleEngine.Factory.IlrReflect;
	using IlrRtTest = ILOG.CoreRuleEngine.Engine.Base.IlrRtTest;
	using IlrRtTestRelationSet = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtTestRelationSet;
	using IlrRtTestRelationSetFactory = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtTestRelationSetFactory;
	using IlrRtTestReducer = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtTestReducer;
	using IlrRtTestVariableCollector = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtTestVariableCollector;
	using IlrRtValueSet = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtValueSet;
	using Collections = ILOG.J2CsMapping.Collections.Collections;
	using IIterator = ILOG.J2CsMapping.Collections.IIterator;
	using IteratorAdapter = ILOG.J2CsMapping.Collections.IteratorAdapter;

/// <summary> 
/// An optimized implementation of <code>IlrRtTestRelationSetFactory</code>.
/// This implementation is optimized for rule-based execution.
/// In particular, very simple and similar tests are detected
/// and marked accordingly.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrRWRtTestRelationSetFactory : IlrRtTestRelationSetFactory
{
    /// <summary>
    /// Lower bound on the slice size: whatever the ratio, a slice never gets smaller than this.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private const int MIN_TEST_BUCKET_SIZE = 100;
    /// <summary>
    /// Cap applied to the test count before it is scaled by the ratio.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private const int MAX_TEST_BUCKET_SIZE = 1000;
	
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRtTestVariableCollector variableCollector;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRWRtTestNormalizer testNormalizer;
    /// <summary>
    /// Decides the relation kind of two tests; it is built over the same comparator instance the
    /// normalizer uses.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRWRtTestRelationKindComputer testRelationKindComputer;
    /// <summary>
    /// Scale factor from the (capped) test count to the slice size; see GetTestBucketSize.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private double testOptimizationRatio;
	
    /// <summary>
    /// Leaves every collaborator null and the ratio at zero; only the public constructor wires
    /// them.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRWRtTestRelationSetFactory() : base()
    {
        {
            variableCollector= null;
            testNormalizer = null;
            testRelationKindComputer = null;
            testOptimizationRatio = 0.0;
        }
    }
	
    /// <summary> 
    /// Constructs a new optimized implementation of
    /// <code>IlrRtTestRelationSetFactory</code>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrRWRtTestRelationSetFactory(IlrReflect reflect, IlrRtTestVariableCollector variableCollector, double testOptimizationRatio, IlrTestingExpressionComparator customTestComparator):base()
    {
        {
            IlrRtTestReducer testReducer = new IlrRtTestReducer(reflect);
            // One comparator instance is shared by the normalizer and the relation kind computer,
            // so normalization and comparison go through the same comparator.
            IlrRWRtTestComparator testComparator = new IlrRWRtTestComparator(reflect);
            IlrRWRtTestNormalizer testNormalizer = new IlrRWRtTestNormalizer(reflect, testReducer, testComparator);
            this.variableCollector = variableCollector;
            this.testNormalizer = testNormalizer;
            this.testRelationKindComputer = new IlrRWRtTestRelationKindComputer(testComparator, customTestComparator);
            this.testOptimizationRatio = testOptimizationRatio;
        }
    }
	
    /// <summary> 
    /// Updates the test set associated to <code>relations</code> with
    /// <code>tests</code>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual void  UpdateTestRelationSet(IlrRtTestRelationSet relations, IlrRtTest[] tests)
    {
        // Order matters: the second step looks up each test's normalized form through the mapping
        // the first step stores in relations.
        SetNormalizedTests(relations, tests);
        UpdateNormalizedTestRelationSet(relations, tests);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  SetNormalizedTests(IlrRtTestRelationSet relations, IlrRtTest[] tests)
    {
        for (int count = tests.Length, i = 0; i < count; i++)
        {
            IlrRtTest test = tests[i];
            // Normalizes through the IlrRWRtValueNormalizer view of the normalizer with the flag
            // true; the pair is kept in relations so grouping can fetch the normalized form and
            // the bucket step can map back to the original.
            IlrRtTest normalized_test = ((IlrRWRtValueNormalizer) testNormalizer).Normalize(test, true);
            relations.SetNormalizedTest(test, normalized_test);
        }
    }
	
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRtValueSet GetVariables(IlrRtTest test)
    {
        return variableCollector.GetVariables(test);
    }
	
    /// <summary>
    /// Slice size = min(count, 1000) × ratio, truncated, but at least 100. Example: 5000 tests at
    /// ratio 0.3 give 1000 × 0.3 = 300; 150 tests at 0.3 give 45, raised to 100; a ratio of 0
    /// always gives 100.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private int GetTestBucketSize(int count)
    {
        if (count > MAX_TEST_BUCKET_SIZE)
        {
            count = MAX_TEST_BUCKET_SIZE;
        }
        double sz = count * testOptimizationRatio;
        if (sz < MIN_TEST_BUCKET_SIZE)
        {
            return MIN_TEST_BUCKET_SIZE;
        }
        return ((int) sz);
    }
	
    /// <summary>
    /// Walks the tests in consecutive slices [first, last) of bucket_size. With 250 tests and a
    /// size of 100 the slices are [0,100), [100,200) and [200,250). The loop stops on the first
    /// empty slice, so an empty array does nothing.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  UpdateNormalizedTestRelationSet(IlrRtTestRelationSet relations, IlrRtTest[] tests_with_normal_form)
    {
        int count = tests_with_normal_form.Length;
        int bucket_size = GetTestBucketSize(count);
        int first = 0;
        int last = System.Math.Min(count, bucket_size);
        int sz = last - first;
        // One table is reused for all slices and cleared at the top of each pass, so a group never
        // spans two slices.
        System.Collections.Hashtable buckets = new System.Collections.Hashtable();
        while (sz != 0)
        {
            buckets.Clear();
            int index;
            for (index = first; index < last; index++)
            {
                IlrRtTest normalized_test = tests_with_normal_form[index];
                // The bucket stores what GetNormalizedTest returns; UpdateTestBucketRelationSet
                // maps each entry back with GetOriginalTest before recording relations.
                IlrRtTest test = relations.GetNormalizedTest(normalized_test);
                IlrRtValueSet variables = GetVariables(test);
                // Tests whose variable sets compare equal share a bucket; this relies on the
                // equality and hash code of IlrRtValueSet.
                System.Collections.ArrayList bucket = (System.Collections.ArrayList) ILOG.J2CsMapping.Collections.Collections.Get(buckets, variables);
                if (bucket == null)
                {
                    bucket = new System.Collections.ArrayList();
                    ILOG.J2CsMapping.Collections.Collections.Put(buckets, variables, bucket);
                }
                ILOG.J2CsMapping.Collections.Collections.Add(bucket, test);
            }
            // Buckets come out in hashtable order, which is unspecified; relations are only ever
            // recorded between members of one bucket.
            System.Collections.ICollection c = buckets.Values;
            ILOG.J2CsMapping.Collections.IIterator i = new IteratorAdapter(c.GetEnumerator());
            while (i.HasNext())
            {
                System.Collections.ArrayList bucket = (System.Collections.ArrayList) i.Next();
                UpdateTestBucketRelationSet(bucket, relations);
            }
            // Advance to the next slice; last is clamped to count, so the final slice may be
            // shorter.
            first = last;
            last = System.Math.Min(count, last + bucket_size);
            sz = last - first;
        }
    }
	
    /// <summary>
    /// Each pass takes the first remaining test as pivot, records kind 4 from it to itself, and
    /// compares it with every later test. Kind 4 tests get the relation and are dropped; kind 0
    /// tests are kept with nothing recorded; any other kind is recorded and the test kept. i never
    /// moves: the loop ends when a pass leaves no test, and each pass removes at least the pivot.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  UpdateTestBucketRelationSet(System.Collections.ArrayList tests, IlrRtTestRelationSet relations)
    {
        int count = tests.Count;
        System.Collections.ArrayList before_tests = new System.Collections.ArrayList();
        System.Collections.ArrayList after_tests1 = new System.Collections.ArrayList();
        System.Collections.ArrayList after_tests2 = new System.Collections.ArrayList();
        // after_tests1 and after_tests2 alternate: one collects the survivors of the current pass
        // while the other holds the list being scanned.
        System.Collections.ArrayList current_tests = after_tests1;
        System.Collections.ArrayList variables = new System.Collections.ArrayList();
        for (int i = 0; i < count; )
        {
            IlrRtTest test = (IlrRtTest) tests[i];
            IlrRtTest origin_test = relations.GetOriginalTest(test);
            relations.AddRelation(4, origin_test, origin_test);
            for (int j = i + 1; j < count; j++)
            {
                IlrRtTest current = (IlrRtTest) tests[j];
                int relation_kind = GetRelationKind(test, current);
                // A test of kind 4 with the pivot is not compared again; its relations to the
                // survivors are copied from the pivot's below.
                if (relation_kind == 4)
                {
                    IlrRtTest origin_current_test = relations.GetOriginalTest(current);
                    relations.AddRelation(relation_kind, origin_test, origin_current_test);
                    ILOG.J2CsMapping.Collections.Collections.Add(before_tests, origin_current_test);
                }
                else
                if (relation_kind == 0)
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(current_tests, current);
                }
                else
                {
                    // Any kind other than 0 and 4 is recorded, and the test is remembered in
                    // variables so the same kind can be copied to the kind-4 tests.
                    IlrRtTest origin_current_test = relations.GetOriginalTest(current);
                    relations.AddRelation(relation_kind, origin_test, origin_current_test);
                    ILOG.J2CsMapping.Collections.Collections.Add(variables, origin_current_test);
                    ILOG.J2CsMapping.Collections.Collections.Add(current_tests, current);
                }
            }
            // Example: for [A, B, C] with B of kind 4 and C of kind 2 against A, this pass records
            // A–A 4, A–B 4 and A–C 2, then B–C with the kind relations now reports for A–C; the
            // next pass has only C and records C–C 4.
            int before_count = before_tests.Count;
            if (before_count != 0)
            {
                int variables_count = variables.Count;
                for (int j = 0; j < variables_count; j++)
                {
                    IlrRtTest current_variable = (IlrRtTest) variables[j];
                    // The kind is read back from relations rather than recomputed, so each kind-4
                    // test receives whatever relations holds for the pivot and that test.
                    int relation_kind = relations.GetRelationKind(origin_test, current_variable);
                    for (int k = 0; k < before_count; k++)
                    {
                        IlrRtTest current_before_test = (IlrRtTest) before_tests[k];
                        relations.AddRelation(relation_kind, current_before_test, current_variable);
                    }
                }
                ILOG.J2CsMapping.Collections.Collections.Clear(before_tests);
            }
            ILOG.J2CsMapping.Collections.Collections.Clear(variables);
            // Survivors become the list to scan; the collector switches to the other list, which
            // is emptied here; it is the list scanned in the pass just finished.
            tests = current_tests;
            count = tests.Count;
            if (current_tests == after_tests1)
            {
                current_tests = after_tests2;
            }
            else
            {
                current_tests = after_tests1;
            }
            ILOG.J2CsMapping.Collections.Collections.Clear(current_tests);
        }
    }
	
    /// <summary>
    /// Delegates to the kind computer, which was built with the custom comparator passed to the
    /// constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private int GetRelationKind(IlrRtTest first, IlrRtTest second)
    {
        return testRelationKindComputer.GetRelationKind(first, second);
    }
}
}
