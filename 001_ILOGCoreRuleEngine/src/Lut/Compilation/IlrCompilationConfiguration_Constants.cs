using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Datasource;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Lut.Runtime;

namespace ILOG.CoreRuleEngine.Lut.Compilation
{
	/// <summary>
	/// Holds the callback interfaces used by a lookup table compilation configuration.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrCompilationConfiguration_Constants
	{
		public IlrCompilationConfiguration_Constants()
		{
		}

		/// <summary>
		/// Selects a single row among rows that conflict.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface IlrConflictResolver
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrTableDataSource_Constants.Row SelectRow(IlrTableDataSource_Constants.Row[] conflictRows, IlrLutModel lutModel);
		}

		/// <summary>
		/// Finds rows through a cache.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface RowCacheFinder
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			object GetKey(IlrTuple iTuple);

			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrTableDataSource_Constants.RowIterator GetRowCache(IlrTuple iTuple, object key, IlrLutModel lutModel);

			/// <summary>
			/// Adds to garbageableCaches the caches from lutCaches it chooses, given the total row
			/// count.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			void SelectGarbageableCaches(ArrayList lutCaches, int totalRowCount, ArrayList garbageableCaches);
		}

		/// <summary>
		/// Finds rows through a query.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface RowQueryFinder
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrTableDataSource_Constants.RowIterator GetRows(IlrTuple iTuple, IlrLutModel lutModel);
		}
	}
}
