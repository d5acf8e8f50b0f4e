using System;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;




using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine{
/// <summary> This class implements the default notion of equivalence between 
/// event instances which is useful for engine debugging for instance. 
/// Two event instances are considered the same if at least they are
/// referring to the same object. 
/// 
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Serializable]
public class IlrDefaultEventClassSupport:IlrClassSupport{
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static readonly IlrDefaultEventClassSupport DEFAULT=new IlrDefaultEventClassSupport();
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public IlrDefaultEventClassSupport():base() {
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public override bool IsDefault(){
// Returns false, so this support is not treated as the default one even though it is exposed as
// DEFAULT.
return false;
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public override bool SameObject(Object object1,Object object2){
// Two events are the same when they are the same reference or two IlrDefaultEvent instances that
// wrap the same object reference. Hashing uses the wrapped object so that equal events fall into
// the same bucket.
return object1==object2 ||
(object1 is IlrDefaultEvent && 
object2 is IlrDefaultEvent &&
((IlrDefaultEvent)object1).obj0==((IlrDefaultEvent)object2).obj0);
}
public override int GetHashCode(Object key) {
// Returns -1 for a null key or an empty wrapper. Any key that is not an IlrDefaultEvent throws
// InvalidCastException.
if(key==null || ((IlrDefaultEvent)key).obj0==null)
return -1;
return ((IlrDefaultEvent)key).obj0.GetHashCode();
}
}}
