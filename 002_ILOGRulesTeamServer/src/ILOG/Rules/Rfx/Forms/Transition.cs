using System.Collections.Generic;
using System.Drawing;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A transition of a ruleflow diagram: a link from its source node to its target node, with
	/// its label written at the middle of the link; a transition with errors is drawn in red.
	/// A transition without conditions is the else branch of its source.
	/// </summary>
	public class Transition : Link, IRuleflowElement
	{
		private readonly List<ErrorMessage> _errors = new List<ErrorMessage>();
		private string _conditions;

		public Transition()
			: this(RuleflowSymbol.NewIdentifier("transition"))
		{
		}

		public Transition(string identifier)
		{
			Identifier = identifier;
		}

		public string Identifier { get; private set; }

		public string Label { get; set; }

		/// <summary>
		/// The guard of the transition in the rule language; null for none. Undoable.
		/// </summary>
		public string Conditions
		{
			get { return _conditions; }
			set
			{
				string previous = _conditions;
				_conditions = value;
				RecordChange(() => _conditions = previous, () => _conditions = value);
			}
		}

		public string DisplayName
		{
			get { return string.IsNullOrEmpty(Label) ? RuleflowEditorUtil.GetElementTypeDisplayName(GetType()) : Label; }
		}

		internal RuleflowEditor Editor { get; set; }

		public IList<ErrorMessage> GetErrors()
		{
			return _errors;
		}

		public void UpdateStyles()
		{
			IRuleflowThemeService theme = Editor == null ? null : (IRuleflowThemeService)Editor.GetService(typeof(IRuleflowThemeService));
			Stroke = new Stroke(theme == null ? Color.Black : theme.GetColor(GetType(), "Stroke", Color.Black), Stroke.Width);
		}

		public override void Paint(DrawingContext context)
		{
			Stroke stroke = Stroke;
			if (_errors.Count > 0)
				Stroke = new Stroke(Color.Red, stroke.Width);
			base.Paint(context);
			Stroke = stroke;
			if (string.IsNullOrEmpty(Label))
				return;
			Point2D[] points = GetPoints();
			Point2D a = points[points.Length / 2 - 1], b = points[points.Length / 2];
			PointF middle = new PointF((a.X + b.X) / 2 + 4, (a.Y + b.Y) / 2);
			context.Graphics.DrawString(Label, SystemFonts.DefaultFont, Brushes.Black, middle);
		}
	}
}
