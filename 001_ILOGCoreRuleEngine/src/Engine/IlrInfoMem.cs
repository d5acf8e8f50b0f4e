/*
 * Memory of IlrInfo entries: AddInfo returns a bool, UpdateInfo passes a bool flag, RemoveInfo and
 * CollectInfo take the entry, and Explore takes an IlrContextExplorer. IlrHashingInfoMem repeats
 * the add, update and remove steps with memory keys added.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using IlrInfo = ILOG.CoreRuleEngine.Engine.Util.IlrInfo;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrInfoMem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool AddInfo(IlrInfo info);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  UpdateInfo(IlrInfo info, bool flag);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RemoveInfo(IlrInfo info);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  CollectInfo(IlrInfo info);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  Explore(IlrContextExplorer explorer);
	}
}
