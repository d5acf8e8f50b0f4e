namespace ILOG.CoreRuleEngine.Engine
{
	using ILOG.CoreRuleEngine.Data;
	using ILOG.CoreRuleEngine.Engine.Base;
	using ILOG.CoreRuleEngine.Inset;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.IO;
	using ILOG.Rules;
	using System.Collections;
	using System.ComponentModel;
	
	[System.Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTaskEngine
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleEngineBase context;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TaskBase mainTask;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrMatchContext env;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTaskFlowSession session;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string mainTaskName;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int level;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string currentTask;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int lastState;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList keyHistoric;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int keyLevel;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int firedRulesCount;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int executedTask;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool shouldTerminate;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTaskInstance rootInstance;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskEngine(RuleEngineBase context_0)
		{
			rootInstance = null;
			shouldTerminate = false;
			executedTask = 0;
			firedRulesCount = 0;
			keyLevel = 0;
			lastState = RuleEngineBase.Initialized;
			level = 0;
			this.context = context_0;
			InitTransientData();
		}
		
		/// <summary>
		/// The context is written explicitly ahead of the default fields; ReadObject has to read it
		/// back in the same order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void  WriteObject(IlObjectOutputStream stream)
		{
			stream.WriteObject(context);
			stream.DefaultWriteObject();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void  InitTransientData()
		{
			env = context.actionContext;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void  ReadObject(IlObjectInputStream stream)
		{
			context = (RuleEngineBase) stream.ReadObject();
			stream.DefaultReadObject();
			// env is taken from the context's action context, so it is set again once the context
			// has been read back.
			InitTransientData();
		}


		/// Indicates if a task has no pending work in the current session.
		/// <param name="task">  the task that needs to be checked
		/// </param>
		/// <returns> true if the task has no work item in the session or its
		/// work item is in the completed state, false otherwise
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsTaskCompleted(TaskBase task)
		{
			if (session == null || session.Empty())
			{
				return true;
			}
			IlrWorkItem item = session.ContainTask(task);
			if (item == null)
			{
				return true;
			}
			// Only an item in the completed state counts as having no pending work.
			return item.state == RuleEngineBase.Completed;
		}


		/// Set the current task that is being executed by the flow
		/// Value is set to null when task is completed ...
		/// <param name="task"> the task
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetCurrentExecTask(IlrExecTask task)
		{
			if (task == null)
			{
				currentTask = null;
			}
			else
			{
				currentTask = task.GetRtTask().GetName();
			}
		}


		/// Return the current task that is executed.
		/// This corresponds to the task on top of the stack
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TaskBase GetCurrentTask()
		{
			if (session == null)
			{
				return null;
			}
			RuleSetBase ruleset = context.GetRuleset();
			if (currentTask != null)
			{
				return ruleset.GetTask(currentTask);
			}
			else
			{
				IlrWorkItem wi = session.Peek();
				// With no named current task, a top item that is completed or only initialized is
				// not the running one. It is popped briefly to read the task of the item under it,
				// then pushed back. With no item under it, null is returned.
				if (wi.state == RuleEngineBase.Completed || wi.state == RuleEngineBase.Initialized)
				{
					session.Pop();
					if (session.Empty())
					{
						session.Push(wi);
						return null;
					}
					IlrWorkItem owi = session.Peek();
					TaskBase otask = ruleset.GetTask(owi.GetTask());
					session.Push(wi);
					return otask;
				}
				else
				{
					return null;
				}
			}
		}


		/// Return the current task session for this engine
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskFlowSession GetSession()
		{
			return session;
		}


		/// Returns the rule engine attached to this task engine
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RuleEngineBase GetContext()
		{
			return context;
		}


		/// Returns the action context associated with this engine.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrMatchContext GetMatchContext()
		{
			return env;
		}


		/// Add a certain number of fired rules to the fired rules count for task
		/// Rule Engine
		/// <param name="nbrules"> the number of fired rules to add
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  AddFiredRules(int nbrules)
		{
			firedRulesCount += nbrules;
		}


		/// Add 1 task to the executed task count of the task engine.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  AddExecutedTask()
		{
			executedTask++;
		}


		/// Reset the number of fired rules of the engine ans all ruleflow
		/// executed in the context
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  ResetFiredRulesCount()
		{
			firedRulesCount = 0;
		}


		/// Returns the number of fired rules of the engine ans all ruleflow
		/// executed in the context
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFiredRulesCount()
		{
			return firedRulesCount;
		}


		/// Changes the main task for this task engine (only internal when using
		/// direct method call)
		/// <param name="task">  the new main task needs to be executed
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  SetMainTask(TaskBase task)
		{
			this.mainTask = task;
			if (task == null)
			{
				mainTaskName = null;
			}
			else
			{
				mainTaskName = task.GetName();
			}
		}


		/// Changes the main task for this task engine.
		/// <param name="name"> the new main task name
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  SetMainTask(string name)
		{
			RuleSetBase ruleset = context.GetRuleset();
			TaskBase newmain = ruleset.GetTask(name);
			if (newmain == null)
			{
				string msg = IlrMessages.Format("messages.Task.5", new object[]{name});
				IlrUndefinedTaskException ex = new IlrUndefinedTaskException(msg);
				throw new UserRuntimeException(ex);
			}
			SetMainTask(newmain);
		}


		/// Returns the current main task that is currently executed or was last
		/// executed by this task engine (note that the last main task can be reset
		/// to null at the end of execution)
		/// <returns> the current main task of the engine
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TaskBase GetMainTask()
		{
			return mainTask;
		}


		/// Reset the engine to start a new execution.
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  Reset()
		{
			if (session != null)
			{
				session.Reset();
				session = null;
			}
			ResetFiredRulesCount();
			shouldTerminate = false;
			keyLevel = 0;
			currentTask = null;
			lastState = RuleEngineBase.Initialized;
			rootInstance = null;
		}


		/// Execute the main flow of the task engine (Exception are stacked at
		/// each ruleflow and task execution level).
		/// The engine starts execution at the current running task or restarts
		/// execution from the root task after an execution was interrupted
		/// (step by step, or terminate task).
		/// <param name="stepbystep"> if true executes only one step of the flow and
		/// return to the execution loop
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  ExecuteMainFlow(bool stepbystep)
		{
			if (session == null)
			{
				StartMainFlow(stepbystep);
			}
			else
			{
				if (rootInstance == null)
				{
					// A session can outlive rootInstance, for example after deserialization; it is
					// rebuilt from the main task because ContinueMainFlow uses it for work items
					// with no node.
					rootInstance = context.execCompiler.MakeMainTask(mainTask);
				}
				ContinueMainFlow(stepbystep);
			}
		}


		/// Proceed execution of a sub flow given as input. This sub flow must have
		/// already been instantiate during the ruleset compilation in the global
		/// context or in a task context.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ExecuteSubFlow(IlrExecFlowNode root, bool onetask)
		{
			if (level >= 1)
			{
				PrintTrace("********* Start engine on root " + root, true);
				PrintTrace(root.ToString(), true);
			}
			IlrWorkItem rootItem = root.Instantiate(this);
			session.Push(rootItem);
			int state = ExecuteItem(rootItem, root, true, onetask);
			if (level >= 1)
			{
				PrintTrace("********* End engine on root " + root, true);
			}
			return state;
		}


		/// Start the main flow of the task engine (Exception are stacked at each
		/// ruleflow and task execution level).
		/// <param name="stepbystep"> if true executes only one step of the flow and
		/// return to the execution loop
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void  StartMainFlow(bool stepbystep)
		{
			// A fresh start clears any earlier session, counters and key history before building a
			// new session.
			Reset();
			session = new IlrTaskFlowSession(this);
			if (mainTask != null)
			{
				rootInstance = context.execCompiler.MakeMainTask(mainTask);
				if (rootInstance == null)
				{
					return ;
				}
				IlrWorkItem rootItem = rootInstance.Instantiate(this);
				// Push the main state in the session and notify debugger.
				session.Push(rootItem);
				env.NotifyStartRuleFlow(mainTask.GetName(), mainTask);
				try
				{
					// The returned state is kept as the engine state; if the run emptied the
					// session the flow is over and the session is dropped, so the next
					// ExecuteMainFlow call starts a new flow instead of continuing.
					lastState = ExecuteItem(rootItem, rootInstance, true, stepbystep);
					if (session.Empty())
					{
						session = null;
						lastState = RuleEngineBase.Completed;
						keyHistoric = null;
						// notify debugger end of execution.
						env.NotifyEndRuleFlow(mainTask);
					}
				}
				catch (IlrRuntimeException ex)
				{
					// Every item on the stack is marked suspended before the rethrow, so a later
					// ContinueMainFlow resumes them instead of running them from scratch.
					session.ChangeItemsState(RuleEngineBase.Suspended);
					throw ex;
				}
				catch (System.Exception ex)
				{
					session.ChangeItemsState(RuleEngineBase.Suspended);
					// Non-rule exceptions are wrapped so callers only have to handle the rule
					// engine exception types.
					throw new UserRuntimeException(ex);
				}
			}
			else
			{
				string msgkey = "messages.Task.0";
				string msg = IlrMessages.GetMessage(msgkey);
				lastState = RuleEngineBase.Failed;
				IlrUndefinedMainTaskException ex = new IlrUndefinedMainTaskException(msg);
				throw new UserRuntimeException(ex);
			}
		}


		/// Continue the execution of the main flow by continuing the flow
		/// within the current task and continue upper task in the current session
		/// stack.
		/// <param name="stepbystep"> if true executes only one step of the flow and
		/// return to the execution loop
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void  ContinueMainFlow(bool stepbystep)
		{
			if (mainTask == null)
			{
				string msgkey = "messages.Task.0";
				string msg = IlrMessages.GetMessage(msgkey);
				lastState = RuleEngineBase.Failed;
				IlrUndefinedMainTaskException ex = new IlrUndefinedMainTaskException(msg);
				throw new UserRuntimeException(ex);
			}
			// The debugger's last recorded action key is reinstated before resuming, so that
			// stepping carries on from the same position.
			RestoreActionKey();
			while (!session.Empty())
			{
				// This flag tells ExecuteItem that, in step mode, it may move back up to the item
				// below on the stack once a chain of nodes ends.
				shouldTerminate = true;
				IlrWorkItem wi = session.Peek();
				// A suspended item is resumed up to its first uncompleted task; any other item
				// runs until completion.
				bool executeAll = wi.state != RuleEngineBase.Suspended;
				try
				{
					IlrExecFlowNode node = wi.GetNode();
					if (node == null)
					{
						// The root work item has no node of its own, so the main flow instance
						// stands in for it.
						node = rootInstance;
					}
					lastState = ExecuteItem(wi, node, executeAll, stepbystep);
					// In step mode a single pass is done per call; a suspension also stops the
					// loop so control returns to the caller.
					if (lastState == RuleEngineBase.Suspended || stepbystep)
					{
						break;
					}
				}
				catch (IlrRuntimeException ex)
				{
					if (wi != null)
					{
						// Only the item being run is marked suspended here, while the generic
						// handler below suspends the whole stack.
						wi.state = RuleEngineBase.Suspended;
					}
					throw ex;
				}
				catch (System.Exception ex1)
				{
					session.ChangeItemsState(RuleEngineBase.Suspended);
					throw new UserRuntimeException(ex1);
				}
			}
			if (session.Empty())
			{
				session = null;
				lastState = RuleEngineBase.Completed;
				keyHistoric = null;
				// notify debugger end of execution.
				env.NotifyEndRuleFlow(mainTask);
			}
		}


		/// Proceed engine execution of an item => a base node in a ruleflow node
		/// tree.
		/// <param name="rootItem"> the node that was currently executed by the engine
		/// </param>
		/// <param name="node">  the current node that was currently executed outside of
		/// the work item instance
		/// </param>
		/// <param name="executeAll">  option telling to object to execute task node "until
		/// completion" or to "stop" on the first task that is not yet
		/// completed
		/// </param>
		/// <param name="stepbystep"> option telling to the task engine to execute a
		/// task "until completion" or to execute
		/// 			"step by step", meaning on rule per query on the matcher
		/// 			(Rete net)
		/// </param>
		/// <returns> the state of the execution once the task was executed
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ExecuteItem(IlrWorkItem rootItem, IlrExecFlowNode node, bool executeAll, bool stepbystep)
		{
			// Execute node on next nodes
			bool first = true;
			IlrWorkItem item = null;
			IlrExecFlowNode current = node;
			IlrExecFlowNode last = null;
			int retcode = RuleEngineBase.Executed;
			// The state the root item had on entry; a root that was already completed lets step
			// mode run on through following nodes without pausing.
			int lastState_0 = rootItem.state;
			// Number of tasks executed by this engine instance
			executedTask = 0;
			while (current != null)
			{
				if (first)
				{
					// The first pass reuses the given item, which is already on the stack; later
					// nodes get a fresh item pushed below.
					env.SetActionKeyIndex(rootItem.flowIndex);
					item = rootItem;
					first = false;
				}
				else
				{
					if (item == null)
					{
						item = current.Instantiate(this);
						session.Push(item);
						// for task node the step is the engine one; join nodes are
						// always gone over because a join node may have been considered
						// as completed by a control node (if..) and also because we
						// need to bypass completed nodes...
						bool stepNode = stepbystep && lastState_0 != RuleEngineBase.Completed
							&& (!last.IsControlNode() || last.IsJoinNode())
							&& !current.IsJoinNode();
						if (stepNode)
						{
							if (executedTask != 0)
							{
								retcode = RuleEngineBase.Suspended;
								break;
							}
						}
						else
						{
							// Once a node is passed over without pausing, the entry state stops
							// counting, so a later task node can cause a pause.
							lastState_0 = RuleEngineBase.Initialized;
						}
					}
				}
				// A completed item is not run again; the walk simply moves on to its next node.
				if (item.state != RuleEngineBase.Completed)
				{
					// The item is marked running while it executes, then takes whatever state the
					// node returns.
					item.state = RuleEngineBase.Running;
					item.state = current.Execute(this, item, executeAll, stepbystep);
					retcode = item.state;
				}
				// after the first time we want to execute all nodes
				executeAll = true;
				// A suspended item stays on top of the stack so the next continuation can pick it
				// up.
				if (item.state == RuleEngineBase.Suspended)
				{
					break;
				}
				session.Pop();
				last = current;
				current = item.GetNext();
				item = null;
				// step the item occurence and reset next node
				// because we need to check up if no more work items are pushed on stack
				// if there last workitem it should be poped, if not then we need to continue
				if (!session.Empty() && current == null)
				{
					if (stepbystep && shouldTerminate)
					{
						item = session.Peek();
						executeAll = false;
						// A work item created for a rule activation has no node, so execution goes
						// on from the main flow instance.
						if (item.rtnode == null)
						{
							// pursuit execution with the principal root node
							// e.g. after a ruleactivation the rootflow item has no node information
							current = rootInstance;
						}
						else
						{
							current = item.GetNode();
							if (item.state != RuleEngineBase.Suspended)
							{
								break;
							}
						}
					}
				}
			}
			return retcode;
		}


		/// Execution of the if noe in the ruleflow. The first time the node is
		/// executed the node itself will evaluate the test.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Execute(IlrExecTaskIfNode node, IlrWorkItem item, bool executeAll)
		{
			if (level >= 1)
			{
				PrintTrace("**** Running if node " + node, true);
			}
			env.NextAction("TestEvaluation");
			// Each test evaluation raises the action key level so a debugger can tell successive
			// evaluations apart.
			env.actionKey.level++;
			bool result = node.GetTest().Evaluate(env);
			node.ComputeNodeForAlternative(env, result, item);
			return item.state;
		}


		/// Execution of the switch noe in the ruleflow. The first time the node is
		/// executed the node itself will evaluate the test, alway step the
		/// action key to be able to find the state after debugging...
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Execute(IlrExecTaskSwitchNode node, IlrWorkItem item, bool executeAll)
		{
			if (level >= 1)
			{
				PrintTrace("**** Running switch node " + node, true);
			}
			env.NextAction("TestEvaluation");
			env.actionKey.level++;
			System.Object value = node.GetValue().GetValue(env);
			node.ComputeNodeForAlternative(env, value, item);
			return item.state;
		}


		/// Execution of the "fork" node in the ruleflow.
		/// This corresponds to a call to every task that appear in the call.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Execute(IlrExecTaskForkNode node, IlrWorkItem item, bool executeAll)
		{
			if (level >= 1)
			{
				PrintTrace("**** Running fork node " + node, true);
			}
			// The fork's item is recorded against the node so the matching join can find it
			// through GetWorkItemFrom.
			session.AddWorkItem(node, item);
			env.NextAction("Fork");
			env.actionKey.level++;
			node.ComputeNext(env, item);
			return item.state;
		}


		/// Execution of the "goto" node in the ruleflow.
		/// This corresponds to a call to every body of one of the cases of
		/// a task node
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Execute(IlrExecTaskGotoNode node, IlrWorkItem item, bool executeAll)
		{
			if (level >= 1)
			{
				PrintTrace("**** Running node " + node, true);
			}
			env.NextAction("Goto");
			node.ComputeNext(env, item);
			return item.state;
		}


		/// Execution of the join node.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Execute(IlrExecTaskJoinNode node, IlrWorkItem item, bool executeAll)
		{
			if (level >= 1)
			{
				PrintTrace("**** Running node " + node, true);
			}
			node.ComputeNext(env, item);
			return item.state;
		}


		/// Execution of the "while" node in the ruleflow.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Execute(IlrExecTaskWhileNode node, IlrWorkItem item, bool executeAll)
		{
			if (level >= 1)
			{
				PrintTrace("**** Running node " + node, true);
			}
			env.NextAction("TestEvaluation");
			env.actionKey.level++;
			// The loop item is recorded before the test so the session keeps it across iterations.
			session.AddWorkItem(node, item);
			bool result = node.GetTest().Evaluate(env);
			node.ComputeNodeForTest(result, item);
			return item.state;
		}


		/// Execution of a task node
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Execute(IlrExecTaskInstance node, IlrWorkItem item, bool executeAll, bool stepbystep)
		{
			if (level >= 1)
			{
				PrintTrace("**** Executing task node " + node, true);
			}
			if (level >= 1)
			{
				PrintTrace("---> Task " + node, true);
			}
			IlrExecTask task = node.GetTask();
			task.Run(this, item, executeAll, stepbystep);
			if (level >= 1)
			{
				PrintTrace("<--- Task " + node, true);
			}
			return item.state;
		}


		/// Execute the next node after the current task was completed.
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  EndCurrentTask()
		{
			if (session != null && !session.Empty())
			{
				IlrWorkItem wi = session.Peek();
				if (level >= 1)
				{
					PrintTrace("**** End current task " + wi.label, true);
					PrintTrace("---> Ending " + wi.label, true);
				}
				// The top item is marked executed and a key snapshot is taken before its node is
				// run again to move on to the next node.
				wi.state = RuleEngineBase.Executed;
				RecordActionKey();
				// Run with executeAll and stepbystep both false, so the node only advances and
				// does not run further tasks.
				wi.GetNode().Execute(this, wi, false, false);
				if (level >= 1)
				{
					PrintTrace("<--- Ended " + wi.label, true);
				}
			}
		}


		/// Record a snapshot of the current action key. Snapshots are only
		/// recorded when a debugger is attached to the action context.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  RecordActionKey()
		{
			// Key history is kept only while a debugger is attached; otherwise recording, popping
			// and restoring do nothing.
			if (env.debugger == null)
			{
				return ;
			}
			if (keyHistoric == null)
			{
				keyHistoric = new ArrayList();
			}
			Collections.Add(keyHistoric, env.actionKey.Copy());
			if (level >= 3)
			{
				PrintTrace("TaskEngine.recordActionKey  - " + keyHistoric, true);
			}
		}


		/// Pop the last action key from the action key history.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  PopActionKey()
		{
			if (env.debugger == null)
			{
				return ;
			}
			if (keyHistoric == null)
			{
				return ;
			}
			int index = keyHistoric.Count;
			// Assumes the history is not empty; an empty list makes the index -1.
			Collections.RemoveAt(keyHistoric, index - 1);
			if (level >= 3)
			{
				PrintTrace("TaskEngine.popActionKey  - " + keyHistoric, true);
			}
		}


		/// Returns the last action key from the action key all historic
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrActionKey PeekActionKey()
		{
			if (env.debugger == null)
			{
				// Without a debugger there is no history, so the live key is returned instead of a
				// snapshot.
				return env.actionKey;
			}
			if (keyHistoric == null)
			{
				return null;
			}
			int index = keyHistoric.Count;
			return (IlrActionKey) keyHistoric[index - 1];
		}


		/// Restore a copy of the last action key from the action key history in
		/// order to restore the state of the engine once he was stopped on a step
		/// by step action or an interrupt action.
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  RestoreActionKey()
		{
			if (env.debugger == null)
			{
				return ;
			}
			if (keyHistoric == null)
			{
				return ;
			}
			int index = keyHistoric.Count;
			IlrActionKey savedKey = (IlrActionKey) keyHistoric[index - 1];
			// A copy is installed so that later steps do not change the recorded snapshot.
			IlrActionKey key = savedKey.Copy();
			env.SetActionKey(key);
		}


		/// Set the level of verbosity for the trace output on the standard
		/// output.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetTraceLevel(int level)
		{
			this.level = level;
		}


		/// Print a message on the standard output.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  PrintTrace(string message, bool cr)
		{
			if (cr)
			{
				System.Console.Out.WriteLine(message);
			}
			else
			{
				System.Console.Out.Write(message);
			}
		}


		/// Print a message on the standard output by appending a new line.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  PrintTrace(string message)
		{
			PrintTrace(message, true);
		}


		/// Add an exception stack trace to execution exception, as long as last
		/// function did not throw an exception already.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  AddCallStackTrace(IlrRuntimeException ex, string func, System.Object obj0)
		{
			IlrEngine xengine = context.engine;
			xengine.AddCallStackTrace(ex, func, obj0);
		}
	}
}
