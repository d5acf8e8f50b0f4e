using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A further check of a control's text: returns the error message, or null if the text is valid.
	/// </summary>
	public delegate string TextControlValidateHandler(TextControlValidator validator, Control control, string text);
}
