namespace ILOG.CoreRuleEngine.Engine
{
	using ILOG.CoreRuleEngine.Engine.Base;
	using ILOG.CoreRuleEngine.Inset;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.IO;
	using ILOG.Rules;
	using System.Collections;
	using System.ComponentModel;
	
	[System.Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTaskFlowSession
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskEngine engine;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Stack currentWorkItems;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary workItems;
		
		
		/// Construct a new WorkflowSession object with the given task engine.
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTaskFlowSession(IlrTaskEngine engine_0)
		{
			workItems = new System.Collections.Hashtable();
			currentWorkItems = new Stack();
			this.engine = engine_0;
		}


		/// Put the element onto the top of the session stack.
		/// <param name="wi"> an item object.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  Push(IlrWorkItem wi)
		{
			currentWorkItems.Push(wi);
			if (engine.level >= 2)
			{
				engine.PrintTrace("Push " + wi, true);
			}
			if (engine.level >= 3)
			{
				engine.PrintTrace(" Size after push = " + currentWorkItems.Count, false);
			}
		}


		/// Remove the element on top of the session stack.
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  Pop()
		{
			if (engine.level >= 2)
			{
				// Peek is called for tracing before the pop, so tracing at level 2 or above needs
				// a non-empty stack, as the pop itself does.
				engine.PrintTrace("Pop " + Peek(), true);
			}
			if (engine.level >= 3)
			{
				engine.PrintTrace(" Size before pop = " + currentWorkItems.Count, false);
			}
			currentWorkItems.Pop();
		}


		/// Returns the element on top of the session stack without removing it.
		/// <returns> the work item on top of the stack
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrWorkItem Peek()
		{
			return ((IlrWorkItem) currentWorkItems.Peek());
		}


		/// Returns true is the current work items stack is empty, false otherwise.
		/// <returns> true is the work items stack is empty, false otherwise.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool Empty()
		{
			return (currentWorkItems.Count == 0);
		}


		/// Add a new work item to the list of current work item for a
		/// multiple join node.
		/// <param name="node"> processed join returns by edge </param>
		/// <param name="wi"> item that should be added </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  AddWorkItem(IlrExecFlowNode node, IlrWorkItem wi)
		{
			// One item per node; recording the same node again replaces the earlier item.
			Collections.Put(workItems, node, wi);
		}


		/// Remove a new work item from the list of current work item for a
		/// multiple join node.
		/// <param name="node"> processed join returns by edge </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  RemoveWorkItem(IlrExecFlowNode node)
		{
			Collections.Remove(workItems, node);
		}


		/// Clear the list of work items recorded for join nodes.
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  Reset()
		{
			// Only the per-node map is cleared; the run stack is left as it is, and the engine
			// drops the whole session after this.
			this.workItems.Clear();
		}


		/// Returns the work item that was created from the forked node edgeflow object,
		/// if the join edgeflow object was not found return null.
		/// <param name="node"> forked items edge ... </param>
		/// <returns> the work item found for this node
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrWorkItem GetWorkItemFrom(IlrExecFlowNode node)
		{
			return (IlrWorkItem) Collections.Get(workItems, node);
		}


		/// Changes the state of all items in the stack to the given newstate
		/// parameter
		/// <param name="newstate"> changes the state of all work items in the stack </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  ChangeItemsState(int newstate)
		{
			// Enumerates from the top of the stack to the bottom and changes every item, including
			// completed ones.
			IIterator iter = new IteratorAdapter(currentWorkItems.GetEnumerator());
			while (iter.HasNext())
			{
				IlrWorkItem wi = (IlrWorkItem) iter.Next();
				wi.state = newstate;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecFlowNode GetNode(IlrFlowNode node)
		{
			return engine.GetContext().GetNode(node);
		}

		/// Returns the work item for the given task if one has already
		/// been pushed down in the session stack, null otherwise.
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrWorkItem ContainTask(TaskBase task)
		{
			// Search goes from top to bottom, so the innermost matching item is returned. Items
			// are matched on the task name through their task field.
			IIterator iter = new IteratorAdapter(currentWorkItems.GetEnumerator());
			IlrWorkItem wi = null;
			while (iter.HasNext())
			{
				wi = (IlrWorkItem) iter.Next();
				if (wi.task.Equals(task.GetName()))
				{
					return wi;
				}
			}
			return null;
		}


		/// Write flow session on stream. Since their is no objects of this type
		/// in OCL only the serialization is specified. All seriale methods
		/// should be reimplemented if we want to write XML serialization for
		/// compiled rulesets...
		protected void  WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}


		/// Read flow session on sretrun. Since there is no object of this type
		/// in OCL only the serialization is specified. All seriale methods
		/// should be reimplemented if we want to write XML serialization for
		/// compiled rulesets...
		protected void  ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
		}
	}
}
