using System;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Engine.Util
{
	
	// A hashtable based collection of objects.
	public class IlrBag
	{
		/// <summary>
		/// Set-like hash table that compares by reference. An object is stored at most once, even
		/// if another object is Equals to it.
		/// </summary>
		private void  InitBlock()
		{
			loadFactor = 0.75f;
		}
		// The array or buckets
		public IlrBag.Entry[] table;
		
		// Number of elements in the IlrBag
		public int count;
		
		// Size of the bag when its bucket array needs to be enlarged
		private int threshold;
		
		// Load factor
		private float loadFactor;
		
		public IlrBag(int initialCapacity, float loadFactor)
		{
			InitBlock();
			// A zero capacity would make the modulo divide by zero, and a non-positive load factor
			// would give a threshold that never permits growth.
			if ((initialCapacity <= 0) || (loadFactor <= 0.0))
				throw new System.ArgumentException();
			
			this.loadFactor = loadFactor;
			table = new Entry[initialCapacity];
			// Resize point. For the default bag, 101 * 0.75 = 75.75, truncated to 75 entries.
			threshold = (int) (initialCapacity * loadFactor);
		}
		
		public IlrBag(int initialCapacity):this(initialCapacity, 0.75f)
		{
		}
		
		public IlrBag():this(101, 0.75f)
		{
		}
		
		public IIterator Elements()
		{
			return new Enumerator(this);
		}
		
		// Enlarge hash table
		protected void  Rehash()
		{
			int oldCapacity = table.Length;
			Entry[] oldMap = table;
			
			// Capacity grows to 2n+1, so 101 becomes 203 and the threshold becomes 152.
			int newCapacity = oldCapacity * 2 + 1;
			Entry[] newMap = new Entry[newCapacity];
			
			threshold = (int) (newCapacity * loadFactor);
			table = newMap;
			
			for (int i = oldCapacity; i-- > 0; )
			{
				for (Entry old = oldMap[i]; old != null; )
				{
					Entry e = old;
					old = old.next;
					
					// Masking the sign bit keeps the index non-negative for negative hash codes.
					int index = (e.hash & System.Int32.MaxValue) % newCapacity;
					// Entries are relinked rather than copied, which reverses their order within
					// each bucket.
					e.next = newMap[index];
					newMap[index] = e;
				}
			}
		}
		
		public int Size()
		{
			return count;
		}
		
		public bool IsEmpty()
		{
			return count == 0;
		}
		
		public bool Contains(object obj)
		{
			Entry[] tab = table;
			// A null argument throws here. Lookup checks the stored hash first, then reference
			// identity.
			int hash = obj.GetHashCode();
			int index = (hash & System.Int32.MaxValue) % tab.Length;
			for (Entry e = tab[index]; e != null; e = e.next)
			{
				// == on object compares references, so Equals overrides are ignored.
				if ((e.hash == hash) && (e.obj == obj))
				{
					return true;
				}
			}
			return false;
		}
		
		// Add the specified element to this bag if it is not in the tag already.
		public bool Add(object obj)
		{
			Entry[] tab = table;
			int hash = obj.GetHashCode();
			int index = (hash & System.Int32.MaxValue) % tab.Length;
			for (Entry e = tab[index]; e != null; e = e.next)
			{
				if ((e.hash == hash) && (e.obj == obj))
				{
					return false;
				}
			}
			// Creates the new Entry.
			if (count >= threshold)
			{
				// Rehash the table if the capacity exceeded
				Rehash();
				// Retries after rehashing because tab and index were computed for the old table.
				return Add(obj);
			}
			Entry entry = new Entry();
			entry.hash = hash;
			entry.obj = obj;
			entry.next = tab[index];
			tab[index] = entry;
			count++;
			return true;
		}
		
		// Removes the element corresponding to the key.
		// Returns true if the element was removed or false if it was not found
		public bool Remove(object obj)
		{
			Entry[] tab = table;
			int hash = obj.GetHashCode();
			int index = (hash & System.Int32.MaxValue) % tab.Length;
			Entry e = tab[index];
			Entry prev = null;
			while (e != null)
			{
				if ((e.hash == hash) && (e.obj == obj))
				{
					if (prev != null)
					{
						prev.next = e.next;
					}
					else
					{
						tab[index] = e.next;
					}
					// The table is never shrunk after removals.
					count--;
					return true;
				}
				prev = e;
				e = e.next;
			}
			return false;
		}
		
		// Clears this bag so that it contains no elements
		public void  Clear()
		{
			Entry[] tbl = table;
			int index = tbl.Length;
			// Buckets are cleared but the capacity is kept.
			while (--index >= 0)
				tbl[index] = null;
			count = 0;
		}
		
		// Represents a bag entry
		public class Entry
		{
			public int hash;
			public object obj;
			
			// Points to the next object in the bucket or is empty
			public Entry next;
		}
		
		// A class used to iterate over the IlrBag
		public class Enumerator : IIterator
		{
			private void  InitBlock(IlrBag enclosingInstance)
			{
				this.outer_IlrBag = enclosingInstance;
			}
			private IlrBag outer_IlrBag;
			
			// Index of the current bucket
			public int index;
			
			// Size of the IlrBag
			public int size;
			
			// Current entry
			public Entry entry;
			
			/// <summary>
			/// The bucket count is captured once. If Add triggers a rehash during iteration, the
			/// enumerator still walks the old bucket count over the new table.
			/// </summary>
			public Enumerator(IlrBag bag)
			{
				InitBlock(bag);
				this.size = outer_IlrBag.table.Length;
			}
			
			// Checks if there are any objects that have not been iterated
			public virtual bool HasMoreElements()
			{
				if (entry != null)
				{
					return true;
				}
				while (index < size)
				{
					// Advances to the next non-empty bucket and leaves entry set, so NextElement
					// returns it without scanning again.
					if ((entry = outer_IlrBag.table[index++]) != null)
					{
						return true;
					}
				}
				return false;
			}
			
			// Returns a next object from this IlrBag
			public virtual object NextElement()
			{
				if (entry == null)
				{
					while ((index < size) && (entry = outer_IlrBag.table[index++]) == null)
						;
				}
				if (entry != null)
				{
					object res = entry.obj;
					entry = entry.next;
					return res;
				}
				// Thrown when NextElement is called with no elements left.
				throw new System.InvalidOperationException("IlrBagEnumerator");
			}
			#region IEnumerator members

			public bool HasNext()
			{
				return this.HasMoreElements();
			}

			public object Next()
			{
				return this.NextElement();
			}

			public void Remove()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			#endregion
		}
	}
}
