using System.Collections.Generic;

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A node of the flow graph, named after its element in the node list: "TaskNode" (see
	/// IlrRFTaskNode), "BranchNode", "ForkNode" or "JoinNode"; transitions link nodes.
	/// </summary>
	public class IlrRFNode : IlrRFModelElement
	{
		private readonly string _nodeType;
		private readonly List<IlrRFTransition> _incoming = new List<IlrRFTransition>();
		private readonly List<IlrRFTransition> _outgoing = new List<IlrRFTransition>();

		public IlrRFNode(string id, string nodeType) : base(id)
		{
			_nodeType = nodeType;
		}

		public bool IsFork()
		{
			return _nodeType == "ForkNode";
		}

		public bool IsJoin()
		{
			return _nodeType == "JoinNode";
		}

		public IList<IlrRFTransition> GetIncomingTransitions()
		{
			return _incoming;
		}

		public IList<IlrRFTransition> GetOutgoingTransitions()
		{
			return _outgoing;
		}
	}
}
