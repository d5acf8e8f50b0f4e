using System.Collections.Generic;

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A ruleflow: its tasks, the nodes of its flow graph and the transitions between them, in
	/// document order.
	/// </summary>
	public class IlrRFModel
	{
		private readonly List<IlrRFTask> _tasks = new List<IlrRFTask>();
		private readonly List<IlrRFNode> _nodes = new List<IlrRFNode>();
		private readonly List<IlrRFTransition> _transitions = new List<IlrRFTransition>();

		public IList<IlrRFTask> GetTaskList()
		{
			return _tasks;
		}

		public IList<IlrRFNode> GetNodeList()
		{
			return _nodes;
		}

		public IList<IlrRFTransition> GetTransitionList()
		{
			return _transitions;
		}

		/// <summary>
		/// The nodes whose task is of the given type (IlrRFStartTask, IlrRFStopTask, ...).
		/// </summary>
		public List<IlrRFTaskNode> GetTaskNodes<T>() where T : IlrRFTask
		{
			List<IlrRFTaskNode> result = new List<IlrRFTaskNode>();
			foreach (IlrRFNode node in _nodes)
			{
				IlrRFTaskNode taskNode = node as IlrRFTaskNode;
				if (taskNode != null && taskNode.GetTask() is T)
				{
					result.Add(taskNode);
				}
			}
			return result;
		}
	}
}
