using System.Collections;
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>The <c>IlrTaskset</c> class holds the tasks and flows of a package.
	/// Tasks are input and output units of the rule engine.
	/// </summary>
	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTaskset
	{
		[Serializable()]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TaskNameComparator : System.Collections.IComparer
		{
			/// <summary>
			/// Requires both keys to be strings and compares ordinally, so lookup is case-sensitive
			/// and independent of culture.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual int Compare(System.Object o1, System.Object o2)
			{
				if (!(o1 is System.String))
				{
					throw new System.ArgumentException();
				}
				if (!(o2 is System.String))
				{
					throw new System.ArgumentException();
				}
				System.String s1 = (System.String)o1;
				System.String s2 = (System.String)o2;
				return System.String.CompareOrdinal(s1, s2);
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList tasks;
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.SortedList tasksByName;
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList flows;
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackage definitionPackage;
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.Hashtable factoryTasks;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskset(IlrPackage pkg)
		{
			// Filled only between MakeFactory and FillFactory.
			factoryTasks = null;
			flows = new System.Collections.ArrayList(5);
			tasksByName = new System.Collections.SortedList(new TaskNameComparator());
			tasks = new System.Collections.ArrayList(5);
			definitionPackage = pkg;
			// Links the package back to this taskset, so constructing one replaces the package's
			// taskset.
			pkg.taskset = this;
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddTask(TaskBase task)
		{
			ILOG.J2CsMapping.Collections.Collections.Add(tasks, task);
            // Tasks with the same short name overwrite each other in the name index, while the
            // task list keeps both.
            ILOG.J2CsMapping.Collections.Collections.Put(tasksByName, task.shortName, task);
			task.definitionPackage = definitionPackage;
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddFlow(IlrFlow flow)
		{
            ILOG.J2CsMapping.Collections.Collections.Add(flows, flow);
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveFlow(IlrFlow flow)
		{
            ILOG.J2CsMapping.Collections.Collections.Remove(flows, flow);
		}
		/// <summary>Gets the list of tasks of an instance of <c>IlrTaskset</c>.</summary>
		/// <returns>the list of tasks of an instance of <c>IlrTaskset</c>.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.IList GetTasks()
		{
			return tasks;
		}
		/// <summary>Gets a task specified by its name.</summary>
		/// <param name="name">The target task name.</param>
		/// <returns>the task with the target name.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TaskBase GetTask(System.String name)
		{
			// Returns null for an unknown name.
			return (TaskBase) tasksByName[name];
		}
		/// <summary>Gets the list of flows of an instance of <c>IlrTaskset</c>.</summary>
		/// <returns>the list of flows of an instance of <c>IlrTaskset</c>.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.IList GetFlows()
		{
			return flows;
		}
		/// <summary>Gets a flow specified by its index from an instance of <c>IlrTaskset</c>.</summary>
		/// <param name="index">The index of the target flow.</param>
		/// <returns>the flow with the target index.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlow GetFlowAt(int index)
		{
			// Returns null past the end; a negative index still throws.
			if (index < flows.Count)
				return (IlrFlow) flows[index];
			else
				return null;
		}

		/// <summary>Builds a taskset factory from an instance of <c>IlrTaskset</c>.</summary>
		/// <returns>the taskset factory.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTasksetFactory MakeFactory()
		{
			RuleSetBase ruleset = definitionPackage.GetRuleset();
            // Builds a fresh ruleset factory from the ruleset's reflect context and targets its
            // default package.
            IlrRulesetFactory factory = new IlrRulesetFactory(ruleset.GetReflectContextClass());

			return MakeFactory(factory.GetDefaultPackage());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTasksetFactory MakeFactory(IlrPackageFactory factory)
		{
			IlrTasksetFactory result = new IlrTasksetFactory(factory);
			factoryTasks = new System.Collections.Hashtable();
			int n = tasks.Count;
			for (int i = 0; i < n; i++)
			{
				TaskBase task = (TaskBase)tasks[i];
				// A task factory already present under the same name is reused instead of being
				// built again.
				IlrTaskFactory taskF = result.GetTask(task.GetName());
				if (taskF == null)
				{
					taskF = task.MakeFactory(factory);
				}
                // The task-to-factory map is consumed later by FillFactory; MakeFactory must run
                // first.
                ILOG.J2CsMapping.Collections.Collections.Put(factoryTasks, task, taskF);
			}
			return result;
		}

		/// <summary>Empties all fields from the structure in an instance of <c>IlrTaskset</c>.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Clear()
		{
            // factoryTasks is not reset here.
            ILOG.J2CsMapping.Collections.Collections.Clear(tasks);
			tasksByName.Clear();
            ILOG.J2CsMapping.Collections.Collections.Clear(flows);
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPackage GetPackage()
		{
			return definitionPackage;
		}

		/// <exclude/>
		internal void FillFactory(IlrPackageFactory pkgF)
		{
			// Hashtable order, so tasks are filled in no defined order.
			System.Collections.IDictionaryEnumerator e = factoryTasks.GetEnumerator();
			while (e.MoveNext())
			{
				TaskBase task = (TaskBase) e.Key;
				IlrTaskFactory taskF = (IlrTaskFactory) e.Value;
				task.FillFactory(pkgF, taskF);
			}
			// Dropped after one use; a second call without a new MakeFactory fails on null.
			factoryTasks = null;
		}
	}
}
