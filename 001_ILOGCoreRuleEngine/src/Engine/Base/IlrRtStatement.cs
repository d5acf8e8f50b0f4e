/*
 * A runtime statement accepts an IlrActionExplorer through ExploreStatement and, as an
 * IlrRtSourceElement, also carries a source zone.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
    using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrRtStatement:IlrRtSourceElement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrActionExplorer explorer);
	}
}
