using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Compilers;
using ILOG.Rules.Compilers.Rfx;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A ruleflow diagram editor: it loads a ruleflow document (the tasks, nodes and transitions
	/// of its Body, the diagram data of its Resources) into nodes and links of the design surface,
	/// and validates the document with the ruleflow checker, marking the faulty elements.
	/// </summary>
	public class RuleflowEditor : DiagramDesignSurface
	{
		private const string SelectDefinition = "ILOG/Rules/Rf/Balselect/select";

		/// <summary>
		/// The elements by identifier: nodes and transitions, and each task node under the
		/// identifier of its task too, since the checker reports task faults on the task.
		/// </summary>
		private readonly Dictionary<string, IRuleflowElement> _elements = new Dictionary<string, IRuleflowElement>();
		private readonly List<ErrorMessage> _validationErrors = new List<ErrorMessage>();
		private XmlElement _ruleflow;
		private bool _validated;

		public RuleflowEditor()
		{
			TreatIrlCodeAsError = true;
		}

		public RuleModel RuleModel { get; set; }

		/// <summary>
		/// The parser of the rule language bodies (actions, transition conditions).
		/// </summary>
		public RuleParser Parser { get; set; }

		/// <summary>
		/// The parser of the rule selections of rule tasks; the <see cref="Parser"/> when unset.
		/// </summary>
		public RuleParser SelectParser { get; set; }

		/// <summary>
		/// Whether a body written in the technical rule language is reported as an error.
		/// </summary>
		public bool TreatIrlCodeAsError { get; set; }

		/// <summary>
		/// The errors of the last validation, those of the elements included.
		/// </summary>
		public IList<ErrorMessage> ValidationErrors
		{
			get { return _validationErrors; }
		}

		/// <summary>
		/// The nodes and transitions of the diagram.
		/// </summary>
		public IEnumerable<IRuleflowElement> Elements
		{
			get { return Content.Objects.OfType<IRuleflowElement>(); }
		}

		public event EventHandler ValidationEnded;

		/// <summary>
		/// The element an error comes from: its origin is the identifier of a node, a transition
		/// or a task; null for an error of the whole ruleflow.
		/// </summary>
		public IRuleflowElement GetElementFromOrigin(string origin)
		{
			IRuleflowElement element;
			return !string.IsNullOrEmpty(origin) && _elements.TryGetValue(origin, out element) ? element : null;
		}

		/// <summary>
		/// Replaces the diagram with the ruleflow: one node per element of Body/NodeList, drawn
		/// after its task, and one link per element of Body/TransitionList. The data of the resource
		/// set without a locale, then of the set of the parser's locale, give the node rectangles,
		/// task names, transition labels and link points; the nodes are laid out when one has no
		/// rectangle or the data ask for it (RuleflowDesigner#PerformLayoutOnLoad).
		/// </summary>
		public void LoadDocument(XmlElement ruleflow)
		{
			_ruleflow = ruleflow;
			_validated = false;
			_elements.Clear();
			_validationErrors.Clear();
			Selection.ClearSelection();
			foreach (GraphicObject previous in Content.Objects.ToList())
				DesignerHost.DestroyComponent(previous);
			CultureInfo culture = Parser != null ? Parser.Culture : ruleflow.GetRuleArtifactLocale();
			Dictionary<string, string> data = ReadResources(ruleflow, culture.BrlName());
			bool layout = string.Equals(Data(data, "RuleflowDesigner", "PerformLayoutOnLoad"), bool.TrueString, StringComparison.OrdinalIgnoreCase);

			XmlElement body = ruleflow.Element("Body");
			Dictionary<string, XmlElement> tasks = new Dictionary<string, XmlElement>();
			foreach (XmlElement e in Children(body, "TaskList"))
				tasks[e.GetAttribute("Identifier")] = e;
			foreach (XmlElement e in Children(body, "NodeList"))
			{
				string id = e.GetAttribute("Identifier");
				XmlElement task = null;
				if (e.LocalName == "TaskNode")
					tasks.TryGetValue(e.GetAttribute("Task"), out task);
				RuleflowSymbol node = new RuleflowSymbol(id, task != null ? task.LocalName : e.LocalName);
				if (task != null && task.LocalName != "StartTask" && task.LocalName != "StopTask")
					node.Text = Data(data, id, "TaskName") ?? task.GetAttribute("Identifier");
				float[] rectangle = ReadNumbers(Data(data, id, "Rectangle"));
				if (rectangle.Length == 4)
					node.Bounds = new Rectangle2D(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);
				else
					layout = true;
				AddGraphicObject(node);
				_elements[id] = node;
				if (task != null)
					_elements[task.GetAttribute("Identifier")] = node;
			}
			foreach (XmlElement e in Children(body, "TransitionList"))
			{
				string id = e.GetAttribute("Identifier");
				Transition transition = new Transition(id) { Label = Data(data, id, "Label") };
				transition.StartAnchor = Attach(e.GetAttribute("Source"));
				transition.EndAnchor = Attach(e.GetAttribute("Target"));
				float[] points = ReadNumbers(Data(data, id, "LinkPoints"));
				for (int i = 2; i + 3 < points.Length; i += 2)
					transition.IntermediatePoints.Add(new Point2D(points[i], points[i + 1]));
				AddGraphicObject(transition);
				_elements[id] = transition;
			}
			if (layout)
				PerformGraphLayout(false, false);
			ClearUndo();
		}

		/// <summary>
		/// Checks the loaded ruleflow with the ruleflow validator and puts each error on the element
		/// it comes from; unless <paramref name="force"/> is set, a ruleflow already validated since
		/// it was loaded is not checked again.
		/// </summary>
		public void Validate(bool force)
		{
			if (_ruleflow == null || (_validated && !force))
				return;
			_validationErrors.Clear();
			foreach (IRuleflowElement element in Elements)
				element.GetErrors().Clear();
			RfxValidator validator = new RfxValidator();
			validator.TreatIrlCodeAsError = TreatIrlCodeAsError;
			validator.ValidationEvent += delegate(object sender, ValidationEventArgs e)
			{
				_validationErrors.Add(e.Error);
				IRuleflowElement element = GetElementFromOrigin(e.Error.Origin);
				if (element != null)
					element.GetErrors().Add(e.Error);
			};
			CompilerEnvironment environment = new CompilerEnvironment(new ParserEnvironment(this));
			if (RuleModel != null)
			{
				foreach (RuleArtifact artifact in RuleModel.AllArtifacts)
				{
					environment.CompilerInputs.Add(artifact);
					environment.Artifacts.Add(artifact);
				}
			}
			validator.Validate(environment, _ruleflow);
			_validated = true;
			DesignerView.Invalidate();
			if (ValidationEnded != null)
				ValidationEnded(this, EventArgs.Empty);
		}

		public void Validate()
		{
			Validate(true);
		}

		private BoundsAnchor Attach(string nodeIdentifier)
		{
			IRuleflowElement element;
			if (!_elements.TryGetValue(nodeIdentifier, out element) || !(element is RuleflowSymbol))
				return null;
			BoundsAnchor anchor = new BoundsAnchor(AnchorPosition.Relative);
			((RuleflowSymbol)element).Anchors.Add(anchor);
			return anchor;
		}

		private static IEnumerable<XmlElement> Children(XmlElement body, string listName)
		{
			XmlElement list = body == null ? null : body.Element(listName);
			return list == null ? Enumerable.Empty<XmlElement>() : list.Elements();
		}

		/// <summary>
		/// The Data entries ("element#key" to text) of the resource set without a locale, overridden
		/// by those of the set of the given locale.
		/// </summary>
		private static Dictionary<string, string> ReadResources(XmlElement ruleflow, string locale)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			List<XmlElement> sets = Children(ruleflow, "Resources").Where(s => s.LocalName == "ResourceSet").ToList();
			foreach (XmlElement set in sets.Where(s => !s.HasAttribute("Locale")).Concat(sets.Where(s => s.GetAttribute("Locale") == locale)))
			{
				foreach (XmlElement entry in set.Elements("Data"))
					data[entry.GetAttribute("Name")] = entry.InnerText;
			}
			return data;
		}

		private static string Data(Dictionary<string, string> data, string identifier, string key)
		{
			string value;
			return data.TryGetValue(identifier + "#" + key, out value) ? value : null;
		}

		/// <summary>
		/// The numbers of a rectangle ("x,y,w,h") or of a point list ("{x,y;x,y}").
		/// </summary>
		private static float[] ReadNumbers(string text)
		{
			if (string.IsNullOrEmpty(text))
				return new float[0];
			return text.Split(new[] { ',', ';', '{', '}' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
		}

		/// <summary>
		/// What the validator asks for: the editor's parsers, its rule model and the parser's locale.
		/// </summary>
		private sealed class ParserEnvironment : ILoaderEnvironment
		{
			private readonly RuleflowEditor _editor;

			public ParserEnvironment(RuleflowEditor editor)
			{
				_editor = editor;
			}

			public CultureInfo CurrentCulture
			{
				get { return _editor.Parser != null ? _editor.Parser.Culture : _editor._ruleflow.GetRuleArtifactLocale(); }
			}

			/// <summary>
			/// The editor is given parsers, not an object model: none to offer.
			/// </summary>
			public BomModel BusinessObjectModel
			{
				get { return null; }
			}

			public RuleModel RuleModel
			{
				get { return _editor.RuleModel; }
			}

			public RuleParser GetRuleParser(CultureInfo ci, string definition)
			{
				return definition == SelectDefinition && _editor.SelectParser != null ? _editor.SelectParser : _editor.Parser;
			}
		}
	}
}
