using System.Collections;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Sorts a view by the column the user clicks, ascending then descending.
	/// </summary>
	public abstract class ViewSortManager
	{
		private int _sortColumn = -1;
		private SortOrder _sortOrder = SortOrder.None;

		public int SortColumn
		{
			get { return _sortColumn; }
		}

		public SortOrder SortOrder
		{
			get { return _sortOrder; }
		}

		/// <summary>
		/// Sorts by column: ascending, or reversed when it is already the sort column.
		/// </summary>
		public void SortBy(int column)
		{
			_sortOrder = column == _sortColumn && _sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			_sortColumn = column;
			Sort();
		}

		/// <summary>
		/// Back to the view's own order.
		/// </summary>
		public void ResetOrdering()
		{
			_sortColumn = -1;
			_sortOrder = SortOrder.None;
			Sort();
		}

		protected abstract void Sort();

		/// <summary>
		/// Compares two rows of the view on a column.
		/// </summary>
		public abstract class ItemComparer : IComparer
		{
			private readonly int _column;
			private readonly SortOrder _sortOrder;

			protected ItemComparer(int column, SortOrder sortOrder)
			{
				_column = column;
				_sortOrder = sortOrder;
			}

			public int Column
			{
				get { return _column; }
			}

			public SortOrder SortOrder
			{
				get { return _sortOrder; }
			}

			public abstract int Compare(object lhs, object rhs);
		}
	}
}
