/*
 * Abstract factory: a subclass creates the tool, and Create wraps it in an IlrDebuggerAdapter so
 * callers receive an IlrDebugger.
 */
using System.ComponentModel;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
[EditorBrowsable(EditorBrowsableState.Never)]
public abstract class IlrToolFactory
{
[EditorBrowsable(EditorBrowsableState.Never)]
public const int LISTENER_SERVICE = 0;
[EditorBrowsable(EditorBrowsableState.Never)]
public const int STEPPER_SERVICE = 1;
[EditorBrowsable(EditorBrowsableState.Never)]
public const int CONTROLLER_SERVICE = 2;
[EditorBrowsable(EditorBrowsableState.Never)]
public abstract IlrTool CreateTool(RuleEngineBase context,
string name);
[EditorBrowsable(EditorBrowsableState.Never)]
public int GetRequestedServices()
{
// Always returns 0, the same value as LISTENER_SERVICE.
return 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public IlrDebugger Create(RuleEngineBase context, string
contextName)
{
return new IlrDebuggerAdapter(CreateTool(context, contextName));
}
}
}
