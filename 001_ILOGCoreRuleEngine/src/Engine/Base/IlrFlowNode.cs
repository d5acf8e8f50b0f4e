/*
 * Abstract statement node in a flow graph, with a name, an enclosing split-node scope, index and
 * level values, and outgoing edges kept by subclasses.
 */
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrFlowNode : IlrRtBaseStatement
	{
		public string name;
		public IlrSplitNode scope;
		public int flowIndex;
		public int flowLevel;
		public abstract IlrFlowNode[] GetOutputNodes();
		public abstract void AddOutputNode(IlrFlowNode node);
		public IlrFlowNode(string name_0)
		{
			flowLevel = 1;
			flowIndex = 0;
			name = name_0;
		}
		public string GetName()
		{
			return name;
		}
		/// <summary>
		/// By default, connecting a run-time node only adds it as an output and ignores the
		/// explorer, statement and index.
		/// </summary>
		public virtual void ConnectRtNodes(IlrFactoryExplorer explorer, IlrFlowNodeStatement statement, IlrFlowNode rtnode, int index)
		{
			AddOutputNode(rtnode);
		}
	}
}
