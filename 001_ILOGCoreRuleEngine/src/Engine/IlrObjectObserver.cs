/*
 * Single callback UpdateObject taking an object and a bool. IlrObjectMem extends this interface,
 * so object memories receive these calls.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrObjectObserver
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  UpdateObject(object obj0, bool flag);
	}
}
