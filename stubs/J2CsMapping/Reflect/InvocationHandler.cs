// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Reflection;

namespace ILOG.J2CsMapping.Reflect
{
	/// <summary>
	/// Receives the calls made on a proxy (java.lang.reflect.InvocationHandler).
	/// </summary>
	public interface InvocationHandler
	{
		object Invoke(object proxy, MethodInfo method, object[] args);
	}
}
