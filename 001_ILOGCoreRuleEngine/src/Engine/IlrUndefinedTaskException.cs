/*
 * An exception type that carries only a caller-supplied message, passed unchanged to its
 * RuntimeException base.
 */
using System.ComponentModel;
using ILOG.J2CsMapping;
namespace ILOG.CoreRuleEngine.Engine
{
	[System.Serializable()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrUndefinedTaskException : RuntimeException
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrUndefinedTaskException(System.String message) : base(message)
		{
		}
	}
}
