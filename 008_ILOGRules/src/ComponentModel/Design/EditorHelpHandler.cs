using System.Windows.Forms;

namespace ILOG.Rules.ComponentModel.Design
{
	/// <summary>
	/// Routes a form's help request (F1, help button) to an editor context.
	/// </summary>
	public class EditorHelpHandler
	{
		private readonly IEditorContext _context;

		public EditorHelpHandler(IEditorContext context)
		{
			_context = context;
		}

		public void OnHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if (_context != null)
			{
				_context.RequestHelp();
				hlpevent.Handled = true;
			}
		}
	}
}
