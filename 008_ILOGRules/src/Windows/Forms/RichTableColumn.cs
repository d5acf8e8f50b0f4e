using ILOG.Views.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A text column of a <see cref="RichTreeTable"/>.
	/// </summary>
	public class RichTableColumn : TableColumn
	{
		public RichTableColumn()
		{
		}

		public RichTableColumn(string headerText, string mappingName)
			: base(headerText, mappingName)
		{
		}
	}
}
