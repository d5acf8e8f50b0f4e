/*
 * Holds one cached look-up table with its cache key, row count and creation time. It also tracks
 * how often and when the table was last used. The constructor sets the fixed values, and
 * NotifyInvocation updates the usage figures.
 */
using System.ComponentModel;

using ILOG.CoreRuleEngine.Lut.Runtime;

namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrLutCacheImpl : IlrLutCache
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrMatchingLookUpTable lut;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal object key;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int rowCount;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal long creationTime;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int invocationCount;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal long lastInvocationTime;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutCacheImpl(IlrMatchingLookUpTable lut, object key,  int rowCount, long creationTime)
		{
			this.lut = lut;
			this.key = key;
			this.rowCount = rowCount;
			this.creationTime = creationTime;
			invocationCount = 0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyInvocation(long date)
		{
			lastInvocationTime = date;
			invocationCount++;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrMatchingLookUpTable GetLut()
		{
			return lut;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual long GetCreationDate()
		{
			return creationTime;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object GetCacheKey()
		{
			return key;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual long GetLastInvocationDate()
		{
			return lastInvocationTime;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetRowCount()
		{
			return rowCount;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetInvocationCount()
		{
			return invocationCount;
		}
	}
}
