using ILOG.J2CsMapping.Util.Logging;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
namespace ILOG.CoreRuleEngine.Engine 
{
using System.ComponentModel;
using ILOG.CoreRuleEngine.Inset;
/// <summary>
/// Runs a fixed array of action statements as one rule body, offsetting the action index by
/// baseIndex.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal class IlrDefaultInvoker:IlrActionInvoker 
{
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal  int baseIndex;
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal  IlrExecStatement[] actions;
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal IlrDefaultInvoker(int baseIndex_0, IlrExecStatement[] actions_1):base() 
{
baseIndex=baseIndex_0;
actions=actions_1;
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public int GetStatementCount()
{
int result=0;
for( int n=actions.Length,i=0;i<n;i++)
{
// Each statement reports its own count, so nested blocks add up. For example, actions counting 1,
// 3 and 2 give 6.
result += actions[i].GetStatementCount();
}
return result;
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public override void Execute(IlrMatchContext env)
{
env.NextAction("StartingRule");
// level is restored afterwards but index is not, so the baseIndex offset remains in actionKey
// after the call. An exception thrown by an action skips the level decrement.
env.actionKey.level++;
env.actionKey.index+=baseIndex;
for( int n=actions.Length,i=0 ; i < n ; i++)
{
actions[i].Execute(env);
}
env.actionKey.level--;
}
}}
