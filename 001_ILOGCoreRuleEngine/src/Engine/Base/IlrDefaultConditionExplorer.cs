using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Base{
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrDefaultConditionExplorer:IlrDefaultTestExplorer,IlrConditionExplorer{
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreCondition(IlrRtEvaluateCondition cond){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreCondition(IlrSimpleClassCondition cond){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreCondition(IlrNotClassCondition cond){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreCondition(IlrExistsClassCondition cond){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreCondition(IlrCollectClassCondition cond){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreCondition(IlrRtTimeCondition cond){return null;}
}}
