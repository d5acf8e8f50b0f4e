using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Base{
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrDefaultTestExplorer:IlrDefaultValueExplorer,IlrTestExplorer{
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrTrueTest arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrRtBinaryTest arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrRtInstanceOfTest arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrRtUnknownTest arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrRtUnaryTemporalTest arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrRtBinaryTemporalTest arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrNegatedTest arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrAndTest arg){return null;}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public virtual object ExploreTest(IlrOrTest arg){return null;}
}}
