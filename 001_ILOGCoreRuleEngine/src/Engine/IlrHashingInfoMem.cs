/*
 * A keyed form of IlrInfoMem: each add, update and remove of an IlrInfo also takes a memory key.
 * UpdateInfo takes both an old and a new key, so the caller must supply both.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using IlrInfo = ILOG.CoreRuleEngine.Engine.Util.IlrInfo;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrHashingInfoMem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool AddInfo(IlrInfo info, object memoryKey);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  UpdateInfo(IlrInfo info, bool flag, object oldMemoryKey, object newMemoryKey);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RemoveInfo(IlrInfo info, object memoryKey);
	}
}
