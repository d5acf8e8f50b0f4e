using System;


namespace ILOG.Rules
{
  /// <summary>Task events.</summary>
  public class TaskEventArgs : EventArgs
  {    
    /// <summary>
    /// The task whose start or end (of a task or a rule flow) raised the event.
    /// </summary>
    private TaskBase task;

    /// <summary> Constructs a <c> TaskEventArgs </c> instance.</summary>
    internal TaskEventArgs(TaskBase task)
    {
      this.task = task;
    }
        
    /// <summary> Returns  <c>Task</c>  for this event.</summary>
    public TaskBase Task
    {
      get {return task;}			
    }
  }
}
