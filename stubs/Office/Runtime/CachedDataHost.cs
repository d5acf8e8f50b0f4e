// Stands in for the VSTO add-in runtime (Microsoft.VisualStudio.Tools.Applications.Runtime), in memory.
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
	/// <summary>
	/// The data cache of an add-in: the names of the members it caches. An application add-in has no
	/// document to hold cached data, so the cache is never initialized and nothing needs filling.
	/// </summary>
	public class CachedDataHost
	{
		private readonly HashSet<string> _cached = new HashSet<string>();

		public bool IsCacheInitialized
		{
			get { return false; }
		}

		public void FillCachedData(object component)
		{
		}

		public void StartCaching(object component, string memberName)
		{
			_cached.Add(memberName);
		}

		public void StopCaching(object component, string memberName)
		{
			_cached.Remove(memberName);
		}

		public bool IsCached(object component, string memberName)
		{
			return _cached.Contains(memberName);
		}

		public bool NeedsFill(object component, string memberName)
		{
			return false;
		}
	}
}
