namespace ILOG.CoreRuleEngine.Factory
{
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.IO;
	using System;
	using System.Collections;
	using System.IO;
    using System.ComponentModel;

	/// <summary>The factory for creating a set of tasks.</summary>

	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTasksetFactory
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList tasks;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.Hashtable tasksByName;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList flows;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackageFactory packageFactory;

		/// <summary>
		/// Serialization hooks: reading restores the default fields and then calls InitMembers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			InitMembers();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitMembers()
		{
		}

		/// <summary>Builds a new Taskset factory.</summary>
		/// <param name="packageFactory">An IlrPackageFactory.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTasksetFactory(IlrPackageFactory packageFactory)
		{
			// The lists start small, with capacity 5; they grow as tasks and flows are added.
			flows = new System.Collections.ArrayList(5);
			tasksByName = new Hashtable();
			tasks = new System.Collections.ArrayList(5);
			this.packageFactory = packageFactory;
			// Registers this taskset on its package factory, so the two refer to each other from
			// construction on.
			packageFactory.taskset = this;
			InitMembers();
		}

		/// <summary>Adds a task in the tasks vector.</summary>
		/// <param name="task">An IlrTaskFactory.</param>
		/// <seealso cref="IlrTasksetFactory.GetTasks()">
		/// IlrTasksetFactory.GetTasks</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddTask(IlrTaskFactory task)
		{
			tasks.Add(task);
			// Tasks are indexed by short name. A second task with the same short name replaces the
			// first in the index, but both stay in the list.
			Collections.Put(tasksByName, task.GetShortName(), task);
			task.SetTaskset(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddFlow(IlrFlowFactory flow)
		{
			flows.Add(flow);
		}

		/// <summary>Gets all tasks in the task vector in an array.</summary>
		/// <returns>An array of tasks.</returns>
		/// <seealso cref="IlrTasksetFactory.AddTask(
		/// IlrTaskFactory)">IlrTasksetFactory.AddTask</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskFactory[] GetTasks()
		{
			// Returns a copy, so changes to the array do not affect the taskset; GetTasksAsVector
			// returns the live list instead.
			IlrTaskFactory[] array = new IlrTaskFactory[tasks.Count];
			tasks.CopyTo(array);
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetTasksAsVector()
		{
			return tasks;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowFactory[] GetFlows()
		{
			int size = flows.Count;
			IlrFlowFactory[] array = new IlrFlowFactory[size];
			for (int counter = 0; counter < size; counter++)
			{
				
				array[counter] = (IlrFlowFactory) flows[counter];
			}
			return array;
		}

		/// <summary>Gets a task from its name.</summary>
		/// <param name="name">The task's name.</param>
		/// <returns>An IlrTaskFactory.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskFactory GetTask(System.String name)
		{
            // Returns null when no task has that short name.
            return (IlrTaskFactory)Collections.Get(tasksByName, name);
		}

		/// <summary><b>Do not call this method ! Internal use only.</b> Writes the
		/// translation of this taskset into the taskset language in
		/// a String and returns it.</summary>
		/// <returns>the taskset in Task language.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String ToLanguage()
		{
			StringWriter tw = new StringWriter(System.Globalization.NumberFormatInfo.InvariantInfo);
			IlrRuleWriter writer = new IlrRuleWriter(tw);
			int size = tasks.Count;
			// Package uses are written first, then each task in the order it was added.
			writer.BeginUses(packageFactory);
			for (int i = 0; i < size; i++)
			{
				IlrTaskFactory task = (IlrTaskFactory) tasks[i];
				writer.Print(task);
			}
			System.String result = tw.ToString();
			// The buffer is cleared after the text has been taken out of it.
			tw.GetStringBuilder().Length = 0;
			return result;
		}

		/// <summary>Sets the package that this taskset is in.</summary>
		/// <param name="pck">An IlrPackage.</param>
		/// <seealso cref="IlrTasksetFactory.GetPackage()">
		/// IlrTasksetFactory.GetPackage</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetPackage(IlrPackageFactory pck)
		{
			this.packageFactory = pck;
		}

		/// <summary>Gets the package that this taskset is in.</summary>
		/// <returns>An IlrPackage if this taskset is in a package
		/// or <code>null</code> if not.</returns>
		/// <seealso cref="IlrTasksetFactory.SetPackage(
		/// IlrPackageFactory)">IlrTasksetFactory.SetPackage</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPackageFactory GetPackage()
		{
			return packageFactory;
		}
	}
}
