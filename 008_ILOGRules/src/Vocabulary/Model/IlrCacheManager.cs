using System.Collections;

namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// Caches the results of vocabulary look-ups (such as parent concepts) while caching is
	/// enabled; disabling it drops the cache.
	/// </summary>
	public class IlrCacheManager
	{
		private readonly Hashtable _cache = new Hashtable();
		private bool _enabled;

		public void SetCachingEnabled(bool enabled)
		{
			_enabled = enabled;
			if (!enabled)
				_cache.Clear();
		}

		/// <summary>The cached value of the key, or null.</summary>
		public object Get(object key)
		{
			return _enabled ? _cache[key] : null;
		}

		/// <summary>Keeps the value when caching is enabled.</summary>
		public void Put(object key, object value)
		{
			if (_enabled)
				_cache[key] = value;
		}

		public void Clear()
		{
			_cache.Clear();
		}
	}
}
