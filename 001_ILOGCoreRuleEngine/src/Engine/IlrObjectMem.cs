/*
 * Internal object memory with add, remove and collect for single objects, plus Explore with an
 * IlrContextExplorer. Because it extends IlrObjectObserver, it also receives UpdateObject calls
 * with a flag.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)] internal interface IlrObjectMem:IlrObjectObserver
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  AddObject(object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RemoveObject(object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  CollectObject(object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  Explore(IlrContextExplorer explorer);
	}
}
