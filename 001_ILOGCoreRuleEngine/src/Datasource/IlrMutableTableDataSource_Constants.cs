/*
 * Declares the write side of table rows: MutableRow adds cell setters by column name, by position
 * or for the whole array to a readable row. MutableRowIterator adds typed access and removal to a
 * row iterator.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Datasource
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrMutableTableDataSource_Constants
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface MutableRow : IlrTableDataSource_Constants.Row
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			void SetCell(string columnName, Object value_ren);
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			void SetCell(int columnIx, Object value_ren);
			
			/// <summary>
			/// In IlrMemTableDataSource the values are copied into the row's own array, one per
			/// column.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			void SetCells(Object[] cells);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface MutableRowIterator : IlrTableDataSource_Constants.RowIterator
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrMutableTableDataSource_Constants.MutableRow NextMutableRow();
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			void Remove();
		}
	}
}
