////////////////////////////////////////////////////////////////////////////////
// File: ilrinfo.cs
namespace ILOG.CoreRuleEngine.Engine.Util
{
	using System.ComponentModel;

	/// <summary>
	/// Holds an object with its insertion recency and keeps reference counts as properties, one
	/// Count per discMem key.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrInfo : IlrItem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class Count
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int value_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object obj0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int insertRecency;

		/*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_CONSTRUCTORS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrInfo( object obj0, int insertRecency_0 ):base()
		{
			this.obj0 = obj0;
			this.insertRecency = insertRecency_0;
		}
		
		/*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_METHODS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int RefCount(object discMem)
		{
			int result;
			IlrPropertyCell cell;
			cell = this.GetProp(discMem);
			if ( null == cell )
			{
				// -1 marks that no count has been recorded for this key, which is distinct from a
				// stored 0.
				result = -1;
			}
			else
			{
				result = ((Count)(cell.value_ren)).value_ren;
			}
			return( result );
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RefCount(object discMem, int count)
		{
			IlrPropertyCell cell;
			cell = this.GetProp(discMem);
			if ( null == cell )
			{
				Count newCount = new Count();
				newCount.value_ren = count;
				// The first count for a key adds a new property. Later calls update the existing
				// holder.
				this.AddProp(discMem, newCount);
			}
			else
			{
				((Count)(cell.value_ren)).value_ren = count;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DerefCount(object discMem)
		{
			// Removes the count, so RefCount returns -1 again afterwards.
			this.RemoveProp(discMem);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Matchable(object discMem)
		{
			// True for any count other than 0, including -1 when no count is recorded.
			return(!(this.RefCount(discMem) == 0));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool MatchableAfterDecrement(object discMem)
		{
			bool value_ren;
			// Expects a count already stored for discMem, because the property cell is
			// dereferenced directly.
			Count count = ((Count)(this.GetProp(discMem).value_ren));
			// Decrements in place and tests the new value. A count of 1 becomes 0 and yields
			// false; a count of 2 becomes 1 and yields true.
			value_ren = --count.value_ren > 0;
			return(value_ren);
		}
	}
}
