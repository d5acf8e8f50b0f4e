/*
 * Collects the task and flow definitions of a package's taskset and drives their two exploration
 * passes. Init or AddTask fills tasks in declaration order and indexes them by short name in
 * tasksByName, where each name maps to a list because several tasks can share one; Init also adds
 * each task's flow when it has one. ExploreFirstPass and ExploreSecondPass walk all tasks and then
 * all flows, pointing parser.currentDefinition at each while it is explored and back at the
 * taskset afterwards. packageDefinition starts null and must be set before either pass, since both
 * look up the package by its name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser {

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTasksetDefinition:IlrDefinition {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static int TASK_TABLE_CAPACITY = 100;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList tasks;
        [EditorBrowsable(EditorBrowsableState.Never)]
        SortedList tasksByName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList flows;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageDefinition packageDefinition;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTasksetDefinition():base() {
            packageDefinition = null;
            {flows = new ArrayList(5);}
            {tasksByName = new SortedList(new IlrTasksetDefinition.TaskNameComparator());}
            {tasks = new ArrayList();}
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Reset() {
            // Empties all three collections; packageDefinition is left unchanged.
            Collections.Clear(tasks);
            Collections.Clear(flows);
            tasksByName.Clear();
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Init(ArrayList newTasks) {
            for (int i = newTasks.Count, j = 0; j < i; j++) {
                IlrTaskDefinition task = (IlrTaskDefinition) newTasks[j];
                AddTask(task);
                if (task.flow != null) {
                    AddFlow(task.flow);
                }
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddTask(IlrTaskDefinition task) {
            this.tasks.Add(task);
            // Tasks with the same short name share one list, created on first use; adding the same
            // task twice appends it twice to both collections.
            IList tasks = (IList) tasksByName[task.shortName];
            if (tasks == null) {
                tasks = new ArrayList();
                Collections.Put(tasksByName, task.shortName, tasks);
            }
            Collections.Add(tasks, task);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddFlow(IlrFlowDefinition flow) {
            Collections.Add(flows, flow);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser) {
            return null;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser) {
            IlrTasksetSourceSupport support = new IlrTasksetSourceSupport();
            // One task support per task, in tasks order; each task's block support must be an
            // IlrTaskSourceSupport or the cast throws.
            for (int i = tasks.Count, j = 0; j < i; j++) {
                IlrTaskDefinition task = (IlrTaskDefinition) tasks[j];
                IlrTaskSourceSupport taskSupport = (IlrTaskSourceSupport) task.MakeBlockSupport(parser);
                support.AddTaskSupport(taskSupport);
            }
            return support;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExploreFirstPass(IlrRulesetParser parser) {
            IlrSourceSupport support = MakeSupport(parser);
            // parser.support is set to the null from MakeSupport for the rest of this pass.
            parser.support = support;
            IlrPackageFactory packageFactory = parser.GetPackage(packageDefinition.name);
            IlrTasksetFactory tasksetFactory = packageFactory.GetTaskset();
            // A taskset factory is created from the package factory when the package has none yet.
            if (tasksetFactory == null) {
                tasksetFactory = new IlrTasksetFactory(packageFactory);
            }
            int i = tasks.Count;
            // Tasks are explored before flows, each group in insertion order; resetting
            // currentDefinition to this after each item leaves the parser pointing at the taskset
            // between items and after the loops.
            for (int j = 0; j < i; j++) {
                IlrTaskDefinition task = (IlrTaskDefinition) tasks[j];
                parser.currentDefinition = task;
                task.ExploreFirstPass(parser);
                parser.currentDefinition = this;
            }
            i = flows.Count;
            for (int j = 0; j < i; j++) {
                IlrFlowDefinition flow = (IlrFlowDefinition) flows[j];
                parser.currentDefinition = flow;
                flow.ExploreFirstPass(parser);
                parser.currentDefinition = this;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExploreSecondPass(IlrRulesetParser parser) {
            IlrPackageFactory packageFactory = parser.GetPackage(packageDefinition.name);
            packageFactory.GetTaskset();
            int i = tasks.Count;
            for (int j = 0; j < i; j++) {
                IlrTaskDefinition task = (IlrTaskDefinition) tasks[j];
                parser.currentDefinition = task;
                task.ExploreSecondPass(parser);
                parser.currentDefinition = this;
            }
            i = flows.Count;
            for (int j = 0; j < i; j++) {
                IlrFlowDefinition flow = (IlrFlowDefinition) flows[j];
                parser.currentDefinition = flow;
                flow.ExploreSecondPass(parser);
                parser.currentDefinition = this;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskDefinition GetTask(IlrTaskDefinition source) {
            System.String name = source.shortName;
            IList tasks = (IList) tasksByName[name];
            for (int i = 0; i < tasks.Count; i++) {
                IlrTaskDefinition current = (IlrTaskDefinition) tasks[i];
                if (current != source)  {
                    return current;
                }
            }
            return null;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetTasks() {
            return tasks;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TaskNameComparator:IComparer {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual int Compare(Object o1, Object o2) {
                if (!(o1 is System.String)) {
                    throw new System.ArgumentException();
                }
                if (!(o2 is System.String)) {
                    throw new System.ArgumentException();
                }
                System.String name1 = (System.String) o1;
                System.String name2 = (System.String) o2;
                return System.String.CompareOrdinal(name1, name2);
            }
        }
    }
}
