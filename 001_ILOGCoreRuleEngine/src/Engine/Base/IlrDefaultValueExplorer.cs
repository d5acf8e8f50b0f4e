using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Base{
/// <summary>
/// Base visitor over runtime values in which every ExploreValue overload does nothing and returns
/// null. Subclasses override only the node kinds they care about and inherit a null result for the
/// rest, so a null return from this class never means a value was found. The test and condition
/// explorers derive from this class, so the same null default reaches test and condition nodes too.
/// A new value kind added to IlrValueExplorer needs a matching overload here, or this class and
/// every subclass stop compiling.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrDefaultValueExplorer:IlrValueExplorer{
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtConstantValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtContextValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtInstanceValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtScopeValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrVariableBinding value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtCastValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtUnaryValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtBinaryValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtArrayLength value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtArrayElement value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtObjectValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtEventTimeValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtStaticFieldValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtFieldValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtTestValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrStaticMethodValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrMethodValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrFunctionValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtNewInstanceValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtNewArrayInstanceValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtIntervalValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtComponentPropertyValue arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtIndexedComponentPropertyValue arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtAsValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtCollectInSourceValue value_ren){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreValue(IlrRtPropertyAccessValue value_ren){return null;}
}}
