using System.Windows.Forms;
using ILOG.Views.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Sorts a tree table by the column whose header is clicked.
	/// </summary>
	public class TreeTableSortManager : ViewSortManager
	{
		private TreeTable _treeTable;

		public TreeTable TreeTable
		{
			get { return _treeTable; }
			set
			{
				// Detaching from the previous tree table first stops a replaced table from still
				// sorting through this manager.
				if (_treeTable != null)
					_treeTable.ColumnHeaderClick -= OnColumnHeaderClick;
				_treeTable = value;
				if (_treeTable != null)
					_treeTable.ColumnHeaderClick += OnColumnHeaderClick;
			}
		}

		protected override void Sort()
		{
			if (_treeTable == null)
				return;
			// A negative column or one past the last column restores the unsorted row order
			// instead of indexing outside the column list.
			if (SortColumn < 0 || SortColumn >= _treeTable.Columns.Count)
				_treeTable.TreeModelView.ResetSort();
			else
				_treeTable.TreeModelView.SortRows(null, _treeTable.Columns[SortColumn].MappingName, SortOrder == SortOrder.Ascending, 0);
			// The rows are reordered in the model view, so the table is repainted to show the new
			// order.
			_treeTable.Invalidate();
		}

		private void OnColumnHeaderClick(object sender, ColumnClickEventArgs e)
		{
			SortBy(e.Column);
		}
	}
}
