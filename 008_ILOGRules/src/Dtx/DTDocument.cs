/*
 * Turns an XmlDocument into a live decision-table model: the XML tree holds a DecisionTable root
 * with Properties and a Body made of Preconditions, Structure (condition and action definitions)
 * and Contents (nested partitions, conditions and action sets). The CreateElement override maps
 * DT-namespace tags to typed node classes. The DOM handlers (OnNodeInserted, OnNodeRemoved,
 * OnNodeChanged) then turn raw insertions, removals and value edits into typed events such as
 * ConditionAdded or PartitionRemoved, and each notifier calls the check service's ReportChecks in
 * a finally block. The definition collections mirror the Structure children; InitializeDocument
 * rebuilds them after loading and the definition handlers keep them in step. BeginUpdate and
 * EndUpdate nest through a counter and store the current action and skip flag on the Body element,
 * or in fields while no Body exists. The start and end of that action raise DocumentChanging and
 * DocumentChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Collections.Generic;
using ILOG.Rules.Dt;
using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Services.Check;
using ILOG.Rules.Model;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Parser;
using ILOG.Rules.Shared.Model;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// Represents a decision table
	/// </summary>
	/// 
	public class DTDocument : XmlDocument, DTModel, DTContext, IlrDTRuleElement, IlrBRLSubElementContainer
	{
		/// <summary>
		/// Created on first access and shared by every instance; the level starts at Error, so
		/// TraceVerbose reads false unless the level is raised elsewhere.
		/// </summary>
		internal static TraceSwitch TraceSwitch
		{
			get
			{
				if (_traceSwitch == null)
				{
					_traceSwitch = new TraceSwitch("DTDocumentTrace", "Trace for DTDocument");
					_traceSwitch.Level = TraceLevel.Error;
				}
				return _traceSwitch;
			}
		}

		/// <summary>
		/// Attribute names written on the Body element to hold the update state; changes to the
		/// SkipEvents attribute are filtered out before any event or check report, so toggling it
		/// stays silent.
		/// </summary>
		private const String SkipEventsAttrTag = "SkipEvents";
		private const String DocumentActionAttrTag = "DocumentAction";

		private static TraceSwitch _traceSwitch;

		/// <summary>
		/// Mirror of the ConditionDefinition children of the ConditionDefinitions element, in
		/// document order; InitializeDocument rebuilds it and OnConditionDefinitionAdded/Removed
		/// keep it in step with later DOM edits.
		/// </summary>
		private readonly DTConditionDefinitionCollection _conditionDefinitions;
		private readonly DTActionDefinitionCollection _actionDefinitions;

		/// <summary>
		/// Nesting depth of BeginUpdate/EndUpdate; only the outermost pair sets and clears
		/// DocumentAction and SkipEvents.
		/// </summary>
		private int _updateCount;
		/// <summary>
		/// Holds the skip flag while no Body element exists; once it is true it keeps that role
		/// until it is cleared, even if a Body appears in the meantime.
		/// </summary>
		private Boolean _silentEvents;
		/// <summary>
		/// Holds the current document action while no Body element exists; once it holds a value
		/// other than None, the matching reset also goes through it, so the start and end
		/// transitions stay paired.
		/// </summary>
		private DTDocumentAction _documentAction;

		private XmlActionManager _actionManager;
		/// <summary>
		/// Built once on first use from the Body prefix, so a later change of
		/// BusinessLanguageNamespacePrefix does not reach the cached manager.
		/// </summary>
		private XmlNamespaceManager _namespaceManager;

		private readonly DTCheckService _checkService;
		/// <summary>
		/// Created when a non-internal change starts and disposed when that change ends, so checks
		/// are grouped over the whole update.
		/// </summary>
		private DTBatchCheck _batchCheck;

		private IlrDTEnvironment _environment;
		private readonly IlrDTExpressionManager _expressionManager;
		private readonly IlrDTVariableManager _variableManager;
		private readonly IlrDTErrorManager _errorManager;
		private Boolean _disposed;

		private IlrDTResourceManager _resourceManager;

		/// <summary>
		/// Default properties built once and reused when the rule model holds no artifact with this
		/// document's GUID.
		/// </summary>
		private RuleProperties _ruleProperties;
		/// <summary>
		/// The category filter is cached together with the category array it was built from; it is
		/// rebuilt only when RuleParser reports that the categories differ.
		/// </summary>
		private ISet _categoryFilter;
		private String[] _oldCategories;

		[Obsolete("Use the constructor with DTEnvironment")]
		public DTDocument(BomModel bom)
			: this(bom, null)
		{
		}

		/// <summary>
		/// A null BOM or rule model is replaced by an empty one, so the DTEnvironment built here
		/// always has both models.
		/// </summary>
		[Obsolete("Use the constructor with DTEnvironment")]
		public DTDocument(BomModel bom, RuleModel ruleModel)
			: this(new DTEnvironment(bom == null ? new BomModel() : bom, ruleModel == null ? new RuleModel() : ruleModel))
		{
		}

		/// <summary>
		/// Public entry point: the environment must not be null, unlike the private path used by
		/// DTXmlImplementation.
		/// </summary>
		public DTDocument(IlrDTEnvironment environment)
			: this(environment, true)
		{
		}

		/// <summary>
		/// Holds en-US until InitializeDocument reads the locale stored on the root element.
		/// </summary>
		private CultureInfo _culture = CultureInfo.GetCultureInfo("en-US");

		/// <summary>
		/// checkEnvironment false lets the private parameterless constructor build a document with
		/// no environment. Passing DTXmlImplementation to the base means documents the framework
		/// creates through the implementation are DTDocuments.
		/// </summary>
		protected DTDocument(IlrDTEnvironment environment, Boolean checkEnvironment)
			: base(new DTXmlImplementation())
		{
			if (checkEnvironment && environment == null)
			{
				throw new ArgumentNullException("environment");
			}

			_environment = environment;
			_resourceManager = new DTDefaultResourceManager(this);

			// The expression manager is created before the variable manager because the variable
			// manager is built on top of it.
			_expressionManager = new IlrDTExpressionManager(this, String.Empty);
			_variableManager = new IlrDTVariableManager(_expressionManager);
			_errorManager = new IlrDTErrorManagerImpl();

			_conditionDefinitions = new DTConditionDefinitionCollection(this);
			_actionDefinitions = new DTActionDefinitionCollection(this);

			_checkService = new DTCheckService(this);

			// Installs the checkers
			_checkService.Checkers.Add(new DTExpressionChecker());
			// Gap and overlap checking are further gated per document by the CheckGap and
			// CheckOverlap persistent flags on Body.
			_checkService.Checkers.Add(new DTGapChecker());
			_checkService.Checkers.Add(new DTOverlapChecker());

			// Only a concrete DTEnvironment exposes EnvironmentChanged; with any other
			// IlrDTEnvironment the caches are refreshed only when BrlEnvironment is assigned.
			DTEnvironment oldEnv = _environment as DTEnvironment;
			if (oldEnv != null)
			{
				oldEnv.EnvironmentChanged += OnEnvironmentChanged;
			}
			// From here on every DOM insertion, removal or text change is routed through the
			// handlers; Load is the only place that detaches them, and it does so only for the
			// length of the parse.
			InstallDOMEventHandlers();
		}

		private DTDocument()
			: this(null, false)
		{
		}

		/// <summary>
		/// Rebuilds the in-memory state from the current tree: culture, precondition text for the
		/// expression manager, both definition collections and the order of actions in every action
		/// set. Each collection is cleared first, so calling this again after the root is replaced
		/// does not duplicate entries.
		/// </summary>
		private void InitializeDocument()
		{
			// The artifact locale comes from the root element; without a root it falls back to
			// en-US.
			_culture = DocumentElement != null ? XmlRuleUtilities.GetRuleArtifactLocale(DocumentElement) : CultureInfo.GetCultureInfo("en-US");
			ExpressionManager.SetPreconditionText(GetPreconditionsText());

			_conditionDefinitions.ClearInternal();
			XmlElement conditionDefinitionsNode = ConditionDefinitionsElement;
			if (conditionDefinitionsNode != null)
			{
				foreach (DTConditionDefinition definition in new DTElementList(conditionDefinitionsNode, "ConditionDefinition"))
				{
					_conditionDefinitions.AddInternal(definition);
				}
			}

			_actionDefinitions.ClearInternal();
			XmlElement actionDefinitionsNode = ActionDefinitionsElement;
			if (actionDefinitionsNode != null)
			{
				foreach (DTActionDefinition actionDefinition in new DTElementList(actionDefinitionsNode, "ActionDefinition"))
				{
					_actionDefinitions.AddInternal(actionDefinition);
				}
			}

			// ActionSets covers every ActionSet under Contents at any depth, so all of them are
			// sorted, not just the top level.
			XmlNodeList nodes = ActionSets;
			if (nodes != null)
			{
				foreach (DTActionSet actionSet in nodes)
				{
					actionSet.SortActions();
				}
			}
		}

		/// <summary>
		/// Gets the XML action manager
		/// </summary>
		public XmlActionManager ActionManager
		{
			get
			{
				if (_actionManager == null)
				{
					_actionManager = new XmlActionManager
										 {
												   Document = this
											 };
				}
				return _actionManager;
			}
		}

		/// <summary>
		/// Gets or sets the resource manager
		/// </summary>
		public IlrDTResourceManager ResourceManager
		{
			get { return _resourceManager; }
			set { _resourceManager = value; }
		}

		/// <summary>
		/// Gets list of action set nodes.
		/// </summary>
		public XmlNodeList ActionSets
		{
			get
			{
				XmlElement contents = ContentsElement;
				return contents == null ? null : contents.GetElementsByTagName("ActionSet", DTXmlConstants.DTNamespaceUri);
			}
		}

		/// <summary>
		/// Gets the action definition collection.
		/// </summary>
		public DTActionDefinitionCollection ActionDefinitions
		{
			get { return _actionDefinitions; }
		}

		/// <summary>
		/// Gets the action definitions element node.
		/// </summary>
		public XmlElement ActionDefinitionsElement
		{
			get
			{
				XmlElement structureElement = StructureElement;
				return structureElement == null ? null : structureElement.Element("ActionDefinitions");
			}
		}

		#region IlrDTContext implementations
		/// <summary>
		/// Gets or sets the BRL environment.
		/// </summary>
		public IlrDTEnvironment BrlEnvironment
		{
			get { return _environment; }
            // A null value is replaced by an environment with empty models. The handler moves from
            // the old environment to the new one, and OnEnvironmentChanged is called directly so
            // caches and checks refresh even when the new environment raises nothing.
            set
            {
                if (value == null)
                {
                    value = new DTEnvironment(new BomModel(), new RuleModel());
                }
                DTEnvironment oldEnv = _environment as DTEnvironment;
                if (oldEnv != null)
                {
                    oldEnv.EnvironmentChanged -= OnEnvironmentChanged;
                }

                _environment = value;

                DTEnvironment newEnv = _environment as DTEnvironment;
                if (newEnv != null)
                {
                    newEnv.EnvironmentChanged += OnEnvironmentChanged;
                }

                OnEnvironmentChanged(value, EventArgs.Empty);
            }
		}
        /// <summary>
        /// Gets or sets the DT environment.
        /// </summary>
        public DTEnvironment Environment
        {
            get { return _environment as DTEnvironment; }
            set { BrlEnvironment = value; }
        }

		/// <summary>
		/// Gets the expression manager.
		/// </summary>
		public IlrDTExpressionManager ExpressionManager
		{
			get { return _expressionManager; }
		}
		#endregion

		#region DTModel implementation

		/// <summary>
		/// Gets the condition definition collection.
		/// </summary>
		public DTConditionDefinitionCollection ConditionDefinitions
		{
			get { return _conditionDefinitions; }
		}

		/// <summary>
		/// Gets the condition definitions element node.
		/// </summary>
		public XmlElement ConditionDefinitionsElement
		{
			get
			{
				XmlElement structureElement = StructureElement;
				return structureElement == null ? null : structureElement.Element("ConditionDefinitions");
			}
		}

		/// <summary>
		/// Gets the "Body" element node
		/// </summary>
		public DTElement BodyElement
		{
			get
			{
				XmlElement rootElement = DocumentElement;
				return rootElement == null ? null : (DTElement)rootElement.Element("Body");
			}
		}

		/// <summary>
		/// Gets the "Contents" element node
		/// </summary>
		public XmlElement ContentsElement
		{
			get
			{
				DTElement bodyElement = BodyElement;
				return bodyElement == null ? null : ((XmlElement)bodyElement).Element("Contents");
			}
		}

		/// <summary>
		/// Determines the culture used for compiling business text and displaying messages.
		/// </summary>
		public CultureInfo Culture
		{
			get { return _culture; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_culture = value;
				if (DocumentElement != null)
					DocumentElement.SetRuleArtifactLocale(value);
			}
		}

		/// <summary>
		/// The business-language prefix comes from the Body attribute
		/// BusinessLanguageNamespacePrefix; with no Body, or when the attribute is missing
		/// (GetAttribute then returns an empty string), it falls back to bl. The DT namespace is
		/// always bound to dt.
		/// </summary>
		internal XmlNamespaceManager NamespaceManager
		{
			get
			{
				if (_namespaceManager == null)
				{
					String prefix = BodyElement != null ? BodyElement.GetAttribute("BusinessLanguageNamespacePrefix") : "bl";
					if (prefix.Length == 0)
					{
						prefix = "bl";
					}
					_namespaceManager = new XmlNamespaceManager(NameTable);
					_namespaceManager.AddNamespace("dt", DTXmlConstants.DTNamespaceUri);
					_namespaceManager.AddNamespace(prefix, DTXmlConstants.BusinessLanguageNamespaceUri);
				}
				return _namespaceManager;
			}
		}

		/// <summary>
		/// Gets the BOM in this DT.
		/// </summary>
		public BomModel ObjectModel
		{
			get
			{
				DTEnvironment oldEnv = _environment as DTEnvironment;
				return oldEnv == null ? null : oldEnv.BusinessObjectModel;
			}
		}

		/// <summary>
		/// Gets the properties of the ruleset.
		/// </summary>
		public RuleProperties Properties 
		{
			get 
			{ 
				if (DocumentElement == null)
				{
					return null;
				}
				Guid guid = DocumentElement.GetRuleArtifactGuid();
				RuleArtifact artifact = RuleModel != null ? RuleModel.AllArtifacts[guid] : null;
				if (artifact != null) 
				{
					return artifact.Properties;
				}
				else 
				{
					if (_ruleProperties == null && RuleModel != null)
					{
						_ruleProperties = RuleModel.CreateDefaultProperties(DocumentElement.NamespaceURI);
					}
					return _ruleProperties;
				}
			}
		}

		/// <summary>
		/// Gets the "Properties" element node
		/// </summary>
		public XmlElement PropertiesElement
		{
			get
			{
				XmlElement rootElement = DocumentElement;
				return rootElement == null ? null : rootElement.Element("Properties");
			}
		}

		/// <summary>
		/// Gets the root partition.
		/// </summary>
		public DTPartition RootPartition
		{
			get
			{
				XmlElement contentsElement = ContentsElement;
				return contentsElement == null ? null : (DTPartition)contentsElement.Element("Partition");
			}
		}

		/// <summary>
		/// Gets the rule model.
		/// </summary>
		public RuleModel RuleModel
		{
			get
			{
				DTEnvironment oldEnv = _environment as DTEnvironment;
				return oldEnv == null ? null : oldEnv.RuleModel;
			}
		}

		/// <summary>
		/// Gets the "Structure" element node
		/// </summary>
		public XmlElement StructureElement
		{
			get
			{
				DTElement bodyElement = BodyElement;
				return bodyElement == null ? null : ((XmlElement)bodyElement).Element("Structure");
			}
		}
		#endregion

		/// <summary>
		/// Releases the resources held by the document.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Releases the action manager and detaches from the environment.
		/// </summary>
		/// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
		protected virtual void Dispose(Boolean disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					if (_actionManager != null)
					{
						_actionManager.Dispose();
						_actionManager = null;
					}
					if (Environment != null)
					{
						Environment.EnvironmentChanged -= OnEnvironmentChanged;
					}
				}
				_disposed = true;
			}
		}

		/// <summary>
		/// Loads the document without dispatching the change events.
		/// </summary>
		/// <param name="reader">The XML reader.</param>
		public override void Load(XmlReader reader)
		{
			try
			{
				UninstallDOMEventHandlers();
				BeginUpdate(DTDocumentAction.LoadModel, true);
				base.Load(reader);
				// Collections are rebuilt only for a root in the DT namespace; any other XML is
				// loaded without a model.
				if (DocumentElement != null && DocumentElement.NamespaceURI == DTXmlConstants.DTNamespaceUri)
				{
					InitializeDocument();
				}
			}
			finally
			{
				EndUpdate();
				InstallDOMEventHandlers();
			}
		}

		/// <summary>
		/// Clears the contents of the decision table.
		/// </summary>
		public void ClearContents()
		{
			XmlElement contentsEle = ContentsElement;
			if (contentsEle != null)
			{
				contentsEle.RemoveAll();
			}
		}

		/// <summary>
		/// Appends a partition in the decision table.
		/// </summary>
		/// <param name="parentCondition">The parent condition.</param>
		/// <param name="operatorText">The name of the expression definition.</param>
		/// 
		/// The number of arguments should match the number of expected place holders.
		/// <param name="args">An array of parameters of the expression </param>
		/// <returns></returns>
		public DTPartition AddPartition(DTCondition parentCondition, String operatorText, params String[] args)
		{
			if (parentCondition == null)
			{
				if (ConditionDefinitions.Count == 0)
					throw new ArgumentException();

				return ConditionDefinitions[0].Partitions.Add(parentCondition, operatorText, args);
			}
			else
			{
				int definitionIndex = parentCondition.From.Definition.DefinitionIndex;
				if (definitionIndex < 0)
					throw new ArgumentException();
				return ConditionDefinitions[definitionIndex + 1].Partitions.Add(parentCondition, operatorText, args);
			}
		}

		/// <summary>
		/// Removes a partition from the decision table.
		/// </summary>
		/// <param name="partition">The partition to remove.</param>
		public void RemovePartition(DTPartition partition)
		{
			DTCondition parentCondition = partition.ParentCondition;
			if (parentCondition != null)
			{
				DTActionSet actionSet = null;
				if (partition.DefinitionIndex == ConditionDefinitions.Count - 1)
				{
					actionSet = DTUtilities.GetFirstActionSet(partition);
				}
				if (actionSet == null)
				{
					actionSet = new DTActionSet(this);
				}
				parentCondition.RemoveChild(partition);
				parentCondition.To = actionSet;
			}
			else
			{
				partition.ParentNode.RemoveChild(partition);
			}
		}

		/// <summary>
		/// Removes a condition from the decision table.
		/// </summary>
		/// <param name="condition">The condition to remove.</param>
		public void RemoveCondition(DTCondition condition)
		{
			DTPartition fromPartition = condition.From;
			if (fromPartition == null || fromPartition.DTDocument != this)
			{
				throw new ArgumentException();
			}

			if (fromPartition.FirstChild == fromPartition.LastChild
				&& fromPartition.FirstChild == condition)
			{
				RemovePartition(fromPartition);
			}
			else
			{
				fromPartition.RemoveChild(condition);
			}
		}

		/// <summary>
		/// Creates an expression instance associated with this document.
		/// </summary>
		/// <param name="exprDefinition">The definition.</param>
		/// <param name="exprText"></param>
		/// <param name="args">An array of parameters of the expression </param>
		/// The number of arguments should match the number of expected place holders.
		/// <returns></returns>
		private DTExpressionInstance CreateExpressionInstance(DTExpressionDefinition exprDefinition, String exprText, params String[] args)
		{
			DTExpressionInstance expression = new DTExpressionInstance(this);
			if (exprText != null)
			{
				expression.ExpressionText = exprText;
			}

			AppendParameters(exprDefinition, expression, args);
			return expression;
		}

		/// <summary>
		/// Append parameters to the expression node.
		/// </summary>
		/// <param name="definition">The definition.</param>
		/// <param name="expression">The expression node.</param>
		/// <param name="args">An array of parameters of the expression </param>
		private void AppendParameters(DTExpressionDefinition definition, DTExpressionInstance expression, params String[] args)
		{
			if (args != null)
			{
				int loops = Math.Min(definition.PlaceHolders.Count, args.Length);
				for (int i = 0; i < loops; i++)
				{
					DTExpressionParameter parameter = new DTExpressionParameter(this);
					if (args[i] != null)
					{
						parameter.SetParameterText(args[i].ToString(), true);
					}

					expression.AppendChild(parameter);
				}
			}
		}

		/// <summary>
		/// Builds a condition whose expression is an empty Otherwise element, followed by an empty
		/// action set as its target.
		/// </summary>
		internal DTCondition CreateOtherwiseCondition()
		{
			DTCondition condition = new DTCondition(this);
			DTExpressionInstance eltExpression = new DTExpressionInstance(this);
			eltExpression.AppendElement("Otherwise").IsEmpty = true;
			condition.AppendChild(eltExpression);
			condition.AppendChild(new DTActionSet(this));
			return condition;
		}

		/// <summary>
		/// Creates a condition node.
		/// </summary>
		/// <param name="definition">The definition of parameters.</param>
		/// <param name="createActionSet">True if action set should be created.</param>
		/// <param name="operatorText">The name of the expression definition.</param>
		/// <param name="args">An array of parameters of the expression </param>
		/// The number of arguments should match the number of expected place holders.
		/// <returns>The condition node.</returns>
		internal DTCondition CreateCondition(DTConditionDefinition definition, Boolean createActionSet, String operatorText, params String[] args)
		{
			DTCondition condition = new DTCondition(this);
			DTExpressionInstance expression = CreateExpressionInstance(definition.ExpressionDefinition, operatorText, args);
			condition.AppendChild(expression);
			if (createActionSet)
			{
				DTActionSet actionSet = new DTActionSet(this);
				condition.AppendChild(actionSet);
			}
			return condition;
		}

		/// <summary>
		/// Create a partition node.
		/// </summary>
		/// <param name="definition">The definition of condition.</param>
		/// <returns>The new partition node.</returns>
		internal DTPartition CreatePartition(DTConditionDefinition definition)
		{
			DTPartition partition = new DTPartition(this);

			XmlAttribute attribute = CreateAttribute(DTXmlConstants.DefIdAttrTag);
			attribute.Value = definition.Id;
			partition.Attributes.Append(attribute);

			return partition;
		}

		/// <summary>
		/// Adds a single condition with no action set; the caller supplies what the condition leads
		/// to.
		/// </summary>
		internal DTPartition CreatePartition(DTConditionDefinition definition, String operatorText, params String[] args)
		{
			DTPartition partition = CreatePartition(definition);

			DTCondition condition = CreateCondition(definition, false, operatorText, args);
			partition.AppendChild(condition);
			return partition;
		}

		/// <summary>
		/// Creates an action node.
		/// </summary>
		/// <param name="definition">The definition of parameters.</param>
		/// <param name="args">An array of parameters of the expression </param>
		/// The number of arguments should match the number of expected place holders.
		/// <returns>The action node</returns>
		internal DTAction CreateAction(DTActionDefinition definition, params String[] args)
		{
			DTAction action = new DTAction(this);

			XmlAttribute attribute = CreateAttribute(DTXmlConstants.DefIdAttrTag);
			attribute.Value = definition.Id;
			action.Attributes.Append(attribute);

			DTExpressionDefinition exprDefinition = definition.ExpressionDefinition;
			DTExpressionInstance expression = CreateExpressionInstance(exprDefinition, null, args);
			action.AppendChild(expression);
			return action;
		}

		/// <summary>
		/// Creates a condition definition to be added to the model.
		/// </summary>
		/// <param name="name">The name of the definition.</param>
		/// <param name="expressionText">The text of the expression.</param>
		/// <returns>The new condition definition.</returns>
		internal DTConditionDefinition CreateConditionDefinition(String name, String expressionText)
		{
			DTConditionDefinition definition = new DTConditionDefinition(this);
			definition.DefinitionName = name;
			definition.SetId(_conditionDefinitions.GenerateDefinitionId());
			definition.SetExpressionText(expressionText, null);
			return definition;
		}

		/// <summary>
		/// Creates an action definition to be added to the model.
		/// </summary>
		/// <param name="name">The name of the definition.</param>
		/// <param name="expressionText">The text of the expression.</param>
		/// <returns>The new action definition.</returns>
		internal DTActionDefinition CreateActionDefinition(String name, String expressionText)
		{
			DTActionDefinition definition = new DTActionDefinition(this);
			definition.DefinitionName = name;
			definition.SetId(_actionDefinitions.GenerateDefinitionId());
			definition.SetExpressionText(expressionText, null);
			return definition;
		}

		/// <summary>
		/// Creates a new <see cref="DTElement"/>.
		/// </summary>
		/// <param name="localName">The local name.</param>
		/// <returns>The new element.</returns>
		internal DTElement CreateDTElement(String localName)
		{
			return new DTElement(null, localName, DTXmlConstants.DTNamespaceUri, this);
		}

		/// <summary>
		/// Creates a new <see cref="DTElement"/> from a parent element.
		/// </summary>
		/// <param name="parent">The parent element.</param>
		/// <param name="localName">The local name.</param>
		/// <returns>The new element.</returns>
		internal static DTElement CreateDTElement(DTElement parent, string localName)
		{
			return new DTElement(parent.Prefix, localName, DTXmlConstants.DTNamespaceUri, parent.DTDocument);
		}

		/// <summary>
		/// XmlDocument creates elements through this overload, including while loading, so every
		/// element is a DTElement or one of its subclasses. The DOM handlers rely on this when they
		/// cast nodes to DTCondition, DTPartition and the other types. Unknown tags in the DT
		/// namespace, and all tags in other namespaces, become plain DTElements.
		/// </summary>
		public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
		{
			XmlElement result;
			if (namespaceURI != DTXmlConstants.DTNamespaceUri)
			{
				result = new DTElement(prefix, localName, namespaceURI, this);
			}
			else
			{
				switch (localName)
				{
					case "Param":
						result = new DTExpressionParameter(this);
						break;
					case DTXmlConstants.PartitionEltTag:
						result = new DTPartition(this);
						break;
					case DTXmlConstants.ConditionEltTag:
						result = new DTCondition(this);
						break;
					case DTXmlConstants.ActionSetEltTag:
						result = new DTActionSet(this);
						break;
					case DTXmlConstants.ActionEltTag:
						result = new DTAction(this);
						break;
					case DTXmlConstants.ConditionDefinitionEltTag:
						result = new DTConditionDefinition(this);
						break;
					case DTXmlConstants.ActionDefinitionEltTag:
						result = new DTActionDefinition(this);
						break;
					case DTXmlConstants.ExpressionDefinitionEltTag:
						result = new DTExpressionDefinition(this);
						break;
					case DTXmlConstants.ExpressionEltTag:
						result = new DTExpressionInstance(this);
						break;
					case DTXmlConstants.PreconditionsEltTag:
						result = new DTPreconditions(this);
						break;
					default:
						result = new DTElement(prefix, localName, namespaceURI, this);
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// The clone of a DTDocument starts with no environment, so this document's environment is
		/// assigned to it. That subscribes the clone to the environment and runs its
		/// OnEnvironmentChanged.
		/// </summary>
		public override XmlNode CloneNode(bool deep)
		{
			XmlNode result = base.CloneNode(deep);
            DTDocument doc = result as DTDocument;
            if (doc != null)
            {
                doc.BrlEnvironment = BrlEnvironment;
            }
			return result;
		}

		#region Checking

		/// <summary>
		/// Gets or sets the check mode.
		/// </summary>
		public DTCheckMode CheckMode
		{
			get { return _checkService.CheckMode; }
			set { _checkService.CheckMode = value; }
		}

		/// <summary>
		/// Gets the check service.
		/// </summary>
		internal DTCheckService CheckService { get { return _checkService; } }


		/// <summary>
		/// Gets or sets whether the checker should check overlaps between partitions.
		/// </summary>
		public Boolean CheckOverlap
		{
			get { return BodyElement != null && ((Boolean?)BodyElement.GetPersistentProperty("Check.Overlap", typeof(Boolean), true)).Value; }
			set { if (BodyElement != null) BodyElement.SetPersistentProperty("Check.Overlap", value ? null : (object)false); }
		}

		/// <summary>
		/// Gets or sets whether the checker should check gaps between partitions.
		/// </summary>
		public Boolean CheckGap
		{
			get { return BodyElement != null && ((Boolean?)BodyElement.GetPersistentProperty("Check.Gap", typeof(Boolean), true)).Value; }
			set { if (BodyElement != null) BodyElement.SetPersistentProperty("Check.Gap", value ? null : (object)false); }
		}

		/// <summary>
		/// Validates the document.
		/// </summary>
		/// <returns>A collection of errors.</returns>
		public ICollection<DTError> ValidateDocument()
		{
			UpdateCheck(false);
			return DTErrorReporter.GetErrors(this);
		}

		/// <summary>
		/// Update all rows, columns and cells with new error status according to the latest check result
		/// </summary>
		public void UpdateCheck(Boolean reportChecks)
		{
			_checkService.UpdateCheck();
			if (reportChecks)
			{
				_checkService.ReportChecks();
			}
		}

		/// <summary>
		/// Clears the expression manager's cached predictions and marks the preconditions and every
		/// definition invalid. It then re-runs the checks with reporting unless checking is
		/// switched off.
		/// </summary>
		public void InvalidateExpressionManagager()
		{
			ExpressionManager.ResetCachedPredictions();

			DTPreconditions preconditions = Preconditions;
			if (preconditions != null)
			{
				preconditions.Invalidate();
			}

			foreach (DTDefinition definition in SelectDefinitions())
			{
				definition.Invalidate();
			}

			if (CheckMode != DTCheckMode.None)
			{
				UpdateCheck(true);
			}
		}

		#endregion

		#region ElementChecked

		/// <summary>
		/// Triggered when an element has been checked.
		/// </summary>
		public event DTCheckedEventHandler ElementChecked;

		internal void OnElementChecked(DTElement element)
		{
			if (ElementChecked != null)
			{
				ElementChecked(this, new DTCheckedEventArgs(element));
			}
		}

		#endregion

		#region ElementAttributeChanged

		/// <summary>
		/// Triggered when an attribute value of an element has changed.
		/// </summary>
		public event DTAttributeChangedEventHandler ElementAttributeChanged;

		/// <summary>
		/// A DocumentAction change on Body is turned into a begin or end transition before
		/// SkipEvents is consulted, so update boundaries are signalled even during a silent update.
		/// Other attributes raise ElementAttributeChanged unless events are skipped. The early
		/// return for SkipEvents happens outside the try block, so no check report follows it.
		/// </summary>
		private void OnElementAttributeChanged(DTElement element, String attrName, String oldValue, String newValue)
		{
			if (attrName == SkipEventsAttrTag)
			{
				return;
			}

			try
			{
				if (element == BodyElement && attrName == DocumentActionAttrTag)
				{
					// A missing old or new value means the attribute was added or removed. For
					// example, an update on a document with a Body sets the attribute from absent
					// to AddCondition, which gives None to AddCondition and runs
					// OnDocumentChanging.
					DTDocumentAction oldAction = oldValue == null ? DTDocumentAction.None : (DTDocumentAction)Enum.Parse(typeof(DTDocumentAction), oldValue);
					DTDocumentAction newAction = newValue == null ? DTDocumentAction.None : (DTDocumentAction)Enum.Parse(typeof(DTDocumentAction), newValue);
					OnDocumentActionChanged(oldAction, newAction);
				}
				else if (!SkipEvents && ElementAttributeChanged != null)
				{
					ElementAttributeChanged(this, new DTAttributeChangedEventArgs(element, attrName));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}
		#endregion

		#region ConditionDefinitionAdded / ConditionDefinitionRemoved

		/// <summary>
		/// Triggered when a new condition definition is added to the model.
		/// </summary>
		public event DTDefinitionEventHandler ConditionDefinitionAdded;

		/// <summary>
		/// A definition that is now the last child is appended, and its index becomes Count minus
		/// 1; otherwise it is inserted at its DOM position. Every condition definition is then
		/// invalidated, because the positions after the insert have shifted.
		/// </summary>
		private void OnConditionDefinitionAdded(DTConditionDefinition definition)
		{
			int index = GetIndexInParent(definition);
			if (index == -1)
			{
				_conditionDefinitions.AddInternal(definition);
				index = _conditionDefinitions.Count - 1;
			}
			else
			{
				_conditionDefinitions.InsertInternal(index, definition);
			}

			foreach (DTConditionDefinition d in ConditionDefinitions)
			{
				d.Invalidate();
			}

			try
			{
				if (!SkipEvents && ConditionDefinitionAdded != null)
				{
					ConditionDefinitionAdded(this, new DTDefinitionEventArgs(DTDocumentAction.AddDefinition, definition, index));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}

		/// <summary>
		/// Triggered when a condition definition is removed from the model.
		/// </summary>
		public event DTDefinitionEventHandler ConditionDefinitionRemoved;

		/// <summary>
		/// The index is read before removal, so the event reports where the definition used to be.
		/// </summary>
		private void OnConditionDefinitionRemoved(DTConditionDefinition definition)
		{
			int index = _conditionDefinitions.IndexOf(definition);
			_conditionDefinitions.RemoveInternal(definition);

			try
			{
				if (!SkipEvents && ConditionDefinitionRemoved != null)
				{
					ConditionDefinitionRemoved(this, new DTDefinitionEventArgs(DTDocumentAction.RemoveDefinition, definition, index));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}
		#endregion

		#region ActionDefinitionAdded /ActionDefinitionRemoved

		/// <summary>
		/// Triggered when a new action definition is added to the model.
		/// </summary>
		public event DTDefinitionEventHandler ActionDefinitionAdded;

		/// <summary>
		/// Same positioning rule as for condition definitions, but the existing action definitions
		/// are not invalidated.
		/// </summary>
		private void OnActionDefinitionAdded(DTActionDefinition definition)
		{
			int index = GetIndexInParent(definition);
			if (index == -1)
			{
				_actionDefinitions.AddInternal(definition);
				index = _actionDefinitions.Count - 1;
			}
			else
			{
				_actionDefinitions.InsertInternal(index, definition);
			}

			try
			{
				if (!SkipEvents && ActionDefinitionAdded != null)
				{
					ActionDefinitionAdded(this, new DTDefinitionEventArgs(DTDocumentAction.AddDefinition, definition, index));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}

		/// <summary>
		/// Triggered when an action definition is removed from the model.
		/// </summary>
		public event DTDefinitionEventHandler ActionDefinitionRemoved;

		private void OnActionDefinitionRemoved(DTActionDefinition definition)
		{
			int index = _actionDefinitions.IndexOf(definition);
			_actionDefinitions.RemoveInternal(definition);

			try
			{
				if (!SkipEvents && ActionDefinitionRemoved != null)
				{
					ActionDefinitionRemoved(this, new DTDefinitionEventArgs(DTDocumentAction.RemoveDefinition, definition, index));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}
		#endregion

        #region ExpressionChanged

        /// <summary>
        /// Triggered when an expression has been changed.
        /// </summary>
        public event DTExpressionEventHandler ExpressionChanged;
        /// <summary>
        /// Report expression change.
        /// </summary>
        /// <param name="expression">The expression instance that changed.</param>
        private void OnExpressionInstanceChanged(DTExpressionInstance expression)
        {
            expression.Invalidate();
            DTElement parentNode = (DTElement)expression.ParentNode;
            if (parentNode != null && IsInDocument(parentNode))
            {
                OnExpressionChanged(parentNode);
            }
        }

        /// <summary>
        /// A change to the preconditions pushes the new text into the expression manager and resets
        /// every definition's expression, so each is rebuilt against the new preconditions. The
        /// check report runs even if a listener throws.
        /// </summary>
        private void OnExpressionChanged(DTElement element)
        {
            try
            {
                element.Invalidate();
                if (element is DTPreconditions)
                {
                    ExpressionManager.SetPreconditionText(GetPreconditionsText());
                    foreach (DTDefinition definition in SelectDefinitions())
                    {
                        definition.ExpressionDefinition.ResetExpression();
                    }
                }
                if (!SkipEvents && ExpressionChanged != null)
                {
                    ExpressionChanged(this, new DTExpressionEventArgs(element));
                }
            }
            finally
            {
                _checkService.ReportChecks();
            }
        }
        #endregion

		#region DocumentChanging / DocumentChanged

		/// <summary>
		/// Triggered before the document is going to change.
		/// </summary>
		public event DTChangeEventHandler DocumentChanging;

		/// <summary>
		/// An InternalChange neither starts a batch check nor raises DocumentChanging; other
		/// actions start a new batch check first, which is disposed in OnDocumentChanged.
		/// </summary>
		private void OnDocumentChanging(DTDocumentAction action)
		{
			if (action != DTDocumentAction.InternalChange)
			{
				_batchCheck = new DTBatchCheck(this);
			}
			if (action != DTDocumentAction.InternalChange
				  && DocumentChanging != null)
			{
				DocumentChanging(this, new DTEventArgs(action));
			}
		}

		/// <summary>
		/// Triggered after the document has changed.
		/// </summary>
		public event DTChangeEventHandler DocumentChanged;

		/// <summary>
		/// The check report at the end runs only when a Body exists; a batch check left over from
		/// the start is disposed even for an InternalChange.
		/// </summary>
		private void OnDocumentChanged(DTDocumentAction action)
		{
			try
			{
				if (action != DTDocumentAction.InternalChange
					  && DocumentChanged != null)
				{
					DocumentChanged(this, new DTEventArgs(action));
				}
				if (_batchCheck != null)
				{
					_batchCheck.Dispose();
					_batchCheck = null;
				}
			}
			finally
			{
                if (BodyElement != null)
                {
                    _checkService.ReportChecks();
                }
			}
		}
		#endregion

		#region ConditionAdded / ConditionRemoved

		/// <summary>
		/// Triggered when a new condition is added to a partition.
		/// </summary>
		public event DTConditionEventHandler ConditionAdded;

		private void OnConditionAdded(DTCondition condition)
		{
			try
			{
				if (!SkipEvents && ConditionAdded != null)
				{
					ConditionAdded(this, new DTConditionEventArgs(DTDocumentAction.AddCondition, condition.From, condition));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}

		/// <summary>
		/// Triggered when a new condition is removed from a partition.
		/// </summary>
		public event DTConditionEventHandler ConditionRemoved;

		/// <summary>
		/// When the removed condition led to a nested partition, the partition lists of that whole
		/// subtree are invalidated before the event is raised.
		/// </summary>
		private void OnConditionRemoved(DTPartition partition, DTCondition condition)
		{
			DTPartition childPartition = condition.To as DTPartition;
			if (childPartition != null)
			{
				OnPartitionRemovedCore(childPartition);
			}
			try
			{
				if (!SkipEvents && ConditionRemoved != null)
				{
					ConditionRemoved(this, new DTConditionEventArgs(DTDocumentAction.RemoveCondition, partition, condition));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}


		#endregion

		#region PartitionAdded / PartitionRemoved

		/// <summary>
		/// Triggered when a new partition is added to a row.
		/// </summary>
		public event DTPartitionEventHandler PartitionAdded;

		/// <summary>
		/// Invalidates the partition lists of the partition's definition and of every later one.
		/// For example, with four definitions a partition on index 1 invalidates 1, 2 and 3.
		/// </summary>
		private void OnPartitionAdded(DTPartition partition)
		{
			for (int i = partition.DefinitionIndex; i < ConditionDefinitions.Count; i++)
			{
				ConditionDefinitions[i].Partitions.Invalidate();
			}

			try
			{
				if (!SkipEvents && PartitionAdded != null)
				{
					PartitionAdded(this, new DTPartitionEventArgs(partition.ParentCondition, partition));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}

		/// <summary>
		/// Triggered when a new partition is removed to a row.
		/// </summary>
		public event DTPartitionEventHandler PartitionRemoved;

		private void OnPartitionRemoved(DTCondition parentCondition, DTPartition partition)
		{
			OnPartitionRemovedCore(partition);
			try
			{
				if (!SkipEvents && PartitionRemoved != null)
				{
					PartitionRemoved(this, new DTPartitionEventArgs(parentCondition, partition));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}

		/// <summary>
		/// Depth first: the child partitions below each condition are invalidated before this
		/// partition's own definition list.
		/// </summary>
		private static void OnPartitionRemovedCore(DTPartition partition)
		{
			// Ensures that all child partitions are invalidated.
			foreach (DTCondition condition in partition.Conditions)
			{
				DTPartition childPartition = condition.To as DTPartition;
				if (childPartition != null)
				{
					OnPartitionRemovedCore(childPartition);
				}
			}

			partition.Definition.Partitions.Invalidate();
		}
		#endregion

		#region ActionAdded / ActionRemoved

		/// <summary>
		/// Triggered when a new action is added to an action set.
		/// </summary>
		public event DTActionEventHandler ActionAdded;

		private void OnActionAdded(DTAction action)
		{
			try
			{
				if (!SkipEvents && ActionAdded != null)
				{
					ActionAdded(this, new DTActionEventArgs(action));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}

		/// <summary>
		/// Triggered when an action is removed from an action set.
		/// </summary>
		public event DTActionEventHandler ActionRemoved;

		private void OnActionRemoved(DTActionSet actionSet, DTAction action)
		{
			try
			{
				if (!SkipEvents && ActionRemoved != null)
				{
					ActionRemoved(this, new DTActionEventArgs(actionSet, action));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}
		#endregion

		#region PropertyChanged

		/// <summary>
		/// Triggered when the value of a property is modified.
		/// </summary>
		public event EventHandler<DTPropertyChangedEventArgs> ElementPropertyChanged;

		/// <summary>
		/// A property element counts only when it sits in a Properties element whose parent is a
		/// DTElement; that grandparent is reported together with the Name attribute.
		/// </summary>
		private void OnElementPropertyChanged(XmlElement propElt)
		{
			if (propElt.ParentNode != null && "Properties".Equals(propElt.ParentNode.LocalName))
			{
				DTElement elt = propElt.ParentNode.ParentNode as DTElement;
				if (elt != null)
				{
					OnElementPropertyChanged(elt, propElt.GetAttribute("Name"));
				}
			}
		}

		private void OnElementPropertyChanged(DTElement elt, String propertyName)
		{
			try
			{
				if (!SkipEvents && ElementPropertyChanged != null)
				{
					ElementPropertyChanged(this, new DTPropertyChangedEventArgs(elt, propertyName));
				}
			}
			finally
			{
				_checkService.ReportChecks();
			}
		}
		#endregion

		#region BeginUpdate - EndUpdate

		/// <summary>
		/// Should be called before mutating the document. 
		/// Fires only <see cref="DocumentChanged"/> event. <see cref="DocumentChanging"/> and <see cref="DocumentChanged"/> have less instrumentation
		/// overhead than other events, so <seealso cref="BeginUpdate"/> and <seealso cref="EndUpdate"/> should be used
		/// when major changes are made to the document.
		/// </summary>
		/// <param name="action">The value of the DocumnetAction to set.</param>
		/// <param name="skipEvents">Whether events should be dispatched during the update.</param>
		public void BeginUpdate(DTDocumentAction action, Boolean skipEvents)
		{
			if (++_updateCount == 1)
			{
				DocumentAction = action;
				SkipEvents = skipEvents;
			}
		}

		/// <summary>
		/// Returns true if an update is in progress.
		/// </summary>
		public bool IsInUpdate
		{
			get
			{
				return DocumentAction != DTDocumentAction.None;
			}
		}

		/// <summary>
		/// Should be called after mutating the document.
		/// </summary>
		public void EndUpdate()
		{
			if (_updateCount > 0)
			{
				if (--_updateCount == 0)
				{
					SkipEvents = false;
					DocumentAction = DTDocumentAction.None;
				}
			}
			else
				_updateCount = 0;
		}

		/// <summary>
		/// The getter prefers the Body attribute, where absent or empty means None; the field is
		/// read only when no Body exists.
		/// </summary>
		internal DTDocumentAction DocumentAction
		{
			get
			{
				if (BodyElement != null)
				{
					String documentAction = BodyElement.GetAttribute(DocumentActionAttrTag);
					return string.IsNullOrEmpty(documentAction) ? DTDocumentAction.None : (DTDocumentAction)Enum.Parse(typeof(DTDocumentAction), documentAction);
				}
				else
				{
					return _documentAction;
				}
			}
			// The field is used while no Body exists, or while it already holds an action, and in
			// those cases the transition is raised here. Otherwise only the Body attribute is
			// written, and the transition arrives through the DOM attribute handler.
			set
			{
				if (_documentAction != DTDocumentAction.None || BodyElement == null)
				{
					DTDocumentAction oldAction = _documentAction;
					_documentAction = value;
					OnDocumentActionChanged(oldAction, value);
				}
				if (BodyElement != null)
				{
					if (value != DTDocumentAction.None)
					{
						BodyElement.SetAttribute(DocumentActionAttrTag, value.ToString());
					}
					else
					{
						BodyElement.RemoveAttribute(DocumentActionAttrTag);
					}
				}
			}
		}

		/// <summary>
		/// Only moves away from None and back to None raise events; a change between two non-None
		/// actions raises nothing.
		/// </summary>
		private void OnDocumentActionChanged(DTDocumentAction oldAction, DTDocumentAction newAction)
		{
			if (oldAction == DTDocumentAction.None)
			{
				OnDocumentChanging(newAction);
			}
			else if (newAction == DTDocumentAction.None)
			{
				OnDocumentChanged(oldAction);
			}
		}

		/// <summary>
		/// A true field wins; otherwise the Body attribute is parsed with XmlConvert, so a missing
		/// or empty attribute means false, and false is also returned when there is no Body.
		/// </summary>
		private Boolean SkipEvents
		{
			get
			{
				if (_silentEvents)
				{
					return true;
				}
				DTElement bodyDoc = BodyElement;
				if (bodyDoc != null)
				{
					String silentEvents = bodyDoc.GetAttribute(SkipEventsAttrTag);
					return !string.IsNullOrEmpty(silentEvents) && XmlConvert.ToBoolean(silentEvents);
				}
				else
				{
					return false;
				}
			}
			set
			{
				if (_silentEvents || BodyElement == null)
				{
					_silentEvents = value;
				}
				else
				{
					if (value)
					{
						BodyElement.SetAttribute(SkipEventsAttrTag, "true");
					}
					else
					{
						BodyElement.RemoveAttribute(SkipEventsAttrTag);
					}
				}
			}
		}
		#endregion

		#region XmlNode Changed Events

		/// <summary>
		/// Load detaches these handlers before calling this again, so each handler stays subscribed
		/// only once.
		/// </summary>
		private void InstallDOMEventHandlers()
		{
			NodeInserted += OnNodeInserted;
			NodeRemoved += OnNodeRemoved;
			NodeChanged += OnNodeChanged;
		}

		private void UninstallDOMEventHandlers()
		{
			NodeInserted -= OnNodeInserted;
			NodeRemoved -= OnNodeRemoved;
			NodeChanged -= OnNodeChanged;
		}

		/// <summary>
		/// Dispatches by node type. Text and CDATA go to the parent element's text handler, and
		/// attributes become attribute changes with a null old value. For elements, Param,
		/// Otherwise and Text children count as edits of the enclosing expression instance, and a
		/// new document element rebuilds the model. Any other element is handled only if it is a
		/// DTElement already in the document. Nodes added to a detached subtree raise nothing here,
		/// so a partition built with its conditions and then attached reports only PartitionAdded.
		/// </summary>
		private void OnNodeInserted(object sender, XmlNodeChangedEventArgs e)
		{
			Boolean traceVerbose = TraceSwitch.TraceVerbose;

			if (e.Node.NodeType == XmlNodeType.Text || e.Node.NodeType == XmlNodeType.CDATA)
			{
				if (e.NewParent.NodeType == XmlNodeType.Element)
				{
					OnTextElementChanged((XmlElement)e.NewParent, e.Node);
				}
			}
			else if (e.Node.NodeType == XmlNodeType.Element)
			{
				if (e.Node.LocalName == "Param"
				 || e.Node.LocalName == "Otherwise")
				{
					// The parent is cast to DTExpressionInstance without a check; Param and
					// Otherwise elements are expected only inside expressions.
					OnExpressionInstanceChanged((DTExpressionInstance)e.NewParent);
				}
				else if (e.Node.LocalName == "Text"
					  && e.NewParent is DTExpressionInstance)
				{
					OnExpressionInstanceChanged((DTExpressionInstance)e.NewParent);
				}
				else if (e.Node == DocumentElement)
				{
					InitializeDocument();
				}
				else
				{
					DTElement dt = e.Node as DTElement;
					if (dt == null || !IsInDocument(dt))
					{
						return;
					}

					if (e.Node is DTCondition)
					{
						OnConditionAdded((DTCondition)e.Node);
					}
					else if (e.Node is DTPartition)
					{
						OnPartitionAdded((DTPartition)e.Node);
					}
					else if (e.Node is DTAction)
					{
						OnActionAdded((DTAction)e.Node);
					}
					else if (e.Node is DTConditionDefinition)
					{
						OnConditionDefinitionAdded((DTConditionDefinition)e.Node);
					}
					else if (e.Node is DTActionDefinition)
					{
						OnActionDefinitionAdded((DTActionDefinition)e.Node);
					}
					else if (e.Node is DTExpressionDefinition)
					{
						// An inserted expression definition is reported as a change of the
						// definition that owns it.
						OnExpressionChanged((DTDefinition)e.Node.ParentNode);
					}
					else if (e.Node is DTPreconditions)
					{
						OnExpressionChanged((DTPreconditions)e.Node);
					}
					else if (e.Node.LocalName == "Property")
					{
						OnElementPropertyChanged((XmlElement)dt);
					}
				}
			}
			else if (e.Node.NodeType == XmlNodeType.Attribute)
			{
				DTElement dt = e.NewParent as DTElement;
				if (dt != null && IsInDocument(dt))
				{
					OnElementAttributeChanged((DTElement)e.NewParent, e.Node.LocalName, null, e.Node.InnerText);
				}
			}
		}

		/// <summary>
		/// Removal counterpart of OnNodeInserted; the old parent must still be in the document.
		/// When the root DecisionTable itself is removed, its old parent is the document, so the
		/// check passes and both collections are emptied.
		/// </summary>
		private void OnNodeRemoved(object sender, XmlNodeChangedEventArgs e)
		{
			Boolean traceVerbose = TraceSwitch.TraceVerbose;

			if (e.Node.NodeType == XmlNodeType.Text || e.Node.NodeType == XmlNodeType.CDATA)
			{
				if (e.OldParent.NodeType == XmlNodeType.Element)
				{
					OnTextElementChanged((XmlElement)e.OldParent, e.Node);
				}
			}
			else if (e.Node.NodeType == XmlNodeType.Element)
			{
				if (e.Node.LocalName == "Param"
				 || e.Node.LocalName == "Otherwise")
				{
					OnExpressionInstanceChanged((DTExpressionInstance)e.OldParent);
				}
				else if (e.Node.LocalName == "Text"
					  && e.OldParent is DTExpressionInstance)
				{
					OnExpressionInstanceChanged((DTExpressionInstance)e.OldParent);
				}
				else
				{
					if (!IsInDocument(e.OldParent))
					{
						return;
					}

					if (e.Node is DTCondition)
					{
						OnConditionRemoved((DTPartition)e.OldParent, (DTCondition)e.Node);
					}
					else if (e.Node is DTPartition)
					{
						OnPartitionRemoved(e.OldParent as DTCondition, (DTPartition)e.Node);
					}
					else if (e.Node is DTAction)
					{
						OnActionRemoved(e.OldParent as DTActionSet, (DTAction)e.Node);
					}
					else if (e.Node.LocalName == "DecisionTable")
					{
						// If the whole DT is removed, clear the collections.
						_conditionDefinitions.ClearInternal();
						_actionDefinitions.ClearInternal();
					}
					else if (e.Node is DTConditionDefinition)
					{
						OnConditionDefinitionRemoved((DTConditionDefinition)e.Node);
					}
					else if (e.Node is DTActionDefinition)
					{
						OnActionDefinitionRemoved((DTActionDefinition)e.Node);
					}
					else if (e.Node is DTPreconditions)
					{
						OnExpressionChanged((DTPreconditions)e.Node);
					}
					else if (e.Node.LocalName == "Property" && "Properties".Equals(e.OldParent.LocalName))
					{
						DTElement dt = e.OldParent.ParentNode as DTElement;
						if (dt != null)
						{
							OnElementPropertyChanged(dt, ((XmlElement)e.Node).GetAttribute("Name"));
						}
					}
				}
			}
			else if (e.Node.NodeType == XmlNodeType.Attribute)
			{
				DTElement dt = e.OldParent as DTElement;
				if (dt != null && IsInDocument(dt))
				{
					OnElementAttributeChanged((DTElement)e.OldParent, e.Node.LocalName, e.Node.InnerText, null);
				}
			}
		}

		/// <summary>
		/// Only text and CDATA value edits arrive here. Text under an element is treated as that
		/// element's text change; text inside an attribute becomes an attribute change with its old
		/// and new values.
		/// </summary>
		private void OnNodeChanged(object sender, XmlNodeChangedEventArgs e)
		{
			Boolean traceVerbose = TraceSwitch.TraceVerbose;
			if (e.Node.NodeType == XmlNodeType.Text || e.Node.NodeType == XmlNodeType.CDATA)
			{
				if (e.Node.ParentNode.NodeType == XmlNodeType.Element)
				{
					OnTextElementChanged((XmlElement)e.Node.ParentNode, e.Node);
				}
				else if (e.Node.ParentNode.NodeType == XmlNodeType.Attribute)
				{
					XmlAttribute attNode = (XmlAttribute)e.Node.ParentNode;
					DTElement dt = attNode.OwnerElement as DTElement;
					if (dt != null && IsInDocument(dt))
					{
						OnElementAttributeChanged(dt, attNode.LocalName, e.OldValue, e.NewValue);
					}
				}
			}
		}

		/// <summary>
		/// Routes a text change by its element. A Param marks its expression instance. A Text
		/// element marks the expression instance, the definition owning the expression definition,
		/// or the preconditions, whichever is its parent. A Property element raises a property
		/// change.
		/// </summary>
		private void OnTextElementChanged(XmlElement parentElt, XmlNode textNode)
		{
			if (parentElt == null || !IsInDocument(parentElt))
			{
				return;
			}

			switch (parentElt.LocalName)
			{
				case "Param":
					OnExpressionInstanceChanged((DTExpressionInstance)parentElt.ParentNode);
					break;
				case "Text":
					{
						DTExpressionInstance expression = parentElt.ParentNode as DTExpressionInstance;
						if (expression != null)
						{
							OnExpressionInstanceChanged(expression);
						}
						else
						{
							DTExpressionDefinition exprDefinition = parentElt.ParentNode as DTExpressionDefinition;
							if (exprDefinition != null)
							{
								OnExpressionChanged(exprDefinition.Definition);
							}
							else
							{
								DTPreconditions preconditions = parentElt.ParentNode as DTPreconditions;
								if (preconditions != null)
								{
									OnExpressionChanged(preconditions);
								}
							}
						}
					}
					break;
				case "Property":
					OnElementPropertyChanged(parentElt);
					break;
			}
		}

		/// <summary>
		/// Gets the index of a node in its parent.
		/// </summary>
		private static int GetIndexInParent(DTElement dtElt)
		{
			XmlElement parent = (XmlElement)dtElt.ParentNode;
			return dtElt == parent.LastChild ? -1 : parent.GetPositionInSequence((XmlElement)dtElt);
		}
		#endregion

		private void InvalidateDefinitions()
		{
			foreach (DTConditionDefinition cd in ConditionDefinitions)
			{
				cd.Invalidate();
			}
			foreach (DTActionDefinition ad in ActionDefinitions)
			{
				ad.Invalidate();
			}
		}

		/// <summary>
		/// Runs when the environment raises EnvironmentChanged and when BrlEnvironment is assigned:
		/// expression caches and all definitions are invalidated, then checks re-run with reporting
		/// unless checking is off.
		/// </summary>
		private void OnEnvironmentChanged(object sender, EventArgs e)
		{
			_expressionManager.Invalidate();
			InvalidateDefinitions();
			if(CheckMode != DTCheckMode.None)
			{
				UpdateCheck(true);
			}
		}

		#region Preconditions

		/// <summary>
		/// Gets the preconditions node.
		/// </summary>
		public DTPreconditions Preconditions
		{
			get
			{
				DTElement bodyEle = BodyElement;
				if (bodyEle != null && bodyEle.NamespaceURI == DTXmlConstants.DTNamespaceUri)
				{
					return (DTPreconditions)((XmlElement)bodyEle).Element("Preconditions");
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Sets the text of the preconditions expression.
		/// </summary>
		/// <param name="text">The text of the preconditions expression.</param>
		public void SetPreconditionsText(String text)
		{
			DTPreconditions preconditions = Preconditions;
			if (preconditions != null)
			{
				preconditions.ExpressionText = text;
			}
			else
			{
				preconditions = new DTPreconditions(this);
				preconditions.ExpressionText = text;
				BodyElement.InsertBefore(preconditions, StructureElement);
			}
		}

		/// <summary>
		/// Gets the text of the preconditions expression.
		/// </summary>
		/// <returns>The text of the preconditions expression.</returns>
		public String GetPreconditionsText()
		{
			DTPreconditions preconditions = Preconditions;
			return preconditions == null ? string.Empty : preconditions.ExpressionText;
		}
		#endregion

		#region Create SubDocument/ MergedDocuments

		/// <summary>
		/// Creates an empty DT with all the initial partitions initialized by using the engine's environment
		/// and the specified BOM and rule models.
		/// </summary>
		/// <returns>A new decision table.</returns>
		public static DTDocument CreateEmptyDocument(IlrDTEnvironment environment)
		{
			DTDocument document = new DTDocument(environment);
			document.InitializeEmptyDocument();
			return document;
		}

		/// <summary>
		/// Builds the whole skeleton detached: DecisionTable with Properties (a new GUID and a
		/// default name in the artifact namespace) and Body with Structure (empty condition and
		/// action definitions) and Contents. Appending the root last raises one insertion for the
		/// document element, and that runs InitializeDocument over the complete tree.
		/// </summary>
		private void InitializeEmptyDocument()
		{
			XmlElement rootElement = CreateElement(null, DTXmlConstants.DecisionTableEltTag, DTXmlConstants.DTNamespaceUri);

			XmlElement propertiesElement = CreateElement(null, DTXmlConstants.PropertiesEltTag, DTXmlConstants.DTNamespaceUri);
			XmlElement uuidElement = CreateElement(null, DTXmlConstants.UuidEltTag, DTXmlConstants.DTArtifactNamespaceUri);
			uuidElement.InnerText = Guid.NewGuid().ToString();
			propertiesElement.AppendChild(uuidElement);
			uuidElement = CreateElement(null, DTXmlConstants.NameEltTag, DTXmlConstants.DTArtifactNamespaceUri);
			uuidElement.InnerText = "NewDecisionTable";
			propertiesElement.AppendChild(uuidElement);
			rootElement.AppendChild(propertiesElement);

			XmlElement bodyElement = CreateElement(null, DTXmlConstants.BodyEltTag, DTXmlConstants.DTNamespaceUri);
			XmlElement structureElement = bodyElement.AppendElement(DTXmlConstants.StructureEltTag);
			structureElement.AppendElement(DTXmlConstants.ConditionDefinitionsEltTag);
			structureElement.AppendElement(DTXmlConstants.ActionDefinitionsEltTag);
			bodyElement.AppendElement(DTXmlConstants.ContentsEltTag);

			rootElement.AppendChild(bodyElement);

			AppendChild(rootElement);
		}



		/// <summary>
		/// Creates a document from a range of the current document.
		/// </summary>
		/// <param name="startDefinitionIndex"> The index of the first condition definition to merge.</param>
		/// <param name="startActionSet">The first action set after which the partitions should be extracted.</param>
		/// <param name="endActionSet">The last {@link ActionSet} whose partitions should be extracted.</param>
		/// <returns>the merged document</returns>
		public DTDocument CreateSubDocument(int startDefinitionIndex, DTActionSet startActionSet, DTActionSet endActionSet)
		{
			DTDocument subDoc = DTDocument.CreateEmptyDocument(BrlEnvironment);
			subDoc.Culture = Culture;
			int definitionCount = ConditionDefinitions.Count;
			XmlElement conditionDefinitionsElement = subDoc.ConditionDefinitionsElement;
			DTConditionDefinition conditionDefinition = null;
			// When the start index is past the last definition, one empty condition definition is
			// added so the sub-document still has a column to show.
			if (startDefinitionIndex < definitionCount)
			{
				for (int i = startDefinitionIndex; i < definitionCount; i++)
				{
					conditionDefinitionsElement.AppendChild(subDoc.ImportNode(ConditionDefinitions[i], true));
				}
				conditionDefinition = ConditionDefinitions[startDefinitionIndex];
			}
			else
			{
				// At last display a condition definition!
				conditionDefinitionsElement.AppendChild(subDoc.CreateConditionDefinition(null, null));
			}
			XmlElement actionDefinitionsElement = subDoc.ActionDefinitionsElement;
			for (int i = 0; i < ActionDefinitions.Count; i++)
			{
				actionDefinitionsElement.AppendChild(subDoc.ImportNode(ActionDefinitions[i], true));
			}
			// Advances through the action sets in document order until startActionSet is current
			// or the list runs out.
			IEnumerator actionSets = ActionSets.GetEnumerator();
			while (actionSets.MoveNext() && actionSets.Current != startActionSet)
			{
				/* Just move the cursor */
			}
			// At least we have found the start action set before the first remainining condition definition.
			if (actionSets.Current == startActionSet)
			{
				DTPartition rootPartition = subDoc.CreatePartition(subDoc.ConditionDefinitions[0]);
				do
				{
					DTActionSet actionSet = (DTActionSet)actionSets.Current;
					if (conditionDefinition != null)
					{
						DTCondition ancestorCondition = actionSet.ParentCondition;
						// Climbs from the action set's condition toward the root and stops at the
						// first ancestor whose definition index is not above startDefinitionIndex.
						// For example, with a start of 1 and conditions on definitions 0, 1 and 2
						// above the set, it stops at the definition 1 condition.
						while (ancestorCondition != null && ancestorCondition.Definition.DefinitionIndex > startDefinitionIndex)
						{
							ancestorCondition = ancestorCondition.From.ParentCondition;
						}
						DTActionSet endActionSet2 = null;
						// An ancestor on the start definition is imported whole, and the walk
						// resumes at its last action set, so sibling sets under the same subtree
						// are not imported twice.
						if (ancestorCondition != null && ancestorCondition.Definition == conditionDefinition)
						{
							rootPartition.AppendChild(subDoc.ImportNode(ancestorCondition, true));
							endActionSet2 = DTUtilities.GetLastActionSet(ancestorCondition);
						}
						else if (ancestorCondition != null)
						{
							// An ancestor on an earlier definition contributes only its target,
							// wrapped in a new condition without text, and the walk skips to the
							// last action set of that target.
							DTCondition newCondition = subDoc.CreateCondition(rootPartition.Definition, false, null);
							newCondition.AppendChild(subDoc.ImportNode((XmlNode)ancestorCondition.To, true));
							rootPartition.AppendChild(newCondition);
							if (ancestorCondition.To is DTActionSet)
							{
								endActionSet2 = (DTActionSet)ancestorCondition.To;
							}
							else
							{
								endActionSet2 = DTUtilities.GetLastActionSet((DTPartition)ancestorCondition.To);
							}
						}
						if (endActionSet2 != null)
						{
							// Relies on the end set coming later in the document-order enumeration
							// of action sets.
							while (actionSets.Current != endActionSet2)
							{
								actionSets.MoveNext();
							}
						}
					}
					else
					{
						// Only partition.
						DTCondition newCondition = subDoc.CreateCondition(rootPartition.Definition, false, null);
						newCondition.AppendChild(subDoc.ImportNode(actionSet, true));
						rootPartition.AppendChild(newCondition);
					}

				} while (actionSets.Current != endActionSet && actionSets.MoveNext());

				subDoc.ContentsElement.AppendChild(rootPartition);
			}
			return subDoc;
		}
		#endregion

		/// <summary>
		/// Gets all definitions in the <code>DTDocument</code>.
		/// </summary>
		/// <returns>All condition and action definitions.</returns>
		public IEnumerable<DTDefinition> SelectDefinitions()
		{
			foreach (DTConditionDefinition definition in _conditionDefinitions)
			{
				yield return definition;
			}
			foreach (DTActionDefinition definition in _actionDefinitions)
			{
				yield return definition;
			}
		}

		/// <summary>
		/// Tests whether a node is part of the document.
		/// </summary>
		/// <param name="xmlNode">The node.</param>
		/// <returns>True if it is contained by the document.</returns>
		public bool IsInDocument(XmlNode xmlNode)
		{
			if (xmlNode == null)
			{
				return false;
			}
			if (xmlNode == this || xmlNode == DocumentElement)
			{
				return true;
			}
			XmlElement xmlElt = xmlNode as XmlElement;
			return xmlElt == null ? false : xmlElt.HasParent(DocumentElement);
		}

		/// <summary>
		/// Creates the type descriptor context.
		/// </summary>
		/// <param name="element">xml element node.</param>
		/// <returns>The type descriptor context.</returns>
		internal ITypeDescriptorContext CreateTypeDescritorContext(XmlElement element)
		{
			return new BomTypeDescriptorContext(ObjectModel, RuleModel, element);
		}

		/// <summary>
		/// The IlrDTRuleElement setters are not supported; the getters read Package, Name,
		/// Documentation and Categories from Properties and return an empty string when there are
		/// no properties.
		/// </summary>
		void ILOG.Rules.Dt.IlrDTRuleElement.SetCategoryFilter(ISet categoryFilter)
		{
			throw new NotSupportedException();
		}

		void ILOG.Rules.Dt.IlrDTRuleElement.SetPropertyValue(String propName, Object value)
		{
			throw new NotSupportedException();
		}

		int ILOG.Rules.Dt.IlrDTRuleElement.GetKind()
		{
			return 0;
		}

		String ILOG.Rules.Dt.IlrDTRuleElement.GetPackageName()
		{
			RuleProperties properties = Properties;
			return properties == null ? string.Empty : (String)properties["Package"];
		}

		IDictionary ILOG.Rules.Dt.IlrDTRuleElement.GetTranslationProperties()
		{
			return null;
		}

		String IlrBRLElement.GetName()
		{
			RuleProperties properties = Properties;
			return properties == null ? string.Empty : (String)properties["Name"];
		}

		String IlrBRLElement.GetDocumentation()
		{
			RuleProperties properties = Properties;
			return properties == null ? string.Empty : (String)properties["Documentation"];
		}

		/// <summary>
		/// The filter is rebuilt only when RuleParser reports that the categories changed since the
		/// last call; a null BAL parser gives a null filter.
		/// </summary>
		ISet IlrBRLElement.GetCategoryFilter()
		{
			RuleProperties properties = Properties;
			String[] categories = properties == null ? null : (String[])properties["Categories"];

			if (RuleParser.CategoriesChanged(_oldCategories, categories))
			{
				_oldCategories = categories;
				IlrBRLEarleyParser parser = BrlEnvironment.GetBALParser(this);

				_categoryFilter = parser == null ? null : RuleParser.CreateCategorySet(categories, ((IlrBRLSemanticContext)parser.GetContext()).GetCategoryManager());
			}
			return _categoryFilter;
		}

		CultureInfo IlrBRLElement.GetLocale()
		{
			return Culture;
		}

		/// <summary>
		/// Tries the exact property name first, then the name with any namespace prefix removed, so
		/// a prefixed descriptor still matches a plain name; an unknown name returns null.
		/// </summary>
		Object IlrBRLElement.GetPropertyValue(String propName)
		{
			PropertyDescriptorCollection props = Properties.GetProperties();

			PropertyDescriptor prop =
				props[propName] ??
				 props.Cast<PropertyDescriptor>().FirstOrDefault(pd => pd.Name.GetQualifiedName().Name == propName); // Handle a namespace prefix
			return prop == null ? null : prop.GetValue(Properties);
		}

		/// <summary>
		/// The collection is wrapped in an adapter typed as the common definition interface.
		/// </summary>
		IList<ILOG.Rules.Dt.Model.Common.DTConditionDefinition> DTModel.GetConditionDefinitionList()
		{
			return new DerivedListAdapter<ILOG.Rules.Dt.Model.Common.DTConditionDefinition, ILOG.Rules.Dtx.DTConditionDefinition>(_conditionDefinitions);
		}

		IList<ILOG.Rules.Dt.Model.Common.DTActionDefinition> DTModel.GetActionDefinitionList()
		{
			return new DerivedListAdapter<ILOG.Rules.Dt.Model.Common.DTActionDefinition, ILOG.Rules.Dtx.DTActionDefinition>(_actionDefinitions);
		}

		ILOG.Rules.Dt.Model.Common.DTPartition DTModel.GetRootPartition()
		{
			return RootPartition;
		}

		IList<ILOG.Rules.Dt.Model.Common.DTActionSet> DTModel.GetActionSetList()
		{
			return new DerivedListAdapter<ILOG.Rules.Dt.Model.Common.DTActionSet, ILOG.Rules.Dtx.DTActionSet>(new XmlNodeListAdapter<DTActionSet>(ActionSets));
		}

		String DTModel.GetPreconditionText()
		{
			return GetPreconditionsText();
		}

		/// <summary>
		/// Condition definitions are searched first, so an id used by both kinds resolves to the
		/// condition definition; returns null when neither matches.
		/// </summary>
		ILOG.Rules.Dt.Model.Common.DTDefinition DTModel.GetDefinition(String id)
		{
			ILOG.Rules.Dt.Model.Common.DTDefinition definition = ConditionDefinitions[id];
			if (definition == null)
			{
				definition = ActionDefinitions[id];
			}
			return definition;
		}

		IlrDTRuleElement DTContext.GetDTRuleElement()
		{
			return this;
		}

		IlrDTEnvironment DTContext.GetDTEnvironment()
		{
			return BrlEnvironment;
		}

		/// <summary>
		/// Gets the vocabulary of this document.
		/// </summary>
		/// <returns></returns>
		public IlrVocabulary GetVocabulary()
		{
			return BrlEnvironment == null ? null : BrlEnvironment.GetVocabulary(Culture);
		}

		IlrDTExpressionManager DTContext.GetExpressionManager()
		{
			return _expressionManager;
		}

		IlrDTVariableManager DTContext.GetVariableManager()
		{
			return _variableManager;
		}

		IlrDTErrorManager DTContext.GetErrorManager()
		{
			return _errorManager;
		}

		IlrDTResourceManager DTContext.GetResourceManager()
		{
			return ResourceManager;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		object DTContext.GetCompatibilityExpressionManager()
		{
			return null;
		}

		/// <summary>
		/// XmlNode.Clone performs a deep CloneNode, so the copy receives this document's
		/// environment through the override above.
		/// </summary>
		object IlrDecorableElement.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Decoration properties are kept on the Body element; without a Body the getters return
		/// null and the setters do nothing.
		/// </summary>
		object IlrDecorableElement.GetProperty(object key)
		{
			IlrDecorableElement de = BodyElement;
			return de == null ? null : de.GetProperty(key);
		}

		void IlrDecorableElement.SetProperty(object key, object value)
		{
			IlrDecorableElement de = BodyElement;
			if (de != null) {
				de.SetProperty(key, value);
			}
		}

		IDictionary IlrDecorableElement.GetProperties()
		{
			IlrDecorableElement de = BodyElement;
			return de == null ? null : de.GetProperties();
		}

		void IlrDecorableElement.AddProperties(IDictionary properties)
		{
			IlrDecorableElement de = BodyElement;
			if (de != null)
			{
				de.AddProperties(properties);
			}
		}

		void IlrDecorableElement.ClearProperties()
		{
			IlrDecorableElement de = BodyElement;
			if (de != null)
			{
				de.ClearProperties();
			}
		}

		public void ClearVolatileProperties()
		{
			IlrDecorableElement de = BodyElement;
			if (de != null)
			{
				de.ClearVolatileProperties();
			}
		}

		int IlrBRLSubElementContainer.GetSubElementIndex(string subElementName)
		{
			throw new NotSupportedException();
		}

		string IlrBRLSubElementContainer.GetSubElementName(int index)
		{
			throw new NotSupportedException();
		}

		int IlrBRLSubElementContainer.SubElementCount()
		{
			throw new NotSupportedException();
		}

		#region DT locking

		/// <summary>
		/// The lock flags are persistent Body properties with a default of false; unlike CheckGap
		/// they access BodyElement without a null test, so a Body must exist.
		/// </summary>
		public Boolean ApplyLocking
		{
            get { return (Boolean)BodyElement.GetPersistentProperty("Lock.ApplyLocking", typeof(Boolean), false); }
            set { BodyElement.SetPersistentProperty("Lock.ApplyLocking", value); }
		}

		public Boolean LockPreconditions
		{
            get { return (Boolean)BodyElement.GetPersistentProperty("Lock.LockPreconditions", typeof(Boolean), false); }
            set { BodyElement.SetPersistentProperty("Lock.LockPreconditions", value); }
		}

		public Boolean LockAddCondition
		{
            get { return (Boolean)BodyElement.GetPersistentProperty("Lock.AddCond", typeof(Boolean), false); }
            set { BodyElement.SetPersistentProperty("Lock.AddCond", value); }
		}

		public Boolean LockRemoveCondition
		{
            get { return (Boolean)BodyElement.GetPersistentProperty("Lock.RemoveCond", typeof(Boolean), false); }
            set { BodyElement.SetPersistentProperty("Lock.RemoveCond", value); }
		}

		public Boolean LockAddAction
		{
            get { return (Boolean)BodyElement.GetPersistentProperty("Lock.AddAction", typeof(Boolean), false); }
            set { BodyElement.SetPersistentProperty("Lock.AddAction", value); }
		}

		public Boolean LockRemoveAction
		{
            get { return (Boolean)BodyElement.GetPersistentProperty("Lock.RemoveAction", typeof(Boolean), false); }
            set { BodyElement.SetPersistentProperty("Lock.RemoveAction", value); }
		}

		#endregion
		#region Nested type: DTDefaultResourceManager
		/// <summary>
		/// Lets the framework create DTDocuments, for example the clone made in CloneNode; the
		/// documents come from the private constructor without an environment.
		/// </summary>
		private class DTXmlImplementation : XmlImplementation
		{
			#region Overrides of XmlImplementation

			public override XmlDocument CreateDocument()
			{
				return new DTDocument();
			}

			#endregion
		}

		/// <summary>
		/// Default resource manager: the display locale falls back to the current UI culture until
		/// one is set. Preferences and resources always return the given defaults, their setters do
		/// nothing, and messages are looked up for the display locale with the default returned
		/// when no message is found.
		/// </summary>
		private class DTDefaultResourceManager : IlrDTResourceManager
		{
			private readonly DTDocument _document;
			private CultureInfo _uiCulture;

			public DTDefaultResourceManager(DTDocument document)
			{
				_document = document;
			} 
			#region IlrDTResourceManager Members

			DTContext IlrDTResourceManager.GetDTContext()
			{
				return _document;
			}

			CultureInfo IlrDTResourceManager.GetDisplayLocale()
			{
				return _uiCulture == null ? CultureInfo.CurrentUICulture : _uiCulture;
			}

			void IlrDTResourceManager.SetDisplayLocale(CultureInfo locale)
			{
				_uiCulture = locale;
			}

			String IlrDTResourceManager.GetPreference(String key, String defaultValue)
			{
				return defaultValue;
			}

			Boolean IlrDTResourceManager.GetBooleanPreference(String key, Boolean defaultValue)
			{
				return defaultValue;
			}

			String IlrDTResourceManager.GetMessage(String key, Object[] args, String defaultValue)
			{
				String message = DTUtilities.GetLocalizedMessage(((IlrDTResourceManager)this).GetDisplayLocale(), key, args);
				return message == null ? defaultValue : message;
			}

			Object IlrDTResourceManager.GetResource(DTModelElement modelElt, IlrDecorableElement elt, String key, Object defaultValue)
			{
				return defaultValue;
			}

			void IlrDTResourceManager.SetResource(DTModelElement modelElt, IlrDecorableElement elt, String key, Object value)
			{
				// Do nothing.
			}

			Object IlrDTResourceManager.GetLocalizedResource(DTModelElement modelElt, IlrDecorableElement elt, String key, Object defaultValue)
			{
				return defaultValue;
			}

			void IlrDTResourceManager.SetLocalizedResource(DTModelElement modelElt, IlrDecorableElement elt, String key, Object value)
			{
				// Do nothing.

			}
			#endregion
		}
		#endregion

	}
}
