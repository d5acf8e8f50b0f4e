/*
 * Groups runtime values into equivalence classes and separately records a two-way mapping between
 * values and their normalized forms. AddEquivalence unites the classes of two values. Every member
 * of a class maps to the same HashedSet instance, so equivalence is tested by comparing set
 * instances. The normalization maps are independent of the classes: SetNormalizedValue fills them,
 * and GetNormalizedValue and GetOriginalValue fall back to their argument when nothing is
 * recorded. Clear empties all three tables together.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    using System.Collections;
    
    
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.J2CsMapping.Collections;
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrRtValueEquivalenceSet
    {
        /// <summary>
        /// Holds only values that took part in AddEquivalence, each mapped to the HashedSet shared
        /// by its whole class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Hashtable equivalenceMap;
        /// <summary>
        /// Maps a value to the normalized value recorded for it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Hashtable normalizedValues;
        /// <summary>
        /// Maps a normalized value back to the value it was recorded for, the reverse of
        /// normalizedValues.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Hashtable originalValues;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValueEquivalenceSet()
        {
            equivalenceMap = new Hashtable();
            normalizedValues = new Hashtable();
            originalValues = new Hashtable();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Clear()
        {
            equivalenceMap.Clear();
            normalizedValues.Clear();
            originalValues.Clear();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue[] GetNormalizedValues()
        {
            // These are the keys of originalValues, that is, the normalized values and not the
            // originals.
            ISet valuesSet=new ListSet(originalValues.Keys);
            int size=valuesSet.Count;
            IlrRtValue[] normalizedValuesArray=new IlrRtValue[size];
            IlrRtValue[] result=(IlrRtValue[]) ((object[]) ILOG.J2CsMapping.Collections.Collections.ToArray((IExtendedCollection) valuesSet, normalizedValuesArray));
            return result;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue GetNormalizedValue(IlrRtValue value_ren)
        {
            // The Hashtable indexer yields null for an absent key, so an unregistered value acts
            // as its own normalized value.
            IlrRtValue normalizedValue=(IlrRtValue) normalizedValues[value_ren];
            if (normalizedValue != null)
            {
                return normalizedValue;
            }
            return value_ren;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue GetOriginalValue(IlrRtValue normalizedValue)
        {
            // As with normalization, an unknown normalized value maps back to itself.
            IlrRtValue value_ren=(IlrRtValue) originalValues[normalizedValue];
            if (value_ren != null)
            {
                return value_ren;
            }
            return normalizedValue;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetNormalizedValue(IlrRtValue value_ren, IlrRtValue normalizedValue)
        {
            normalizedValues[value_ren] = normalizedValue;
            originalValues[normalizedValue] = value_ren;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Size()
        {
            // Counts values that belong to a class, not classes: adding (a,b) and then (b,c) gives
            // 3.
            return equivalenceMap.Count;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Contains(IlrRtValue value_ren)
        {
            // True only for values passed to AddEquivalence; normalization entries do not count.
            return equivalenceMap.Contains(value_ren);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsEquivalentTo(IlrRtValue first, IlrRtValue second)
        {
            // Classes are compared by instance. A value outside any class is equivalent only to
            // itself.
            HashedSet firstClass=GetEquivalenceClass(first);
            HashedSet secondClass=GetEquivalenceClass(second);
            if (firstClass == null)
            {
                // If first has no class but second does, the result is false.
                return secondClass == null && first.Equals(second);
            }
            return firstClass == secondClass;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue[] GetEquivalentValues(IlrRtValue value_ren)
        {
            HashedSet clazz=GetEquivalenceClass(value_ren);
            // A value without a class is returned alone in a one-element array.
            if (clazz == null)
            {
                IlrRtValue[] single=new IlrRtValue[]
                {
                    value_ren
                };
                return single;
            }
            int size=clazz.Count;
            IlrRtValue[] values=new IlrRtValue[size];
            // Members come out in the HashedSet's enumeration order, which callers should not rely
            // on.
            IlrRtValue[] result=(IlrRtValue[]) ((object[]) ILOG.J2CsMapping.Collections.Collections.ToArray((IExtendedCollection) clazz, values));
            return result;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddEquivalence(IlrRtValue first, IlrRtValue second)
        {
            HashedSet firstClass=GetEquivalenceClass(first);
            HashedSet secondClass=GetEquivalenceClass(second);
            // There are four cases. If neither value has a class, a new two-member class is
            // created; AddEquivalence(a,a) yields a one-member class, since the set stores a once.
            // If only one value has a class, the other joins it. If both have classes, the two are
            // merged unless they are already the same instance.
            if (firstClass == null)
            {
                if (secondClass == null)
                {
                    HashedSet clazz=new HashedSet();
                    clazz.Add(first);
                    clazz.Add(second);
                    SetEquivalenceClass(first, clazz);
                    SetEquivalenceClass(second, clazz);
                }
                else
                {
                    secondClass.Add(first);
                    SetEquivalenceClass(first, secondClass);
                }
            }
            else
            {
                if (secondClass == null)
                {
                    firstClass.Add(second);
                    SetEquivalenceClass(second, firstClass);
                }
                else
                {
                    if (firstClass != secondClass)
                    {
                        MergeEquivalenceClasses(firstClass, secondClass);
                    }
                }
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private HashedSet GetEquivalenceClass(IlrRtValue value_ren)
        {
            return (HashedSet) equivalenceMap[value_ren];
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void SetEquivalenceClass(IlrRtValue value_ren, HashedSet clazz)
        {
            equivalenceMap[value_ren] = clazz;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void MergeEquivalenceClasses(HashedSet firstClass, HashedSet secondClass)
        {
            // Merges the smaller class into the larger one to limit repointing. For example, with
            // sizes 2 and 5, only the 2 members are moved and repointed.
            int firstSize=firstClass.Count;
            int secondSize=secondClass.Count;
            if (secondSize > firstSize)
            {
                HashedSet temp=firstClass;
                firstClass = secondClass;
                secondClass = temp;
            }
            IIterator valuesIter=new IteratorAdapter(secondClass.GetEnumerator());
            while (valuesIter.HasNext())
            {
                IlrRtValue value_ren=(IlrRtValue) valuesIter.Next();
                firstClass.Add(value_ren);
                // Every moved value is repointed so that the whole merged class shares one
                // instance, which IsEquivalentTo depends on.
                SetEquivalenceClass(value_ren, firstClass);
            }
            // Cleared only after the loop, since clearing during enumeration would disturb the
            // iterator; by then no map entry refers to this set.
            secondClass.Clear();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue[] GetValues()
        {
            // Returns every value that has a class, in Hashtable key order.
            int size=equivalenceMap.Keys.Count;
            IlrRtValue[] values=new IlrRtValue[size];
            equivalenceMap.Keys.CopyTo(values, 0);
            return values;
        }
    }
}
