/*
 * Defines the abstract disc memory layer that keeps IlrInfo entries: subclasses must add, update,
 * remove and collect entries and expose their stored cells through GetMemory, while construction
 * is forwarded unchanged to IlrDiscMem.
 */
#pragma warning disable 1591


using ILOG.CoreRuleEngine.Inset;

using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrAbstractDiscMem : IlrDiscMem
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  AddInfo(IlrInfo info);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  UpdateInfo(IlrInfo info, bool flag);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract  void  RemoveInfo(IlrInfo info);
		
		/// <summary>
		/// CollectInfo and GetMemory are internal, so unlike the public add, update and remove
		/// operations they are reachable only inside this assembly.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  void  CollectInfo(IlrInfo info);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract  IlrCell GetMemory();


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrAbstractDiscMem(IlrEngine engine, IlrDiscNode discNode) : base(engine, discNode)
		{
		}
	}
}
#pragma warning restore 1591
