using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// A text box that edits business rule text: it parses the text with a
	/// <see cref="RuleParser"/> as it changes, colours it by syntax and errors, and completes it
	/// with the parser's predictions (Ctrl+Space).
	/// </summary>
	public class RuleEditor : RichTextBox
	{
		#region Fields

		/// <summary>
		/// The change notification bit of <see cref="WmNotifyEventMask"/>.
		/// </summary>
		private const int ENM_CHANGE = 0x0001;

		private readonly EditorInput _input;
		private readonly Timer _styleTimer = new Timer();
		private readonly List<RuleTextRegion> _errors = new List<RuleTextRegion>();
		private RuleParser _parser;
		private PredictionsViewHost _predictionsViewHost;
		private string[] _categories;
		private IlrSyntaxTree _syntaxTree;
		private int _wmNotifyEventMask = ENM_CHANGE;
		private bool _compactWmPaintEvents = true;
		private bool _styling;
		private int _predictionOffset;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an editor with no parser; it colours nothing until one is given.
		/// </summary>
		public RuleEditor()
		{
			_input = new EditorInput(this);
			DetectUrls = false;
			_styleTimer.Interval = 250;
			_styleTimer.Tick += delegate
			{
				_styleTimer.Stop();
				UpdateSyntax();
			};
		}

		#endregion

		#region Events

		/// <summary>
		/// Asks for the parser input of the text.
		/// </summary>
		public event EventHandler<QueryBRLParserInputEventArgs> QueryBRLParserInput;

		/// <summary>
		/// Asks for the parser configuration of the text.
		/// </summary>
		public event EventHandler<QueryParserConfigurationEventArgs> QueryParserConfiguration;

		/// <summary>
		/// Asks for the prediction configuration at <see cref="PredictionOffset"/>.
		/// </summary>
		public event EventHandler<QueryPredictionConfigurationEventArgs> QueryPredictionConfiguration;

		#endregion

		#region Properties

		/// <summary>
		/// The rule model the text refers to.
		/// </summary>
		public RuleModel RuleModel { get; set; }

		/// <summary>
		/// The parser of the text; null stops parsing.
		/// </summary>
		public RuleParser Parser
		{
			get { return _parser; }
			set
			{
				_parser = value;
				_input.LastParsedText = null;
				UpdateSyntax();
			}
		}

		/// <summary>
		/// The host of the completion menu.
		/// </summary>
		public PredictionsViewHost PredictionsViewHost
		{
			get { return _predictionsViewHost; }
			set { _predictionsViewHost = value; }
		}

		/// <summary>
		/// True while the completion menu shows this editor's predictions.
		/// </summary>
		public bool PredictionsViewVisible
		{
			get { return _predictionsViewHost != null && _predictionsViewHost.Editor == this && _predictionsViewHost.RuleCompletionMenu.Visible; }
		}

		/// <summary>
		/// The offset in the text where the last completion was asked: the start of the word
		/// before the caret.
		/// </summary>
		public int PredictionOffset
		{
			get { return _predictionOffset; }
		}

		/// <summary>
		/// When true, the text is coloured once typing pauses instead of at each change.
		/// </summary>
		public bool CompactWmPaintEvents
		{
			get { return _compactWmPaintEvents; }
			set { _compactWmPaintEvents = value; }
		}

		/// <summary>
		/// The notifications the editor raises; without the change bit (1), changes of the text
		/// raise no <see cref="Control.TextChanged"/>.
		/// </summary>
		protected int WmNotifyEventMask
		{
			get { return _wmNotifyEventMask; }
			set { _wmNotifyEventMask = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets what the editor parses and completes the text with.
		/// </summary>
		/// <param name="ruleModel">The rule model the text refers to.</param>
		/// <param name="parser">The parser of the text.</param>
		/// <param name="commandManager">The command manager of the edited document.</param>
		/// <param name="predictionsViewHost">The host of the completion menu.</param>
		/// <param name="categories">The categories of the vocabulary used when no parser input is
		/// given; null for all.</param>
		public void Initialize(RuleModel ruleModel, RuleParser parser, object commandManager, PredictionsViewHost predictionsViewHost, string[] categories)
		{
			RuleModel = ruleModel;
			_predictionsViewHost = predictionsViewHost;
			_categories = categories;
			Parser = parser;
		}

		/// <summary>
		/// Shows the completions of the word before the caret.
		/// </summary>
		public void ShowPredictionsView()
		{
			if (_parser == null || _predictionsViewHost == null)
				return;
			string text = Text;
			int caret = Math.Min(SelectionStart, text.Length);
			int start = caret;
			while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_'))
				start--;
			_predictionOffset = start;

			QueryPredictionConfigurationEventArgs e = new QueryPredictionConfigurationEventArgs();
			if (QueryPredictionConfiguration != null)
				QueryPredictionConfiguration(this, e);
			IEnumerable predictions;
			if (e.PredictionConfiguration != null)
			{
				_parser.Predict(_input, e.PredictionConfiguration);
				predictions = e.PredictionConfiguration.GetPredictions();
			}
			else
			{
				IlrBRLPredictions brlPredictions = new IlrBRLPredictions();
				_parser.Predict(_input, start, null, false, brlPredictions);
				predictions = brlPredictions;
			}

			RuleCompletionMenu menu = _predictionsViewHost.RuleCompletionMenu;
			if (_predictionsViewHost.Editor != this)
			{
				if (_predictionsViewHost.Editor != null)
					_predictionsViewHost.Editor.HidePredictionsView();
				_predictionsViewHost.Editor = this;
				menu.PredictionsView.DoubleClick += OnPredictionsViewDoubleClick;
			}
			menu.FillMenu(predictions, text.Substring(start, caret - start));
			Point caretPoint = GetPositionFromCharIndex(caret);
			menu.Location = PointToScreen(new Point(caretPoint.X, caretPoint.Y + Font.Height + 2));
			menu.ShowNoActivate(Handle);
		}

		private void HidePredictionsView()
		{
			if (_predictionsViewHost == null || _predictionsViewHost.Editor != this)
				return;
			RuleCompletionMenu menu = _predictionsViewHost.RuleCompletionMenu;
			menu.PredictionsView.DoubleClick -= OnPredictionsViewDoubleClick;
			menu.Hide();
			_predictionsViewHost.Editor = null;
		}

		/// <summary>
		/// Replaces the word being completed by the selected proposal.
		/// </summary>
		private void InsertPrediction()
		{
			Brl.Parsing.Parser.Prediction.IlrParserPrediction prediction = _predictionsViewHost.RuleCompletionMenu.PredictionsView.SelectedPrediction;
			HidePredictionsView();
			if (prediction == null)
				return;
			int caret = Math.Max(SelectionStart, _predictionOffset);
			string proposal = prediction.GetProposal();
			if (caret >= TextLength || !char.IsWhiteSpace(Text[caret]))
				proposal += " ";
			Select(_predictionOffset, caret - _predictionOffset);
			SelectedText = proposal;
			Focus();
		}

		private void OnPredictionsViewDoubleClick(object sender, EventArgs e)
		{
			InsertPrediction();
		}

		/// <summary>
		/// Parses the text when it changed and colours it from the syntax tree and the errors.
		/// </summary>
		private void UpdateSyntax()
		{
			if (_parser == null || IsDisposed || !_parser.Parse(_input, false))
				return;
			RuleTextTokenBuilder builder = new RuleTextTokenBuilder();
			builder.NewLineDelimiter = '\n';
			IList<RuleTextToken> tokens = builder.BuildTokens(Text, _syntaxTree, _errors,
				RuleTextTokenBuilderModes.Syntax | RuleTextTokenBuilderModes.Errors);

			int selectionStart = SelectionStart;
			int selectionLength = SelectionLength;
			_styling = true;
			try
			{
				SelectAll();
				SelectionColor = ForeColor;
				SelectionFont = Font;
				foreach (RuleTextToken token in tokens)
				{
					if (token.Kind != RuleTextTokenKind.Text || token.End > TextLength)
						continue;
					string styleName = RuleTextToken.MapBrlStyle(token.StyleName);
					Select(token.Offset, token.Length);
					SelectionColor = GetStyleColor(styleName);
					if (styleName == "RuleBodyError")
						SelectionFont = new Font(Font, FontStyle.Underline);
				}
				Select(selectionStart, selectionLength);
			}
			finally
			{
				_styling = false;
			}
		}

		private Color GetStyleColor(string styleName)
		{
			switch (styleName)
			{
				case "RuleBodyKeyword": return Color.Blue;
				case "RuleBodyLiteral": return Color.DarkRed;
				case "RuleBodyVariable": return Color.DarkCyan;
				case "RuleBodyTarget": return Color.Purple;
				case "RuleBodyPlaceHolder": return Color.Gray;
				case "RuleBodyError":
				case "RuleBodyMarker": return Color.Red;
				default: return ForeColor;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			if (_styling)
				return;
			if (_compactWmPaintEvents)
			{
				_styleTimer.Stop();
				_styleTimer.Start();
			}
			else
			{
				UpdateSyntax();
			}
			if (PredictionsViewVisible)
			{
				int caret = SelectionStart;
				if (caret < _predictionOffset || (caret > 0 && char.IsWhiteSpace(Text[caret - 1])))
					HidePredictionsView();
				else
					_predictionsViewHost.RuleCompletionMenu.PredictionsView.Filter = Text.Substring(_predictionOffset, caret - _predictionOffset);
			}
			if ((_wmNotifyEventMask & ENM_CHANGE) != 0)
				base.OnTextChanged(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space && e.Modifiers == Keys.Control)
			{
				e.SuppressKeyPress = true;
				if (!ReadOnly)
					ShowPredictionsView();
				return;
			}
			if (PredictionsViewVisible && e.Modifiers == Keys.None)
			{
				PredictionsView view = _predictionsViewHost.RuleCompletionMenu.PredictionsView;
				switch (e.KeyCode)
				{
					case Keys.Up:
					case Keys.Down:
						TreeNode node = view.SelectedNode;
						if (node == null)
							view.SelectFirstMatch();
						else
							view.SelectedNode = (e.KeyCode == Keys.Down ? node.NextVisibleNode : node.PrevVisibleNode) ?? node;
						e.SuppressKeyPress = true;
						return;
					case Keys.Enter:
					case Keys.Tab:
						if (view.SelectedPrediction != null)
						{
							InsertPrediction();
							e.SuppressKeyPress = true;
							return;
						}
						break;
					case Keys.Escape:
						HidePredictionsView();
						e.SuppressKeyPress = true;
						return;
				}
			}
			base.OnKeyDown(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			if (PredictionsViewVisible && !_predictionsViewHost.RuleCompletionMenu.ContainsFocus)
				HidePredictionsView();
			base.OnLeave(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				HidePredictionsView();
				_styleTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Nested class EditorInput

		/// <summary>
		/// The editor's text as parser input; it asks the editor's owner for the parser input and
		/// configuration, and keeps the syntax tree and errors of the last parse.
		/// </summary>
		private class EditorInput : IRuleParserInput
		{
			private readonly RuleEditor _editor;

			public EditorInput(RuleEditor editor)
			{
				_editor = editor;
			}

			public string RuleText
			{
				get { return _editor.Text; }
			}

			public string LastParsedText { get; set; }

			public bool IsReportingErrors
			{
				get { return true; }
			}

			public string[] Categories
			{
				get { return _editor._categories; }
			}

			public IlrBRLParserInput ConvertToBRLParserInput()
			{
				QueryBRLParserInputEventArgs e = new QueryBRLParserInputEventArgs();
				if (_editor.QueryBRLParserInput != null)
					_editor.QueryBRLParserInput(_editor, e);
				return e.BRLParserInput;
			}

			public IlrBRLParserConfigurationDef ParserConfiguration
			{
				get
				{
					QueryParserConfigurationEventArgs e = new QueryParserConfigurationEventArgs();
					if (_editor.QueryParserConfiguration != null)
						_editor.QueryParserConfiguration(_editor, e);
					return e.ParserConfiguration;
				}
			}

			public void OnStartParsing(RuleParser parser)
			{
				_editor._errors.Clear();
			}

			public void OnEndParsing(RuleParser parser, IlrSyntaxTree syntaxTree)
			{
				_editor._syntaxTree = syntaxTree;
			}

			public void OnParsingError(RuleParser parser, RuleParsingError error)
			{
				_editor._errors.Add(error);
			}
		}

		#endregion
	}
}
