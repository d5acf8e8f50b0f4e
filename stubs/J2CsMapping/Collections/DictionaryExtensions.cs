// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Collections.Generic;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Java's Map.get/put/putAll called as methods of a generic dictionary.
	/// </summary>
	public static class DictionaryExtensions
	{
		public static V Get<K, V>(this IDictionary<K, V> map, K key)
		{
			return ILOG.J2CsMapping.Collections.Collections.Get(map, key);
		}

		public static V Put<K, V>(this IDictionary<K, V> map, K key, V value)
		{
			return ILOG.J2CsMapping.Collections.Collections.Put(map, key, value);
		}

		public static void PutAll<K, V>(this IDictionary<K, V> map, IDictionary<K, V> source)
		{
			foreach (KeyValuePair<K, V> entry in source)
				map[entry.Key] = entry.Value;
		}
	}
}
