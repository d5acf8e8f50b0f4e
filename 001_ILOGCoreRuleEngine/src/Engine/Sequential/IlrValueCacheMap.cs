/*
 * Caches values under one key, two keys or an array of keys, storing them in nested Hashtables
 * where each level maps a key either to the stored value or to a sub-table for the next key. The
 * abstract base creates and owns the top-level table and empties it in Clear. Each subclass walks
 * down the levels to look up, test or store a value, and creates sub-tables on the first Put under
 * a key prefix. Remove deletes sub-tables that become empty, so that an unused prefix leaves no
 * branch behind. The bool overloads box the flag and then call the object overloads.
 */
using System.Collections;
namespace ILOG.CoreRuleEngine.Engine.Sequential {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrValueCacheMap {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal Hashtable map = null;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrValueCacheMap() {
			this.map = new Hashtable();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Clear() {
			map.Clear();
		}
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrValueCacheMap1 : IlrValueCacheMap {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValueCacheMap1() {
			
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Contains(object key) {
			return map.Contains(key);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Remove(object key) {
			ILOG.J2CsMapping.Collections.Collections.Remove(map, key);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object Get(object key) {
			return ILOG.J2CsMapping.Collections.Collections.Get(map, key);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Put(object key, object value_ren) {
			ILOG.J2CsMapping.Collections.Collections.Put(map, key, value_ren);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Put(object key, bool value_ren) {
			// Boxes the flag so that it is stored like any other object value; Get later returns
			// the boxed bool.
			object value_ = value_ren ? true:false;
			this.Put(key, value_);
		}
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrValueCacheMap2 : IlrValueCacheMap {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValueCacheMap2() {
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Contains(object key1, object key2) {
			// A missing first-level key gives false without creating a sub-table; a key2 stored
			// with a null value still counts as present.
			Hashtable submap = (Hashtable) ILOG.J2CsMapping.Collections.Collections.Get(map, key1);
			return (submap != null) && submap.Contains(key2);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Remove(object key1, object key2) {
			Hashtable submap = (Hashtable) ILOG.J2CsMapping.Collections.Collections.Get(map, key1);
			if (submap != null) {
				ILOG.J2CsMapping.Collections.Collections.Remove(submap, key2);
				// Removing the emptied sub-table keeps the top level free of empty branches, so a
				// later Put under key1 starts a fresh sub-table.
				if (submap.Count == 0) {
					ILOG.J2CsMapping.Collections.Collections.Remove(map, key1);
				}
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object Get(object key1, object key2) {
		    Hashtable submap = (Hashtable) ILOG.J2CsMapping.Collections.Collections.Get(map, key1);
			// When key1 has no sub-table the result is null, which looks the same as a stored null
			// value; use Contains to tell the two apart.
			return (submap != null) ? ILOG.J2CsMapping.Collections.Collections.Get(submap, key2) : null;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Put(object key1, object key2, object value_ren) {
			Hashtable submap = (Hashtable) ILOG.J2CsMapping.Collections.Collections.Get(map, key1);
			// Sub-tables are created lazily: after Put(a,b,v) and then Put(a,c,w), map[a] is one
			// table holding {b:v, c:w}.
			if (submap == null) {
				submap = new Hashtable();
				ILOG.J2CsMapping.Collections.Collections.Put(map, key1, submap);
			}
			ILOG.J2CsMapping.Collections.Collections.Put(submap, key2, value_ren);
		}	
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Put(object key1, object key2, bool value_ren) {
			object value_ = value_ren ? true : false;
			this.Put(key1, key2, value_);
		}
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrValueCacheMapN : IlrValueCacheMap {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValueCacheMapN() {
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Contains(object[] keys) {
			// The walk starts at depth 0, so an empty key array fails on keys[0] with
			// IndexOutOfRangeException.
			return Contains(map, 0, keys);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool Contains(Hashtable map, int index, object[] keys) {
			object key = keys[index];
			// Only the last key is tested against the table it reaches; with keys {a,b,c}, depths
			// 0 and 1 follow sub-tables and depth 2 checks c.
			if (index == keys.Length - 1) {
				return map.Contains(key);
			}
			else {
				// Every key array used with one instance must have the same length, because inner
				// levels must hold Hashtables for this cast to succeed while the leaf level holds
				// cached values.
				Hashtable submap = (Hashtable) ILOG.J2CsMapping.Collections.Collections.Get(map, key);
				return (submap != null) && Contains(submap, index + 1, keys);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Remove(object[] keys) {
			Remove(map, 0, keys);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void Remove(Hashtable map, int index, object[] keys) {
			object key = keys[index];
			if (index == keys.Length - 1) {
				ILOG.J2CsMapping.Collections.Collections.Remove(map, key);
			}
			else {
				Hashtable submap = (Hashtable) ILOG.J2CsMapping.Collections.Collections.Get(map, key);
				if (submap != null) {
				    Remove(submap, index + 1, keys);
					// Pruning happens bottom-up as the recursion returns: removing {a,b,c} when c
					// is the only entry of map[a][b] deletes b from map[a], and if that empties
					// map[a], a is deleted from the top level.
					if (submap.Count == 0) {
						ILOG.J2CsMapping.Collections.Collections.Remove(map, key);
					}
				}
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object Get(object[] keys) {
			return Get(map, 0, keys);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private object Get(Hashtable map, int index, object[] keys) {
			object key = keys[index];
			if (index == keys.Length - 1) {
				return ILOG.J2CsMapping.Collections.Collections.Get(map, key);
			}
			else {
				Hashtable submap = (Hashtable) ILOG.J2CsMapping.Collections.Collections.Get(map, key);
				// A missing intermediate key gives null at once, without descending any further.
				return (submap != null) ? Get(submap, index + 1, keys) : null;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Put(object[] keys, object value_ren) {
			Put(map, 0, keys, value_ren);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void Put(Hashtable map, int index, object[] keys, object value_ren) {
			object key = keys[index];
			if (index == keys.Length - 1) {
				ILOG.J2CsMapping.Collections.Collections.Put(map, key, value_ren);
			}
			else {
				Hashtable submap  = (Hashtable) ILOG.J2CsMapping.Collections.Collections.Get(map, key);
				// Missing intermediate levels are created on the way down, so a single Put of
				// {a,b,c} builds both map[a] and map[a][b].
				if (submap == null) {
					submap = new Hashtable();
					ILOG.J2CsMapping.Collections.Collections.Put(map, key, submap);
				}
				Put(submap, index + 1, keys, value_ren);
			}
		}	
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Put(object[] keys, bool value_ren) {
			// The flag is boxed and passed to the object overload, so it follows the same path and
			// key-length rule.
			object value_ = value_ren ? true : false;
			this.Put(keys, value_);
		}
	}
}
