using System;
using System.Collections.Generic;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.Rules
{
    /// <summary>
    /// A ruleflow of a <see cref="RuleSet"/>: one of its flow tasks, with the identity of the ruleflow it was
    /// compiled from.
    /// </summary>
    public class Ruleflow
    {
        private readonly IlrFlowTask task;
        private readonly string[] artifact;

        internal Ruleflow(RuleSet ruleset, IlrFlowTask task)
        {
            this.task = task;
            this.artifact = RuleSet.DescribeArtifact(ruleset, task.GetName(), task.GetShortName(), task.GetPackage(), task.GetProperty("Uuid"));
        }

        /// <summary>
        /// Gets the name of the ruleflow, qualified by its package.
        /// </summary>
        public string FullName
        {
            get { return Package.Length == 0 ? Name : Package + "." + Name; }
        }

        internal IlrFlowTask FlowTask
        {
            get { return task; }
        }

        public Guid Uuid
        {
            get { return new Guid(artifact[0]); }
        }

        public string Package
        {
            get { return artifact[1]; }
        }

        public string Name
        {
            get { return artifact[2]; }
        }

        /// <summary>
        /// Gets the tasks that the flow reaches, each once, in the order of the flow.
        /// </summary>
        public Task[] Tasks
        {
            get
            {
                List<Task> tasks = new List<Task>();
                List<TaskBase> seen = new List<TaskBase>();
                List<IlrFlowNode> visited = new List<IlrFlowNode>();
                Queue<IlrFlowNode> nodes = new Queue<IlrFlowNode>();
                if (task.GetFlow() != null && task.GetFlow().GetRoot() != null)
                    nodes.Enqueue(task.GetFlow().GetRoot());
                while (nodes.Count > 0)
                {
                    IlrFlowNode node = nodes.Dequeue();
                    if (visited.Contains(node))
                        continue;
                    visited.Add(node);
                    TaskBase reached = node is IlrRtTaskInstance ? ((IlrRtTaskInstance)node).GetTask() as TaskBase : null;
                    if (reached != null && !seen.Contains(reached))
                    {
                        seen.Add(reached);
                        tasks.Add(new Task(reached));
                    }
                    foreach (IlrFlowNode next in node.GetOutputNodes())
                        nodes.Enqueue(next);
                }
                return tasks.ToArray();
            }
        }
    }
}
