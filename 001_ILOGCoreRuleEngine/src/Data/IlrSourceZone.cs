using System.ComponentModel;
#region ILOG.CoreRuleEngine.Data.IlrSourceZone
namespace ILOG.CoreRuleEngine.Data
{	/// <summary>
	/// Contains the coordinates of a region in a source code file. In an <see cref="IlrRuleset"/>
	/// generated from a source file, this is the definition zone of a rule, function, or task. It
	/// associates a rule, function, or task with the source file that defines it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrSourceZone
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int beginLine;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int beginColumn;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int endLine;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int endColumn;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int beginPosition;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int endPosition;

		/// <summary>
		/// Lines and columns are 1-based. positions[n] is the text offset where line n+1 starts.
		/// Without a positions table both offsets stay -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSourceZone(int bline, int bcol, int eline, int ecol,
					 int[] positions) {
			this.endPosition = -1;
			this.beginPosition = -1;
			this.beginLine = bline;
			this.beginColumn = bcol;
			this.endLine = eline;
			this.endColumn = ecol;
			if (positions == null)
				return;
			// Begin offset is the offset of the first character. Example: line 3 starting at
			// offset 40, column 5, gives 40 + 5 - 1 = 44.
			this.beginPosition = positions[this.beginLine-1] + this.beginColumn - 1;
			// End offset has no -1, so it points one past the end column. Example: line 3 at
			// offset 40, column 10, gives 50.
			this.endPosition = positions[this.endLine-1] + this.endColumn;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetBeginLine()
		{
			return beginLine;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetBeginColumn()
		{
			return beginColumn;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetEndLine()
		{
			return endLine;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetEndColumn()
		{
			return endColumn;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetBeginPosition()
		{
			return this.beginPosition;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetEndPosition()
		{
			return this.endPosition;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString() {
			return "[BL=" + this.beginLine + " BC=" + this.beginColumn + 
				" EL=" + this.endLine +  " EC=" + this.endColumn + 
				" BP=" + this.beginPosition + " EP=" + this.endPosition + "]";
		}
	}
}
#endregion
