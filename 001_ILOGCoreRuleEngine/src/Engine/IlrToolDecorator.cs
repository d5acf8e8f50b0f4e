/*
 * Forwards every IlrTool notification, unchanged, to a wrapped tool set through SetTool, so a
 * subclass can override chosen virtual Notify methods and let the rest pass through. Each forward
 * reads the tool field at call time, so SetTool can switch the target between notifications.
 * SetTool must run before any notification: while the tool is null, every forward throws
 * NullReferenceException.
 */
using System.Collections;
using System.ComponentModel;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrToolDecorator : IlrTool
{
[EditorBrowsable(EditorBrowsableState.Never)]
private IlrTool tool;
[EditorBrowsable(EditorBrowsableState.Never)]
public IlrToolDecorator()
{
}
[EditorBrowsable(EditorBrowsableState.Never)]
public void SetTool(IlrTool tool)
{
this.tool = tool;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public IlrTool GetTool()
{
return tool;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyConnect()
{
GetTool().NotifyConnect();
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyDisconnect()
{
GetTool().NotifyDisconnect();
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyAddRule(RuleBase rule)
{
// Rule add, remove, activate and deactivate calls pass the same RuleBase reference straight
// through.
GetTool().NotifyAddRule(rule);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyRemoveRule(RuleBase rule)
{
GetTool().NotifyRemoveRule(rule);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifySetInitialRule(ArrayList initialStatements)
{
// The statement list is handed over by reference, so the tool sees the caller's list itself.
GetTool().NotifySetInitialRule(initialStatements);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyActivateRule(RuleBase rule)
{
GetTool().NotifyActivateRule(rule);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyDeactivateRule(RuleBase rule)
{
GetTool().NotifyDeactivateRule(rule);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyDefineFunction(IlrFunction function)
{
GetTool().NotifyDefineFunction(function);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyAssertObject(object obj0)
{
// Assert, retract and update notifications pass the object as given, with no check.
GetTool().NotifyAssertObject(obj0);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyAssertLogical(object obj0)
{
GetTool().NotifyAssertLogical(obj0);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyRetractObject(object obj0)
{
GetTool().NotifyRetractObject(obj0);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyUpdateObject(object obj0)
{
GetTool().NotifyUpdateObject(obj0);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyRetractAll()
{
GetTool().NotifyRetractAll();
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyReset()
{
GetTool().NotifyReset();
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyAddInstance(RuleInstance instance,
RuleInstance previous)
{
// Both the new instance and the previous one are forwarded in the same order.
GetTool().NotifyAddInstance(instance, previous);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyRemoveInstance(RuleInstance instance)
{
GetTool().NotifyRemoveInstance(instance);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyRemoveAllInstances()
{
GetTool().NotifyRemoveAllInstances();
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyBeginInstance(RuleInstance instance)
{
GetTool().NotifyBeginInstance(instance);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyEndInstance(RuleInstance instance)
{
GetTool().NotifyEndInstance(instance);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyBeginSequentialInstance(RuleBase rule,
object[] tuple, int priority)
{
// The tuple array is passed by reference together with the priority.
GetTool().NotifyBeginSequentialInstance(rule, tuple, priority);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyEndSequentialInstance(RuleBase rule,
object[] tuple, int priority)
{
GetTool().NotifyEndSequentialInstance(rule, tuple, priority);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyBeginTask(TaskBase task)
{
// Task and rule-flow notifications forward the TaskBase unchanged.
GetTool().NotifyBeginTask(task);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyEndTask(TaskBase task)
{
GetTool().NotifyEndTask(task);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyStartRuleFlow(TaskBase task)
{
GetTool().NotifyStartRuleFlow(task);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual void NotifyEndRuleFlow(TaskBase task)
{
GetTool().NotifyEndRuleFlow(task);
}
}
}
