/*
 * Overrides a single resource lookup so that the month calendar's title background uses the add-in
 * theme's task panel gradient end color. Every other resource name falls through to the base
 * editor context.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ILOG.Rules;
using ILOG.Rules.ComponentModel.Design;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Office.Common.Forms.Design
{
    public abstract class RsoEditorContext : GenericEditorContext
    {
        protected RsoEditorContext(IWin32Window editorHost, UITypeEditor typeEditor, TypeConverter typeConverter, ITypeDescriptorContext context)
			: base(editorHost, typeEditor, typeConverter, context)
		{ }

		public override object GetEditorResource(string name)
		{
			if (name == "MonthCalendar#TitleBackColor")
				return RsoUITheme.TaskPanelGradientEnd;
			else
				return base.GetEditorResource(name);
		}

    }
}
