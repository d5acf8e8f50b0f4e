namespace ILOG.Rules.Dtx.Commands
{
	/// <summary>
	/// A rectangle of cells of a decision-table view: rows, columns and, in the first and last
	/// columns, argument sub-columns (-1 when none is selected).
	/// </summary>
	public abstract class DTSelectionDescriptor
	{
		protected int _endSubColumnIndex;

		protected DTSelectionDescriptor() : this(-1, -1, -1, -1, -1, -1)
		{
		}

		protected DTSelectionDescriptor(int row0, int row1, int col0, int col1, int subCol0, int subCol1)
		{
			StartRow = row0;
			EndRow = row1;
			StartColumn = col0;
			EndColumn = col1;
			StartSubColumn = subCol0;
			_endSubColumnIndex = subCol1;
		}

		public int StartRow { get; private set; }

		public int EndRow { get; private set; }

		public int StartColumn { get; private set; }

		public int EndColumn { get; private set; }

		public int StartSubColumn { get; private set; }

		public int EndSubColumn
		{
			get { return _endSubColumnIndex; }
		}

		public bool IsFullColumnSelected { get; set; }

		/// <summary>
		/// The last selected sub-column, worked out by the view when none is stored.
		/// </summary>
		public abstract int RealEndSubColumn { get; }
	}
}
