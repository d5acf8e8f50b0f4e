using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ILOG.Rules.Model.Forms.Design
{
	/// <summary>
	/// Edits a rule's package name with a drop-down list of the packages of the rule's model.
	/// </summary>
	public class RulePackageEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			RuleModelElement element = context == null ? null : context.Instance as RuleModelElement;
			// Without the editor service, or a rule that has a model, the value comes back
			// unchanged.
			if (service == null || element == null || element.Model == null)
				return value;
			ListBox list = new ListBox { BorderStyle = BorderStyle.None };
			AddPackages(list, element.Model);
			// A value that names no listed package leaves nothing selected.
			list.SelectedItem = value;
			// A click ends the choice by closing the drop-down.
			list.Click += delegate { service.CloseDropDown(); };
			service.DropDownControl(list);
			// Closing with nothing selected keeps the old value.
			return list.SelectedItem ?? value;
		}

		/// <summary>
		/// Depth-first, each package before its subpackages. The model's root package itself is not
		/// listed.
		/// </summary>
		private static void AddPackages(ListBox list, RulePackage package)
		{
			foreach (RulePackage child in package.Packages)
			{
				list.Items.Add(child.FullName);
				AddPackages(list, child);
			}
		}
	}
}
