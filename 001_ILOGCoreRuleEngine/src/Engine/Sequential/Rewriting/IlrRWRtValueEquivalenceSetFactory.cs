
/*
 * Builds equivalence classes among runtime values. Each value is normalized and the pair is stored
 * in the equivalence set. Then every normalized value the set reports is grouped by the variable
 * set the collector returns for it. Within each group, a pivot pass marks the first value
 * equivalent to itself and to every later value the relation kind computer reports equal, then
 * repeats on the values that were not. Equivalences are always recorded between original values,
 * mapped back through the set, and values in different groups are never compared.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
{
	using IlrReflect = ILOG.CoreRuleEngine.Factory.IlrReflect;
	using IlrRtValue = ILOG.CoreRuleEngine.Engine.Base.IlrRtValue;
	using IlrRtTestReducer = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtTestReducer;
	using IlrRtValueEquivalenceSet = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtValueEquivalenceSet;
	using IlrRtValueEquivalenceSetFactory = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtValueEquivalenceSetFactory;
	using IlrRtValueSet = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtValueSet;
	using IlrRtValueVariableCollector = ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrRtValueVariableCollector;
	using Collections = ILOG.J2CsMapping.Collections.Collections;
	using IIterator = ILOG.J2CsMapping.Collections.IIterator;
	using IteratorAdapter = ILOG.J2CsMapping.Collections.IteratorAdapter;


/// <summary> 
/// An optimized implementation of <code>IlrRtValueEquivalenceSetFactory</code>.
/// This implementation is optimized for rule-based execution.
/// In particular, very simple and similar values are detected
/// and marked accordingly.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrRWRtValueEquivalenceSetFactory : IlrRtValueEquivalenceSetFactory
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRtValueVariableCollector variableCollector;
    /// <summary>
    /// Shares one comparator instance with valueRelationKindComputer, as set up in the constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRWRtTestNormalizer valueNormalizer;
    /// <summary>
    /// Its two-argument Equals decides whether two values are equivalent.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRWRtTestRelationKindComputer valueRelationKindComputer;
    /// <summary>
    /// Leaves all collaborators null; only the public constructor wires them.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRWRtValueEquivalenceSetFactory() : base()
    {
        {
            variableCollector= null;
            valueNormalizer = null;
            valueRelationKindComputer = null;
        }
    }
	
    /// <summary> 
    /// Constructs a new optimized implementation of
    /// <code>IlrRtValueEquivalenceSetFactory</code>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrRWRtValueEquivalenceSetFactory(IlrReflect reflect, IlrRtValueVariableCollector variableCollector):base()
    {
        {
            IlrRtTestReducer valueReducer = new IlrRtTestReducer(reflect);
            IlrRWRtTestComparator valueComparator = new IlrRWRtTestComparator(reflect);
            IlrRWRtTestNormalizer valueNormalizer = new IlrRWRtTestNormalizer(reflect, valueReducer, valueComparator);
            this.variableCollector = variableCollector;
            this.valueNormalizer = valueNormalizer;
            // Unlike the test relation factory, no custom comparator is passed to the kind
            // computer here.
            this.valueRelationKindComputer = new IlrRWRtTestRelationKindComputer(valueComparator);
        }
    }
	
    /// <summary> 
    /// Updates the value set associated to <code>set</code> with
    /// <code>values</code>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual void  UpdateValueEquivalenceSet(IlrRtValueEquivalenceSet set, IlrRtValue[] values)
    {
        // Normalizing first fills the mapping that the grouping step reads back through
        // GetNormalizedValues and GetOriginalValue.
        SetNormalizedValues(set, values);
        UpdateValueEquivalenceSet(set);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  SetNormalizedValues(IlrRtValueEquivalenceSet set, IlrRtValue[] values)
    {
        for (int count = values.Length, index = 0; index < count; index++)
        {
            IlrRtValue value_Renamed = values[index];
            // Single-argument Normalize, unlike the two-argument call with the flag true in the
            // test relation factory.
            IlrRtValue normalized_value = valueNormalizer.Normalize(value_Renamed);
            set.SetNormalizedValue(value_Renamed, normalized_value);
        }
    }
	
    //
    // update of the equivalence set
    //
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRtValueSet GetVariables(IlrRtValue value_ren)
    {
        return variableCollector.GetVariables(value_ren);
    }
	
    // only with normalized values
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  UpdateValueEquivalenceSet(IlrRtValueEquivalenceSet set)
    {
        // Unlike the test relation factory, there is no slicing here: all values go through one
        // grouping pass, so a large group is compared pairwise in full.
        System.Collections.Hashtable buckets = new System.Collections.Hashtable();
        IlrRtValue[] normalized_values = set.GetNormalizedValues();
        for (int count = normalized_values.Length, index = 0; index < count; index++)
        {
            IlrRtValue normalized_value = normalized_values[index];
            IlrRtValue value_Renamed = normalized_value;
            IlrRtValueSet variables = GetVariables(value_Renamed);
            // Values whose variable sets compare equal share a bucket; this relies on the equality
            // and hash code of IlrRtValueSet.
            System.Collections.ArrayList bucket = (System.Collections.ArrayList) ILOG.J2CsMapping.Collections.Collections.Get(buckets, variables);
            if (bucket == null)
            {
                bucket = new System.Collections.ArrayList();
                ILOG.J2CsMapping.Collections.Collections.Put(buckets, variables, bucket);
            }
            ILOG.J2CsMapping.Collections.Collections.Add(bucket, value_Renamed);
        }
        // Each bucket is processed on its own, so only members of one bucket are ever compared.
        System.Collections.ICollection c = buckets.Values;
        ILOG.J2CsMapping.Collections.IIterator i = new IteratorAdapter(c.GetEnumerator());
        while (i.HasNext())
        {
            System.Collections.ArrayList bucket = (System.Collections.ArrayList) i.Next();
            UpdateValueBucketEquivalenceSet(bucket, set);
        }
    }
	
    /// <summary>
    /// Each pass takes the first remaining value as pivot, marks it equivalent to itself and
    /// compares it with the later values. Equivalent values are recorded and dropped; the others
    /// are collected for the next pass. i never moves: the loop ends when a pass leaves nothing.
    /// Example: for [a, b, c, d] where b equals a and d equals c, pass one records a–a and a–b and
    /// leaves [c, d]; pass two records c–c and c–d and leaves nothing.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  UpdateValueBucketEquivalenceSet(System.Collections.ArrayList values, IlrRtValueEquivalenceSet set)
    {
        // all the values in <code>values</code> has the same variables
        int count = values.Count;
        System.Collections.ArrayList values1 = new System.Collections.ArrayList();
        System.Collections.ArrayList values2 = new System.Collections.ArrayList();
        // values1 and values2 alternate: one collects the survivors of the current pass while the
        // other holds the list being scanned.
        System.Collections.ArrayList current_values = values1;
        for (int i = 0; i < count; )
        {
            IlrRtValue value_Renamed = (IlrRtValue) values[i];
            // Equivalences are added between original values, while the bucket holds normalized
            // ones.
            IlrRtValue origin_value = set.GetOriginalValue(value_Renamed);
            set.AddEquivalence(origin_value, origin_value);
            for (int j = i + 1; j < count; j++)
            {
                IlrRtValue current = (IlrRtValue) values[j];
                // Only the pivot is compared, so two values that both differ from the pivot are
                // compared with each other in a later pass.
                if (IsEquivalentTo(value_Renamed, current))
                {
                    IlrRtValue origin_current_value = set.GetOriginalValue(current);
                    set.AddEquivalence(origin_value, origin_current_value);
                }
                else
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(current_values, current);
                }
            }
            // Survivors become the list to scan; the collector switches to the other list, which
            // is emptied here; it is the list scanned in the pass just finished.
            values = current_values;
            count = values.Count;
            if (current_values == values1)
            {
                current_values = values2;
            }
            else
            {
                current_values = values1;
            }
            ILOG.J2CsMapping.Collections.Collections.Clear(current_values);
        }
    }
	
    /// <summary> 
    /// Returns <code>true</code> only if <code>first</code> and
    /// <code>second</code> are equivalent.
    /// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsEquivalentTo(IlrRtValue first, IlrRtValue second)
    {
        // Delegates to the kind computer's two-argument Equals; the bucket pass calls it on
        // normalized values.
        return valueRelationKindComputer.Equals(first, second);
    }
}
}
