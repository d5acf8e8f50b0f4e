using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A node of a ruleflow diagram, drawn after its kind: the name of its task (StartTask,
	/// StopTask, RuleTask, ActionTask, SubflowTask) or of its node element (BranchNode, ForkNode,
	/// JoinNode). A node with errors carries a red mark at its top-right corner. The node keeps
	/// the element it is written as in the ruleflow's Body: the task element for a task node.
	/// </summary>
	public class RuleflowSymbol : Basic2DShape, IRuleflowElement
	{
		internal const string RuleflowNamespace = "http://schemas.ilog.com/Rules/7.0/Ruleflow";
		private static readonly XmlDocument Factory = new XmlDocument();
		private static int _lastIdentifier;
		private readonly List<ErrorMessage> _errors = new List<ErrorMessage>();

		public RuleflowSymbol(string identifier, string kind)
		{
			Kind = kind;
			Identifier = identifier ?? NewIdentifier(IdentifierPrefix);
			Element = Factory.CreateElement(kind, RuleflowNamespace);
			if (kind.EndsWith("Task"))
				Element.SetAttribute("Identifier", NewIdentifier(IdentifierPrefix));
			switch (kind)
			{
				case "StartTask":
				case "StopTask":
					ShapeType = ShapeType.Ellipse;
					Bounds = new Rectangle2D(0, 0, 32, 32);
					break;
				case "BranchNode":
					ShapeType = ShapeType.Diamond;
					Bounds = new Rectangle2D(0, 0, 40, 40);
					break;
				case "ForkNode":
				case "JoinNode":
					Bounds = new Rectangle2D(0, 0, 80, 8);
					break;
				default:
					ShapeType = ShapeType.RoundRectangle;
					Bounds = new Rectangle2D(0, 0, 120, 40);
					break;
			}
			UpdateStyles();
		}

		public string Identifier { get; set; }

		public string Kind { get; private set; }

		/// <summary>
		/// The start of the identifiers made for new elements of this kind: the kind in camel case.
		/// </summary>
		public string IdentifierPrefix
		{
			get { return char.ToLowerInvariant(Kind[0]) + Kind.Substring(1); }
		}

		/// <summary>
		/// The element of the ruleflow's Body this node is written as: its task for a task node.
		/// </summary>
		public XmlElement Element { get; internal set; }

		/// <summary>
		/// The editor the node was added to; it gives the theme.
		/// </summary>
		internal RuleflowEditor Editor { get; set; }

		/// <summary>
		/// The task name of a task node (its identifier while it has none), else the kind in words.
		/// </summary>
		public string DisplayName
		{
			get { return !string.IsNullOrEmpty(Text) ? Text : HasName ? Identifier : RuleflowEditorUtil.GetElementTypeDisplayName(GetType()); }
		}

		/// <summary>
		/// Whether the node shows a name: the tasks but the start and stop ones.
		/// </summary>
		private bool HasName
		{
			get { return Kind.EndsWith("Task") && Kind != "StartTask" && Kind != "StopTask"; }
		}

		public IList<ErrorMessage> GetErrors()
		{
			return _errors;
		}

		/// <summary>
		/// Fills the node after the theme of its editor, or after the default colours.
		/// </summary>
		public void UpdateStyles()
		{
			IRuleflowThemeService theme = Editor == null ? null : (IRuleflowThemeService)Editor.GetService(typeof(IRuleflowThemeService));
			Color start = theme == null ? Color.White : theme.GetColor(GetType(), "GradientStart", Color.White);
			switch (Kind)
			{
				case "StartTask":
				case "StopTask":
					Color fill = Kind == "StartTask" ? Color.FromArgb(120, 200, 120) : Color.FromArgb(200, 90, 90);
					Fill = new SolidFill(theme == null ? fill : theme.GetColor(GetType(), "Fill", fill));
					break;
				case "BranchNode":
					Fill = new SolidFill(theme == null ? Color.FromArgb(250, 220, 120) : theme.GetColor(GetType(), "Fill", Color.FromArgb(250, 220, 120)));
					break;
				case "ForkNode":
				case "JoinNode":
					Fill = new SolidFill(theme == null ? Color.DimGray : theme.GetColor(GetType(), "Fill", Color.DimGray));
					break;
				default:
					Color end = theme == null ? Color.FromArgb(170, 200, 240) : theme.GetColor(GetType(), "GradientEnd", Color.FromArgb(170, 200, 240));
					Fill = RuleflowThemeUtil.CreateGradientFill(theme == null ? GradientStyle.GradientDown : theme.GetTaskGradientStyle(), start, end);
					break;
			}
		}

		/// <summary>
		/// The text of the body element (InitialActions, Actions, Select ...) of this node's element;
		/// null when it has none.
		/// </summary>
		protected string GetBody(string name)
		{
			XmlElement body = Element.Element(name);
			return body == null ? null : body.InnerText;
		}

		/// <summary>
		/// Sets the text of a body element, removing it for a null text; undoable.
		/// </summary>
		protected void SetBody(string name, string value)
		{
			string previous = GetBody(name);
			if (previous == value)
				return;
			Action<string> set = text =>
			{
				XmlElement body = Element.Element(name);
				if (text == null)
				{
					if (body != null)
						Element.RemoveChild(body);
					return;
				}
				if (body == null)
					body = (XmlElement)Element.AppendChild(Element.OwnerDocument.CreateElement(name, Element.NamespaceURI));
				body.InnerText = text;
			};
			set(value);
			RecordChange(() => set(previous), () => set(value));
		}

		internal static string NewIdentifier(string prefix)
		{
			return prefix + "_" + System.Threading.Interlocked.Increment(ref _lastIdentifier);
		}

		public override void Paint(DrawingContext context)
		{
			string text = Text;
			if (string.IsNullOrEmpty(text) && HasName)
				Text = Identifier;
			base.Paint(context);
			Text = text;
			if (_errors.Count == 0)
				return;
			RectangleF mark = new RectangleF(Bounds.Right - 6, Bounds.Y - 6, 12, 12);
			context.Graphics.FillEllipse(Brushes.Red, mark);
			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				context.Graphics.DrawString("!", Font, Brushes.White, mark, format);
		}
	}
}
