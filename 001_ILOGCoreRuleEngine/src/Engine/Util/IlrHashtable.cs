////////////////////////////////////////////////////////////////////////////////
// File: ilrhashtable.cs

using System;
using System.ComponentModel;
using ILOG.J2CsMapping.IO;

////////////////////////////////////////////////////////////////////////////////
namespace ILOG.CoreRuleEngine.Engine.Util
{
    /// <summary>
    /// Chained hash table in which each call supplies an IlrClassSupport. That support provides
    /// hashing and key comparison in place of the key's own GetHashCode and Equals.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrHashtable
    {
        /// <summary>
        /// Converter used by Keys: it maps an Entry to its key and passes null through, so the end
        /// of iteration still reads as null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C1 : IlrConverter
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Convert(object input)
            {
                if (input == null)
                {
                    return null;
                }
                else
                {
                    return (((IlrHashtable.Entry)input).key);
                }
            }
        }

        /// <summary>
        /// Converter used by Values: it maps an Entry to its value and passes null through in the
        /// same way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C0 : IlrConverter
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Convert(object input)
            {
                if (input == null)
                {
                    return null;
                }
                else
                {
                    return (((IlrHashtable.Entry)input).value_ren);
                }
            }
        }

        /// <summary>
        /// One bucket node. Entries that share a bucket form a singly linked list through next.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Entry
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrClassSupport support;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int hash;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal object key;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal object value_ren;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Entry next;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Entry(IlrClassSupport support_0, int hash_1,
                object key_2, object value_ren, Entry next_3) :
                base()
            {
                this.support = support_0;
                this.hash = hash_1;
                this.key = key_2;
                this.value_ren = value_ren;
                this.next = next_3;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal bool Matches(int hash_0, object key_1)
            {
                // Compares the stored hash first, so SameObject runs only on entries whose hash
                // already matches.
                return (this.hash == hash_0) && (support.SameObject(this.key, key_1));
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public object GetValue()
            {
                return value_ren;
            }
        }

        /// <summary>
        /// Walks buckets from index 0 upward and each chain from head to tail, returning null once
        /// everything has been visited.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Enumerator : IlrIterator
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrHashtable outer_IlrHashtable;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int index;
            /// <summary>
            /// Bucket count taken when the enumerator is created. Buckets at or beyond this index
            /// are not visited.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int size;
            /// <summary>
            /// Entry to return next. Null means the current chain is used up and the next non-empty
            /// bucket must be found.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Entry entry;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Enumerator(IlrHashtable ilrHashtable)
            {
                this.outer_IlrHashtable = ilrHashtable;
                index = 0;
                size = ilrHashtable.table.Length;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Next()
            {
                int i;
                Entry e;
                if (entry == null)
                {
                    // Advances index past empty buckets until it finds one holding an entry or
                    // index reaches size.
                    while ((index < size) && ((e = entry = outer_IlrHashtable.table[i = index++]) == null))
                        ;
                }
                if (entry == null)
                {
                    return null;
                }
                else
                {
                    // Returns the current entry and moves to its chain successor. When that
                    // successor is null, the next call scans on to later buckets.
                    Entry result = entry;
                    entry = entry.next;
                    return result;
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Peek()
            {
                int i;
                Entry e;
                if (entry == null)
                {
                    // Same scan as Next, but entry is left in place, so a following Next returns
                    // this same entry.
                    while ((index < size) && ((e = entry = outer_IlrHashtable.table[i = index++]) == null))
                        ;
                }
                return entry;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Entry[] table;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int count;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int threshold;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private float loadFactor;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHashtable(int initialCapacity, float loadFactor_0) :
            base()
        {
            // Rejects a capacity or load factor of zero or less with ArgumentException.
            if ((initialCapacity <= 0) || (loadFactor_0 <= 0))
                throw new ArgumentException();
            this.loadFactor = loadFactor_0;
            this.table = new Entry[initialCapacity];
            threshold = (int)(initialCapacity * loadFactor_0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHashtable(int initialCapacity) :
            this(initialCapacity, 0.75f)
        {
        }

        /// <summary>
        /// Default capacity is 101 with a load factor of 0.75.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHashtable() :
            this(101, 0.75f)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Size()
        {
            return (count);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEmpty()
        {
            return (count == 0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Contains(object value_ren)
        {
            // Searches values, not keys, and scans every bucket. Values are compared by reference
            // with ==, not through a support.
            Entry e;
            Entry[] tab = table;
            int i = tab.Length;
            while (i-- > 0)
            {
                for (e = tab[i]; e != null; e = e.next)
                {
                    if (e.value_ren == value_ren)
                    {
                        return (true);
                    }

                }

            }

            return (false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ContainsKey(IlrClassSupport support, object key)
        {
            Entry e;
            Entry[] tab = table;
            int hash = support.GetHashCode(key);
            // Masking with 0x7FFFFFFF clears the sign bit, so the remainder is never negative. For
            // example, a hash of -1 becomes 2147483647, which lands in bucket 33 of 101.
            int index = (hash & 0x7FFFFFFF) % tab.Length;
            for (e = tab[index]; e != null; e = e.next)
            {
                if (e.Matches(hash, key))
                {
                    return (true);
                }
            }
            return (false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Get(IlrClassSupport support, object key)
        {
            Entry e;
            Entry[] tab = table;
            int hash = support.GetHashCode(key);
            int index = (hash & 0x7FFFFFFF) % tab.Length;
            // Returns the value of the first matching entry in the bucket, or null when none
            // matches.
            for (e = tab[index]; e != null; e = e.next)
            {
                if (e.Matches(hash, key))
                {
                    return (e.value_ren);
                }

            }

            return (null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Rehash()
        {
            int oldCapacity = table.Length;
            Entry[] oldTable = table;
            // New capacity is 2n + 1, so 101 grows to 203 and the threshold becomes (int)(203 ×
            // 0.75) = 152.
            int newCapacity = (oldCapacity << 1) + 1;
            Entry[] newTable = new Entry[newCapacity];
            threshold = (int)(newCapacity * loadFactor);
            table = newTable;
            int i = oldCapacity;
            while (i-- > 0)
            {
                // Each entry is moved rather than copied and is pushed onto the head of its new
                // bucket, so the order within a chain can be reversed.
                for (Entry old = oldTable[i]; old != null;)
                {
                    Entry e = old;
                    old = old.next;
                    // Reuses the stored hash with the same sign masking as lookups, now taken
                    // modulo the new capacity.
                    int index = (e.hash & 0x7FFFFFFF) % newCapacity;
                    e.next = newTable[index];
                    newTable[index] = e;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Put(IlrClassSupport support, object key, object value_ren)
        {
            Entry e;
            object old;
            // A null value is rejected with NullReferenceException before the table is touched.
            // Get uses null to mean the key is absent.
            if (value_ren == null)
            {
                throw new NullReferenceException();
            }
            Entry[] tab = table;
            int hash = support.GetHashCode(key);
            int index = (hash & 0x7FFFFFFF) % tab.Length;
            // A matching key keeps its existing entry. Only the value is replaced, and the old
            // value is returned.
            for (e = tab[index]; e != null; e = e.next)
            {
                if (e.Matches(hash, key))
                {
                    old = e.value_ren;
                    e.value_ren = value_ren;
                    return (old);
                }
            }
            // Growth is checked only when a new key is about to be added. With 75 entries in a
            // default table, the next new key triggers Rehash.
            if (count >= threshold)
            {
                Rehash();
                // The recursive call recomputes the bucket against the enlarged table, because tab
                // and index still refer to the old one.
                return (Put(support, key, value_ren));
            }
            // New entries go to the head of the bucket chain.
            Entry newEntry = new Entry(support, hash, key, value_ren, tab[index]);
            tab[index] = newEntry;
            count++;
            // A null return signals that the key was new.
            return (null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Remove(IlrClassSupport support, object key)
        {
            Entry[] tab = table;
            int hash = support.GetHashCode(key);
            int index = (hash & 0x7FFFFFFF) % tab.Length;
            // prev trails e so that a matched entry can be unlinked from the middle of a chain.
            Entry e = tab[index];
            Entry prev = null;
            while (e != null)
            {
                if (e.Matches(hash, key))
                {
                    if (prev != null)
                    {
                        prev.next = e.next;
                    }
                    else
                    {
                        // With no predecessor the entry was the bucket head, so the bucket now
                        // starts at its successor.
                        tab[index] = e.next;
                    }

                    count--;
                    object v = e.value_ren;
                    // The unlinked entry's value is cleared after it has been read out for the
                    // return.
                    e.value_ren = null;
                    return (v);
                }
                prev = e;
                e = e.next;
            }
            // Returns null when no entry in the bucket matched.
            return (null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear()
        {
            Entry[] tab = table;
            int index = tab.Length;
            // Empties every bucket but keeps the current capacity and threshold.
            while (--index >= 0)
            {
                tab[index] = null;
            }

            count = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIterator Entries()
        {
            // Each call returns a new enumerator over the live table.
            return (new Enumerator(this));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIterator Keys()
        {
            IlrConverter converter = new Anonymous_C1();

            // Keys and Values reuse the entry enumerator and convert each entry as it is returned.
            return (new IlrFlexibleIterator(Entries(), converter));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIterator Values()
        {
            IlrConverter converter = new Anonymous_C0();

            return (new IlrFlexibleIterator(Entries(), converter));
        }

        protected void ReadObject(IlObjectInputStream str)
        {
        }

        protected void WriteObject(IlObjectOutputStream str)
        {
        }
    }
}
