/*
 * Holds an untyped key/value map that is allocated only on the first put. Until then, key listing
 * returns null rather than an empty array, and every property lookup returns null.
 */
using ILOG.J2CsMapping.Collections.Generics;
using System.Collections.Generic;
namespace ILOG.CoreRuleEngine.Jit
{
	public abstract class SolbevanJITTransientPropertyMap
	{
		private IDictionary<object, object> properties;
		public object[] GetTransientPropertyKeys()
		{
			if (properties != null)
			{
				return Collections.ToArray(new ListSet<object>(properties.Keys));
			}
			return null;
		}
		public object GetTransientProperty(object key)
		{
			if (properties != null)
			{
				return Collections.Get(properties, key);
			}
			return null;
		}
		public object PutTransientProperty(object key, object value)
		{
			if (properties == null)
			{
				properties = new Dictionary<object, object>();
			}
			return Collections.Put(properties, key, value);
		}
	}
}
