/*
 * Shows a small, non-interactive ruleflow diagram styled by a given theme, under a caption label.
 * SetRuleflowTheme registers the theme as the diagram's theme service and rebuilds the sample
 * content. It also subscribes to the theme's ThemeChanged event, so later edits to that theme
 * restyle and repaint the preview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Windows.Forms;
using ILOG.J2CsMapping.Util;
using ILOG.Rules.Rfx.Forms;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow
{
	internal class RuleflowThemePreviewControl : UserControl
	{
		RsoRuleflowEditor _diagram;
		RuleflowTheme _theme;

		private IContainer components;
		private Label _themeNameLabel;
		private Panel _centerPanel;

		/// <summary>
		/// Scroll bars are hidden and the editor is disabled, so the preview cannot be scrolled or
		/// edited. The margins keep the nodes off the panel edges.
		/// </summary>
		public RuleflowThemePreviewControl()
		{
			InitializeComponent();

            _diagram = new RsoRuleflowEditor();
			_diagram.TaskInactiveIconsVisible = false;
            _diagram.DesignerView.VScrollBar = ScrollBarVisibility.Never;
            _diagram.DesignerView.HScrollBar = ScrollBarVisibility.Never;
            _diagram.DesignerView.ContentMargins = new Margins(8, 8, 8, 8);

            _diagram.Enabled = false;
			_diagram.Dock = DockStyle.Fill;

			_centerPanel.Controls.Add(_diagram);
		}

		/// <summary>
		/// Forwards Text to the caption label so the designer can set and localise it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(true)]
		[Browsable(true)]
		public override string Text
		{
			get
			{
				return _themeNameLabel.Text;
			}
			set
			{
				_themeNameLabel.Text = value;
			}
		}

		/// <summary>
		/// Can be called repeatedly. Each call replaces the theme service and rebuilds the content,
		/// so the nodes are styled by the new theme.
		/// </summary>
		internal void SetRuleflowTheme(RuleflowTheme theme)
		{
		    // Create content
			_diagram.ServiceContainer.RemoveService(typeof(IRuleflowThemeService));
			// The old registration is removed first so that this add does not collide with it.
			_diagram.ServiceContainer.AddService(typeof(IRuleflowThemeService), theme);
            _diagram.Content.Objects.Clear();

            TaskNode task;

            task = new RuleTaskNode();
            // The prefix doubles as the label, so each sample node shows a name for its type.
            task.Identifier = task.IdentifierPrefix;
			_diagram.AddGraphicObject(task);

            task = new ActionTaskNode();
            task.Identifier = task.IdentifierPrefix;
			_diagram.AddGraphicObject(task);

            task = new SubflowTaskNode();
            task.Identifier = task.IdentifierPrefix;
			_diagram.AddGraphicObject(task);

			_diagram.PerformGraphLayout(false, false);

			// Resets any zoom or pan before the diagram is centred, so repeated calls place the
			// nodes the same way.
			_diagram.DesignerView.Transform = Transform.Identity;
			_diagram.AlignDiagram(System.Windows.Forms.VisualStyles.HorizontalAlign.Center, System.Windows.Forms.VisualStyles.VerticalAlignment.Center);

			// The handler on the previous theme is removed so only the current theme refreshes
			// the preview.
			if (_theme != null)
			{
				_theme.ThemeChanged -= OnThemeChanged;
			}
			_theme = theme;
			theme.ThemeChanged += OnThemeChanged;
		}

		/// <summary>
		/// Each element must implement IRuleflowElement, or the foreach cast throws. Styles are
		/// recomputed from the theme before the repaint.
		/// </summary>
		private void OnThemeChanged(object sender, EventArgs e)
		{
			foreach (IRuleflowElement element in _diagram.Elements)
			{
				element.UpdateStyles();
			}
			_diagram.Refresh();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Unsubscribing stops the theme's event from keeping this disposed control alive or
			// calling into it.
			if (disposing && _theme != null)
			{
				_theme.ThemeChanged -= OnThemeChanged;
				_theme = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this._themeNameLabel = new Label();
			this._centerPanel = new Panel();
			this.SuspendLayout();
			//
			// _themeNameLabel
			//
			this._themeNameLabel.Dock = DockStyle.Top;
			this._themeNameLabel.Location = new Point(0, 0);
			this._themeNameLabel.Name = "_themeNameLabel";
			this._themeNameLabel.Size = new Size(358, 16);
			this._themeNameLabel.TabIndex = 0;
			this._themeNameLabel.TextAlign = ContentAlignment.BottomLeft;
			//
			// _centerPanel
			//
			this._centerPanel.Dock = DockStyle.Fill;
			this._centerPanel.Location = new Point(0, 16);
			this._centerPanel.Name = "_centerPanel";
			this._centerPanel.Padding = new Padding(8, 0, 8, 0);
			this._centerPanel.Size = new Size(358, 103);
			this._centerPanel.TabIndex = 1;
			//
			// RuleflowThemePreviewControl
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this._centerPanel);
			this.Controls.Add(this._themeNameLabel);
			this.Name = "RuleflowThemePreviewControl";
			this.Size = new Size(358, 119);
			this.ResumeLayout(false);
		}
	}
}
