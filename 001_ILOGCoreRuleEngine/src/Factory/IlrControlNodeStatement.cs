/*
 * Abstract base for control nodes in a task flow that adds nothing beyond forwarding both
 * IlrFlowNodeStatement constructors, including the one that links a previous node.
 */
using System;

using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrControlNodeStatement : IlrFlowNodeStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrControlNodeStatement(System.String name):base(name)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrControlNodeStatement(System.String name, IlrFlowNodeStatement previousNode):base(name, previousNode)
		{
		}
	}
}
