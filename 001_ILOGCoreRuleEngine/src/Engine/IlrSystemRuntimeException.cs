/*
 * A sealed, serializable runtime exception whose one constructor passes the caught exception and
 * the member involved unchanged to the base class.
 */
using System.ComponentModel;
using System.Reflection;
namespace ILOG.CoreRuleEngine.Engine
{
	[System.Serializable()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrSystemRuntimeException : IlrRuntimeException
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSystemRuntimeException(System.Exception target, System.Reflection.MemberInfo member) : base(target, member)
		{
		}
	}
}
