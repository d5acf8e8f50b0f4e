using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Blx.Forms;
using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// A formula bar for the cells of a decision table: cancel and validate buttons, a rule
	/// editor, and a button that expands the bar to several lines or collapses it to one.
	/// Enter validates the edition, Escape cancels it.
	/// </summary>
	public class DTEditBar : UserControl
	{
		// Images: cancel (hot, normal), validate (hot, normal), spare, expand when expanded (hot,
		// normal), when collapsed (hot, normal), the bar's own bitmap (last).
		private const int ImageCount = 10;

		private readonly ToolStrip _toolStrip = new ToolStrip();
		private readonly ToolStripButton _cancelButton = new ToolStripButton();
		private readonly ToolStripButton _validateButton = new ToolStripButton();
		private readonly ToolStripButton _expandButton = new ToolStripButton();
		private readonly ToolStripControlHost _host;
		private readonly EditBarRuleEditor _ruleEditor;
		private string _originalText = string.Empty;
		private bool _isHeaderCell;
		private bool _editing;
		private bool _collapsed = true;
		private int _expandedHeight = 42;
		private int _minHeight = 21;

		public event EventHandler EditionValidated;

		public event EventHandler ExpandButtonClick;

		public DTEditBar()
		{
			_toolStrip.ImageList = new ImageList();
			for (int i = 0; i < ImageCount; i++)
			{
				_toolStrip.ImageList.Images.Add(new Bitmap(16, 16));
			}
			_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			_toolStrip.Dock = DockStyle.Fill;
			_toolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
			_ruleEditor = CreateRuleEditor();
			_ruleEditor.TextChanged += delegate { _editing = !_ruleEditor.ReadOnly; };
			_ruleEditor.KeyDown += OnRuleEditorKeyDown;
			_host = new ToolStripControlHost(_ruleEditor) { AutoSize = false, Margin = Padding.Empty };
			_cancelButton.ImageIndex = 1;
			_validateButton.ImageIndex = 3;
			_expandButton.ImageIndex = 8;
			_expandButton.Alignment = ToolStripItemAlignment.Right;
			foreach (ToolStripItem item in new ToolStripItem[] { _cancelButton, _validateButton, _expandButton })
			{
				item.MouseEnter += OnToolStripMouseEnter;
				item.MouseLeave += OnToolStripMouseLeave;
			}
			_cancelButton.Click += delegate { CancelEdition(); };
			_validateButton.Click += delegate { ValidateEdition(); };
			_expandButton.Click += OnExpandButtonClick;
			_toolStrip.Items.AddRange(new ToolStripItem[] { _cancelButton, _validateButton, _host, _expandButton });
			Controls.Add(_toolStrip);
			Load += OnLoaded;
		}

		protected virtual EditBarRuleEditor CreateRuleEditor()
		{
			return new EditBarRuleEditor();
		}

		/// <summary>
		/// Applies the collapsed or expanded height once the bar is shown.
		/// </summary>
		protected virtual void OnLoaded(object sender, EventArgs e)
		{
			Collapsed = _collapsed;
		}

		protected virtual void OnToolStripMouseEnter(object sender, EventArgs e)
		{
			if (sender == _cancelButton || sender == _validateButton)
			{
				((ToolStripItem)sender).ImageIndex--;
			}
		}

		protected virtual void OnToolStripMouseLeave(object sender, EventArgs e)
		{
			if (sender == _cancelButton || sender == _validateButton)
			{
				((ToolStripItem)sender).ImageIndex = sender == _cancelButton ? 1 : 3;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			int width = _toolStrip.DisplayRectangle.Width - _toolStrip.Padding.Horizontal;
			foreach (ToolStripItem item in _toolStrip.Items)
			{
				if (item != _host)
					width -= item.Width + item.Margin.Horizontal;
			}
			_host.Size = new Size(Math.Max(20, width), Math.Max(16, Height - 4));
		}

		public EditBarRuleEditor RuleEditor
		{
			get { return _ruleEditor; }
		}

		[Browsable(false)]
		public ToolStrip ToolStrip
		{
			get { return _toolStrip; }
		}

		[Browsable(false)]
		public ToolStripButton CancelButton
		{
			get { return _cancelButton; }
		}

		[Browsable(false)]
		public ToolStripButton ExpandButton
		{
			get { return _expandButton; }
		}

		/// <summary>
		/// The index of the item hosting the rule editor in the tool strip.
		/// </summary>
		[Browsable(false)]
		public int ControlHostItemIndex
		{
			get { return _toolStrip.Items.IndexOf(_host); }
		}

		/// <summary>
		/// How the buttons show while the selected cell cannot be edited.
		/// </summary>
		public DisableDisplayType DisableBitmap { get; set; }

		public int MinHeight
		{
			get { return _minHeight; }
			set { _minHeight = value; }
		}

		public int ExpandedHeight
		{
			get { return _expandedHeight; }
			set { _expandedHeight = value; }
		}

		/// <summary>
		/// Whether the bar shows one line (MinHeight) or several (ExpandedHeight).
		/// </summary>
		public bool Collapsed
		{
			get { return _collapsed; }
			set
			{
				_collapsed = value;
				Height = value ? _minHeight : _expandedHeight;
				_expandButton.ImageIndex = value ? 8 : 6;
			}
		}

		/// <summary>
		/// The text of the rule editor.
		/// </summary>
		[Browsable(false)]
		public override string Text
		{
			get { return _ruleEditor.Text; }
			set { _ruleEditor.Text = value; }
		}

		/// <summary>
		/// Whether the text was changed since the selected cell was shown.
		/// </summary>
		[Browsable(false)]
		public bool IsEditing
		{
			get { return _editing; }
		}

		/// <summary>
		/// Shows the expression of the selected cell (none: empty and read-only).
		/// </summary>
		public void SetExpression(IlrDTExpressionText expression, bool canHaveVariables, bool isHeaderCell, ExpressionDefinition definition, string[] categories, bool isLocked = false)
		{
			_isHeaderCell = isHeaderCell;
			_originalText = expression == null ? string.Empty : expression.GetExpressionText() ?? string.Empty;
			_ruleEditor.ReadOnly = expression == null || isLocked;
			_ruleEditor.Text = _originalText;
			_editing = false;
			bool enabled = !_ruleEditor.ReadOnly;
			foreach (ToolStripItem item in new ToolStripItem[] { _cancelButton, _validateButton })
			{
				item.Enabled = enabled;
				item.Visible = enabled || DisableBitmap == DisableDisplayType.Grayed;
			}
		}

		/// <summary>
		/// False when the edited text cannot be given to the cell: a column's expression cannot
		/// be empty.
		/// </summary>
		public bool CanValidateEdition()
		{
			return !_editing || !_isHeaderCell || _ruleEditor.Text.Trim().Length > 0;
		}

		/// <summary>
		/// Ends the edition, giving the text to the cell.
		/// </summary>
		public void ValidateEdition()
		{
			if (!_editing || !CanValidateEdition())
			{
				return;
			}
			_editing = false;
			_originalText = _ruleEditor.Text;
			EditionValidated?.Invoke(this, EventArgs.Empty);
		}

		private void CancelEdition()
		{
			_ruleEditor.Text = _originalText;
			_editing = false;
		}

		private void OnRuleEditorKeyDown(object sender, KeyEventArgs e)
		{
			if (_ruleEditor.PredictionsViewVisible)
			{
				return;
			}
			if (e.KeyCode == Keys.Enter && !e.Shift)
			{
				e.SuppressKeyPress = true;
				ValidateEdition();
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.SuppressKeyPress = true;
				CancelEdition();
			}
		}

		private void OnExpandButtonClick(object sender, EventArgs e)
		{
			Collapsed = !Collapsed;
			ExpandButtonClick?.Invoke(this, e);
		}
	}
}
