/*
 * Declares two hidden interfaces. The first is a data source that exposes its table model and row
 * iterators over a named table, with or without a query string. The second is that model, which
 * lists its tables as an array, finds one by name and returns its properties as an IlrStringMap.
 */
using ILOG.CoreRuleEngine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Datasource
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrTableDataSource : IlrDataSource
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTableDataSourceModel GetModel();
        
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTableDataSource_Constants.RowIterator IterateRows(string tableName);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTableDataSource_Constants.RowIterator IterateRows(string tableName, string query);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrTableDataSourceModel
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTableDataSourceModel_Constants.Table[] GetTables();

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTableDataSourceModel_Constants.Table GetTable(string name);
        
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrStringMap GetProperties();
	}
}
