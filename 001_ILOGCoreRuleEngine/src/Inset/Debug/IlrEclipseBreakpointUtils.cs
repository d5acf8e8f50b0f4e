/*
 * Two static reflection helpers that forward to Helper.Invoke. One calls a static method by
 * passing null as the target; the other calls the method on the given object. Both pass the
 * argument array through and return whatever Helper.Invoke returns.
 */
using System.Reflection;
using ILOG.J2CsMapping.Reflect;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Inset.Debug
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrEclipseBreakpointUtils
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.Object InvokeStaticMethod(System.Reflection.MethodInfo method, System.Object[] argumentValues)
		{
			return Helper.Invoke(method, null, argumentValues);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.Object InvokeMethod(System.Reflection.MethodInfo method, System.Object obj0, System.Object[] argumentValues)
		{
			return Helper.Invoke(method, obj0, argumentValues);
		}
	}
}
