/*
 * Abstract flow node that adds nothing beyond passing its name to IlrFlowNode.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrControlNode : IlrFlowNode
	{
		public IlrControlNode(string name) : base(name)
		{
		}
	}
}
