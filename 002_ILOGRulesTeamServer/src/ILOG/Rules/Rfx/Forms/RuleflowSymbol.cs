using System.Collections.Generic;
using System.Drawing;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A node of a ruleflow diagram, drawn after its kind: the name of its task (StartTask,
	/// StopTask, RuleTask, ActionTask, SubflowTask) or of its node element (BranchNode, ForkNode,
	/// JoinNode). A node with errors carries a red mark at its top-right corner.
	/// </summary>
	public class RuleflowSymbol : Basic2DShape, IRuleflowElement
	{
		private readonly List<ErrorMessage> _errors = new List<ErrorMessage>();

		public RuleflowSymbol(string identifier, string kind)
		{
			Identifier = identifier;
			Kind = kind;
			switch (kind)
			{
				case "StartTask":
				case "StopTask":
					ShapeType = ShapeType.Ellipse;
					Bounds = new Rectangle2D(0, 0, 32, 32);
					Fill = new SolidFill(kind == "StartTask" ? Color.FromArgb(120, 200, 120) : Color.FromArgb(200, 90, 90));
					break;
				case "BranchNode":
					ShapeType = ShapeType.Diamond;
					Bounds = new Rectangle2D(0, 0, 40, 40);
					Fill = new SolidFill(Color.FromArgb(250, 220, 120));
					break;
				case "ForkNode":
				case "JoinNode":
					Bounds = new Rectangle2D(0, 0, 80, 8);
					Fill = new SolidFill(Color.DimGray);
					break;
				default:
					ShapeType = ShapeType.RoundRectangle;
					Bounds = new Rectangle2D(0, 0, 120, 40);
					Fill = new LinearGradientFill(Color.White, Color.FromArgb(170, 200, 240), 90f);
					break;
			}
		}

		public string Identifier { get; private set; }

		public string Kind { get; private set; }

		public IList<ErrorMessage> GetErrors()
		{
			return _errors;
		}

		public override void Paint(DrawingContext context)
		{
			base.Paint(context);
			if (_errors.Count == 0)
				return;
			RectangleF mark = new RectangleF(Bounds.Right - 6, Bounds.Y - 6, 12, 12);
			context.Graphics.FillEllipse(Brushes.Red, mark);
			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				context.Graphics.DrawString("!", Font, Brushes.White, mark, format);
		}
	}
}
