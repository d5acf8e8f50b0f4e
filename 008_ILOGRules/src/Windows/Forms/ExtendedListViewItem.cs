using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A list view item whose sub-items may carry a value (to sort by) and an image.
	/// </summary>
	public class ExtendedListViewItem : ListViewItem
	{
		public ExtendedListViewItem(string text, int imageIndex)
			: base(text, imageIndex)
		{
		}

		/// <summary>
		/// A cell with its text, the value it shows and, in an <see cref="ExtendedListView"/>
		/// with column icons, an image of the list's small image list.
		/// </summary>
		public class SubItem : ListViewSubItem
		{
			public SubItem(ListViewItem owner, string text)
				: this(owner, text, text)
			{
			}

			public SubItem(ListViewItem owner, string text, object value)
				: this(owner, text, value, -1, -1)
			{
			}

			public SubItem(ListViewItem owner, string text, object value, int imageIndex, int column)
				: base(owner, text)
			{
				Owner = owner;
				Value = value;
				ImageIndex = imageIndex;
				Column = column;
			}

			/// <summary>
			/// The item the cell belongs to.
			/// </summary>
			public ListViewItem Owner { get; private set; }

			public object Value { get; set; }

			public int ImageIndex { get; set; }

			/// <summary>
			/// The column the cell is shown in, or -1.
			/// </summary>
			public int Column { get; private set; }
		}
	}
}
