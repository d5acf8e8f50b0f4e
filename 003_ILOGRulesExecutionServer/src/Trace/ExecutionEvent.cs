/*
 * Models the events of a rule execution trace read back from XML: a task holds an optional
 * ruleflow and its rule events, and a ruleflow holds task events, so the types nest into a tree.
 * Each constructor reads its own element to the end, taking only direct children at depth 1 and
 * matching them by TraceConstant names; other elements are skipped. Nested events get a
 * ReadSubtree reader, so each level sees its own element at depth 0. ChildExecutionEvents walks
 * the tree uniformly, and leaf events return one shared empty sequence.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using ILOG.Rules.ExecutionServer.Util;
using System.Collections.Generic;
using ILOG.Rules.ExecutionServer.Execution.Properties;

namespace ILOG.Rules.ExecutionServer.Trace
{
  public abstract class ExecutionEvent
  {
    internal static readonly IEnumerable<ExecutionEvent> Empty = new ExecutionEvent[0];

    internal ExecutionEvent()
    { }

    public abstract ExecutionEventType EventType { get; }

    internal virtual IEnumerable<ExecutionEvent> ChildExecutionEvents
    {
      get
      {
        return ExecutionEvent.Empty;
      }
    }
  
    public DateTime TimeCreated { get; internal set; }

    public DateTime TimeFinished { get; internal set; }

    /// <summary>
    /// If start or end was absent, that timestamp keeps DateTime's default minimum value, so a
    /// missing end gives a large negative span and a missing start a large positive one.
    /// </summary>
    public TimeSpan Duration
    {
      get { return TimeFinished.Subtract(TimeCreated); }
    }
  }

  public class TaskEvent : ExecutionEvent
  {
    internal TaskEvent(XmlReader reader)
    {
      Init(reader);
    }

    /// <summary>
    /// Depth is checked before names because names such as start and name also occur inside nested
    /// rules and ruleflows. A nested constructor reads its subtree to the end, leaving this reader
    /// on that child's end tag, so the next Read moves to the following sibling.
    /// </summary>
    void Init(XmlReader reader)
    {
      IList<RuleEvent> rules = new List<RuleEvent>();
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
            TaskInfo = new TaskInfo(reader.ReadString());
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_RULE_NAME))
          {
            rules.Add(new RuleEvent(reader.ReadSubtree()));
          }
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_RULEFLOW_NAME))
          {
            // A later ruleflow element replaces an earlier one; only the last is kept.
            RuleflowEvent = new RuleflowEvent(reader.ReadSubtree());
          }
        }
      }
      // Assigned even when no rule element was found, so RuleEvents is empty rather than null
      // after construction.
      RuleEvents = rules;
    }

    internal override IEnumerable<ExecutionEvent> ChildExecutionEvents
    {
      get
      {
        // The ruleflow, when present, comes before the rule events, which follow in document
        // order.
        if (RuleflowEvent != null)
          yield return RuleflowEvent;
        foreach (ExecutionEvent execEvent in RuleEvents)
          yield return execEvent;
      }
    }

    public TaskInfo TaskInfo { get; internal set; }

    public override ExecutionEventType EventType
    {
      get { return ExecutionEventType.Task; }
    }

    public IEnumerable<RuleEvent> RuleEvents { get; internal set; }

    public RuleflowEvent RuleflowEvent { get; internal set; }
  }

  public class RuleEvent : ExecutionEvent
  {
    internal RuleEvent(XmlReader reader)
    {
      Init(reader);
    }
    void Init(XmlReader reader)
    {
      string name = null;
      string packageName = null;
      string uuid = null;
      // Stays false when the element is absent; when present its text goes through Boolean.Parse,
      // which accepts true or false in any case and throws FormatException on anything else.
      bool isDecisionTable = false;

      IList<string> matchedObjects = new List<string>();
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
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_RULE_DECISION_TABLE_ELEMENT_NAME))
            isDecisionTable = Boolean.Parse(reader.ReadString());
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_PACKAGE_NAME))
            packageName = reader.ReadString();
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_UUID_NAME))
            uuid = reader.ReadString();
          else if (reader.IsStartElement(TraceConstant.EXECUTION_EVENTS_MATCHED_OBJECT_NAME))
            matchedObjects.Add(reader.ReadString());
        }
      }
     
      // Built even when identity elements are missing, leaving uuid, package or name null.
      RuleInfo = new RuleInfo(uuid,packageName,name,isDecisionTable);
      MatchedObjects = matchedObjects;
    }
    public RuleInfo RuleInfo { get; internal set; }

    public IEnumerable<string> MatchedObjects { get; internal set; }

    public override ExecutionEventType EventType
    {
      get { return ExecutionEventType.Rule; }
    }
  }
}
