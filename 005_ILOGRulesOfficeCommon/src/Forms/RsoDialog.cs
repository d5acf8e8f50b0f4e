using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Common.Forms
{
	/// <summary>
	/// Custom dialog for the office add-ins
	/// </summary>
	public class RsoDialog : DialogForm
	{
		/// <summary>
		/// Null when the parameterless constructor is used; help is then never shown.
		/// </summary>
		private RsoAddIn _addIn;

		/// <summary>
		/// Creates an instance of RsoDialog.
		/// </summary>
		public RsoDialog() : this(null, true) { }

		public RsoDialog(RsoAddIn addIn, bool defineAcceptButton)
			: base(defineAcceptButton)
		{
			_addIn = addIn;
			InitializeComponent();
		}

		/// <summary>
		/// Gets the add-in this dialog is part of.
		/// </summary>
		public RsoAddIn AddIn
		{
			get { return _addIn; }
		}

		/// <summary>
		/// Property to override in subclasses to provide help context to the dialog. If specified, a help button will automatically be
		/// displayed.
		/// </summary>
		protected virtual string HelpKeyword
		{
			get { return null; }
		}

		/// <summary>
		/// Called when F1 is pressed. Default behaviour is to call ShowHelp on the add-in's help
		/// with the <see cref="HelpKeyword"/>.
		/// </summary>
		protected override bool OnHelpRequested()
		{
			// Returns false when there is no add-in or no keyword, so F1 is not treated as
			// handled.
			if (_addIn != null)
			{
				string topicId = HelpKeyword;
				if (topicId != null)
				{
					_addIn.Help.ShowHelp(topicId);
					return true;
				}
			}
			return false;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Theme values and the help button are set before base.OnLoad runs.
			BackColor = RsoUITheme.DialogBackground;
			Font = RsoUITheme.DialogFont;
			// The help button appears only when a subclass supplies a keyword.
			ShowHelpButton = HelpKeyword != null;
			base.OnLoad(e);
		}

		#region Windows Form Designer generated code

		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			SuspendLayout();
			// 
			// RsoDialog
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(314, 212);
			Name = "RsoDialog";
			ResumeLayout(false);
		}

		#endregion
	}
}
