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
	/// </summary>
	public class Transition : Link, IRuleflowElement
	{
		private readonly List<ErrorMessage> _errors = new List<ErrorMessage>();

		public Transition(string identifier)
		{
			Identifier = identifier;
		}

		public string Identifier { get; private set; }

		public string Label { get; set; }

		public IList<ErrorMessage> GetErrors()
		{
			return _errors;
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
