/*
 * Keeps IlrItem entries grouped by key, so a lookup reads only the items filed under one key
 * instead of the whole memory. CreateMemory picks one of three layouts from the hasher: a
 * hashtable keyed by the value itself, buckets chosen by key modulo the bucket count, or ordered
 * buckets that each cover a contiguous range of keys. Callers first turn a raw key into a memory
 * key with FinalizeMemoryKey, then pass that result to Insert, Contains, Update, Remove and
 * GetInstances, which expect it and cast it back. Only the ordered layout answers the range
 * queries; the other two throw NotSupportedException.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Engine.Util;


namespace ILOG.CoreRuleEngine.Engine
{
	[Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrHashingMemory
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal abstract void Reset();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal abstract void Insert(IlrItem info, System.Object key);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal abstract bool Contains(IlrItem info, System.Object key);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal abstract void Update(IlrItem info, System.Object oldKey, System.Object newKey);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal abstract bool Remove(IlrItem info, System.Object key);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract int GetSize();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract bool IsEmpty();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract IlrList GetInstances(System.Object memoryKey);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract IlrHashingCellIterator GetInstances();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract IlrHashingCellIterator GetLowerEqualInstances(System.Object memoryKey);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract IlrHashingCellIterator GetGreaterEqualInstances(System.Object memoryKey);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract IlrHashingCellIterator GetInstancesBetween(
			System.Object minKey,
			System.Object maxKey,
			bool minKeyIncluded,
			bool maxKeyIncluded);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract System.Object FinalizeMemoryKey(System.Object key);

		/// <summary>
		/// Chooses the layout. A hasher with exactly one argument that is accurate gets exact key
		/// values. Otherwise, a hasher that supports inequalities gets ordered range buckets sized
		/// from the integer domain of its first argument, and any other hasher gets modulo buckets.
		/// Both bucket layouts take their bucket count from hasher.GetSize().
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static IlrHashingMemory CreateMemory(IlrEngine engine, IlrRtHasher hasher)
		{
			int size = hasher.GetArgumentNumber();
			if (hasher.IsAccurate() && size == 1)
			{
				return new IlrHashingMemory.SingleKeyAccurateMem();
			}
			else
			{
				if (hasher.IsInequalitySupported())
				{
					int[] domain = hasher.GetKeyIntDomain(0);
					return new IlrHashingMemory.InequalityHashMem(hasher.GetSize(), domain);
				}
				else
				{
					return new IlrHashingMemory.EqualityHashMem(hasher.GetSize());
				}
			}
		}


		/// <summary>
		/// Files items in a Hashtable under the exact key value, one IlrList per distinct key, so
		/// items with equal keys share a list and different keys never share one.
		/// </summary>
		[Serializable]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal sealed class SingleKeyAccurateMem:IlrHashingMemory
		{
			/// <summary>
			/// Maps each finalized key to the list of items stored under it; an entry is created
			/// the first time its key is inserted.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal Hashtable keyToMemory;

			/// <summary>
			/// Empty list returned by GetInstances(key) when a key has no entry, so callers get a
			/// list rather than null; one instance is shared by every such call.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal readonly IlrList VOID_LIST = new IlrList();

			/// <summary>
			/// Stands for a null key, which the table cannot hold. It equals no key value.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal readonly object NULL_KEY = System.DBNull.Value;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal SingleKeyAccurateMem():base()
			{
				this.keyToMemory = new Hashtable();
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override void  Reset()
			{
				this.keyToMemory.Clear();
			}
			
			/// <summary>
			/// Creates the key's list on first use, then adds the item to it.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override void  Insert(IlrItem info, System.Object key)
			{
				IlrList keyMemory = (IlrList) Collections.Get((IDictionary) this.keyToMemory, key);
				if (keyMemory == null)
				{
					keyMemory = new IlrList();
					Collections.Put((IDictionary) this.keyToMemory, key, keyMemory);
				}
				keyMemory.Insert(info);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override bool Contains(IlrItem info, System.Object key)
			{
				IlrList keyMemory = (IlrList) Collections.Get((IDictionary) this.keyToMemory, key);
				if (keyMemory == null)
					return false;
				return keyMemory.Contains(info);
			}

			/// <summary>
			/// Expects the item to be filed under oldKey already. It is taken out of that list and
			/// added to the list for newKey, which is created if missing. The old key keeps its
			/// entry even when its list becomes empty.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override void  Update(IlrItem info, System.Object oldKey, System.Object newKey)
			{
				IlrList keyMemory = (IlrList) Collections.Get((IDictionary) this.keyToMemory, oldKey);
				keyMemory.Remove(info);
				
				keyMemory = (IlrList) Collections.Get((IDictionary) this.keyToMemory, newKey);
				if (keyMemory == null)
				{
					keyMemory = new IlrList();
					
					Collections.Put((IDictionary) this.keyToMemory, newKey, keyMemory);
				}
				keyMemory.Insert(info);
			}
			
			/// <summary>
			/// Returns false when the key has no list. Otherwise it removes the item and drops the
			/// key's entry once its list is empty, so keys with no items do not pile up in the
			/// table.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override bool Remove(IlrItem info, System.Object key)
			{
				IlrList keyMemory = (IlrList) Collections.Get((IDictionary) this.keyToMemory, key);
				if (keyMemory == null)
					return false;
				bool found = keyMemory.Remove(info);
				if (keyMemory.IsEmpty())
					Collections.Remove((IDictionary) this.keyToMemory, key);
				return found;
			}
			
			/// <summary>
			/// Checks each list rather than the table's count, because a key can map to an empty
			/// list, as Update can leave behind.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool IsEmpty()
			{
				IIterator it = new ILOG.J2CsMapping.Collections.IteratorAdapter(this.keyToMemory.Values.GetEnumerator());
				while (it.HasNext())
				{
					IlrList keyMemory = (IlrList) it.Next();
					if (!keyMemory.IsEmpty())
						return false;
				}
				return true;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override int GetSize()
			{
				int sum = 0;
				IIterator it = new ILOG.J2CsMapping.Collections.IteratorAdapter(this.keyToMemory.Values.GetEnumerator());
				while (it.HasNext())
				{
					IlrList keyMemory = (IlrList) it.Next();
					sum += keyMemory.Length();
				}
				return sum;
			}
			
			/// <summary>
			/// Returns the stored list itself, not a copy, so later changes made through the memory
			/// show in it.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrList GetInstances(System.Object memoryKey)
			{
				IlrList keyMemory = (IlrList) Collections.Get((IDictionary) this.keyToMemory, memoryKey);
				if (keyMemory == null)
					keyMemory = VOID_LIST;
				return keyMemory;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetInstances()
			{
				return IlrHashingCellIterator.CreateIterator(this.keyToMemory);
			}
			
			/// <summary>
			/// Apply this before a key reaches Insert, Contains, Update, Remove or GetInstances,
			/// since the table cannot take a null key; every other key passes through unchanged.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override System.Object FinalizeMemoryKey(System.Object key)
			{
				return key == null ? NULL_KEY : key;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetLowerEqualInstances(System.Object memoryKey)
			{
				throw new System.NotSupportedException();
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetGreaterEqualInstances(System.Object memoryKey)
			{
				throw new System.NotSupportedException();
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetInstancesBetween(System.Object minKey, System.Object maxKey, bool minKeyIncluded, bool maxKeyIncluded)
			{
				throw new System.NotSupportedException();
			}
		}
		
		
		/// <summary>
		/// Spreads items over a fixed array of nbBucket lists by key modulo the bucket count, so
		/// different keys can share a bucket and one bucket list may hold items with unequal keys.
		/// Memory keys are boxed int bucket numbers from 0 to nbBucket - 1, produced by
		/// FinalizeMemoryKey.
		/// </summary>
		[Serializable]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class EqualityHashMem:IlrHashingMemory
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal int nbBucket;
			
			/// <summary>
			/// One list per bucket, all created in the constructor, so no bucket is ever null.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal IlrList[] memories;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal EqualityHashMem(int nbBucket):base()
			{
				this.nbBucket = nbBucket;
				this.memories = new IlrList[nbBucket];
				for (int i = 0; i < nbBucket; i++)
				{
					this.memories[i] = new IlrList();
				}
			}
			
			/// <summary>
			/// Calls Cut on every bucket list in place. The array and its list objects remain, so
			/// lists obtained earlier from GetInstances are still the bucket lists.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override void  Reset()
			{
				for (int i = 0; i < this.nbBucket; i++)
				{
					this.memories[i].Cut();
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override int GetSize()
			{
				int sum = 0;
				for (int i = 0; i < this.nbBucket; i++)
				{
					sum += this.memories[i].Length();
				}
				return sum;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool IsEmpty()
			{
				for (int i = 0; i < this.nbBucket; i++)
				{
					if (!this.memories[i].IsEmpty())
						return false;
				}
				return true;
			}
			
			/// <summary>
			/// Unboxes the memory key as an int, so it must be a boxed Int32 from
			/// FinalizeMemoryKey. Returns that bucket's live list; a number outside the array
			/// throws IndexOutOfRangeException.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrList GetInstances(System.Object memoryKey)
			{
				int key = (System.Int32) memoryKey;
				return this.memories[key];
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetInstances()
			{
				return IlrHashingCellIterator.CreateIterator(this.memories);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override System.Object FinalizeMemoryKey(System.Object key)
			{
				int resKey;
				// A null key always goes to bucket 0. The key is taken as a long, so a long key
				// past the int range fits too. The % operator keeps the sign of the dividend, so a
				// negative result is shifted up. For example, with 8 buckets a key of -13 gives -5,
				// which becomes 3.
				resKey = key == null?0:(int) (System.Convert.ToInt64(key) % this.nbBucket);
				
				if (resKey < 0)
					resKey += this.nbBucket;
				
				return resKey;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetLowerEqualInstances(System.Object memoryKey)
			{
				throw new System.NotSupportedException();
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetGreaterEqualInstances(System.Object memoryKey)
			{
				throw new System.NotSupportedException();
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetInstancesBetween(System.Object minKey, System.Object maxKey, bool minKeyIncluded, bool maxKeyIncluded)
			{
				throw new System.NotSupportedException();
			}
			
			/// <summary>
			/// The key is unboxed straight to int, so a raw key of any other type throws
			/// InvalidCastException; it must be the result of FinalizeMemoryKey.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override void  Insert(IlrItem info, System.Object key)
			{
				int noBucket = (int) key;
				this.memories[noBucket].Insert(info);
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override bool Contains(IlrItem info, System.Object key)
			{
				int noBucket = (int) key;
				return this.memories[noBucket].Contains(info);
			}
			
			/// <summary>
			/// Moves the item only when the two keys land in different buckets; when both fall in
			/// the same bucket, the list already holds the item and nothing changes.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override void  Update(IlrItem info, System.Object oldKey, System.Object newKey)
			{
				int noOldBucket;
				int noNewBucket;
				noOldBucket = (int) oldKey;
				noNewBucket = (int) newKey;
				if (noOldBucket != noNewBucket)
				{
					this.memories[noOldBucket].Remove(info);
					this.memories[noNewBucket].Insert(info);
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override bool Remove(IlrItem info, System.Object key)
			{
				int noBucket = (int) key;
				return this.memories[noBucket].Remove(info);
			}
		}
		
		
		/// <summary>
		/// Keeps buckets in key order: each bucket covers 2^shift consecutive keys starting at min,
		/// and keys outside the domain are clamped to the first or last bucket. Because
		/// neighbouring buckets hold neighbouring keys, a range query can scan a contiguous run of
		/// buckets. Insert, Contains, Update and Remove are inherited unchanged.
		/// </summary>
		[Serializable]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal sealed class InequalityHashMem:IlrHashingMemory.EqualityHashMem
		{
			/// <summary>
			/// Lowest key of the domain; key min falls at the start of bucket 0.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal long min;
			
			/// <summary>
			/// Bucket width as a power of two: after subtracting min, a key is shifted right by
			/// this many bits.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int shift;
			
			/// <summary>
			/// Empty iterator built once and returned whenever a requested range covers no bucket.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrHashingCellIterator nilIterator;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal InequalityHashMem(int nbBucket, int[] domain):base(nbBucket)
			{
				this.nilIterator = IlrHashingCellIterator.CreateNILIterator();
				this.shift = 1; // means : 2^1 = 2
				this.min = 0L;
				this.min = domain[0];
				// Rounds the span per bucket up to a power of two, so the whole span fits in
				// nbBucket buckets. For domain 0 to 1000 with 16 buckets, the ratio is 62.5 and
				// its log2 is about 5.97, so shift is 6 and each bucket covers 64 keys; key 1000
				// lands in bucket 15. A ratio below 1 gives shift 0, one key per bucket.
				double ratio = System.Convert.ToDouble(domain[1] - domain[0]) / System.Convert.ToDouble(nbBucket);
				if (ratio >= 1.0)
				{
					this.shift = (int) System.Math.Ceiling(System.Math.Log(ratio) / System.Math.Log(2.0));
				}
				else
				{
					this.shift = 0;
				}
			}
			
			/// <summary>
			/// Subtracts min, shifts right, then clamps the result into 0 to nbBucket - 1. With min
			/// 0, shift 6 and 16 buckets: key 130 gives bucket 2; key 5000 gives 78, which is
			/// clamped to 15; key -10 gives a negative value and goes to bucket 0. Convert.ToInt64
			/// turns a null key into 0.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override System.Object FinalizeMemoryKey(System.Object key)
			{
				long lk = System.Convert.ToInt64(key);
				long lbucket = (lk - this.min) >> (System.Int32) this.shift;
				int noBucket;
				if (lbucket < 0)
				{
					noBucket = 0;
				}
				else
				{
					if (lbucket >= this.nbBucket)
					{
						noBucket = this.nbBucket - 1;
					}
					else
					{
						noBucket = (int) lbucket;
					}
				}
				return noBucket;
			}
			
			/// <summary>
			/// Yields items from bucket 0 through the key's bucket inclusive. Because a bucket
			/// holds a range of keys, that last bucket can also contain items whose keys lie above
			/// the given key.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetLowerEqualInstances(System.Object memoryKey)
			{
				int noBucket = (int) memoryKey;
				return IlrHashingCellIterator.CreateIterator(this.memories, 0, noBucket, false);
			}
			
			/// <summary>
			/// Yields items from the key's bucket through the last bucket. The first of those
			/// buckets can also hold items whose keys lie below the given key.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetGreaterEqualInstances(System.Object memoryKey)
			{
				int noBucket = (int) memoryKey;
				return IlrHashingCellIterator.CreateIterator(this.memories, noBucket, this.nbBucket - 1, false);
			}
			
			/// <summary>
			/// An excluded bound drops its whole boundary bucket. For example, with buckets 2 and 5
			/// and both bounds excluded, buckets 3 to 4 are scanned. With buckets 3 and 4 and both
			/// excluded, the range becomes 4 to 3, which is empty, so nilIterator is returned.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override IlrHashingCellIterator GetInstancesBetween(System.Object minKey, System.Object maxKey, bool minKeyIncluded, bool maxKeyIncluded)
			{
				int noBucketMin, noBucketMax;
				noBucketMin = (int) minKey;
				noBucketMax = (int) maxKey;
				if (!minKeyIncluded)
				{
					++noBucketMin;
				}
				if (!maxKeyIncluded)
				{
					--noBucketMax;
				}
				if (noBucketMin <= noBucketMax)
				{
					return IlrHashingCellIterator.CreateIterator(this.memories, noBucketMin, noBucketMax, false);
				}
				else
				{
					return this.nilIterator;
				}
			}
		}
	}
}
