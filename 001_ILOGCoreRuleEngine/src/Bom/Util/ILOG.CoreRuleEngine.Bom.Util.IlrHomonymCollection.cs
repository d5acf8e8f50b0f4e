/*
 * Groups objects by the name a subclass's GetName returns. A hashtable maps each name to a bucket
 * collection holding every object with that name, and a running total counts all elements. Add and
 * AddAll create the hashtable and the buckets lazily, so each read path first checks for a null
 * map and returns empty, false or null. Remove drops a bucket once it is empty, and Clear discards
 * the whole map. Iterator and GetAll walk the buckets in hashtable order, so the order across
 * names is not fixed.
 */
namespace ILOG.CoreRuleEngine.Bom.Util
{
	using System;
    using System.Collections;
    using System.ComponentModel;
    using ILOG.J2CsMapping.Collections;
    using Collections = ILOG.J2CsMapping.Collections.Collections;
	
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrHomonymCollection: System.Collections.IList
	{
		/// <summary>
		/// Maps each name to its bucket; it is null until the first Add or AddAll and again after
		/// Clear.
		/// </summary>
		private System.Collections.IDictionary map;
		/// <summary>
		/// Total number of elements across all buckets; Count returns it directly instead of
		/// summing bucket sizes, so every add and remove path must adjust it.
		/// </summary>
		private int size;
		
		/// <summary>
		/// Key under which an object is filed; objects with equal names share one bucket, and
		/// Contains and Remove find an object only if its name is the same as when it was added.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract System.String GetName(System.Object obj);

		public IlrHomonymCollection()
		{
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.J2CsMapping.Collections.IIterator Iterator()
		{
			// Without this early exit, taking map.Values on a null map would fail.
			if (map == null || size == 0)
			{
				return new IteratorAdapter(Collections.EMPTY_LIST.GetEnumerator());
			}
			
			
			
			// One iterator per bucket is gathered and then chained, so the elements of a bucket
			// come out together, and the buckets follow hashtable order.
			System.Collections.IList tmp = new System.Collections.ArrayList();
			
			
			
			ILOG.J2CsMapping.Collections.IIterator it = new IteratorAdapter(map.Values.GetEnumerator());
			while (it.HasNext())
			{
				Collections.Add(tmp, new IteratorAdapter(((System.Collections.ICollection) it.Next()).GetEnumerator()));
			}
			
			ILOG.J2CsMapping.Collections.IIterator[] iterators = new ILOG.J2CsMapping.Collections.IIterator[tmp.Count];
			Collections.ToArray(tmp, (System.Object[]) iterators);
			
			return new IlrConcatenationIterator(iterators);
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveAll(System.Collections.ICollection c)
		{
			var modified = false;
			
			// Each element of c is removed through this collection, and the result is true if at
			// least one removal reported success.
			ILOG.J2CsMapping.Collections.IIterator it = new IteratorAdapter(c.GetEnumerator());
			while (it.HasNext())
			{
				if (Collections.Remove(this, it.Next()))
				{
					modified = true;
				}
			}

			return modified;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool RetainAll(System.Collections.ICollection c)
		{
			throw new System.InvalidOperationException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AddAll(System.Collections.ICollection c)
		{
			// An empty input returns true without creating the map.
			if (c.Count == 0)
			{
				return true;
			}
			
			if (map == null)
			{
				map = new System.Collections.Hashtable();
			}
			
			ILOG.J2CsMapping.Collections.IIterator it = new IteratorAdapter(c.GetEnumerator());
			while (it.HasNext())
			{
				System.Object o = it.Next();
				
				System.String name = GetName(o);
				
				// Hashtable indexing returns null for an unknown name, which signals that a new
				// bucket must be created and registered.
				System.Collections.ICollection subStructure = (System.Collections.ICollection) map[name];
				if (subStructure == null)
				{
					subStructure = CreateSubStructure();
					map[name] = subStructure;
				}
				
				Collections.Add(subStructure, o);
			}
			
			// Size grows by the input count, one for each object filed; for three objects named a,
			// a and b, the buckets become a holding two and b holding one, and size rises by 3.
			size += c.Count;
			
			return true;
		}
		
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.IList GetAll()
		{
			if (map == null)
			{
				return Collections.EMPTY_LIST;
			}
			
			// Builds a new flat list, so changes to it do not reach the buckets.
			System.Collections.IList result = new System.Collections.ArrayList();
			
			ILOG.J2CsMapping.Collections.IIterator it = new IteratorAdapter(map.Values.GetEnumerator());
			while (it.HasNext())
			{
				Collections.AddAll((System.Collections.ICollection) it.Next(), result);
			}
			
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.J2CsMapping.Collections.ISet GetNames()
		{
			if (map == null)
			{
				return ILOG.J2CsMapping.Collections.Collections.EMPTY_SET;
			}

			// Names are copied into a fresh set, giving the caller a snapshot of the current keys.
			ILOG.J2CsMapping.Collections.ISet result = new HashedSet();

			Collections.AddAll(new ListSet(map.Keys), result);

			return result;
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.ICollection GetHomonyms(System.String name)
		{
			if (map == null)
			{
				return null;
			}
			
			// Returns the live bucket itself, or null when no object with that name is held.
			System.Collections.ICollection result = (System.Collections.ICollection) map[name];
			
			return result;
		}

		/// <summary>
		/// Creates each new bucket; subclasses can override it, but Remove casts the bucket to
		/// IList.
		/// </summary>
		protected internal virtual System.Collections.ICollection CreateSubStructure()
		{
			return new System.Collections.ArrayList();
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Count
		{
			get
			{
				return size;
			}
			
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Contains(System.Object o)
		{
			if (map == null)
			{
				return false;
			}
			
			// Only the bucket for the object's name is searched, so the cost depends on the number
			// of homonyms rather than on the total size.
			System.String name = GetName(o);
			System.Collections.ICollection subStructure = GetHomonyms(name);
			if (subStructure == null)
			{
				return false;
			}
			
			return Collections.Contains(o, subStructure);
		}
		
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear()
		{
			// Dropping the map returns the collection to its initial state, where the lazy
			// creation paths run again.
			map = null;
			size = 0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Remove(System.Object o)
		{
			System.String name = GetName(o);
			System.Collections.ICollection subStructure = GetHomonyms(name);
			// Size is decremented only when the object was found, which keeps it equal to the sum
			// of the bucket sizes.
			if (subStructure != null && Collections.Contains(o, subStructure))
			{
				Collections.Remove((System.Collections.IList) subStructure, o);
				--size;
				// Removing the empty bucket keeps GetNames limited to names that still have
				// objects and makes GetHomonyms return null for the removed name.
				if (subStructure.Count == 0)
				{
					Collections.Remove(map, name);
				}
			}
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Add(System.Object o)
		{
			System.String name = GetName(o);
			
			System.Collections.ICollection subStructure = null;
			// The first insertion creates both the map and the bucket for this name.
			if (map == null)
			{
				map = new System.Collections.Hashtable();
				subStructure = CreateSubStructure();
				map[name] = subStructure;
			}
			else
			{
				subStructure = (System.Collections.ICollection) map[name];
				if (subStructure == null)
				{
					subStructure = CreateSubStructure();
					map[name] = subStructure;
				}
			}
			
			++size;
			
			Collections.Add(subStructure, o);
            // Always returns 0, whichever bucket the object lands in.
            return 0;
		}
        
        public int IndexOf(object value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Insert(int index, object value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsFixedSize
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public bool IsReadOnly
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void RemoveAt(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object this[int index]
        {
            get
            {
              throw new Exception("The method or operation is not implemented.");
            }
            set
            {
              throw new Exception("The method or operation is not implemented.");
            }
        }

        public void CopyTo(Array array, int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsSynchronized
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public object SyncRoot
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public IEnumerator GetEnumerator()
        {
            throw new Exception("The method or operation is not implemented.");
        }
	}
}
