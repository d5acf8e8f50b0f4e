using System;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Compares list view items by the text of their cell in a column.
	/// </summary>
	public class ItemTextComparer : ViewSortManager.ItemComparer
	{
		public ItemTextComparer(int column, SortOrder sortOrder)
			: base(column, sortOrder)
		{
		}

		public override int Compare(object lhs, object rhs)
		{
			ListViewItem lhsItem = (ListViewItem)lhs;
			ListViewItem rhsItem = (ListViewItem)rhs;
			// An item with no cell in Column is treated as missing.
			ListViewItem.ListViewSubItem lhsSubItem = Column < lhsItem.SubItems.Count ? lhsItem.SubItems[Column] : null;
			ListViewItem.ListViewSubItem rhsSubItem = Column < rhsItem.SubItems.Count ? rhsItem.SubItems[Column] : null;
			// A missing cell sorts before a present one, and two missing cells are equal. Example:
			// missing against present gives 0 - 1 = -1.
			int result = lhsSubItem == null || rhsSubItem == null
				? (lhsSubItem == null ? 0 : 1) - (rhsSubItem == null ? 0 : 1)
				: OnCompareItems(lhsSubItem, rhsSubItem);
			// Descending negates the result, so missing cells then come last.
			return SortOrder == SortOrder.Descending ? -result : result;
		}

		public virtual int OnCompareItems(ListViewItem.ListViewSubItem lhsItem, ListViewItem.ListViewSubItem rhsItem)
		{
			// Culture-aware, case-sensitive comparison of the cell text.
			return string.Compare(lhsItem.Text, rhsItem.Text, StringComparison.CurrentCulture);
		}
	}
}
