/*
 * Callback that receives an IlrPartial through PartialCreated.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrPartialDemon
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  PartialCreated(IlrPartial partial);
	}
}
