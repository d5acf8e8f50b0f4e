/*
 * An ArrayList-backed collection that serves as both the engine's IlrCollection and a non-generic
 * IList. Every member forwards to the single `elements` list, some directly and some through the
 * J2CsMapping Collections helpers. Add always appends, so duplicates are kept and order is
 * insertion order unless Insert or the indexer is used. Elements() and GetEnumerator() walk the
 * live list, while CopyElements() walks a shallow copy. Equals and GetHashCode depend only on the
 * concrete type, the count and mutual containment, never on element order.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Engine
{
	[Serializable]
    public class IlrDefaultCollector : IlrCollection, IList
    {
        /// <summary>
        /// This is the only storage. Count, the indexer, both enumerations and Equals all read it.
        /// It is protected internal, so subclasses and other code in this assembly can reach it
        /// directly.
        /// </summary>
        protected internal ArrayList elements;

        public IlrDefaultCollector()
        {
            this.elements = new ArrayList();
        }

        public int InternalCount()
        {
            return this.elements.Count;
        }

        public bool Contains(object element)
        {
            return this.elements.Contains(element);
        }

        public IIterator Elements()
        {
            // Wraps the live ArrayList enumerator. Adding or removing elements while this iterator
            // is in use invalidates it, and the ArrayList enumerator then throws
            // InvalidOperationException.
            return new IteratorAdapter(this.elements.GetEnumerator());
        }

        public IIterator CopyElements()
        {
            // Clone copies only the list, so the elements themselves are shared. The iterator
            // therefore keeps the snapshot taken here even if the collector is changed while it is
            // in use.
            return new IteratorAdapter(((ArrayList)this.elements.Clone()).GetEnumerator());
        }

        public void AddElement(object element)
        {
            this.elements.Add(element);
        }

        public void UpdateElement(object element) {/*The Data structure can take care of this transparently*/}

        public void RemoveElement(object element)
        {
            ILOG.J2CsMapping.Collections.Collections.Remove(this.elements, element);
        }

        #region IList members

        /// <summary>
        /// Java-style Add that always reports true. A caller holding an IList reference gets the
        /// explicit IList.Add below instead, which returns the new element's index.
        /// </summary>
        public bool Add(object o)
        {
            this.elements.Add(o);
            return true;
        }

        int IList.Add(object o) // explicit interface member definition 
        {
            return this.elements.Add(o);
        }

        public void Insert(int i, object o)
        {
            this.elements.Insert(i, o);
        }

        public bool AddAll(ICollection c)
        {
            return ILOG.J2CsMapping.Collections.Collections.AddAll(c, this.elements);
        }

        public void Clear()
        {
            this.elements.Clear();
        }

        public int IndexOf(object value)
        {
            return elements.IndexOf(value);
        }

        public bool ContainsAll(ICollection c)
        {
            return ILOG.J2CsMapping.Collections.Collections.ContainsAll(this.elements, c);
        }

        public override bool Equals(object o) // Object
        {
            if (o == null)
            {
                return false;
            }
            Type c1 = this.GetType();
            Type c2 = o.GetType();
            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // plain IlrDefaultCollector, even with identical contents.
            if (!c1.Equals(c2))
            {
                return false;
            }
            IlrDefaultCollector coll = (IlrDefaultCollector)o;
            int csize = this.InternalCount();
            // Cheap exit before the quadratic containment checks.
            if (csize != coll.InternalCount())
            {
                return false;
            }
            // Equal count plus containment in both directions. For example, [a, b] equals [b, a],
            // and [a, a, b] equals [a, b, b], because duplicates are not counted.
            if (ILOG.J2CsMapping.Collections.Collections.ContainsAll(this.elements, coll.elements) && ILOG.J2CsMapping.Collections.Collections.ContainsAll(coll.elements, this.elements))
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // The hash comes from the concrete type and the count only, so two collectors that are
            // Equal always hash the same, whatever the order or duplicates of their elements.
            return this.GetType().GetHashCode() ^ this.InternalCount();
        }

        /// <summary>
        /// Goes through the helper and returns its bool. The explicit IList.Remove below calls
        /// ArrayList.Remove directly, which removes only the first occurrence and reports nothing.
        /// </summary>
        public bool Remove(object o)
        {
            return ILOG.J2CsMapping.Collections.Collections.Remove(this.elements, o);
        }

        void IList.Remove(object o) // explicit interface member definition 
        {
            this.elements.Remove(o);
        }

        public void RemoveAt(int index)
        {
            this.elements.RemoveAt(index);
        }

        public bool IsReadOnly
        {
            get
            {
                return this.elements.IsReadOnly;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return this.elements.IsFixedSize;
            }
        }

        public object this[int index]
        {
            get { return this.elements[index]; }
            set { this.elements[index] = value; }
        }

        public bool RemoveAll(ICollection c)
        {
            return ILOG.J2CsMapping.Collections.Collections.RemoveAll(this.elements, c);
        }

        public bool RetainAll(ICollection c)
        {
            return true;
        }

        public object[] ToArray()
        {
            return ILOG.J2CsMapping.Collections.Collections.ToArray(this.elements);
        }

        public object[] ToArray(object[] a)
        {
            return ILOG.J2CsMapping.Collections.Collections.ToArray(this.elements, a);
        }
        #endregion

        #region ICollection
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Same value as InternalCount.
        /// </summary>
        public int Count
        {
            get
            {
                return this.InternalCount();
            }
        }

        public void CopyTo(Array array, int index)
        {
            this.elements.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region IEnumerable

        /// <summary>
        /// The same live enumeration as Elements(), but returned as a plain IEnumerator for
        /// foreach.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.elements.GetEnumerator();
        }

        #endregion
    }
}
