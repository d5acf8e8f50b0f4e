/*
 * Keeps per-engine match state for a rule that has else tests. When a rule instance is created,
 * the partial match is run through the else tests and the boolean result is stored as a property
 * on that partial. Execute later reads that stored flag and runs either the rule's normal actions
 * or its else actions. Tail updates re-run the tests and report a change when the result flips,
 * and UpdateContext replays that over every partial in the father memory.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.IO;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrTestRuleMem : IlrDefaultRuleMem
{
[EditorBrowsable(EditorBrowsableState.Never)]
internal IlrExecTest[] elseTests;
[EditorBrowsable(EditorBrowsableState.Never)]
internal IlrActionInvoker elseInvoker;
[EditorBrowsable(EditorBrowsableState.Never)]
internal IlrTestRuleMem(IlrEngine engine, IlrRuleNode ruleNode)
: base(engine, ruleNode)
{
InitTransientData();
}
[EditorBrowsable(EditorBrowsableState.Never)]
private void WriteObject(IlObjectOutputStream stream)
{
stream.DefaultWriteObject();
}
[EditorBrowsable(EditorBrowsableState.Never)]
private void ReadObject(IlObjectInputStream stream)
{
stream.DefaultReadObject();
// Rebuilds the else tests and else invoker after the default read restores the other fields.
InitTransientData();
}
[EditorBrowsable(EditorBrowsableState.Never)]
private void InitTransientData()
{
IlrRuleNode local_this = ruleNode;
lock (local_this)
{
IlrExecCompiler execCompiler = engine.context.execCompiler;
IlrExecStatement[] elseActions = ruleNode.MakeElseActions
(execCompiler);
elseTests = ruleNode.MakeElseTests(execCompiler);
int statementCount = ruleNode.invoker
.GetStatementCount();
// The else invoker is sized with the main invoker's statement count and given the else actions.
elseInvoker = new IlrDefaultInvoker(statementCount,
elseActions);
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override RuleInstance NewRuleInstance(IlrPartial partial,
int prio, int recency, long stamp)
{
RuleInstance result = new RuleInstance(this, partial, prio,
recency, stamp);
// Boxes the test result and stores it on the partial, keyed by this memory; Execute and UpdateTail
// read it back through GetProp.
object obj = Evaluate(partial) ? true : false;
partial.AddProp(this, obj);
return result;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private bool Evaluate(IlrPartial partial)
{
try
{
IlrMatchContext matchContext = engine.matchContext;
// Binds the partial into the match context at this memory's level before any test reads it.
partial.Init(matchContext, level);
int num = elseTests.Length;
for (int i = 0; i < num; i++)
{
// Stops at the first failing test; an empty test array yields true.
if (!elseTests[i].Evaluate((matchContext)))
return false;
}
return true;
}
catch (IlrRuntimeException exc)
{
RuleEngineBase context = engine.context;
IlrExceptionHandler exceptionHandler = context
.exceptionHandler;
string[] ruleStack = new string[] { ruleNode.rule.GetName
() };
exc.AddStackElement(1, ruleStack);
// The rule name is added as stack element 1 first. Only user runtime exceptions reach the handler,
// and its return value becomes the evaluation result; other runtime exceptions, or any exception
// when no handler is set, are rethrown.
if (exceptionHandler == null || !(exc is UserRuntimeException))
{
throw exc;
}
return exceptionHandler.HandleException(((UserRuntimeException
) exc));
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
public override void UpdateTail(IlrPartial partial, bool flag,
int mask)
{
if (!activated)
{
return;
}
IlrPropertyCell prop = partial.GetProp(this);
if (prop != null)
{
// If the stored value was true and the new evaluation is false, flag becomes true, so
// base.UpdateTail propagates a change even when the caller passed false. With no stored property,
// flag is passed on unchanged.
bool num = (bool) prop.value_ren;
bool flag2 = Evaluate(partial);
prop.value_ren = flag2 ? true : false;
if (!flag)
{
flag = flag2 != num;
}
}
base.UpdateTail(partial, flag, mask);
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void Execute(RuleInstance instance)
{
IlrPartial partial = instance.partial;
IlrPropertyCell prop = partial.GetProp(this);
bool val = (bool) prop.value_ren;
IlrMatchContext actionContext = engine.actionContext;
try
{
instance.Init(actionContext, level);
// The flag stored by NewRuleInstance or UpdateTail picks the branch: true runs the main actions,
// false runs the else actions.
if (val)
{
ruleNode.invoker.Execute(actionContext);
}
else
{
elseInvoker.Execute(actionContext);
}
}
catch (UserRuntimeException exc)
{
RuleEngineBase context = engine.context;
IlrExceptionHandler exceptionHandler = context
.exceptionHandler;
string[] ruleStack = new string[] { ruleNode.rule.GetName
() };
exc.AddStackElement(2, ruleStack);
if (exceptionHandler == null || exc == null)
{
throw exc;
}
exceptionHandler.HandleException(exc);
}
finally
{
// The action context is reset even when an exception propagates.
actionContext.Reset();
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal void UpdateContext(bool flag)
{
int mask = 0;
IlrPartial partial = father.memory;
for (; partial != null; partial = partial.next)
{
// Each partial gets the caller's flag and a zero mask.
UpdateTail(partial, flag, mask);
}
}
public override void AddToMask(int[] mask)
{
// OR with -1 sets every bit of the first element; other elements are left untouched.
mask[0] = mask[0] | -1;
}
}
}
