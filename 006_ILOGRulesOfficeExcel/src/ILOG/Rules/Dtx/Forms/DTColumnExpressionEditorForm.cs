using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Dtx.Forms.Design;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// A dialog to edit the expression of a column.
	/// </summary>
	public class DTColumnExpressionEditorForm : Form
	{
		private readonly TextBox _expression = new TextBox();

		public DTColumnExpressionEditorForm(DTColumnExpressionDescriptor descriptor)
		{
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			ClientSize = new Size(420, 160);
			_expression.Multiline = true;
			_expression.ScrollBars = ScrollBars.Vertical;
			// An 8-pixel margin in a 420 by 160 client area: 8 + 404 + 8 = 420 across.
			_expression.SetBounds(8, 8, 404, 110);
			// Anchored on all sides, the box grows with the form while the buttons keep to the
			// bottom right.
			_expression.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_expression.Text = descriptor.ExpressionText;
			// The buttons end at 126 + 24 = 150, leaving 10 pixels below. Cancel ends at 337 + 75
			// = 412, leaving the 8-pixel margin.
			ok.SetBounds(256, 126, 75, 24);
			cancel.SetBounds(337, 126, 75, 24);
			Controls.AddRange(new Control[] { _expression, ok, cancel });
			// AcceptsReturn stays false, so Enter in the multiline box presses OK instead of
			// adding a line.
			AcceptButton = ok;
			CancelButton = cancel;
			HelpButton = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		public string ExpressionText
		{
			// This holds the edited text even after Cancel; callers must check DialogResult.
			get { return _expression.Text; }
		}
	}
}
