////////////////////////////////////////////////////////////////////////////////
// File: ilrworkitem.cs

namespace ILOG.CoreRuleEngine.Engine
{
	using ILOG.J2CsMapping.IO;
	using FlowNode = ILOG.CoreRuleEngine.Engine.Base.IlrFlowNode;
	using System;
	using System.ComponentModel;
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrWorkItem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FlowNode rtnode; //( may be null )
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FlowNode rtnext; //( may be null )
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskFlowSession session; //( may be null )
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int state;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int numBranch;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool breakDone;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string label;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string task; //( may be null )
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int flowIndex;
		
		/*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_CONSTRUCTORS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrWorkItem( ILOG.CoreRuleEngine.Inset.IlrExecFlowNode node, IlrTaskFlowSession session_0, string label_1 ):base()
		{
			breakDone = false;
			numBranch = 0;
			state = ILOG.Rules.RuleEngineBase.Initialized;
			// Only runtime nodes are kept. GetNode and GetNext look the exec nodes up again
			// through the session when they are needed.
			rtnode = node.GetRtNode();
			session = session_0;
			// The null check avoids calling GetRtNode on a successor that does not exist.
			if ( node.GetNext() == null )
			{
				this.rtnext = null;
			}
			else
			{
				this.rtnext = node.GetNext().GetRtNode();
			}
			this.label = label_1;
		}
		
		/*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_METHODS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadObject( IlObjectInputStream stream )
		{ stream.DefaultReadObject(); }
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Inset.IlrExecFlowNode GetNode()
		{
			// Resolves the stored runtime node through the session, so session must be set before
			// this is called.
			return(this.session.GetNode(this.rtnode));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Inset.IlrExecFlowNode GetNext()
		{
			return(this.session.GetNode(this.rtnext));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetNext(ILOG.CoreRuleEngine.Inset.IlrExecFlowNode next)
		{
			// Uses the same null handling as the constructor: a missing successor leaves rtnext
			// null.
			if ( null == next )
			{
				this.rtnext = null;
			}
			else
			{
				this.rtnext = next.GetRtNode();
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetTask()
		{
			return(this.task);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTask(ILOG.Rules.TaskBase task_0)
		{
			// Only the task's name is kept, and GetTask returns that name.
			this.task = task_0.GetName();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			// The text shows the label, not the task name. Instantiate passes the node's ToString
			// as the label.
			return("WorkItem of task " + this.label + ""+";"+" "+"state = "+this.state+"");
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveFromSession(ILOG.CoreRuleEngine.Inset.IlrExecFlowNode node)
		{
			// Delegates to the session and leaves this item's own fields unchanged.
			this.session.RemoveWorkItem( node );
		}
	}
}
