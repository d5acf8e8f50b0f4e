/*
 * Runs an engine task through a fixed lifecycle. Run prepares the match context, runs the initial
 * actions, hands the body to the subclass's Execute, and derives the work item's state from the
 * result and the completion flag. It then runs the final actions and marks the item Completed.
 * Flow tasks run a sub-flow from its root node and map the outcome onto the work item, while
 * function tasks call a single function. Rule-task runners pair an IlrExecRuleTask with its task
 * engine and pass rule selection and body execution to the rule engine. The Rete runner can also
 * insert objects for one body run and retract them afterwards.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Util;
#pragma warning disable CS0108, CS0628

namespace ILOG.CoreRuleEngine.Inset
{
  #region class IlrExecTask

  /// <summary>
  /// Base for executable tasks, holding the task name, optional initial and final action functions,
  /// an optional completion flag and the runtime task it belongs to; subclasses supply only the
  /// body through Execute.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrExecTask
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrExecTask(string name_0)
    {
      this.name = name_0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetInitialActions(IlrExecFunction initialActions_0)
    {
      this.initialActions = initialActions_0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetFinalActions(IlrExecFunction finalActions_0)
    {
      this.finalActions = finalActions_0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetName()
    {
      return name;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetRtTask(ILOG.Rules.TaskBase task)
    {
      rttask = task;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ILOG.Rules.TaskBase GetRtTask()
    {
      return rttask;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetCompletionFlag(IlrExecValue value_ren)
    {
      this.completionFlagValue = value_ren;
    }

    /// <summary>
    /// Drives one entry into the task and moves item.state along Running, Executed or Suspended,
    /// then Completed; the body runs only while the item is Running, and the final actions and
    /// cleanup run only once it is Executed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Run(IlrTaskEngine engine, IlrWorkItem item, bool executeAll, bool onetask)
    {
      IlrMatchContext context = engine.GetMatchContext();
      // Snapshot of the match context, restored at the end so the task-mode changes made here do
      // not leak to the caller.
      IlrMatchContext.Frame frame = new IlrMatchContext.Frame(context);
      context.SetTaskMode(rttask.GetName(), this);
      // The level comes from engine.keyLevel, which IlrExecFlowTask.Execute updates after its
      // body, so a resumed entry continues at the level where the previous one stopped.
      context.actionKey.level = engine.keyLevel;
      if (executeAll)
      {
        // Only the executeAll entry records an action key, while PopActionKey further down is
        // reached only when the item is Executed.
        engine.RecordActionKey();
      }
      context.NextAction("ExecutingTask");
      context.NotifyBeginTask(rttask);
      engine.SetCurrentExecTask(this);
      // Initial actions run only on an executeAll entry and only while the item is not already
      // Executed, so resuming a suspended item does not repeat them.
      if ((executeAll && item.state != ILOG.Rules.RuleEngineBase.Executed) && (initialActions != null))
      {
        try
        {
          context.executer.ExecuteTaskFunction(context, this.initialActions, new object[0]);
        }
        catch (IlrRuntimeException ex)
        {
          engine.AddCallStackTrace(ex, rttask.GetName() + " initial actions", null);
          throw ex;
        }
      }
      if (item.state == ILOG.Rules.RuleEngineBase.Running)
      {
        // Execute may change item.state; a flow task can leave it Suspended or copy another state
        // from the sub-flow, and the checks below then skip the completion logic.
        Execute(engine, item, executeAll, onetask);
        if (item.state == ILOG.Rules.RuleEngineBase.Running)
        {
          // With a flag, the task completes only when the flag evaluates to true; otherwise the
          // item is parked as Suspended and the final actions are deferred.
          if (completionFlagValue != null)
          {
            // Debug notification is switched off only for the flag evaluation and restored to its
            // previous value right after.
            bool notification = context.debugNotification;
            context.debugNotification = false;
            object value = completionFlagValue.GetValue(context);
            context.debugNotification = notification;
            // The unboxing cast needs the flag to yield a bool: a value of another type throws
            // InvalidCastException, and null throws NullReferenceException.
            bool completion = (bool) value;
            if (completion)
            {
              item.state = ILOG.Rules.RuleEngineBase.Executed;
            }
            else
            {
              item.state = ILOG.Rules.RuleEngineBase.Suspended;
            }
          }
          else
          {
            // Without a completion flag, one pass through the body is enough to finish the task.
            item.state = ILOG.Rules.RuleEngineBase.Executed;
          }
        }
      }
      if ((item.state == ILOG.Rules.RuleEngineBase.Executed) && (finalActions != null))
      {
        try
        {
          // The current task and action key are set again here because Execute may have changed
          // them, for example by the flow task's level handling.
          engine.SetCurrentExecTask(this);
          context.SetActionKeyIdentifier(rttask.GetName());
          context.SetActionKeyInTask();
          context.executer.ExecuteTaskFunction(context, this.finalActions, new object[0]);
        }
        catch (IlrRuntimeException ex)
        {
          engine.AddCallStackTrace(ex, name + " final actions", null);
          throw ex;
        }
      }
      // Only a finished task pops its action key and clears the current task; a Suspended item
      // keeps them for the next entry.
      if (item.state == ILOG.Rules.RuleEngineBase.Executed)
      {
        engine.PopActionKey();
        engine.SetCurrentExecTask(null);
        item.state = ILOG.Rules.RuleEngineBase.Completed;
      }
      context.NotifyEndTask(rttask);
      frame.Restore(context);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract void Execute(IlrTaskEngine engine, IlrWorkItem item, bool executeAll, bool onetask);


    /// <summary>
    /// Runs the initial actions on their own, outside Run. A fresh Task action key replaces the
    /// context's key, and the finally block restores the old key and clears the current task even
    /// when the actions throw.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RunInitialActions(IlrTaskEngine engine)
    {
      if (initialActions != null)
      {
        IlrMatchContext context = engine.GetMatchContext();
        IlrActionKey oldActionKey = context.actionKey;
        IlrActionKey newActionKey = new IlrActionKey(name, 0, 0, IlrActionKey.Task);
        try
        {
          engine.SetCurrentExecTask(this);
          context.SetActionKey(newActionKey);
          context.executer.ExecuteTaskFunction(context, this.initialActions, new object[0]);
        }
        catch (IlrRuntimeException ex)
        {
          engine.AddCallStackTrace(ex, name + " initial actions", null);
          throw ex;
        }
        finally
        {
          engine.SetCurrentExecTask(null);
          context.SetActionKey(oldActionKey);
        }
      }
    }

    /// <summary>
    /// Counterpart of RunInitialActions for the final actions, with the same temporary action key
    /// and the same restoration in finally.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RunFinalActions(IlrTaskEngine engine)
    {
      if (finalActions != null)
      {
        IlrMatchContext context = engine.GetMatchContext();
        IlrActionKey oldActionKey = context.actionKey;
        IlrActionKey newActionKey = new IlrActionKey(name, 0, 0, IlrActionKey.Task);
        try
        {
          engine.SetCurrentExecTask(this);
          context.SetActionKey(newActionKey);
          context.executer.ExecuteTaskFunction(context, this.finalActions, new object[0]);
        }
        catch (IlrRuntimeException ex)
        {
          engine.AddCallStackTrace(ex, name + " final actions", null);
          throw ex;
        }
        finally
        {
          engine.SetCurrentExecTask(null);
          context.SetActionKey(oldActionKey);
        }
      }
    }

    /// <summary>
    /// Task name, also used as the prefix of the call-stack labels added when actions throw.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal string name;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExecFunction initialActions;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExecFunction finalActions;
    /// <summary>
    /// Optional expression read after each body run; null means complete after the first run.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExecValue completionFlagValue;
    /// <summary>
    /// Runtime task whose name drives the task mode and action key in Run.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ILOG.Rules.TaskBase rttask;
  }

  #endregion

  #region class IlrExecFlowTask

  /// <summary>
  /// Task whose body is a flow graph, executed from its root node through the task engine.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrExecFlowTask : IlrExecTask
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrExecFlowTask(string name) : base(name)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetFlow(IlrExecFlow flow_0)
    {
      this.flow = flow_0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrExecFlow GetFlow()
    {
      return flow;
    }

    /// <summary>
    /// Runs the flow only on an executeAll entry with a non-null root, raising the context level
    /// before the sub-flow. When the result is Running, the level is lowered again in the step
    /// below.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Execute(IlrTaskEngine engine, IlrWorkItem item, bool executeAll, bool onetask)
    {
      IlrMatchContext context = engine.GetMatchContext();
      if (executeAll)
      {
        IlrExecFlowNode root = flow.GetRoot();
        if (root != null)
        {
          context.IncrementLevel();
          try
          {
            // In onetask mode the sub-flow is asked to run a single task, and its return value is
            // a work-item state.
            int ret = engine.ExecuteSubFlow(root, onetask);
            if (ret == ILOG.Rules.RuleEngineBase.Completed)
            {
              if (!onetask)
              {
                item.state = ILOG.Rules.RuleEngineBase.Running;
              }
              else
              {
                // After a single-task step, if the session's next work item is still Initialized,
                // this item is Suspended so that the pending item runs first; otherwise this item
                // stays Running.
                IlrWorkItem workItem = engine.GetSession().Peek();
                if (workItem.state == ILOG.Rules.RuleEngineBase.Initialized)
                {
                  item.state = ILOG.Rules.RuleEngineBase.Suspended;
                }
                else
                {
                  item.state = ILOG.Rules.RuleEngineBase.Running;
                }
              }
            }
            else
            {
              // Any result other than Completed is copied straight into the item. For example, a
              // sub-flow returning Suspended leaves the item Suspended, and Run then skips the
              // completion flag and final actions.
              item.state = ret;
            }
          }
          catch (IlrRuntimeException ex)
          {
            engine.AddCallStackTrace(ex, name + " flow task body", null);
            throw ex;
          }
        }
      }
      // The level is lowered and saved into engine.keyLevel only when the item is still Running.
      // An executeAll entry with no root is excluded because no increment happened in that case.
      if (item.state == ILOG.Rules.RuleEngineBase.Running && !(executeAll && flow.GetRoot() == null))
      {
        engine.SetCurrentExecTask(this);
        context.DecrementLevel();
        engine.keyLevel = context.actionKey.level;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExecFlow flow;
  }

  #endregion

  #region class IlrExecFunctionTask

  /// <summary>
  /// Task whose body is a single function, called with no arguments; Execute leaves item.state
  /// alone, so Run's completion flag alone decides whether the task finishes.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrExecFunctionTask : IlrExecTask
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrExecFunctionTask(string name) : base(name)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetFunction(IlrExecFunction function_0)
    {
      this.function = function_0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    override public void Execute(IlrTaskEngine engine, IlrWorkItem item,
      bool executeAll, bool onetask)
    {
      try
      {
        IlrMatchContext context = engine.GetMatchContext();
        context.executer.ExecuteTaskFunction(context, this.function, new object[0]);
      }
      catch (IlrRuntimeException ex)
      {
        engine.AddCallStackTrace(ex, name + " function task body", null);
        throw ex;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExecFunction function;
  }

  #endregion

  #region class IlrExecRuleTaskRunner

  /// <summary>
  /// Runner exposed for a rule task. It forwards the action calls to the wrapped IlrExecRuleTask
  /// with the stored task engine and leaves reset, rule selection and body execution to subclasses.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrExecRuleTaskRunner : IlrRuleTaskRunner
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrExecRuleTaskRunner()
    {
      execRuleTask = null;
      taskEngine = null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrExecRuleTaskRunner(
      IlrExecRuleTask execRuleTask_0, IlrTaskEngine taskEngine_1)
    {
      execRuleTask = execRuleTask_0;
      taskEngine = taskEngine_1;
    }

    /// <summary>
    /// Builds an array parallel to names, where index i holds whatever ruleset.GetRule returns for
    /// names[i]; an empty names array gives an empty result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal static ILOG.Rules.RuleBase[] GetNamedRules(
      ILOG.Rules.RuleSetBase ruleset, string[] names)
    {
      int length = names.Length;
      ILOG.Rules.RuleBase[] rules = new ILOG.Rules.RuleBase[length];
      for (int i = 0; i < length; i++)
      {
        string ruleName = names[i];
        ILOG.Rules.RuleBase rule = ruleset.GetRule(ruleName);
        rules[i] = rule;
      }
      return rules;
    }

    /// <summary>
    /// Compares element by element with reference equality and order, so the same rules in a
    /// different order are not identical; two empty arrays are identical.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal static bool AreIdentical(
      ILOG.Rules.RuleBase[] first, ILOG.Rules.RuleBase[] second)
    {
      int length1 = first.Length;
      int length2 = second.Length;
      if (length1 == length2)
      {
        for (int i = 0; i < length1; i++)
        {
          ILOG.Rules.RuleBase rule1 = first[i];
          ILOG.Rules.RuleBase rule2 = second[i];
          if (!object.ReferenceEquals(rule1, rule2))
          {
            return false;
          }
        }
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Shallow copy, so later writes to the caller's array do not change the rules handed to the
    /// engine.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal static ILOG.Rules.RuleBase[] Copy(
      ILOG.Rules.RuleBase[] rules)
    {
      int length = rules.Length;
      ILOG.Rules.RuleBase[] array = new ILOG.Rules.RuleBase[length];
      Array.Copy(rules, 0, array, 0, length);
      return array;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ILOG.Rules.RuleEngineBase GetContext()
    {
      return taskEngine.GetContext();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ILOG.Rules.TaskBase GetTask()
    {
      return execRuleTask.GetRtRuleTask();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RunInitialActions()
    {
      execRuleTask.RunInitialActions(taskEngine);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RunFinalActions()
    {
      execRuleTask.RunFinalActions(taskEngine);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public void Reset();
    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public int RunBody();
    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public int RunBody(object[] objects);
    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public void SelectActiveRules();
    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public void SetActiveRules(ILOG.Rules.RuleBase[] rules);
    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public void SetActiveRules(string[] names);

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrExecRuleTask execRuleTask;
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrTaskEngine taskEngine;
  }

  #endregion

  #region class IlrExecReteTaskRunner

  /// <summary>
  /// Rule-task runner backed by the rule engine's compiled network.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrExecReteTaskRunner : IlrExecRuleTaskRunner
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrExecReteTaskRunner()
    {
    }

    /// <summary>
    /// Compiles the task first through Reset, then installs the task's scope rules when the task
    /// has a scope array.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrExecReteTaskRunner(IlrExecRuleTask execRuleTask,
      IlrTaskEngine taskEngine) : base(execRuleTask, taskEngine)
    {
      Reset();
      ActivateDomainRules();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ActivateDomainRules()
    {
      ILOG.Rules.RuleBase[] rules = execRuleTask.GetScopeArray();
      if (rules != null)
      {
        ILOG.Rules.RuleEngineBase engine = GetContext();
        engine.SetRules(execRuleTask, rules);
      }
    }

    /// <summary>
    /// Recompiles the task in the engine; the constructor calls this before any domain rules are
    /// set.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed override void Reset()
    {
      ILOG.Rules.RuleEngineBase engine = GetContext();
      engine.CompileRuleTask(execRuleTask);
    }

    /// <summary>
    /// Dynamic rule selection is allowed only for tasks with a dynamic body; otherwise
    /// NotSupportedException is thrown before the engine is touched.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed override void SelectActiveRules()
    {
      ILOG.CoreRuleEngine.Engine.IlrRuleTask ruleTask =
        execRuleTask.GetRtRuleTask();
      if (!ruleTask.GetDynamicBody())
      {
        throw new NotSupportedException();
      }
      ILOG.Rules.RuleEngineBase engine = GetContext();
      engine.ExecuteRuleSelector(execRuleTask);
    }

    /// <summary>
    /// Unlike the name-based overload, this one compiles the given rules into the network and
    /// announces them through RulesAdded before assigning them to the task.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed override void SetActiveRules(ILOG.Rules.RuleBase[] rules)
    {
      ILOG.CoreRuleEngine.Engine.IlrRuleTask ruleTask =
        execRuleTask.GetRtRuleTask();
      if (!ruleTask.GetDynamicBody())
      {
        throw new NotSupportedException();
      }
      ILOG.Rules.RuleEngineBase engine = GetContext();
      ILOG.Rules.RuleBase[] array = Copy(rules);
      engine.GetRuleset().CompileToNetwork(array, false);
      engine.RulesAdded(array);
      engine.SetRules(execRuleTask, array);
    }

    /// <summary>
    /// Returns the number of rules fired by this body run, because the counter is reset just before
    /// the rules execute. The previous action key is restored and the current task cleared in
    /// finally.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed override int RunBody()
    {
      IlrMatchContext context = taskEngine.GetMatchContext();
      string taskName = execRuleTask.GetName();
      IlrActionKey oldActionKey = context.actionKey;
      IlrActionKey newActionKey = new IlrActionKey(taskName, 0, 0, IlrActionKey.Task);
      try
      {
        taskEngine.SetCurrentExecTask(execRuleTask);
        context.SetActionKey(newActionKey);
        taskEngine.ResetFiredRulesCount();
        execRuleTask.ExecuteRules(taskEngine);
        return taskEngine.GetFiredRulesCount();
      }
      catch (IlrRuntimeException ex)
      {
        taskEngine.AddCallStackTrace(ex, taskName + " body", null);
        throw ex;
      }
      catch (Exception cause)
      {
        ILOG.Rules.UserRuntimeException ex0 =
          new ILOG.Rules.UserRuntimeException(cause);
        taskEngine.AddCallStackTrace(ex0, taskName + " body", null);
        throw ex0;
      }
      finally
      {
        taskEngine.SetCurrentExecTask(null);
        context.SetActionKey(oldActionKey);
      }
    }

    /// <summary>
    /// Resolves names through GetNamedRules and assigns them without compiling to the network, so
    /// the named rules are expected to be already known to the ruleset.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed override void SetActiveRules(string[] names)
    {
      ILOG.CoreRuleEngine.Engine.IlrRuleTask ruleTask =
        execRuleTask.GetRtRuleTask();
      if (!ruleTask.GetDynamicBody())
      {
        throw new NotSupportedException();
      }
      ILOG.Rules.RuleEngineBase engine = GetContext();
      ILOG.Rules.RuleSetBase ruleset = engine.GetRuleset();
      ILOG.Rules.RuleBase[] rules = GetNamedRules(ruleset, names);
      engine.SetRules(execRuleTask, rules);
    }

    /// <summary>
    /// Objects are present in working memory only for this body run. With three objects and two
    /// rules fired, the method returns 2 and then retracts all three, whether the body returned
    /// normally or threw.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed override int RunBody(object[] objects)
    {
      int fireCount = 0;
      int asserted = 0;
      try
      {
        asserted = Insert(objects);
        fireCount = RunBody();
      }
      finally
      {
        Retract(asserted, objects);
      }
      return fireCount;
    }

    /// <summary>
    /// Inserts the objects in array order and returns how many went in, which equals objects.Length
    /// when no insert throws.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int Insert(object[] objects)
    {
      int asserted = 0;
      int length = objects.Length;
      ILOG.Rules.RuleEngineBase engine = taskEngine.GetContext();
      for (int i = 0; i < length; i++)
      {
        object data = objects[i];
        engine.Insert(data);
        asserted++;
      }
      return asserted;
    }

    /// <summary>
    /// Retracts only the first asserted entries, matching the prefix that Insert reported.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void Retract(int asserted, object[] objects)
    {
      ILOG.Rules.RuleEngineBase engine = taskEngine.GetContext();
      for (int i = 0; i < asserted; i++)
      {
        object data = objects[i];
        engine.InternalRetract(data);
      }
    }
  }

  #endregion
}
