/*
 * Shows a dialog for editing a document's ruleflow theme next to a live preview, with the stored
 * theme left as it is. On load the dialog reads the document's stored theme and makes an editable
 * clone. The scheme, per-task colour index and gradient pickers then write each hover or choice
 * into that clone, which the second preview redraws. Per-node-type colour indexes live in a
 * dictionary shared by all handlers and keyed by node class name. Callers read ModifiedTheme and
 * UpdateExistingDiagrams after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using ILOG.Diagrammer;
using ILOG.Diagrammer.Windows.Forms;

using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Windows.Forms;
using ThemeColorScheme = Microsoft.Office.Core.ThemeColorScheme;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow
{
	/// <summary>
	/// A dialog that edits a cloned theme. Its results are read from ModifiedTheme and
	/// UpdateExistingDiagrams; nothing is written back to the document here.
	/// </summary>
	internal class RuleflowThemeDialog : RsoDialog
	{
		private readonly RuleDocumentManager _documentManager;
		private RuleflowTheme _currentTheme;
		private RuleflowTheme _modifiedTheme;
		/// <summary>
		/// Working copy of the per-node colour indexes, keyed by node class name such as
		/// "RuleTaskNode". It is passed whole to SetColorScheme on every change.
		/// </summary>
		private IDictionary<string, ColorSchemeIndex> _colorIndexes;
		/// <summary>
		/// Set while UpdateColorIndexPickers assigns picker values, so the colour index handlers
		/// ignore any events those assignments raise and do not write them back into _colorIndexes.
		/// </summary>
		private bool _updatingColorIndexPickers;

		/// <summary>
		/// With no document manager, Initialize returns early, so ModifiedTheme stays null.
		/// </summary>
		public RuleflowThemeDialog()
			: this(null)
		{
		}

		public RuleflowThemeDialog(RuleDocumentManager documentManager)
		{
			_documentManager = documentManager;
			InitializeComponent();

			colorsPanel.BorderColor = VisualStyleInformation.TextControlBorder;
		}

		/// <summary>
		/// Comes from the checkbox, which the designer code checks by default.
		/// </summary>
		public bool UpdateExistingDiagrams
		{
			get
			{
				return _updateRuleflowDiagramsCheckBox.Checked;
			}
		}

		protected RuleDocumentManager DocumentManager
		{
			get
			{
				return _documentManager;
			}
		}

		#region --- Implementation ---

		/// <summary>
		/// Must run before any picker event, because every handler dereferences _modifiedTheme and
		/// _colorIndexes. The stored theme is cloned so that hovering and selecting change only the
		/// copy shown in the second preview.
		/// </summary>
		private void Initialize()
		{
			var documentManager = DocumentManager;
			if (documentManager == null)
				return;

			var colors = documentManager.Document.DocumentTheme.ThemeColorScheme;

			_currentTheme = documentManager.DocumentStore.RuleflowTheme;
			_modifiedTheme = (RuleflowTheme)_currentTheme.Clone();

			_currentThemePreview.SetRuleflowTheme(_currentTheme);
			_modifiedThemePreview.SetRuleflowTheme(_modifiedTheme);

			// The colour indexes are copied rather than shared, so edits made through the pickers
			// never reach the current theme's own collection.
			_colorIndexes = new SortedList<string, ColorSchemeIndex>();
			foreach (var kp in _currentTheme.ColorIndexes)
			{
				_colorIndexes.Add(kp.Key, kp.Value);
			}

			var currentSchemeColors = new ColorScheme(WordAddInMessages.GetString("RF.Theme.Current"), _currentTheme.ColorScheme);
			var documentSchemeColors = ColorScheme.FromOfficeColorScheme(WordAddInMessages.GetString("RF.Theme.Document"), colors);
			// The current theme's scheme and the document's scheme form the first group. The
			// Office theme files form the second group.
			var schemes = new[] { currentSchemeColors, documentSchemeColors };
			var loadOfficeSchemes = LoadOfficeColorSchemes();
			_colorSchemePicker.SetColorSchemes(new IEnumerable<ColorScheme>[] { schemes, loadOfficeSchemes });
			UpdateColorIndexPickers();

			_gradientStylePicker.SelectedGradientStyle = _currentTheme.GradientStyle;
		}

		/// <summary>
		/// Points each task picker at the selected scheme and shows its stored index. The
		/// dictionary indexer throws if the current theme has no entry for any of the three node
		/// class names. The Tag holds the key that the colour index handlers later read back.
		/// </summary>
		private void UpdateColorIndexPickers()
		{
			var colorScheme = _colorSchemePicker.SelectedScheme;
			try
			{
				_updatingColorIndexPickers = true;

				var className = typeof(RuleTaskNode).Name;
				_ruleTaskColorIndexPicker.ColorScheme = colorScheme;
				_ruleTaskColorIndexPicker.SelectedColorIndex = _colorIndexes[className];
				_ruleTaskColorIndexPicker.Tag = className;

				className = typeof(ActionTaskNode).Name;
				_actionTaskColorIndexPicker.ColorScheme = colorScheme;
				_actionTaskColorIndexPicker.SelectedColorIndex = _colorIndexes[className];
				_actionTaskColorIndexPicker.Tag = className;

				className = typeof(SubflowTaskNode).Name;
				_flowTaskColorIndexPicker.ColorScheme = colorScheme;
				_flowTaskColorIndexPicker.SelectedColorIndex = _colorIndexes[className];
				_flowTaskColorIndexPicker.Tag = className;
			}
			finally
			{
				_updatingColorIndexPickers = false;
			}
		}

		/// <summary>
		/// A lazy iterator: the folder is only read when the picker enumerates the sequence. It
		/// yields one scheme per *.xml file and nothing if the folder does not exist.
		/// </summary>
		private static IEnumerable<ColorScheme> LoadOfficeColorSchemes()
		{
			string docThemesDir = WordUtilities.GetDocumentThemesFolder();
			if (Directory.Exists(docThemesDir))
			{
				var xmls = Directory.GetFiles(docThemesDir, "*.xml");
				foreach (var name in xmls)
				{
					yield return ColorScheme.LoadOfficeSchemeColors(name);
				}
			}
		}

		#endregion

		#region --- Base component overrides ---

		/// <summary>
		/// Initialize runs here rather than in the constructor, after the form is created. All five
		/// pickers share one PickerColors instance.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			Initialize();

			var pickerColors = new PickerColors();
			_colorSchemePicker.TootStripColorTable = pickerColors;
			_ruleTaskColorIndexPicker.TootStripColorTable = pickerColors;
			_actionTaskColorIndexPicker.TootStripColorTable = pickerColors;
			_flowTaskColorIndexPicker.TootStripColorTable = pickerColors;
			_gradientStylePicker.TootStripColorTable = pickerColors;

			_currentThemePreview.Font = new Font(_currentThemePreview.Font, FontStyle.Bold);
			_modifiedThemePreview.Font = new Font(_modifiedThemePreview.Font, FontStyle.Bold);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region --- Theme properties ---

		/// <summary>
		/// The setter only rejects null; it stores nothing.
		/// </summary>
		public RuleflowTheme CurrentTheme
		{
			set
			{
				if (value == null)
					throw new ArgumentNullException();
			}
		}

		/// <summary>
		/// Null when there was no document manager to initialise from.
		/// </summary>
		public RuleflowTheme ModifiedTheme
		{
			get
			{
				return _modifiedTheme;
			}
		}

		#endregion

		#region --- UI event handlers ---

		/// <summary>
		/// When nothing is highlighted, for example after the pointer leaves the list, this falls
		/// back to the selected scheme so the preview returns to the committed choice.
		/// </summary>
		private void OnSchemeHighlighted(object sender, EventArgs e)
		{
			var colorScheme = _colorSchemePicker.HighlightedScheme ?? _colorSchemePicker.SelectedScheme;
			_modifiedTheme.SetColorScheme(colorScheme, this._colorIndexes);
			UpdateColorIndexPickers();
		}

		private void OnSchemeSelected(object sender, EventArgs e)
		{
			_modifiedTheme.SetColorScheme(_colorSchemePicker.SelectedScheme, _colorIndexes);
			UpdateColorIndexPickers();
		}

		/// <summary>
		/// Records the chosen index under the picker's Tag key, then reapplies the whole scheme so
		/// the preview picks up the change.
		/// </summary>
		private void OnColorIndexSelected(object sender, EventArgs e)
		{
			if (_updatingColorIndexPickers)
				return;

			var picker = (ColorSchemeIndexPicker)sender;
			var className = (string)picker.Tag;

			_colorIndexes[className] = picker.SelectedColorIndex;
			_modifiedTheme.SetColorScheme(this._colorSchemePicker.SelectedScheme, this._colorIndexes);
		}

		/// <summary>
		/// ColorSchemeIndex.None means no item is under the pointer, so the entry falls back to the
		/// picker's selected index. Otherwise the hovered index is written into the dictionary, for
		/// a temporary preview.
		/// </summary>
		private void OnColorIndexHighlighted(object sender, EventArgs e)
		{
			if (_updatingColorIndexPickers)
				return;

			var picker = (ColorSchemeIndexPicker)sender;
			var className = (string)picker.Tag;
			var isNone = picker.HighlightedColorIndex == ColorSchemeIndex.None;

			_colorIndexes[className] = isNone ? picker.SelectedColorIndex : picker.HighlightedColorIndex;
			_modifiedTheme.SetColorScheme(this._colorSchemePicker.SelectedScheme, this._colorIndexes);
		}

		/// <summary>
		/// Custom is treated here as nothing highlighted, so the preview reverts to the selected
		/// gradient style.
		/// </summary>
		private void OnGradientStyleHighlighted(object sender, EventArgs e)
		{
			var isNone = _gradientStylePicker.HighlightedGradientStyle == GradientStyle.Custom;
			_modifiedTheme.GradientStyle = isNone ? _gradientStylePicker.SelectedGradientStyle : _gradientStylePicker.HighlightedGradientStyle;
		}

		private void OnGradientStyleSelected(object sender, EventArgs e)
		{
			_modifiedTheme.GradientStyle = _gradientStylePicker.SelectedGradientStyle;
		}

		#endregion

		#region --- Designer ---

		private IContainer components;
		private RuleflowThemePreviewControl _currentThemePreview;
		private RuleflowThemePreviewControl _modifiedThemePreview;
		private Panel _fillPanel;
		private ColorSchemePicker _colorSchemePicker;
		private Label colorSchemeLabel;
		private BorderPanel colorsPanel;
		private Label actionTaskLabel;
		private Label ruleTaskLabel;
		private Label flowTaskLabel;
		private ColorSchemeIndexPicker _flowTaskColorIndexPicker;
		private ColorSchemeIndexPicker _actionTaskColorIndexPicker;
		private ColorSchemeIndexPicker _ruleTaskColorIndexPicker;
		private CheckBox _updateRuleflowDiagramsCheckBox;
		private Panel gradientPanel;
		private Label gradientLabel;
		private GradientStylePicker _gradientStylePicker;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel1;

		/// <summary>
		/// Layout and text come from the resource file. The only behaviour wired here is the picker
		/// events, which are bound to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(RuleflowThemeDialog));
			this.panel1 = new Panel();
			this._updateRuleflowDiagramsCheckBox = new CheckBox();
			this._fillPanel = new Panel();
			this.gradientPanel = new Panel();
			this._gradientStylePicker = new GradientStylePicker();
			this.gradientLabel = new Label();
			this.colorsPanel = new BorderPanel();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this._flowTaskColorIndexPicker = new ColorSchemeIndexPicker();
			this._actionTaskColorIndexPicker = new ColorSchemeIndexPicker();
			this._ruleTaskColorIndexPicker = new ColorSchemeIndexPicker();
			this.actionTaskLabel = new Label();
			this.colorSchemeLabel = new Label();
			this.ruleTaskLabel = new Label();
			this._colorSchemePicker = new ColorSchemePicker();
			this.flowTaskLabel = new Label();
			this._modifiedThemePreview = new RuleflowThemePreviewControl();
			this._currentThemePreview = new RuleflowThemePreviewControl();
			this._centerPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this._fillPanel.SuspendLayout();
			this.gradientPanel.SuspendLayout();
			this.colorsPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			//
			// _centerPanel
			//
			this._centerPanel.AccessibleDescription = null;
			this._centerPanel.AccessibleName = null;
			resources.ApplyResources(this._centerPanel, "_centerPanel");
			this._centerPanel.BackgroundImage = null;
			this._centerPanel.Controls.Add(this._fillPanel);
			this._centerPanel.Font = null;
			//
			// panel1
			//
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add(this._updateRuleflowDiagramsCheckBox);
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			//
			// _updateRuleflowDiagramsCheckBox
			//
			this._updateRuleflowDiagramsCheckBox.AccessibleDescription = null;
			this._updateRuleflowDiagramsCheckBox.AccessibleName = null;
			resources.ApplyResources(this._updateRuleflowDiagramsCheckBox, "_updateRuleflowDiagramsCheckBox");
			this._updateRuleflowDiagramsCheckBox.BackgroundImage = null;
			this._updateRuleflowDiagramsCheckBox.Checked = true;
			this._updateRuleflowDiagramsCheckBox.CheckState = CheckState.Checked;
			this._updateRuleflowDiagramsCheckBox.Font = null;
			this._updateRuleflowDiagramsCheckBox.Name = "_updateRuleflowDiagramsCheckBox";
			this._updateRuleflowDiagramsCheckBox.UseVisualStyleBackColor = true;
			//
			// _fillPanel
			//
			this._fillPanel.AccessibleDescription = null;
			this._fillPanel.AccessibleName = null;
			resources.ApplyResources(this._fillPanel, "_fillPanel");
			this._fillPanel.BackgroundImage = null;
			this._fillPanel.Controls.Add(this.gradientPanel);
			this._fillPanel.Controls.Add(this.colorsPanel);
			this._fillPanel.Controls.Add(this.panel1);
			this._fillPanel.Controls.Add(this._modifiedThemePreview);
			this._fillPanel.Controls.Add(this._currentThemePreview);
			this._fillPanel.Font = null;
			this._fillPanel.Name = "_fillPanel";
			//
			// gradientPanel
			//
			this.gradientPanel.AccessibleDescription = null;
			this.gradientPanel.AccessibleName = null;
			resources.ApplyResources(this.gradientPanel, "gradientPanel");
			this.gradientPanel.BackgroundImage = null;
			this.gradientPanel.Controls.Add(this._gradientStylePicker);
			this.gradientPanel.Controls.Add(this.gradientLabel);
			this.gradientPanel.Font = null;
			this.gradientPanel.Name = "gradientPanel";
			//
			// _gradientStylePicker
			//
			this._gradientStylePicker.AccessibleDescription = null;
			this._gradientStylePicker.AccessibleName = null;
			resources.ApplyResources(this._gradientStylePicker, "_gradientStylePicker");
			this._gradientStylePicker.BackgroundImage = null;
			this._gradientStylePicker.Font = null;
			this._gradientStylePicker.Name = "_gradientStylePicker";
			this._gradientStylePicker.GradientStyleSelected += new EventHandler(this.OnGradientStyleSelected);
			this._gradientStylePicker.GradientStyleHighlighted += new EventHandler(this.OnGradientStyleHighlighted);
			//
			// gradientLabel
			//
			this.gradientLabel.AccessibleDescription = null;
			this.gradientLabel.AccessibleName = null;
			resources.ApplyResources(this.gradientLabel, "gradientLabel");
			this.gradientLabel.Font = null;
			this.gradientLabel.Name = "gradientLabel";
			//
			// colorsPanel
			//
			this.colorsPanel.AccessibleDescription = null;
			this.colorsPanel.AccessibleName = null;
			resources.ApplyResources(this.colorsPanel, "colorsPanel");
			this.colorsPanel.BackgroundImage = null;
			this.colorsPanel.BorderSide = Border3DSide.Right;
			this.colorsPanel.Controls.Add(this.tableLayoutPanel1);
			this.colorsPanel.Font = null;
			this.colorsPanel.Name = "colorsPanel";
			//
			// tableLayoutPanel1
			//
			this.tableLayoutPanel1.AccessibleDescription = null;
			this.tableLayoutPanel1.AccessibleName = null;
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackgroundImage = null;
			this.tableLayoutPanel1.Controls.Add(this._flowTaskColorIndexPicker, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this._actionTaskColorIndexPicker, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this._ruleTaskColorIndexPicker, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.actionTaskLabel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.colorSchemeLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.ruleTaskLabel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this._colorSchemePicker, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.flowTaskLabel, 0, 3);
			this.tableLayoutPanel1.Font = null;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			//
			// _flowTaskColorIndexPicker
			//
			this._flowTaskColorIndexPicker.AccessibleDescription = null;
			this._flowTaskColorIndexPicker.AccessibleName = null;
			resources.ApplyResources(this._flowTaskColorIndexPicker, "_flowTaskColorIndexPicker");
			this._flowTaskColorIndexPicker.BackgroundImage = null;
			this._flowTaskColorIndexPicker.Font = null;
			this._flowTaskColorIndexPicker.Name = "_flowTaskColorIndexPicker";
			this._flowTaskColorIndexPicker.ColorIndexHighlighted += new EventHandler(this.OnColorIndexHighlighted);
			this._flowTaskColorIndexPicker.ColorIndexSelected += new EventHandler(this.OnColorIndexSelected);
			//
			// _actionTaskColorIndexPicker
			//
			this._actionTaskColorIndexPicker.AccessibleDescription = null;
			this._actionTaskColorIndexPicker.AccessibleName = null;
			resources.ApplyResources(this._actionTaskColorIndexPicker, "_actionTaskColorIndexPicker");
			this._actionTaskColorIndexPicker.BackgroundImage = null;
			this._actionTaskColorIndexPicker.Font = null;
			this._actionTaskColorIndexPicker.Name = "_actionTaskColorIndexPicker";
			this._actionTaskColorIndexPicker.ColorIndexHighlighted += new EventHandler(this.OnColorIndexHighlighted);
			this._actionTaskColorIndexPicker.ColorIndexSelected += new EventHandler(this.OnColorIndexSelected);
			//
			// _ruleTaskColorIndexPicker
			//
			this._ruleTaskColorIndexPicker.AccessibleDescription = null;
			this._ruleTaskColorIndexPicker.AccessibleName = null;
			resources.ApplyResources(this._ruleTaskColorIndexPicker, "_ruleTaskColorIndexPicker");
			this._ruleTaskColorIndexPicker.BackgroundImage = null;
			this._ruleTaskColorIndexPicker.Font = null;
			this._ruleTaskColorIndexPicker.Name = "_ruleTaskColorIndexPicker";
			this._ruleTaskColorIndexPicker.ColorIndexHighlighted += new EventHandler(this.OnColorIndexHighlighted);
			this._ruleTaskColorIndexPicker.ColorIndexSelected += new EventHandler(this.OnColorIndexSelected);
			//
			// actionTaskLabel
			//
			this.actionTaskLabel.AccessibleDescription = null;
			this.actionTaskLabel.AccessibleName = null;
			resources.ApplyResources(this.actionTaskLabel, "actionTaskLabel");
			this.actionTaskLabel.Font = null;
			this.actionTaskLabel.Name = "actionTaskLabel";
			//
			// colorSchemeLabel
			//
			this.colorSchemeLabel.AccessibleDescription = null;
			this.colorSchemeLabel.AccessibleName = null;
			resources.ApplyResources(this.colorSchemeLabel, "colorSchemeLabel");
			this.colorSchemeLabel.Font = null;
			this.colorSchemeLabel.Name = "colorSchemeLabel";
			//
			// ruleTaskLabel
			//
			this.ruleTaskLabel.AccessibleDescription = null;
			this.ruleTaskLabel.AccessibleName = null;
			resources.ApplyResources(this.ruleTaskLabel, "ruleTaskLabel");
			this.ruleTaskLabel.Font = null;
			this.ruleTaskLabel.Name = "ruleTaskLabel";
			//
			// _colorSchemePicker
			//
			this._colorSchemePicker.AccessibleDescription = null;
			this._colorSchemePicker.AccessibleName = null;
			resources.ApplyResources(this._colorSchemePicker, "_colorSchemePicker");
			this._colorSchemePicker.BackgroundImage = null;
			this._colorSchemePicker.Font = null;
			this._colorSchemePicker.Name = "_colorSchemePicker";
			this._colorSchemePicker.SchemeHighlighted += new EventHandler(this.OnSchemeHighlighted);
			this._colorSchemePicker.SchemeSelected += new EventHandler(this.OnSchemeSelected);
			//
			// flowTaskLabel
			//
			this.flowTaskLabel.AccessibleDescription = null;
			this.flowTaskLabel.AccessibleName = null;
			resources.ApplyResources(this.flowTaskLabel, "flowTaskLabel");
			this.flowTaskLabel.Font = null;
			this.flowTaskLabel.Name = "flowTaskLabel";
			//
			// _modifiedThemePreview
			//
			this._modifiedThemePreview.AccessibleDescription = null;
			this._modifiedThemePreview.AccessibleName = null;
			resources.ApplyResources(this._modifiedThemePreview, "_modifiedThemePreview");
			this._modifiedThemePreview.BackgroundImage = null;
			this._modifiedThemePreview.Font = null;
			this._modifiedThemePreview.Name = "_modifiedThemePreview";
			//
			// _currentThemePreview
			//
			this._currentThemePreview.AccessibleDescription = null;
			this._currentThemePreview.AccessibleName = null;
			resources.ApplyResources(this._currentThemePreview, "_currentThemePreview");
			this._currentThemePreview.BackgroundImage = null;
			this._currentThemePreview.Font = null;
			this._currentThemePreview.Name = "_currentThemePreview";
			//
			// RuleflowThemeDialog
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Icon = null;
			this.Name = "RuleflowThemeDialog";
			this._centerPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this._fillPanel.ResumeLayout(false);
			this.gradientPanel.ResumeLayout(false);
			this.colorsPanel.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region --- Private types ---

		/// <summary>
		/// Overrides only the border colour of selected buttons in the picker tool strips.
		/// Everything else comes from RsoToolStripColors.
		/// </summary>
		private class PickerColors : RsoToolStripColors
		{
			public override Color ButtonSelectedBorder
			{
				get
				{
					return Color.FromArgb(250, 150, 50);
				}
			}
		}

		#endregion
	}
}
