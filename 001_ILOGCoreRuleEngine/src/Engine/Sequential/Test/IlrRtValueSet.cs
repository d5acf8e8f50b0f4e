/*
 * Holds values as a list-backed set whose membership is decided by an IlrRtValueIdentifier rather
 * than by Equals. Add skips any value equivalent to one already held. The hash code is a running
 * sum of the identifier's hash codes, updated on Add and Remove, so it does not depend on
 * insertion order. Equals delegates to IsEquivalentTo, a same-size check plus containment both
 * ways. Every lookup is a linear scan, so Add and Contains take time linear in the size, and set
 * containment is quadratic.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    using System.Collections;
    
    
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.J2CsMapping.Collections;
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrRtValueSet
    {
        /// <summary>
        /// Decides both equivalence and hashing for members, so the two must agree for the set hash
        /// to match Equals.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrRtValueIdentifier identifier;
        /// <summary>
        /// Members in insertion order; Add keeps them pairwise non-equivalent.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList values;
        /// <summary>
        /// Sum of the identifier hash codes of current members; it wraps on overflow in the default
        /// unchecked context.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int hashCode;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrRtValueSet()
        {
            values = null;
            hashCode = 0;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValueSet(IlrRtValueIdentifier identifier)
        {
            this.identifier = identifier;
            values = new ArrayList();
            hashCode = 0;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            // The hash changes with every Add and Remove, so a set used as a key in a hashed
            // collection must not be modified afterwards.
            return hashCode;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override bool Equals(object other)
        {
            if (other == this)
            {
                return true;
            }
            if (other is IlrRtValueSet)
            {
                IlrRtValueSet otherSet=(IlrRtValueSet) other;
                return this.IsEquivalentTo(otherSet);
            }
            return false;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Clear()
        {
            // The hash is reset to 0, the empty sum, so it stays consistent with the now-empty
            // list.
            ILOG.J2CsMapping.Collections.Collections.Clear(values);
            hashCode = 0;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Size()
        {
            return values.Count;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValue Get(int index)
        {
            return (IlrRtValue) values[index];
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int IndexOf(IlrRtValue value_ren)
        {
            return IndexOf(value_ren, 0);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int IndexOf(IlrRtValue value_ren, int index)
        {
            int size=Size();
            {
                // Returns the first equivalent member at or after index, or -1 if there is none. A
                // start at or past the size returns -1 at once, while a negative start throws when
                // the list is read.
                for (int i=index; i < size; i++)
                {
                    IlrRtValue value1=Get(i);
                    if (identifier.AreEquivalent(value_ren, value1))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Contains(IlrRtValue value_ren)
        {
            return !(this.IndexOf(value_ren) == -1);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Contains(IlrRtValueSet set)
        {
            // Because Add never stores two equivalent values, a smaller set cannot hold all of a
            // larger set's members, so the size check can reject early.
            if (this == set)
            {
                return true;
            }
            int thisSize=Size();
            int otherSize=set.Size();
            if (thisSize < otherSize)
            {
                return false;
            }
            return UncheckedContains(set);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool UncheckedContains(IlrRtValueSet set)
        {
            // The size shortcut is skipped here; each member of set is found by a linear scan of
            // this set.
            int otherSize=set.Size();
            {
                for (int i=0; i < otherSize; i++)
                {
                    IlrRtValue value_ren=set.Get(i);
                    if (!Contains(value_ren))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsEquivalentTo(IlrRtValueSet set)
        {
            if (this == set)
            {
                return true;
            }
            int thisSize=Size();
            int otherSize=set.Size();
            // Equal sizes still need containment in both directions: {a,b} and {a,c} have equal
            // sizes but fail the first containment check.
            return thisSize == otherSize && UncheckedContains(set) && set.UncheckedContains(this);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Add(IlrRtValue value_ren)
        {
            // A value equivalent to an existing member is ignored, and the hash stays unchanged.
            if (!Contains(value_ren))
            {
                ILOG.J2CsMapping.Collections.Collections.Add(values, value_ren);
                hashCode += identifier.GetHashCode(value_ren);
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Remove(IlrRtValue value_ren)
        {
            // Only the first equivalent member is removed; an absent value leaves both the list
            // and the hash unchanged.
            int index=IndexOf(value_ren);
            if (index != -1)
            {
                ILOG.J2CsMapping.Collections.Collections.RemoveAt(values, index);
                hashCode -= identifier.GetHashCode(value_ren);
            }
        }
    }
}
