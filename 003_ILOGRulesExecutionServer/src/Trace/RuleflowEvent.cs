/*
 * Reads a ruleflow's trace element into its timestamps, identity and the task events run under it.
 * As with the other events only direct children are matched, but task elements sit one level
 * deeper inside a tasks wrapper, which an inner loop walks. ChildExecutionEvents yields those
 * tasks in document order.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using ILOG.Rules.ExecutionServer.Util;
using System.Collections.Generic;
using ILOG.Rules.ExecutionServer.Execution.Properties;

namespace ILOG.Rules.ExecutionServer.Trace
{
  public class RuleflowEvent : ExecutionEvent
  {
    internal RuleflowEvent(XmlReader reader)
    {
      Init(reader);
    }

    void Init(XmlReader reader)
    {
      IList<TaskEvent> tasks = new List<TaskEvent>();

      string name = null;
      string packageName = null;
      string uuid = null;
      while (reader.Read())
      {
        reader.MoveToElement();

        if (reader.Depth == 1)
        {
          if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_START_NAME))
            TimeCreated = DateTimeUtil.ParseDate(reader.ReadString());
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_END_NAME))
            TimeFinished = DateTimeUtil.ParseDate(reader.ReadString());
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_NAME_NAME))
            name = reader.ReadString();
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_PACKAGE_NAME))
            packageName = reader.ReadString();
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_UUID_NAME))
            uuid = reader.ReadString();
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_TASKS_NAME))
          {
            // Walks the wrapper's children at depth 2; the first node at another depth, normally
            // the wrapper's end tag, ends this loop, and the outer Read then moves past it.
            while (reader.Read())
            {
              reader.MoveToElement();
              if (reader.Depth != 2)
                break;
              if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_TASK_NAME))
                tasks.Add(new TaskEvent(reader.ReadSubtree()));
            }
          }
        }
      }
      
      // Built even when name, package or uuid are absent, leaving those values null.
      RuleflowInfo = new RuleflowInfo(uuid, packageName, name, null);
      TaskEvents = tasks;
    }

    internal override IEnumerable<ExecutionEvent> ChildExecutionEvents
    {
      get
      {
        foreach (ExecutionEvent execEvent in TaskEvents)
          yield return execEvent;
      }
    }

    public override ExecutionEventType EventType
    {
      get { return ExecutionEventType.Ruleflow; }
    }

    public IEnumerable<TaskEvent> TaskEvents { get; internal set; }
    
    public RuleflowInfo RuleflowInfo { get; internal set; }
  }
}
