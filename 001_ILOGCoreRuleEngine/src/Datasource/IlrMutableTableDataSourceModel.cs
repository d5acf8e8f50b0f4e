/*
 * Declares a hidden, editable form of IlrTableDataSourceModel. Tables are fetched by name as
 * MutableTable values, created from a name, added, or removed by name with a bool result.
 * Properties come back as an IlrMutableStringMap.
 */
using ILOG.CoreRuleEngine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Datasource
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrMutableTableDataSourceModel : IlrTableDataSourceModel
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrMutableTableDataSourceModel_Constants.MutableTable GetMutableTable(string name);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrMutableStringMap GetMutableProperties();

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrMutableTableDataSourceModel_Constants.MutableTable CreateTable(string name);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddTable(IlrMutableTableDataSourceModel_Constants.MutableTable table);

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool RemoveTable(string name);
	}
}
