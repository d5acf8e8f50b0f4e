using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Sorts a list view by the column whose header is clicked.
	/// </summary>
	public class ListViewSortManager : ViewSortManager
	{
		private ListView _listView;

		public ListView ListView
		{
			get { return _listView; }
			set
			{
				// Detaching from the previous list view first stops a replaced list view from
				// still sorting through this manager.
				if (_listView != null)
					_listView.ColumnClick -= OnColumnClick;
				_listView = value;
				if (_listView != null)
					_listView.ColumnClick += OnColumnClick;
			}
		}

		protected virtual ItemComparer GetItemComparer(int column, SortOrder sortOrder)
		{
			return new ItemTextComparer(column, sortOrder);
		}

		protected override void Sort()
		{
			if (_listView == null)
				return;
			// A negative sort column removes the comparer rather than comparing by a column that
			// does not exist.
			_listView.ListViewItemSorter = SortColumn < 0 ? null : GetItemComparer(SortColumn, SortOrder);
			_listView.Sort();
		}

		private void OnColumnClick(object sender, ColumnClickEventArgs e)
		{
			SortBy(e.Column);
		}
	}
}
