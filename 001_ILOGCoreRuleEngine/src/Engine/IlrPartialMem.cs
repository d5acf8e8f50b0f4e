/*
 * Memory of partial tails: AddTail, UpdateTail, RemoveTail and CollectTail each take an
 * IlrPartial, and add and update also carry an int mask. AddToMask takes an int array, and Explore
 * takes an IlrContextExplorer. The shape follows IlrInfoMem with masks added.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrPartialMem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  AddToMask(int[] mask);
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool AddTail(IlrPartial tail, int mask);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  UpdateTail(IlrPartial tail, bool flag, int mask);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RemoveTail(IlrPartial tail);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  CollectTail(IlrPartial tail);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  Explore(IlrContextExplorer explorer);
	}
}
