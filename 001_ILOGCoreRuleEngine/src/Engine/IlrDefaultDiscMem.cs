using System;
using System.Collections;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;



using ILOG.J2CsMapping.Util;
using IlrObject = System.Object;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine{
/// <summary>
/// Filtering memory placed between a class memory and its downstream info memories. It keeps only
/// the infos whose object passes Evaluate and forwards adds, updates, removals and collections to
/// every memory registered in infoMems. While the memory is inactive, incoming changes are ignored,
/// and the contents are rebuilt from the class memory when it becomes active again.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrDefaultDiscMem:IlrAbstractDiscMem{
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal IlrClassMem classMem;
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal ArrayList infoMems;

/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal  IlrDefaultDiscMem(IlrEngine engine, IlrDiscNode discNode):base(engine,discNode){
infoMems=new ArrayList(3);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void Explore(IlrContextExplorer explorer){
explorer.ExploreDiscMem(this);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
protected internal void InitMemory(){
// Rescans the whole class memory without clearing this memory first. Callers must cut the memory
// beforehand, or infos already held are inserted a second time.
IlrMatchContext context=engine.matchContext;      
for(IlrCell cell=classMem.memory.Get();cell!=null;cell=cell.next){
IlrInfo info=(IlrInfo)cell.value_ren;
if(Evaluate(context,info.obj0)){
memory.Insert(info);
}
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void ResetMemory(IlrBag mems,int flags){
// The bag holds the memories already reset during one pass, which stops a memory shared by several
// paths from being reset twice. Bit 1 clears this memory, the class memory is reset next, and bit
// 2 then refills this memory from the class memory.
if(!activated) return;
if(!mems.Add(this)) return;
if((flags&1)!=0){
memory.Cut();
}
classMem.ResetMemory(mems,flags);
if((flags&2)!=0){
InitMemory();
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void ActivateMemory(){
if(activated)return;
activated=true;
classMem.ActivateMemory();
// The class memory is activated first so that InitMemory reads its contents after it has been
// filled.
InitMemory();
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void DeactivateMemory(){
if(!activated)return;
for(int n=infoMems.Count,i=0;i<n;i++){
IlrInfoMem infoMem= (IlrInfoMem)infoMems[i];
// Stays active while any downstream memory is still active. Deactivation happens only once the
// last one has gone inactive.
if(((IlrMem)infoMem).activated) return;
}
activated=false;
memory.Cut();
classMem.DeactivateMemory();
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal void AddToNetwork(IlrInfoMem infoMem){
// Only the first registration, when AddDiscMem reports the memory as new, links it to the class
// memory. Later callers are just appended to infoMems. Event memories skip the initial fill.
if(engine.AddDiscMem(this)){
IlrClassNode node = discNode.classNode;
classMem = engine.GetClassMem(node);
if (classMem == null){
classMem = new IlrClassMem(engine, node);}
classMem.AddToNetwork(this);
if(activated&&!isEventMem){
InitMemory();
}
}
infoMems.Add(infoMem);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal virtual void RemoveFromNetwork(IlrInfoMem infoMem){
infoMems.Remove(infoMem);
// When the last downstream memory leaves, the reference each held info keeps on this memory is
// released before unlinking. The memory itself is not cut at that point.
if(infoMems.Count==0){
engine.RemoveDiscMem(this);
for(IlrCell cell=memory.Get();cell!=null;cell=cell.next){
((IlrInfo)cell.value_ren).DerefCount(this);
}
classMem.RemoveFromNetwork(this);
}        
      
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void AddToNetwork(IlrAlphaMem alphaMem){
AddToNetwork((IlrInfoMem)alphaMem);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void RemoveFromNetwork(IlrAlphaMem alphaMem){
RemoveFromNetwork((IlrInfoMem)alphaMem);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void AddToNetwork(IlrAbstractJoinMem joinMem){
AddToNetwork((IlrInfoMem)joinMem);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void RemoveFromNetwork(IlrAbstractJoinMem joinMem){
RemoveFromNetwork((IlrInfoMem)joinMem);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override bool IsEmpty(){
return memory.IsEmpty();
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override IlrIterator Iterate(){
IlrConverter converter = new Anonymous_C0();
return new IlrFlexibleIterator(memory.Iterate(), converter);
}
/// <summary>
/// Converts an info held in the memory into the object it wraps.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class Anonymous_C0 : IlrConverter{
/// <summary>Converter Method
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public Object Convert(Object input){
if(input==null) return null;
return ((IlrInfo)input).obj0;
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override IlrCell GetMemory(){
return memory.Get();
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public override void  AddInfo(IlrInfo info){
if(!activated) return;
IlrMatchContext context=engine.matchContext;
// Objects that fail the test are dropped without being stored.
if(Evaluate(context,info.obj0)){
AddAndSendInfo(info);
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
protected internal void AddAndSendInfo(IlrInfo info){
// Send happens before Insert. For event memories, cnt counts the downstream memories that accepted
// the info. It becomes the info's reference count, and the event counter goes up only when at
// least one memory accepted it.
int cnt=SendAdd(info);
if(isEventMem){
info.RefCount(this,cnt);
if(cnt>0){
engine.eventCollector.IncrEventCount(info.obj0);
}
}
memory.Insert(info);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public override void UpdateInfo(IlrInfo info,bool flag){
if(!activated) return;
IlrMatchContext context=engine.matchContext;
if(Evaluate(context,info.obj0)){
// A new pass is sent as an add and a lost pass as a removal. An info already held is sent as an
// update only while it is still matchable for this memory.
bool isIn=memory.Contains(info);
if(!isIn){
AddAndSendInfo(info);
}else if(info.Matchable(this)){
SendUpdate(info,flag);
}
}else {
RemoveAndSendInfo(info);
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public override void RemoveInfo(IlrInfo info){
if(!activated) return;
RemoveAndSendInfo(info);
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
protected internal void RemoveAndSendInfo(IlrInfo info){
// Nothing is sent when the info was not held, so repeated removals are harmless.
if(memory.Remove(info)){
SendRemove(info);
if(isEventMem){
if(info.Matchable(this)){
engine.eventCollector.DecrEventCount(info.obj0);
}
info.DerefCount(this);
}
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal  void ReleaseInfo(IlrInfo info){
if(!activated) return;
// The event count drops only when this decrement leaves the info no longer matchable here.
if(!info.MatchableAfterDecrement(this)){
engine.eventCollector.DecrEventCount(info.obj0);
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void CollectInfo(IlrInfo info){
if(!activated) return;
if(memory.Remove(info)){
info.DerefCount(this);
SendCollect(info);
}
}
/// <summary>
/// Updates the memory.
/// </summary>
/// <param name="flag">A flag.</param>
[EditorBrowsable(EditorBrowsableState.Never)]
public override void UpdateContext(bool flag){
if(!activated) return;
// Every info of the class memory is re-evaluated, not just those already held, so objects that now
// pass are added as well.
for(IlrCell cell=classMem.memory.Get();cell!=null;cell=cell.next){
UpdateInfo((IlrInfo)cell.value_ren,flag);
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal virtual int SendAdd(IlrInfo info){
int sz=infoMems.Count;
int total=0;
for(int j=0;j<sz;j++){
if(((IlrInfoMem)infoMems[j]).AddInfo(info)){
total++;
}
}
return total;
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal virtual void SendUpdate(IlrInfo info,bool flag){
for(int sz=infoMems.Count,j=0;j<sz;j++){
((IlrInfoMem)infoMems[j]).UpdateInfo(info,flag);
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal virtual void SendRemove(IlrInfo info){
for(int sz=infoMems.Count,j=0;j<sz;j++){
((IlrInfoMem)infoMems[j]).RemoveInfo(info);
}
}
/// <summary>
/// To indicate the editor
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal virtual void SendCollect(IlrInfo info){
for(int sz=infoMems.Count,j=0;j<sz;j++){
((IlrInfoMem)infoMems[j]).CollectInfo(info);
}
}
}}
