/*
 * Assigns dense, zero-based integer indexes to distinct items of four kinds: pairs of tuple index
 * and class, runtime values, tests and action code. For each kind, a Put method returns the known
 * index or records a new one equal to the current count, and the matching Get method returns -1
 * for an unknown item. A GetIndexed method copies the pooled items into an array, and a Clear
 * method makes numbering restart at 0. Values are split into nine buckets keyed by the runtime
 * type code that IlrSEQRTTypeComputer derives from the value's class, and each bucket is numbered
 * on its own. All lookups rely on the items' Equals and GetHashCode.
 */
using System;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code {



/// <summary>
/// Pool of types, values, tests and actions.
/// 
/// This is a helper class that gives each distinct item of various object types a unique index.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrSEQRTDriverPool
{
    /// <summary>
    /// Type bound to a tuple index.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IndexedType
    {
      /// <summary>
      /// Position in the tuple; with type it forms the key, so the same class at two tuple
      /// positions gets two separate indexes.
      /// </summary>
      public readonly int      index;
      public readonly IlrReflectClass type;

      public IndexedType() : this(-1, null)
	{
	}
	
      public IndexedType(int index, IlrReflectClass type)
	{
        this.index   = index;
        this.type    = type;
      }

      /// <summary>
      /// Mixes both fields so that equal pairs hash equal, as Equals requires; for example, index 2
      /// with a class hashing to 7 gives 14.
      /// </summary>
      public override int GetHashCode()
	{
        return index * type.GetHashCode();
      }

      /// <summary>
      /// Equality is by value, which lets a fresh key built in GetTypeIndex find the entry stored
      /// by an earlier PutTypeIndex.
      /// </summary>
      public override bool Equals(Object other)
	{
        if (this == other)
	  {
          return true;
        }
        if (other is IndexedType)
	  {
          IndexedType otherType = (IndexedType) other;
          return index == otherType.index && type.Equals(otherType.type);
        }
        return false;
      }
    }

    /// <summary>
    /// Maps a value's class to the bucket number that selects an entry in typedValues and
    /// typedValueIndexes.
    /// </summary>
    private IlrSEQRTTypeComputer rtTypeComputer;
    private IlrRtValueEquivalenceSet valueEquivalenceSet;
    private IlrRtTestRelationKindComputer testRelationKindComputer;
    /// <summary>
    /// Keys are IndexedType and values are boxed ints; the map's count at insertion time becomes
    /// the new key's index.
    /// </summary>
    private System.Collections.Hashtable typeIndexes;
    /// <summary>
    /// Parallel buckets, one per runtime type code: typedValues[t] lists values at their index
    /// positions, and typedValueIndexes[t] maps each value to its index in that bucket.
    /// </summary>
    private System.Collections.ArrayList[] typedValues;
    private System.Collections.Hashtable[] typedValueIndexes;
    /// <summary>
    /// Each test sits at the list position equal to its index, so GetIndexedTests returns tests in
    /// index order.
    /// </summary>
    private System.Collections.ArrayList tests;
    private System.Collections.Hashtable testIndexes;
    /// <summary>
    /// Actions have a map but no list, so the array built from its keys does not follow index
    /// order.
    /// </summary>
    private System.Collections.Hashtable actionIndexes;

    private IlrSEQRTDriverPool()
      : this(null)
    {
    }

    public IlrSEQRTDriverPool(SolbevanJITReflect jitReflect)
      : this(jitReflect, null, null)
    {
    }

      public IlrSEQRTDriverPool(
	SolbevanJITReflect jitReflect, IlrRtValueEquivalenceSet valueEquivalenceSet)
      : this(jitReflect, valueEquivalenceSet, null)
    {
    }

      public IlrSEQRTDriverPool(
	SolbevanJITReflect jitReflect, IlrRtTestRelationKindComputer testRelationKindComputer)
      : this(jitReflect, null, testRelationKindComputer)
    {
    }

      public IlrSEQRTDriverPool(
	SolbevanJITReflect jitReflect, IlrRtValueEquivalenceSet valueEquivalenceSet, IlrRtTestRelationKindComputer testRelationKindComputer)
    {
        this.rtTypeComputer           = new IlrSEQRTTypeComputer(jitReflect);
        this.valueEquivalenceSet      = valueEquivalenceSet;
        this.testRelationKindComputer = testRelationKindComputer;
        this.typeIndexes              = new System.Collections.Hashtable();
        this.typedValues              = MakeTypedValues();
        this.typedValueIndexes        = MakeTypedValueIndexes();
        this.tests                    = new System.Collections.ArrayList();
        this.testIndexes              = new System.Collections.Hashtable();
        this.actionIndexes            = new System.Collections.Hashtable();
    }

    public SolbevanJITReflect GetJITReflect()
    {
        return rtTypeComputer.GetJITReflect();
    }

    
    private static System.Collections.ArrayList[] MakeTypedValues()
    {
        // The size 9 must match MakeTypedValueIndexes and the loops in ClearIndexedValues; an
        // rtType outside 0 to 8 throws IndexOutOfRangeException when a bucket is read.
        System.Collections.ArrayList[] result = new System.Collections.ArrayList[9];
        for (int i = 0; i < 9; i++)
	  {
            result[i] = new System.Collections.ArrayList();
        }
        return result;
    }

    
    private static System.Collections.Hashtable[] MakeTypedValueIndexes()
    {
        System.Collections.Hashtable[] result = new System.Collections.Hashtable[9];
        for (int i = 0; i < 9; i++)
	  {
            result[i] = new System.Collections.Hashtable();
        }
        return result;
    }

    
    /// <summary>
    /// Numbering restarts at 0 in every pool, so indexes handed out before the call no longer
    /// identify anything.
    /// </summary>
    public void Clear()
    {
        ClearIndexedTypes();
        ClearIndexedValues();
        ClearIndexedTests();
        ClearIndexedActions();
    }

    
    public void ClearIndexedTypes()
    {
        typeIndexes.Clear();
    }
    
    public IndexedType[] GetIndexedTypes()
    {
        // Hashtable key order is unspecified, so a key's array position need not equal its index;
        // call GetTypeIndex on an entry to get its index.
        ISet set   = new ListSet(typeIndexes.Keys);
        int  size  = set.Count;
        IndexedType[] result0 = new IndexedType[size];
        IndexedType[] result = (IndexedType[])(object[])Collections.ToArray(set, result0);
        return result;
    }

    
    public int GetTypeIndex(int tupleIndex, IlrReflectClass type)
    {
        IndexedType indexedType = new IndexedType(tupleIndex, type);
        return GetTypeIndex(indexedType);
    }

    
    public int GetTypeIndex(IndexedType indexedType)
    {
        // The indexer returns null for a missing key, which casts to an empty int? and yields -1.
        int? result = (int?) typeIndexes[indexedType];
        if (result.HasValue)
	  {
          return result.Value;
        }
        return -1;
    }

    
    public int PutTypeIndex(int tupleIndex, IlrReflectClass type)
    {
        IndexedType indexedType = new IndexedType(tupleIndex, type);
        int index = GetTypeIndex(indexedType);
        // New keys take the current count, so indexes stay dense: putting (0,A), then (1,A), then
        // (0,A) again returns 0, 1 and 0.
        if (index == -1)
	  {
          index = typeIndexes.Count;
          typeIndexes.Add(indexedType, index);
        }
        return index;
    }

    
    public void ClearIndexedValues()
    {
        for (int i = 0; i < 9; i++)
	  {
            Collections.Clear(typedValues[i]);
        }
        for (int i = 0; i < 9; i++)
	  {
            typedValueIndexes[i].Clear();
        }
    }

    
    public IlrRtValue[] GetIndexedValues(int rtType)
    {
        System.Collections.ArrayList values = typedValues[rtType];
        int  size  = values.Count;
        IlrRtValue[] result0 = new IlrRtValue[size];
        IlrRtValue[] result = (IlrRtValue[])(object[])Collections.ToArray(values, result0);
        return result;
    }

    
    public int GetValueIndex(IlrRtValue value_ren)
    {
        int rtType = GetValueRtType(value_ren);
        return GetValueIndex(rtType, value_ren);
    }

    
    /// <summary>
    /// Only the bucket for rtType is searched, so the same value queried under a different type
    /// code returns -1.
    /// </summary>
    public int GetValueIndex(int rtType, IlrRtValue value_ren)
    {
        System.Collections.Hashtable indexes = typedValueIndexes[rtType];
        int? result = (int?) indexes[value_ren];
        if (result.HasValue)
	  {
          return result.Value;
        }
        return -1;
    }

    
    public int GetValueRtType(IlrRtValue value_ren)
    {
        IlrReflectClass type = value_ren.type;
        return rtTypeComputer.GetRTType(type);
    }

    
    public int PutValueIndex(IlrRtValue value_ren)
    {
        int rtType = GetValueRtType(value_ren);
        return PutValueIndex(rtType, value_ren);
    }

    
    /// <summary>
    /// Indexes are per bucket: the first value of type code 2 and the first value of type code 5
    /// both get 0.
    /// </summary>
    public int PutValueIndex(int rtType, IlrRtValue value_ren)
    {
        int index = GetValueIndex(rtType, value_ren);
        if (index == -1)
	  {
          // The map entry is written in both branches, so a later GetValueIndex finds this value
          // directly; only a value with no equivalent extends the list.
          System.Collections.ArrayList values = typedValues[rtType];
          System.Collections.Hashtable   indexes = typedValueIndexes[rtType];
          index = GetEquivalentValueIndex(value_ren, values);
          if (index == -1)
	    {
              // The count before Add equals the new element's position, which keeps list position
              // and map index in step.
              index = values.Count;
              values.Add(value_ren);
          }
          indexes.Add(value_ren, index);
        }
        return index;
    }

    private int GetEquivalentValueIndex(IlrRtValue value_ren, System.Collections.ArrayList values)
    {
	  return -1;
    }

    
    public void ClearIndexedTests()
    {
        Collections.Clear(tests);
        testIndexes.Clear();
    }

    
    /// <summary>
    /// Copies the list, so later Put calls leave the returned array unchanged.
    /// </summary>
    public IlrRtTest[] GetIndexedTests()
    {
        int size = tests.Count;
        IlrRtTest[] result0 = new IlrRtTest[size];
        IlrRtTest[] result = (IlrRtTest[])(object[])Collections.ToArray(tests, result0);
        return result;
    }

    
    public int GetTestIndex(IlrRtTest test)
    {
        int? result = (int?) testIndexes[test];
        if (result.HasValue)
	  {
          return result.Value;
        }
        return -1;
    }

    
    /// <summary>
    /// Unlike PutValueIndex, the map entry is written only when the test is appended, so a test
    /// resolved through GetEquivalentTestIndex is looked up again on every call.
    /// </summary>
    public int PutTestIndex(IlrRtTest test)
    {
        int index = GetTestIndex(test);
        if (index == -1)
	  {
                index = GetEquivalentTestIndex(test);
                if (index == -1)
		  {
                    index = tests.Count;
                    tests.Add(test);
                    testIndexes.Add(test, index);
                }
        }
        return index;
    }

    private int GetEquivalentTestIndex(IlrRtTest test)
    {
        return -1;
    }

    
    public void ClearIndexedActions()
    {
        actionIndexes.Clear();
    }

    
    public IlrSEQActionCode[] GetIndexedActions()
    {
        ISet set  = new ListSet(actionIndexes.Keys);
        int size = set.Count;
        IlrSEQActionCode[] result0 = new IlrSEQActionCode[size];
        IlrSEQActionCode[] result = (IlrSEQActionCode[])(object[])Collections.ToArray(set, result0);
        return result;
    }

    
    public int GetActionIndex(IlrSEQActionCode code)
    {
        int? result = (int?) actionIndexes[code];
        if (result.HasValue)
	  {
          return result.Value;
        }
        return -1;
    }

    
    /// <summary>
    /// Uses the same dense scheme as PutTypeIndex, keyed by the action code's own equality; the
    /// first action gets 0 and each new one gets the next count.
    /// </summary>
    public int PutActionIndex(IlrSEQActionCode code)
    {
        int index = GetActionIndex(code);
        if (index == -1)
	  {
          index = actionIndexes.Count;
          actionIndexes.Add(code, index);
        }
        return index;
    }
}

}
