/*
 * One-method callback that receives a UserRuntimeException and answers with a bool that the
 * calling code acts on.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrExceptionHandler
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool HandleException(UserRuntimeException ex);
	}
}
