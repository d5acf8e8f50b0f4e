using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ILOG.Rules.Model.Forms.Design
{
	/// <summary>
	/// Edits a date with its time of day, in a drop-down date and time picker.
	/// </summary>
	public class FullDateTimeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// With no editor service there is no drop-down, and the value comes back unchanged.
			if (service == null)
				return value;
			DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
			DateTimePicker picker = new DateTimePicker
			{
				Format = DateTimePickerFormat.Custom,
				CustomFormat = format.ShortDatePattern + " " + format.LongTimePattern,
				Value = value is DateTime && (DateTime)value >= DateTimePicker.MinimumDateTime ? (DateTime)value : DateTime.Now
			};
			service.DropDownControl(picker);
			// Closing without a change still returns the picker's value, so a non-date value
			// becomes the current time.
			return picker.Value;
		}
	}
}
