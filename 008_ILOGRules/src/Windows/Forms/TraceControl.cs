using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A read-only text box that shows trace messages while <see cref="TraceEnabled"/> is set.
	/// </summary>
	public class TraceControl : UserControl
	{
		private readonly TextBox _textBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
		private bool _traceEnabled = true;

		public TraceControl()
		{
			Controls.Add(_textBox);
		}

		public TextBox TextBox
		{
			get { return _textBox; }
		}

		/// <summary>
		/// Whether messages are shown; the control is visible only while they are.
		/// </summary>
		public bool TraceEnabled
		{
			get { return _traceEnabled; }
			set
			{
				_traceEnabled = value;
				Visible = value;
			}
		}
	}
}
