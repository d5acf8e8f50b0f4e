using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ILOG.Rules.VisualStudio.Project
{
	/// <summary>
	/// Chooses a strong-name key file.
	/// </summary>
	public class SnkFileNameEditor : FileNameEditor
	{
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			base.InitializeDialog(openFileDialog);
			// Set after the base call so this filter replaces the one the base sets.
			openFileDialog.Filter = "Strong name key files (*.snk)|*.snk|All files (*.*)|*.*";
		}
	}
}
