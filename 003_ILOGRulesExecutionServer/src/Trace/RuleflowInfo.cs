using System;
using System.Collections.Generic;
using System.Xml;

namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// Describes one ruleflow listed in the trace: its name, package, uuid and tasks.
    /// </summary>
    public class RuleflowInfo
    {
        /// <summary>
        /// Builds a ruleflow description directly from known values, without XML.
        /// </summary>
        internal RuleflowInfo(String uuid, String package, String name, IEnumerable<TaskInfo> tasks)
        {
            this.Uuid = uuid;
            this.Package = package;
            this.Name = name;
            this.Tasks = tasks;
        }

        /// <summary>
        /// The reader must be positioned on a single ruleflow element. It is consumed to its end; each task element
        /// of its tasks element is read with its own sub-reader.
        /// </summary>
        internal RuleflowInfo(XmlReader reader)
        {
            List<TaskInfo> tasks = new List<TaskInfo>();
            reader.Read();
            while (reader.Read())
            {
                reader.MoveToElement();
                if (reader.Depth == 1)
                {
                    if (reader.IsStartElement(TraceConstant.ALL_TASKS_RULEFLOW_NAME_ELEMENT_NAME))
                        Name = reader.ReadString();
                    else if (reader.IsStartElement(TraceConstant.ALL_TASKS_RULEFLOW_PACKAGE_ELEMENT_NAME))
                        Package = reader.ReadString();
                    else if (reader.IsStartElement(TraceConstant.ALL_TASKS_RULEFLOW_UUID_ELEMENT_NAME))
                        Uuid = reader.ReadString();
                }
                else if (reader.Depth == 2 && reader.IsStartElement(TraceConstant.ALL_TASKS_RULEFLOW_TASK_ELEMENT_NAME))
                {
                    tasks.Add(new TaskInfo(reader.ReadSubtree()));
                }
            }
            Tasks = tasks;
        }

        /// <summary>
        /// The short name of the ruleflow.
        /// </summary>
        public string Name
        {
            get;
            internal set;
        }

        /// <summary>
        /// The dot-separated package of the ruleflow.
        /// </summary>
        public string Package
        {
            get;
            internal set;
        }

        /// <summary>
        /// The GUID-style unique id of the ruleflow.
        /// </summary>
        public string Uuid
        {
            get;
            internal set;
        }

        /// <summary>
        /// The tasks of the ruleflow; null when the trace did not list them.
        /// </summary>
        public IEnumerable<TaskInfo> Tasks
        {
            get;
            internal set;
        }
    }
}
