/*
 * Declares a hidden interface that joins the table and mutable source contracts. It adds setting
 * the whole model, iterating mutable rows of a named table, with or without a query string, and
 * adding or removing rows.
 */
using ILOG.CoreRuleEngine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Datasource
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrMutableTableDataSource : IlrTableDataSource, IlrMutableDataSource, IlrDataSource
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetModel(IlrTableDataSourceModel model);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrMutableTableDataSource_Constants.MutableRowIterator IterateMutableRows(string tableName);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrMutableTableDataSource_Constants.MutableRowIterator IterateMutableRows(string tableName, string query);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrMutableTableDataSource_Constants.MutableRow AddRow(string tableName);

		/// <summary>
		/// Here a row is addressed by table name plus an int index, while AddRow hands back a
		/// MutableRow object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemoveRow(string tableName, int rowIx);
	}
}
