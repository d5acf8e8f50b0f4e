#pragma warning disable 1591

#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Forms;

#endregion

namespace ILOG.Rules.Office.Word.Forms
{
	/// <summary>
	/// Represents the parent object for the Pane for Word .
	/// </summary>
	public class RuleDocPaneHost : UserControl
	{
		
		private Control _control;
		private System.ComponentModel.IContainer components;

        private Orientation _orientation = Orientation.Vertical;

		public RuleDocPaneHost() {
			InitializeComponent();
		}


		/// <summary>
		/// This method allows to change the back color and the fore color after the host is created.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Theme colours are applied at load rather than in the constructor, then kept current
			// through the static ThemeChanged event.
			BackColor = RsoUITheme.PaneBackground;
			ForeColor = RsoUITheme.PaneForeground;

		    // The handler lives on a static event, so it keeps this host alive until Dispose
		    // detaches it.
		    RsoUITheme.ThemeChanged += OnThemeChanged;
		}

		private void OnThemeChanged(object sender, EventArgs e)
		{
			BackColor = RsoUITheme.PaneBackground;
			ForeColor = RsoUITheme.PaneForeground;
			// Only hosted controls that implement IRsoPaneControl are told to refresh their own
			// colours; other controls only inherit the host's.
			IRsoPaneControl paneControl = _control as IRsoPaneControl;
			if (paneControl != null)
				paneControl.UpdateColorScheme();
		}
			
		/// <summary>
		/// Sets the control contained in the host.
		/// </summary>
		public Control Control
		{
			get
			{
				return _control;
			}
			set
			{
				// The previous control is taken out of Controls before the new one goes in, so the
				// host holds at most one child.
				if (_control != null)
					Controls.Remove(_control);
				_control = value;
				if (_control != null)
				{
					Controls.Add(value);
					// A newly set control gets the current orientation straight away, since
					// SetOrientation may have run before it was attached.
					UpdateControlOrientation();
				}
				PerformLayout();
			}
		}

        /// <summary>
        /// Sets the orientation of the control contained in the host.
        /// </summary>
        public void SetOrientation(Orientation orientation)
        {
            // Setting the same orientation again does nothing, so the hosted control is not
            // notified without a change.
            if (_orientation != orientation)
            {
                _orientation = orientation;
                UpdateControlOrientation();
            }
        }

        private void UpdateControlOrientation()
        {
            IRsoPaneControl paneControl = _control as IRsoPaneControl;
            if (paneControl != null)
                paneControl.SetOrientation(_orientation);
        }

        /// <summary>
		/// Release the unmanaged resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// Detaching from the static theme event lets the host be collected after disposal.
				RsoUITheme.ThemeChanged -= OnThemeChanged;
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			// 
			// RuleDocPaneHost
			// 
			this.SuspendLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

#pragma warning restore 1591
