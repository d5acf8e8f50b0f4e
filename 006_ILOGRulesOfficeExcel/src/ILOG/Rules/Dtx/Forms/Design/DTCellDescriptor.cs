using System.ComponentModel;

namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// A body cell of a decision-table view: a row and a column over all columns.
	/// </summary>
	public abstract class DTCellDescriptor : DTableComponent
	{
		protected DTCellDescriptor(IDTable table, int row, int column)
		{
			Table = table;
			Row = row;
			Column = column;
		}

		[Browsable(false)]
		public IDTable Table { get; private set; }

		[Browsable(false)]
		public int Row { get; private set; }

		[Browsable(false)]
		public int Column { get; private set; }

		/// <summary>
		/// The condition or action of the cell; null for an empty action cell.
		/// </summary>
		protected abstract DTExpressionInstanceHolder Holder { get; }

		public string Comment
		{
			get { return Holder == null ? null : Holder.Comment; }
			set
			{
				if (Holder != null)
				{
					Holder.Comment = value;
				}
			}
		}

		public override string GetComponentName()
		{
			return Holder == null ? string.Empty : DTUtilities.GetElementPath(Holder);
		}
	}
}
