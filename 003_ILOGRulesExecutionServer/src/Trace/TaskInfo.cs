using System;
using System.Xml;

namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// Describes one task listed in the trace, by its name.
    /// </summary>
    public class TaskInfo
    {
        /// <summary>
        /// Builds a task description directly from its name, without XML.
        /// </summary>
        internal TaskInfo(String name)
        {
            this.Name = name;
        }

        /// <summary>
        /// The reader must be positioned on a single task element. It is consumed to its end.
        /// </summary>
        internal TaskInfo(XmlReader reader)
        {
            reader.Read();
            while (reader.Read())
            {
                reader.MoveToElement();
                if (reader.Depth == 1 && reader.IsStartElement(TraceConstant.TASKS_NOT_EXECUTED_NAME_ELEMENT_NAME))
                {
                    Name = reader.ReadString();
                }
            }
        }

        /// <summary>
        /// The full name of the task.
        /// </summary>
        public string Name
        {
            get;
            internal set;
        }
    }
}
