using System;
using System.Collections;
using System.Windows.Forms;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// The pop-up window listing the completions of a rule text; it is shown without taking the
	/// focus from the text it completes.
	/// </summary>
	public class RuleCompletionMenu : Form
	{
		#region Fields

		private readonly RuleCompletionControl _completionControl;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates the menu, resizable with the mouse or not.
		/// </summary>
		public RuleCompletionMenu(bool resizable)
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			_completionControl = new RuleCompletionControl(this);
			_completionControl.Dock = DockStyle.Fill;
			Controls.Add(_completionControl);
			Resizable = resizable;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Occurs when the user asks for the vocabulary.
		/// </summary>
		public event EventHandler VocabularyRequested;

		/// <summary>
		/// The content of the menu.
		/// </summary>
		public RuleCompletionControl CompletionControl
		{
			get { return _completionControl; }
		}

		/// <summary>
		/// The predictions listed.
		/// </summary>
		public PredictionsView PredictionsView
		{
			get { return _completionControl.PredictionsView; }
		}

		/// <summary>
		/// Whether the menu has a sizing border.
		/// </summary>
		public bool Resizable
		{
			get { return FormBorderStyle == FormBorderStyle.SizableToolWindow; }
			set
			{
				FormBorderStyle = value ? FormBorderStyle.SizableToolWindow : FormBorderStyle.None;
				_completionControl.UpdateResizeToggle(value);
			}
		}

		/// <summary>
		/// The window handle of the menu.
		/// </summary>
		public IntPtr WindowHandle
		{
			get { return Handle; }
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Lists the predictions whose proposal starts with <paramref name="prefix"/>.
		/// </summary>
		public void FillMenu(IEnumerable predictions, string prefix)
		{
			PredictionsView.Fill(predictions, prefix);
		}

		/// <summary>
		/// Shows the menu over the window of <paramref name="ownerHandle"/>, leaving it active.
		/// </summary>
		public void ShowNoActivate(IntPtr ownerHandle)
		{
			Control owner = Control.FromHandle(ownerHandle);
			Form ownerForm = owner != null ? owner.FindForm() : null;
			if (ownerForm != null && ownerForm != this)
				Owner = ownerForm;
			Show();
		}

		internal void OnVocabularyRequested(EventArgs e)
		{
			if (VocabularyRequested != null)
				VocabularyRequested(this, e);
		}

		#endregion
	}
}
