using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ILOG.Rules.VisualStudio.Project
{
	/// <summary>
	/// Edits a build event command line in a multi-line box.
	/// </summary>
	public class BuildEventsCommandLineTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			// Without the editor service there is no drop-down to show, so the value comes back
			// unchanged.
			if (edSvc == null)
			{
				return value;
			}
			TextBox box = new TextBox();
			box.Multiline = true;
			box.AcceptsReturn = true;
			box.ScrollBars = ScrollBars.Both;
			box.Height = 120;
			// A value that is not a string shows as an empty box, and the edit then returns a
			// string.
			box.Text = value as string;
			// This blocks until the drop-down closes, so the text read below is the edited one.
			edSvc.DropDownControl(box);
			return box.Text;
		}
	}
}
