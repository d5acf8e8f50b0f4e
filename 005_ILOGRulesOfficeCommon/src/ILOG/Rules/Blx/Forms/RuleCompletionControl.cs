using System;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// The content of a <see cref="RuleCompletionMenu"/>: the predictions and a tool strip to
	/// switch the view mode, open the vocabulary and make the menu resizable.
	/// </summary>
	public class RuleCompletionControl : UserControl
	{
		#region Fields

		private readonly RuleCompletionMenu _menu;
		private readonly PredictionsView _predictionsView = new PredictionsView();
		private readonly ToolStrip _toolStrip = new ToolStrip();
		private readonly ToolStripButton _hierarchicalButton = new ToolStripButton("Hierarchical");
		private readonly ToolStripButton _vocabularyButton = new ToolStripButton("Vocabulary");
		private readonly ToolStripButton _resizeToggleButton = new ToolStripButton("Resizable");
		private Color _borderColor = SystemColors.ControlDark;

		#endregion

		#region Constructors

		internal RuleCompletionControl(RuleCompletionMenu menu)
		{
			_menu = menu;
			Padding = new Padding(1);
			_predictionsView.BorderStyle = BorderStyle.None;
			_predictionsView.Dock = DockStyle.Fill;
			_toolStrip.Dock = DockStyle.Bottom;
			_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			_hierarchicalButton.CheckOnClick = true;
			_hierarchicalButton.CheckedChanged += delegate
			{
				_predictionsView.ViewMode = _hierarchicalButton.Checked ? PredictionsViewMode.Hierarchical : PredictionsViewMode.Flat;
			};
			_vocabularyButton.Click += delegate { _menu.OnVocabularyRequested(EventArgs.Empty); };
			_resizeToggleButton.CheckOnClick = true;
			_resizeToggleButton.Visible = false;
			_resizeToggleButton.CheckedChanged += delegate { _menu.Resizable = _resizeToggleButton.Checked; };
			_toolStrip.Items.AddRange(new ToolStripItem[] { _hierarchicalButton, _vocabularyButton, _resizeToggleButton });
			Controls.Add(_predictionsView);
			Controls.Add(_toolStrip);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The predictions listed.
		/// </summary>
		public PredictionsView PredictionsView
		{
			get { return _predictionsView; }
		}

		/// <summary>
		/// Shows the button that makes the menu resizable.
		/// </summary>
		public bool ResizeToggleButtonVisible
		{
			get { return _resizeToggleButton.Visible; }
			set { _resizeToggleButton.Visible = value; }
		}

		/// <summary>
		/// The colours of the tool strip.
		/// </summary>
		public ProfessionalColorTable ColorTable
		{
			get
			{
				ToolStripProfessionalRenderer renderer = _toolStrip.Renderer as ToolStripProfessionalRenderer;
				return renderer != null ? renderer.ColorTable : null;
			}
			set { _toolStrip.Renderer = new ToolStripProfessionalRenderer(value); }
		}

		/// <summary>
		/// The colour of the one-pixel border.
		/// </summary>
		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				_borderColor = value;
				Invalidate();
			}
		}

		#endregion

		#region Methods

		internal void UpdateResizeToggle(bool resizable)
		{
			_resizeToggleButton.Checked = resizable;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Pen pen = new Pen(_borderColor))
			{
				e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
		}

		#endregion
	}
}
