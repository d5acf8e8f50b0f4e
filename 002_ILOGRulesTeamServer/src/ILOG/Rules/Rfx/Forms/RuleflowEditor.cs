using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Compilers;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Utilities;
using ILOG.Rules.Windows.Forms;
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
		private readonly RootElementImpl _root;
		private readonly Timer _validationTimer = new Timer();
		private readonly ToolTip _toolTip = new ToolTip();
		private XmlElement _ruleflow;
		private bool _validated;
		private bool _loading;

		public RuleflowEditor()
		{
			TreatIrlCodeAsError = true;
			_root = new RootElementImpl(this);
			GraphModel = new DiagramGraphModel(this);
			ToolTipExtension = new RichToolTipExtension();
			ToolTipExtension.ExtendToolTip(_toolTip);
			TaskInactiveIconsVisible = true;
			_validationTimer.Tick += delegate { _validationTimer.Stop(); Validate(true); };
			Content.Changed += delegate
			{
				_validated = false;
				if (!_loading && ValidatorDelay > 0)
					BeginValidate();
			};
			DesignerView.MouseMove += OnViewMouseMove;
			DesignerView.MouseHover += OnViewMouseHover;
			RegisterEditorCommands();
		}

		/// <summary>
		/// Milliseconds between an edit and the validation it starts; no validation on edits when 0.
		/// </summary>
		public int ValidatorDelay { get; set; }

		/// <summary>
		/// Extends the tool tips of the diagram (their renderer and font).
		/// </summary>
		public RichToolTipExtension ToolTipExtension { get; private set; }

		/// <summary>
		/// Whether task nodes show the icons of their initial and final actions when they have none.
		/// </summary>
		public bool TaskInactiveIconsVisible { get; set; }

		/// <summary>
		/// The syntax styles (by element name) of the rule language texts shown by the editor.
		/// </summary>
		public IDictionary<string, object> StyleSheet { get; set; }

		public bool TemplateCompletion { get; set; }

		public bool AutoCompletion { get; set; }

		/// <summary>
		/// Whether a node added to the diagram is placed by a layout of the diagram.
		/// </summary>
		public bool IncrementalLayout { get; set; }

		/// <summary>
		/// Whether the links are laid out again when their nodes move.
		/// </summary>
		public bool AutoLinkLayout { get; set; }

		public RuleflowInteractorMode InteractorMode
		{
			get { return (RuleflowInteractorMode)DesignerView.InteractorMode; }
			set { DesignerView.InteractorMode = (ILOG.Diagrammer.Windows.Forms.InteractorMode)value; }
		}

		/// <summary>
		/// The diagram as a graph of nodes and transitions.
		/// </summary>
		public IRFGraphModel GraphModel { get; private set; }

		/// <summary>
		/// The ruleflow itself, which carries the errors of no node or transition.
		/// </summary>
		public IRuleflowElement RootElement
		{
			get { return _root; }
		}

		public IEnumerable<TaskNode> Tasks
		{
			get { return Content.Objects.OfType<TaskNode>(); }
		}

		public StartTaskNode FirstStartTask
		{
			get { return Content.Objects.OfType<StartTaskNode>().FirstOrDefault(); }
		}

		public new object GetService(Type service)
		{
			return base.GetService(service);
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
			_loading = true;
			try
			{
				LoadDocumentCore(ruleflow);
			}
			finally
			{
				_loading = false;
			}
		}

		public void Load(XmlDocument document)
		{
			LoadDocument(document.DocumentElement);
		}

		private void LoadDocumentCore(XmlElement ruleflow)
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
				RuleflowSymbol node = CreateNode(task != null ? task.LocalName : e.LocalName);
				node.Identifier = id;
				node.Element = (XmlElement)(task ?? e).CloneNode(true);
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
				XmlElement conditions = e.Element("Conditions");
				Transition transition = new Transition(id) { Label = Data(data, id, "Label"), Conditions = conditions == null ? null : conditions.InnerText };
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
			_validationTimer.Stop();
			XmlDocument current = CreateDocument(false);
			RebuildElementMap();
			_validationErrors.Clear();
			_root.GetErrors().Clear();
			foreach (IRuleflowElement element in Elements)
				element.GetErrors().Clear();
			Validator validator = new Validator(new ParserEnvironment(this));
			validator.TreatIrlCodeAsError = TreatIrlCodeAsError;
			validator.ValidationEvent += delegate(object sender, ValidationEventArgs e)
			{
				// A missing link is told by the connection error that comes with it.
				if (ILOG.Rules.Compilers.Rfx.RfxErrorCodes.IsRedundantError(e.Error.Code))
					return;
				_validationErrors.Add(e.Error);
				(GetElementFromOrigin(e.Error.Origin) ?? _root).GetErrors().Add(e.Error);
			};
			validator.Validate(null, current);
			_validated = true;
			DesignerView.Invalidate();
			if (ValidationEnded != null)
				ValidationEnded(this, EventArgs.Empty);
		}

		public void Validate()
		{
			Validate(true);
		}

		/// <summary>
		/// Validates the diagram once <see cref="ValidatorDelay"/> has passed without a new call;
		/// at once when there is no delay.
		/// </summary>
		public void BeginValidate()
		{
			_validationTimer.Stop();
			if (ValidatorDelay <= 0)
			{
				Validate(true);
				return;
			}
			_validationTimer.Interval = ValidatorDelay;
			_validationTimer.Start();
		}

		/// <summary>
		/// The ruleflow document of the diagram: the loaded document with its Body rewritten from
		/// the nodes and transitions (TaskList, NodeList, TransitionList) and the diagram data of
		/// its resources (rectangles, link points, task names, labels) written again;
		/// <paramref name="performLayoutOnLoad"/> asks the next load to lay the diagram out.
		/// </summary>
		public XmlDocument CreateDocument(bool performLayoutOnLoad)
		{
			XmlDocument document = new XmlDocument();
			if (_ruleflow != null)
				document.AppendChild(document.ImportNode(_ruleflow, true));
			else
				document.AppendChild(document.CreateElement("Ruleflow", RuleflowSymbol.RuleflowNamespace));
			XmlElement root = document.DocumentElement;
			string ns = root.NamespaceURI;
			XmlElement body = root.Element("Body") ?? (XmlElement)root.AppendChild(document.CreateElement("Body", ns));
			XmlElement taskList = NewList(body, "TaskList"), nodeList = NewList(body, "NodeList"), transitionList = NewList(body, "TransitionList");
			XmlElement resources = root.Element("Resources") ?? (XmlElement)root.AppendChild(document.CreateElement("Resources", ns));
			XmlElement common = ResourceSet(resources, null);
			XmlElement localized = Parser == null ? common : ResourceSet(resources, Parser.Culture.BrlName());
			foreach (XmlElement set in new[] { common, localized })
			{
				foreach (XmlElement entry in set.Elements("Data").ToList())
					set.RemoveChild(entry);
			}
			foreach (RuleflowSymbol node in Content.Objects.OfType<RuleflowSymbol>())
			{
				XmlElement element = (XmlElement)document.ImportNode(node.Element, true);
				if (node is TaskNode)
				{
					taskList.AppendChild(element);
					element = document.CreateElement("TaskNode", ns);
					element.SetAttribute("Task", ((TaskNode)node).TaskIdentifier);
					if (!string.IsNullOrEmpty(node.Text))
						AddData(localized, node.Identifier + "#TaskName", node.Text);
				}
				element.SetAttribute("Identifier", node.Identifier);
				nodeList.AppendChild(element);
				Rectangle2D bounds = node.Bounds;
				AddData(common, node.Identifier + "#Rectangle", string.Join(",", new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height }.Select(Format)));
			}
			foreach (Transition transition in Content.Objects.OfType<Transition>())
			{
				XmlElement element = (XmlElement)transitionList.AppendChild(document.CreateElement("Transition", ns));
				element.SetAttribute("Identifier", transition.Identifier);
				RuleflowSymbol source = transition.Start as RuleflowSymbol, target = transition.End as RuleflowSymbol;
				if (source != null)
					element.SetAttribute("Source", source.Identifier);
				if (target != null)
					element.SetAttribute("Target", target.Identifier);
				if (transition.Conditions != null)
					element.AppendChild(document.CreateElement("Conditions", ns)).InnerText = transition.Conditions;
				if (!string.IsNullOrEmpty(transition.Label))
					AddData(localized, transition.Identifier + "#Label", transition.Label);
				if (source != null && target != null)
					AddData(common, transition.Identifier + "#LinkPoints",
						"{" + string.Join(";", transition.GetPoints().Select(p => Format(p.X) + "," + Format(p.Y))) + "}");
			}
			if (performLayoutOnLoad)
				AddData(common, "RuleflowDesigner#PerformLayoutOnLoad", bool.TrueString);
			return document;
		}

		/// <summary>
		/// Runs a command with no argument.
		/// </summary>
		public bool Execute(CommandID commandId, bool modifyDocument)
		{
			return Execute(commandId, ArgMenuCommand.NoArg, modifyDocument);
		}

		/// <summary>
		/// Runs an enabled command with its argument; a command that modifies the document runs as
		/// one undoable change, and the diagram is validated after it. False when the command is
		/// unknown or disabled.
		/// </summary>
		public bool Execute(CommandID commandId, object arg, bool modifyDocument)
		{
			MenuCommand command = Commands.FindCommand(commandId);
			if (command == null || (command.OleStatus & 2) == 0)
				return false;
			if (!modifyDocument)
			{
				Invoke(command, arg);
				return true;
			}
			using (DesignerTransaction transaction = DesignerHost.CreateTransaction(commandId.ToString()))
			{
				Invoke(command, arg);
				transaction.Commit();
			}
			BeginValidate();
			return true;
		}

		/// <summary>
		/// Whether a node (of <paramref name="nodeType"/>, any type when null) can be added before or
		/// after the selected node: nothing comes before a start node nor after a stop node.
		/// </summary>
		public bool CanInsertNode(Type nodeType, bool before)
		{
			RuleflowSymbol selected = Selection.PrimarySelection as RuleflowSymbol;
			if (selected == null || Selection.SelectedCount != 1)
				return false;
			if (before)
				return !(selected is StartTaskNode) && (nodeType == null || !typeof(StopTaskNode).IsAssignableFrom(nodeType));
			return !(selected is StopTaskNode) && (nodeType == null || !typeof(StartTaskNode).IsAssignableFrom(nodeType));
		}

		/// <summary>
		/// Adds the element of a toolbox item at a point of the view and selects it; a transition is
		/// drawn by the user, so its item switches to the link mode.
		/// </summary>
		public void AddFromToolbox(ToolboxItem item, Point location)
		{
			Type type = item is RuleflowToolboxItem ? ((RuleflowToolboxItem)item).ItemType : Type.GetType(item.TypeName);
			if (type == null || typeof(Transition).IsAssignableFrom(type))
			{
				InteractorMode = RuleflowInteractorMode.CreateLink;
				return;
			}
			RuleflowSymbol node = (RuleflowSymbol)Activator.CreateInstance(type);
			Point2D at = DesignerView.Transform.Invert().TransformPoint(new Point2D(location.X, location.Y));
			node.Move(new Point2D(at.X - node.Width / 2, at.Y - node.Height / 2));
			AddGraphicObject(node);
			Selection.SetSelectedObjects(new GraphicObject[] { node });
		}

		/// <summary>
		/// What a property grid shows for the selection: the selected element, or the ruleflow.
		/// </summary>
		public object GetSelectionBrowseObject()
		{
			return Selection.SelectedCount == 1 ? Selection.PrimarySelection : (object)_root;
		}

		/// <summary>
		/// The first anchor of the node, added when it has none.
		/// </summary>
		public static Anchor GetOrCreateAnchor(RuleflowSymbol node)
		{
			Anchor anchor = node.Anchors.FirstOrDefault();
			if (anchor == null)
			{
				anchor = new BoundsAnchor(AnchorPosition.Relative);
				node.Anchors.Add(anchor);
			}
			return anchor;
		}

		/// <summary>
		/// The definition of the ruleflow of a subflow task; an editor without a document store
		/// knows none.
		/// </summary>
		public virtual XmlDocument LoadRuleflowDefinition(Guid ruleflowGuid)
		{
			return null;
		}

		/// <summary>
		/// The status of a command that is always available.
		/// </summary>
		protected void OnDefaultUpdateStatus(MenuCommand command)
		{
			command.Supported = true;
			command.Visible = true;
			command.Enabled = true;
		}

		/// <summary>
		/// Sets up the tip listing the errors of an element, before it is shown.
		/// </summary>
		protected virtual void ConfigureErrorTip(TipControl tipControl)
		{
		}

		/// <summary>
		/// An error of the error tip was clicked: selects its element.
		/// </summary>
		protected virtual void OnErrorItemClick(IRuleflowElement element, ErrorMessage error)
		{
			GraphicObject graphic = element as GraphicObject;
			if (graphic != null)
				Selection.SetSelectedObjects(new[] { graphic });
		}

		protected override void AddGraphicObjectCore(GraphicObject obj)
		{
			if (obj is RuleflowSymbol)
				((RuleflowSymbol)obj).Editor = this;
			else if (obj is Transition)
				((Transition)obj).Editor = this;
			if (obj is IRuleflowElement)
				((IRuleflowElement)obj).UpdateStyles();
			base.AddGraphicObjectCore(obj);
			if (IncrementalLayout && !_loading && obj is RuleflowSymbol && !(obj is Transition))
				Content.GraphLayout.PerformLayout(Content);
		}

		protected override Link CreateLinkObject()
		{
			return new Transition();
		}

		private static void Invoke(MenuCommand command, object arg)
		{
			if (arg == ArgMenuCommand.NoArg)
				command.Invoke();
			else
				command.Invoke(arg);
		}

		private void RegisterEditorCommands()
		{
			Commands.AddCommand(new ArgMenuCommand((c, arg) => AddNode(arg), OnDefaultUpdateStatus, RuleflowEditorCommands.AddNode));
			Commands.AddCommand(new ArgMenuCommand((c, arg) => InsertNode(arg, true), c => c.Enabled = c.Visible = CanInsertNode(null, true), RuleflowEditorCommands.AddNodeBefore));
			Commands.AddCommand(new ArgMenuCommand((c, arg) => InsertNode(arg, false), c => c.Enabled = c.Visible = CanInsertNode(null, false), RuleflowEditorCommands.AddNodeAfter));
			Commands.AddCommand(new ArgMenuCommand(EditElementProperty, OnDefaultUpdateStatus, RuleflowEditorCommands.EditElementProperty));
			Commands.AddCommand(new ArgMenuCommand((c, arg) => PerformGraphLayout(false, false), OnDefaultUpdateStatus, RuleflowEditorCommands.PerformGraphLayout));
		}

		/// <summary>
		/// The node type an add command names: a type or its full name; a rule task by default.
		/// </summary>
		private static Type NodeType(object arg)
		{
			Type type = arg as Type ?? (arg is string ? typeof(RuleflowSymbol).Assembly.GetType((string)arg) : null);
			return type != null && typeof(RuleflowSymbol).IsAssignableFrom(type) ? type : typeof(RuleTaskNode);
		}

		/// <summary>
		/// Adds a node right of the diagram and selects it.
		/// </summary>
		private void AddNode(object arg)
		{
			RuleflowSymbol node = (RuleflowSymbol)Activator.CreateInstance(NodeType(arg));
			Rectangle2D bounds = Content.Objects.Count == 0 ? new Rectangle2D(0, 0, 0, 0) : Content.Bounds;
			node.Move(new Point2D(bounds.Right + 30, bounds.Y));
			AddGraphicObjectCore(node);
			Selection.SetSelectedObjects(new GraphicObject[] { node });
		}

		/// <summary>
		/// Adds a node before (after) the selected node: the transitions into (out of) the selected
		/// node move to the new node, and a new transition joins the two.
		/// </summary>
		private void InsertNode(object arg, bool before)
		{
			Type type = NodeType(arg);
			if (!CanInsertNode(type, before))
				return;
			RuleflowSymbol selected = (RuleflowSymbol)Selection.PrimarySelection;
			RuleflowSymbol node = (RuleflowSymbol)Activator.CreateInstance(type);
			node.Move(new Point2D(selected.Bounds.Center.X - node.Width / 2, before ? selected.Y - node.Height - 40 : selected.Bounds.Bottom + 40));
			AddGraphicObjectCore(node);
			foreach (Link link in selected.GetLinks(before ? LinkType.End : LinkType.Start).ToList())
			{
				BoundsAnchor anchor = new BoundsAnchor(AnchorPosition.Relative);
				node.Anchors.Add(anchor);
				if (before)
					RuleflowEditorUtil.SetEndAnchor(link, anchor);
				else
					RuleflowEditorUtil.SetStartAnchor(link, anchor);
			}
			Transition transition = new Transition();
			AddGraphicObjectCore(transition);
			BoundsAnchor from = new BoundsAnchor(AnchorPosition.Relative), to = new BoundsAnchor(AnchorPosition.Relative);
			(before ? node : selected).Anchors.Add(from);
			(before ? selected : node).Anchors.Add(to);
			transition.StartAnchor = from;
			transition.EndAnchor = to;
			if (IncrementalLayout)
				Content.GraphLayout.PerformLayout(Content);
			Selection.SetSelectedObjects(new GraphicObject[] { node });
		}

		/// <summary>
		/// Edits a property of an element (argument { element or null for the selection, property
		/// name }) in the host's editor; the element itself without a property name.
		/// </summary>
		private void EditElementProperty(MenuCommand command, object arg)
		{
			object[] args = arg as object[];
			object element = (args != null && args.Length > 0 ? args[0] : null) ?? Selection.PrimarySelection;
			IRuleflowEditorEnvironmentService environment = (IRuleflowEditorEnvironmentService)GetService(typeof(IRuleflowEditorEnvironmentService));
			if (element != null && environment != null)
				environment.EditProperty(element, args != null && args.Length > 1 ? (string)args[1] : null);
		}

		private static RuleflowSymbol CreateNode(string kind)
		{
			switch (kind)
			{
				case "StartTask": return new StartTaskNode();
				case "StopTask": return new StopTaskNode();
				case "RuleTask": return new RuleTaskNode();
				case "ActionTask": return new ActionTaskNode();
				case "SubflowTask": return new SubflowTaskNode();
				case "BranchNode": return new BranchNode();
				case "ForkNode": return new ForkNode();
				case "JoinNode": return new JoinNode();
				default: return new RuleflowSymbol(null, kind);
			}
		}

		private void RebuildElementMap()
		{
			_elements.Clear();
			foreach (IRuleflowElement element in Elements)
			{
				_elements[element.Identifier] = element;
				if (element is TaskNode)
					_elements[((TaskNode)element).TaskIdentifier] = element;
			}
		}

		private static XmlElement NewList(XmlElement body, string name)
		{
			XmlElement list = body.Element(name);
			if (list != null)
				body.RemoveChild(list);
			return (XmlElement)body.AppendChild(body.OwnerDocument.CreateElement(name, body.NamespaceURI));
		}

		private static XmlElement ResourceSet(XmlElement resources, string locale)
		{
			XmlElement set = resources.Elements("ResourceSet").FirstOrDefault(s => locale == null ? !s.HasAttribute("Locale") : s.GetAttribute("Locale") == locale);
			if (set == null)
			{
				set = (XmlElement)resources.AppendChild(resources.OwnerDocument.CreateElement("ResourceSet", resources.NamespaceURI));
				if (locale != null)
					set.SetAttribute("Locale", locale);
			}
			return set;
		}

		private static void AddData(XmlElement set, string name, string value)
		{
			XmlElement data = (XmlElement)set.AppendChild(set.OwnerDocument.CreateElement("Data", set.NamespaceURI));
			data.SetAttribute("Name", name);
			data.InnerText = value;
		}

		private static string Format(float value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private IRuleflowElement ElementAt(Point location)
		{
			return Content.HitTestObject(DesignerView.Transform.Invert().TransformPoint(new Point2D(location.X, location.Y))) as IRuleflowElement;
		}

		/// <summary>
		/// The tool tip of the element under the mouse: its name.
		/// </summary>
		private void OnViewMouseMove(object sender, MouseEventArgs e)
		{
			IRuleflowElement element = ElementAt(e.Location);
			string text = element == null ? null : element.DisplayName;
			if (_toolTip.GetToolTip(DesignerView) != (text ?? string.Empty))
				_toolTip.SetToolTip(DesignerView, text);
		}

		/// <summary>
		/// Resting on an element with errors shows the tip listing them; clicking one handles it.
		/// </summary>
		private void OnViewMouseHover(object sender, EventArgs e)
		{
			Point location = DesignerView.PointToClient(Cursor.Position);
			IRuleflowElement element = ElementAt(location);
			if (element == null || element.GetErrors().Count == 0)
				return;
			TipControl tip = new TipControl();
			foreach (ErrorMessage error in element.GetErrors())
			{
				ErrorMessage clicked = error;
				tip.Items.Add(new ToolStripMenuItem(error.MessageText, RuleflowEditorUtil.ErrorIcon, delegate { OnErrorItemClick(element, clicked); }));
			}
			ConfigureErrorTip(tip);
			tip.Closed += delegate { tip.Dispose(); };
			tip.Show(DesignerView, new Point(location.X + 12, location.Y + 12));
		}

		/// <summary>
		/// The ruleflow as an element: it carries the errors of the whole ruleflow.
		/// </summary>
		private sealed class RootElementImpl : IRuleflowElement
		{
			private readonly RuleflowEditor _editor;
			private readonly List<ErrorMessage> _errors = new List<ErrorMessage>();

			public RootElementImpl(RuleflowEditor editor)
			{
				_editor = editor;
			}

			public string Identifier
			{
				get { return null; }
			}

			public string DisplayName
			{
				get
				{
					XmlElement properties = _editor._ruleflow == null ? null : _editor._ruleflow.Element("Properties");
					XmlElement name = properties == null ? null : properties.Element("Name");
					return name == null ? "Ruleflow" : name.InnerText;
				}
			}

			public IList<ErrorMessage> GetErrors()
			{
				return _errors;
			}

			public void UpdateStyles()
			{
				_editor.DesignerView.Invalidate();
			}
		}

		/// <summary>
		/// The diagram's nodes and transitions as a graph.
		/// </summary>
		private sealed class DiagramGraphModel : IRFGraphModel
		{
			private readonly RuleflowEditor _editor;

			public DiagramGraphModel(RuleflowEditor editor)
			{
				_editor = editor;
			}

			public IEnumerable<object> Nodes
			{
				get { return _editor.Content.Objects.Where(IsNode).ToList(); }
			}

			public bool IsNode(object element)
			{
				return element is GraphicObject && !(element is Link);
			}

			public IEnumerable<object> GetLinksFrom(object node)
			{
				return ((GraphicObject)node).GetLinks(LinkType.Start);
			}

			public IEnumerable<object> GetLinksTo(object node)
			{
				return ((GraphicObject)node).GetLinks(LinkType.End);
			}

			public object GetFrom(object link)
			{
				return ((Link)link).Start;
			}

			public object GetTo(object link)
			{
				return ((Link)link).End;
			}

			public IEnumerable<object> SelectGraph(object start, bool directed, bool forward = true, bool backward = false)
			{
				return RFGraphModelHelper.SelectGraph(this, start, directed, forward, backward);
			}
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
