/*
 * Marks a node that can be the target of an assignment; it lets an IlrActionExplorer visit it
 * through ExploreAssignable.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrRtAssignable
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreAssignable(IlrActionExplorer explorer);
	}
}
