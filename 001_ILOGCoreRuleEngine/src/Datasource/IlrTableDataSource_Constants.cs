/*
 * Declares read access to table rows. Row gives cells by column name or position, the whole cell
 * array and the row's index. RowIterator walks rows with HasNext and NextRow, or returns them all
 * as an array.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Datasource
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTableDataSource_Constants
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Row
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			object GetCell(string columnName);
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			object GetCell(int columnIx);
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			object[] GetCells();
			
			/// <summary>
			/// In IlrMemTableDataSource this is the row's current position in its table.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			int GetIndex();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface RowIterator
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrTableDataSource_Constants.Row NextRow();
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool HasNext();
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrTableDataSource_Constants.Row[] ToRowArray();
		}
	}
}
