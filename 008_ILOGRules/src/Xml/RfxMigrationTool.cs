/*
 * Migrates ruleflow XML documents one format step per call. A 1.1 document is moved to 3.0 by
 * rewriting namespaces and restoring missing fragments. A 3.0 document is rebuilt into the 7.0
 * layout by the nested Rfx7Converter: Properties and a Locale, then a Body holding TaskList,
 * NodeList and TransitionList, then Resources. The conversion order matters because each stage
 * fills lookup maps that later stages read. Task names feed node identifiers, node identifiers
 * feed transitions, and both node and transition identifiers feed resource migration. Embedded BAL
 * fragments (actions, conditions, select) are turned into text by BlxConverter instances, and a
 * failed fragment becomes a warning in Errors instead of stopping the migration.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Utilities;

#endregion

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// The migration tool for Ruleflow documents in the 1.1 and 3.0 formats.
	/// </summary>
	public class RfxMigrationTool : MigrationTool
	{
		/// <summary>
		/// Built once in the static constructor and shared by every instance; Convert on it is the
		/// whole 1.1 to 3.0 step for ruleflows.
		/// </summary>
		private static XmlNamespaceConverter _rfx11To30NamespaceConverter;

		/// <summary>
		/// Starts from the rule-language 1.1 to 3.0 converter and adds the ruleflow namespace
		/// mapping, so one Convert pass rewrites both embedded rule-language content and the
		/// ruleflow elements themselves.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static RfxMigrationTool()
		{
			_rfx11To30NamespaceConverter = BlxMigrationTool.CreateBlx11To30NamespaceConverter();
			_rfx11To30NamespaceConverter.SetNamespaceUriMapping(TargetNamespaceRfx11, TargetNamespaceRfx30);
		}

		#region override MigrationTool properties and methods

		/// <inheritdoc/>
		public override string[] SupportedNamespaces
		{
			// Migrate accepts only these two root namespaces; 7.0 is absent because it is the
			// target, and Migrate throws for it.
			get { return new[] { TargetNamespaceRfx11, TargetNamespaceRfx30 }; }
		}

		/// <inheritdoc/>
		public override string[] RequiredNamespaces
		{
			get { return new[] { TargetNamespaceBlx11, TargetNamespaceBlx30, TargetNamespaceProperties }; }
		}

		/// <inheritdoc/>
		public override string TargetNamespace
		{
			get { return TargetNamespaceRfx70; }
		}

		/// <summary>
		/// Only documents already in the 7.0 namespace are checked; older formats and documents
		/// without problems both yield null.
		/// </summary>
		internal protected override ErrorMessage[] ValidateDocument(XmlDocument document)
		{
			XmlElement documentElement = document.DocumentElement;
			if (documentElement.NamespaceURI == TargetNamespaceRfx70)
			{
				List<ErrorMessage> errors = CheckPropertiesAndBodyElements(documentElement, null);
				if (errors != null)
					return errors.ToArray();
			}
			return null;
		}

		/// <inheritdoc/>
		public override DocumentLoaderResult Migrate(ILoaderEnvironment env, XmlDocument input)
		{
			if (input == null)
				throw new ArgumentNullException();

			// The root namespace picks the step, so a 1.1 input comes back in 3.0 form rather than
			// 7.0.
			switch (input.DocumentElement.NamespaceURI)
			{
				case TargetNamespaceRfx11:
					return MigrateRfx11To30(env, input);

				case TargetNamespaceRfx30:
					return MigrateRfx30To70(env, input);

				default:
					throw new ArgumentException("Unsupported namespace: " + input.NamespaceURI);
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// The environment is not used here; the converted document gets its missing fragments
		/// re-added from the root down.
		/// </summary>
		private DocumentLoaderResult MigrateRfx11To30(ILoaderEnvironment env, XmlDocument input)
		{
			XmlDocument converted = _rfx11To30NamespaceConverter.Convert(input);
			XmlRuleUtilities.AddMissingFragments(converted.DocumentElement);
			return new DocumentLoaderResult(converted, null, true);
		}

		/// <summary>
		/// A new Rfx7Converter is created per document because it keeps per-document identifier
		/// maps that must not leak into the next conversion.
		/// </summary>
		private DocumentLoaderResult MigrateRfx30To70(ILoaderEnvironment env, XmlDocument input)
		{
			try
			{
				Rfx7Converter converter = new Rfx7Converter(env);
				input = converter.Convert(input);
				ErrorMessage[] errors = converter.Errors;
				return new DocumentLoaderResult(input, errors, true);
			}
			catch
			{
				throw;
			}
		}

		#endregion

		#region Class Rfx7Converter

		/// <summary>
		/// Single-use converter: Convert fills the maps and list fields below as it goes, so one
		/// instance handles exactly one input document.
		/// </summary>
		private sealed class Rfx7Converter
		{
			private const string ErrorCaption = "RFX Migration";
			private readonly ILoaderEnvironment _environment;
			/// <summary>
			/// Old task Name to old task element, filled by ConvertTaskList and read by
			/// ConvertNodeList to learn each node's task kind.
			/// </summary>
			private readonly Dictionary<string, XmlElement> _oldTasks = new Dictionary<string, XmlElement>();
			/// <summary>
			/// Old node Identifier to the generated one (for example "ruleTaskNode1"), used when
			/// rewriting link endpoints and node resources.
			/// </summary>
			private readonly Dictionary<string, string> _nodeIdentifiers = new Dictionary<string, string>();
			/// <summary>
			/// Key is the old link's raw "Source+Target" string; value is the generated
			/// "transitionN" identifier used when migrating link labels.
			/// </summary>
			private readonly Dictionary<string, string> _linkIdentifiers = new Dictionary<string, string>();
			private readonly List<ErrorMessage> _errors;
			/// <summary>
			/// Actions, conditions and select each get their own converter; select uses a different
			/// grammar path and a merged model.
			/// </summary>
			private readonly BlxConverter _actionsBlxConverter;
			private readonly BlxConverter _conditionsBlxConverter;
			private readonly BlxConverter _selectBlxConverter;
			/// <summary>
			/// Null until Convert creates them; they stay null if the input lacks TaskList or
			/// NodeList, until EnsureTaskListAndNodeListExist creates them.
			/// </summary>
			private XmlElement _newTaskList;
			private XmlElement _newNodeList;
			private XmlElement _body;

			public Rfx7Converter(ILoaderEnvironment environment)
			{
				_environment = environment;
				_errors = new List<ErrorMessage>();

				// Create converter for ConvertActions
				_actionsBlxConverter = BlxConverter.Create(
						environment.BusinessObjectModel,
						environment.RuleModel,
						environment.GetRuleParser().BrlParser.GetVocabulary(),
						"ILOG/Rules/Brl/Bal60/bal");

				// Create converter for ConvertConditions
				_conditionsBlxConverter = BlxConverter.Create(
						environment.BusinessObjectModel,
						environment.RuleModel,
						environment.GetRuleParser().BrlParser.GetVocabulary(),
						"ILOG/Rules/Brl/Bal60/bal");

				// Create converter for ConvertSelect
				BomModel bomModel = new BomModel(); // bomModel = BOM + XOM
				// Both the business model and its runtime model are merged so select expressions
				// can resolve members from either one.
				bomModel.MergeModel(environment.BusinessObjectModel);
				bomModel.MergeModel(RuntimeModel.GetModel(environment.BusinessObjectModel, environment.RuleModel));
				_selectBlxConverter = BlxConverter.Create(
						bomModel,
						environment.RuleModel,
						environment.GetRuleParser(environment.CurrentCulture, "ILOG/Rules/Rf/Balselect/select").BrlParser.GetVocabulary(),
						"ILOG/Rules/Rf/Balselect/select");
			}

			public ErrorMessage[] Errors
			{
				// Returns null instead of an empty array when nothing was logged, so callers can
				// test for null.
				get { return _errors.Count > 0 ? _errors.ToArray() : null; }
			}

			public XmlDocument Convert(XmlDocument input)
			{
				XmlDocument output = new XmlDocument();
				// The output is a fresh document; input nodes reach it only through the converters
				// and element builders below.
				output.LoadXml(
@"<Ruleflow xmlns=""" + TargetNamespaceRfx70 + @""" />");

				// Properties
				XmlElement oldProperties = input.DocumentElement.GetChildElement("Properties");
				// Only the ruleflow namespace is remapped here; elements in other namespaces
				// inside Properties keep their URIs.
				XmlNamespaceConverter namespaceConverter = new XmlNamespaceConverter();
				namespaceConverter.SetNamespaceUriMapping(TargetNamespaceRfx30, TargetNamespaceRfx70);

				// Passing output as the target makes the returned element owned by output, so it
				// can be appended without an import.
				XmlElement newProperties = namespaceConverter.Convert(oldProperties, output);
				output.DocumentElement.AppendChild(newProperties);

				// Runs after Properties is attached, so it works on the element now under the new
				// root.
				MigrateProperties30To70(output.DocumentElement);

				// Locale
				XmlElement newLocaleElement = output.CreateElement("Locale", TargetNamespaceProperties);
				// The locale comes from the loader environment's current culture, not from
				// anything in the input.
				newLocaleElement.InnerText = _environment.CurrentCulture.BrlName();
				newProperties.AppendChild(newLocaleElement);

				// Body
				XmlElement body = output.DocumentElement.CreateElement("Body");
				// Kept in a field so EnsureTaskListAndNodeListExist can insert lists into the body
				// later during link conversion.
				_body = body;

				// TaskList
				XmlElement oldTaskList = input.DocumentElement.GetChildElement("TaskList");
				// Tasks must be converted before nodes, because ConvertNodeList looks up
				// _oldTasks.
				if (oldTaskList != null)
				{
					_newTaskList = ConvertTaskList(output, oldTaskList);
					body.AppendChild(_newTaskList);
				}

				// NodeList
				XmlElement oldNodeList = input.DocumentElement.GetChildElement("NodeList");
				if (oldNodeList != null)
				{
					// Nodes must precede links, because ConvertLinkList reads _nodeIdentifiers.
					_newNodeList = ConvertNodeList(output, oldNodeList);
					body.AppendChild(_newNodeList);
				}
				// LinkList + TransitionList
				XmlElement oldLinkList = input.DocumentElement.GetChildElement("LinkList");
				XmlElement transitionList = null;
				if (oldLinkList != null)
				{
					// Links must precede resources, because ConvertResourceSet reads both
					// identifier maps.
					transitionList = ConvertLinkList(output, oldLinkList);
					body.AppendChild(transitionList);
				}

				// The body is attached only after it is filled; start and stop tasks may still
				// have been added into it lazily during link conversion.
				output.DocumentElement.AppendChild(body);

				// Resources
				XmlElement oldResources = input.DocumentElement.GetChildElement("Resources");
				// Called even without an old Resources element, so the output always gets an
				// invariant ResourceSet carrying PerformLayoutOnLoad.
				XmlElement newResources = ConvertResources(output, oldResources);
				if (newResources != null) output.DocumentElement.AppendChild(newResources);

				return output;
			}

			private XmlElement ConvertTaskList(XmlDocument document, XmlElement oldTaskList)
			{
				// New task elements keep the input order; unrecognised child elements are skipped.
				XmlElement newTaskList = document.DocumentElement.CreateElement("TaskList");

				// Convert Tasks
				for (XmlElement oldTask = oldTaskList.GetFirstChildElement(); oldTask != null; oldTask = oldTask.GetNextSiblingElement())
				{
					XmlElement newTask = null;
					// Other element names produce no task and are not recorded, so nodes pointing
					// at them get no generated identifier.
					switch (oldTask.LocalName)
					{
						case "RuleTask":
							newTask = ConvertRuleTask(document, oldTask);
							break;
						case "ActionTask":
							newTask = ConvertActionTask(document, oldTask);
							break;
						case "SubflowTask":
							newTask = ConvertSubflowTask(document, oldTask);
							break;
					}

					if (newTask != null)
					{
						newTaskList.AppendChild(newTask);
						// Only tasks that were converted are registered; if two tasks share a
						// Name, the later one wins.
						_oldTasks[oldTask.GetAttribute("Name")] = oldTask;
					}
				}

				return newTaskList;
			}

			private XmlElement ConvertNodeList(XmlDocument document, XmlElement oldNodeList)
			{
				XmlElement newNodeList = document.DocumentElement.CreateElement("NodeList");

				// Convert Nodes
				int ruleTaskCounter = 0, actionTaskCounter = 0, subflowTaskCounter = 0;
				// A separate counter per task kind numbers nodes independently. For example, nodes
				// for RuleTask, ActionTask and RuleTask become ruleTaskNode1, actionTaskNode1 and
				// ruleTaskNode2.
				for (XmlElement oldNode = oldNodeList.GetFirstChildElement(); oldNode != null; oldNode = oldNode.GetNextSiblingElement())
				{
					XmlElement newNode = document.DocumentElement.CreateElement("TaskNode");

					// Check the old task
					string oldTaskIdentifier = oldNode.GetAttribute("Task");
					// A node without a Task attribute is dropped and never mapped, so links and
					// resources that name it lose that reference.
					if (!string.IsNullOrEmpty(oldTaskIdentifier))
					{
						newNode.SetAttribute("Task", oldTaskIdentifier);

						XmlElement oldTask;
						// If the task name is unknown, the node is still appended with its Task
						// attribute but gets no Identifier and no map entry.
						if (_oldTasks.TryGetValue(oldTaskIdentifier, out oldTask))
						{
							// Create identifier ruleTaskNode/actionTaskNode/subflowTaskNode
							switch (oldTask.LocalName)
							{
								case "RuleTask":
									ruleTaskCounter++;
									newNode.SetAttribute("Identifier", "ruleTaskNode" + ruleTaskCounter);
									break;
								case "ActionTask":
									actionTaskCounter++;
									newNode.SetAttribute("Identifier", "actionTaskNode" + actionTaskCounter);
									break;
								case "SubflowTask":
									subflowTaskCounter++;
									newNode.SetAttribute("Identifier", "subflowTaskNode" + subflowTaskCounter);
									break;
							}

							// Records old-to-new identifier so transitions and resource keys can
							// be rewritten later.
							_nodeIdentifiers[oldNode.GetAttribute("Identifier")] = newNode.GetAttribute("Identifier");
						}

						newNodeList.AppendChild(newNode);
					}
				}

				return newNodeList;
			}

			private XmlElement ConvertLinkList(XmlDocument document, XmlElement oldLinkList)
			{
				XmlElement newLinkList = document.DocumentElement.CreateElement("TransitionList");

				// Create identifier for transitions
				int linkCounter = 0;
				// These flags create exactly one StartTask/startTaskNode1 pair and one
				// StopTask/stopTaskNode1 pair, however many links use "[start]" or "[end]".
				bool startNodeCreated = false, stopNodeCreated = false;

				for (XmlElement oldLink = oldLinkList.GetFirstChildElement(); oldLink != null; oldLink = oldLink.GetNextSiblingElement())
				{
					XmlElement newLink = document.DocumentElement.CreateElement("Transition");

					// Check the source node
					string oldNodeIdentifier = oldLink.GetAttribute("Source");
					if (!string.IsNullOrEmpty(oldNodeIdentifier))
					{
						// "[start]" is a pseudo-node; it becomes a real StartTask plus its node in
						// the new format.
						if (oldNodeIdentifier == "[start]")
						{
							// First create StartTask and StartTaskNode if needed.
							if (!startNodeCreated)
							{
								// A link list can exist without task or node lists, so both are
								// created before the start task is added.
								EnsureTaskListAndNodeListExist(document);

								XmlElement startTask = document.DocumentElement.CreateElement("StartTask");
								startTask.SetAttribute("Identifier", "StartTask");
								_newTaskList.AppendChild(startTask);

								XmlElement startNode = document.DocumentElement.CreateElement("TaskNode");
								startNode.SetAttribute("Identifier", "startTaskNode1");
								startNode.SetAttribute("Task", startTask.GetAttribute("Identifier"));
								_newNodeList.AppendChild(startNode);

								startNodeCreated = true;
							}

							newLink.SetAttribute("Source", "startTaskNode1");
						}
						else
						{
							// Find identifier of source node
							string newNodeIdentifier;
							// An unknown source leaves the Source attribute unset on the new
							// transition.
							if (_nodeIdentifiers.TryGetValue(oldNodeIdentifier, out newNodeIdentifier))
								newLink.SetAttribute("Source", newNodeIdentifier);
						}
					}

					// Check the target node
					oldNodeIdentifier = oldLink.GetAttribute("Target");
					if (!string.IsNullOrEmpty(oldNodeIdentifier))
					{
						if (oldNodeIdentifier == "[end]")
						{
							// First create StopTask and StopTaskNode if needed.
							if (!stopNodeCreated)
							{
								// The same guarantee is needed for the stop task and node as for
								// the start pair.
								EnsureTaskListAndNodeListExist(document);

								XmlElement stopTask = document.DocumentElement.CreateElement("StopTask");
								stopTask.SetAttribute("Identifier", "StopTask");
								_newTaskList.AppendChild(stopTask);

								XmlElement stopNode = document.DocumentElement.CreateElement("TaskNode");
								stopNode.SetAttribute("Identifier", "stopTaskNode1");
								stopNode.SetAttribute("Task", stopTask.GetAttribute("Identifier"));
								_newNodeList.AppendChild(stopNode);

								stopNodeCreated = true;
							}

							newLink.SetAttribute("Target", "stopTaskNode1");
						}
						else
						{
							// Find identifier of target node
							string newNodeIdentifier;
							// An unknown target leaves the Target attribute unset.
							if (_nodeIdentifiers.TryGetValue(oldNodeIdentifier, out newNodeIdentifier))
								newLink.SetAttribute("Target", newNodeIdentifier);
						}
					}

					// Numbering counts every link, including ones with missing endpoints, so the
					// third link is always "transition3".
					linkCounter++;
					newLink.SetAttribute("Identifier", "transition" + linkCounter);
					// The key uses the old raw values, for example Source "n1" and Target "[end]"
					// give "n1+[end]", matching how old resource keys name links. A repeated pair
					// overwrites the earlier entry.
					_linkIdentifiers[oldLink.GetAttribute("Source") + "+" + oldLink.GetAttribute("Target")] = newLink.GetAttribute("Identifier");

					// Check conditions
					XmlElement oldConditions = oldLink.GetChildElement("Conditions");
					if (oldConditions != null)
					{
						XmlElement newConditions = document.DocumentElement.CreateElement("Conditions");
						newConditions.SetAttribute("Language", "bal");
						// If conversion throws, a warning is logged and an empty Conditions
						// element is still attached.
						try
						{
							string conditionsAsString = ConvertConditions(oldConditions);
							newConditions.AppendChild(document.CreateCDataSection(conditionsAsString));
						}
						catch
						{
							LogError(ErrorMessageSeverity.Warning, ShellResources.GetString("RfxMigrationTool.FailedToMigrateConditions", newLink.GetAttribute("Identifier")));
						}
						newLink.AppendChild(newConditions);
					}

					newLinkList.AppendChild(newLink);
				}

				return newLinkList;
			}

			/// <summary>
			/// ConvertTask supplies Identifier and initial and final actions; the rule-task
			/// specific attributes and children follow.
			/// </summary>
			private XmlElement ConvertRuleTask(XmlDocument document, XmlElement oldRuleTask)
			{
				XmlElement newRuleTask = document.DocumentElement.CreateElement("RuleTask");
				ConvertTask(oldRuleTask, newRuleTask);

				// Ordering
				string ordering = oldRuleTask.GetAttribute("Ordering");
				// A missing Ordering becomes "Default", "Explicit" is renamed "Literal", and any
				// other value is copied unchanged.
				if (string.IsNullOrEmpty(ordering))
					newRuleTask.SetAttribute("Ordering", "Default");
				else
				{
					if (ordering == "Explicit") ordering = "Literal";
					newRuleTask.SetAttribute("Ordering", ordering);
				}

				// ExecutionMode
				string executionMode = oldRuleTask.GetAttribute("ExecutionMode");
				if (!string.IsNullOrEmpty(executionMode))
				{
					// Only "Rete" is renamed; an absent ExecutionMode stays absent.
					if (executionMode == "Rete") executionMode = "RetePlus";
					newRuleTask.SetAttribute("ExecutionMode", executionMode);
				}

				// ExitCriteria
				string exitCriteria = oldRuleTask.GetAttribute("ExitCriteria");
				if (!string.IsNullOrEmpty(exitCriteria))
				{
					newRuleTask.SetAttribute("ExitCriteria", exitCriteria);
				}

				// Select
				XmlElement oldSelect = oldRuleTask.GetChildElement("Select");
				if (oldSelect != null)
				{
					XmlElement newSelect = document.DocumentElement.CreateElement("Select");
					newSelect.SetAttribute("Language", "bal");
					try
					{
						string selectAsString = ConvertSelect(oldSelect);
						newSelect.AppendChild(document.CreateCDataSection(selectAsString));
					}
					catch
					{
						// The Identifier used in the warning was set from the old Name by
						// ConvertTask.
						LogError(ErrorMessageSeverity.Warning, ShellResources.GetString("RfxMigrationTool.FailedToMigrateSelect", newRuleTask.GetAttribute("Identifier")));
					}
					newRuleTask.AppendChild(newSelect);
				}

				// RuleList
				XmlElement oldRuleList = oldRuleTask.GetChildElement("RuleList");
				if (oldRuleList != null)
				{
					XmlElement newRuleList = document.DocumentElement.CreateElement("RuleList");

					for (XmlElement oldRule = oldRuleList.GetFirstChildElement(); oldRule != null; oldRule = oldRule.GetNextSiblingElement())
					{
						// Package entries keep their Name, while Rule and DecisionTable both
						// become Rule references by Uuid; any other entry is dropped.
						switch (oldRule.LocalName)
						{
							case "Package":
								XmlElement newPackage = document.DocumentElement.CreateElement("Package");
								newPackage.SetAttribute("Name", oldRule.GetAttribute("Name"));
								newRuleList.AppendChild(newPackage);
								break;
							case "Rule":
							case "DecisionTable":
								XmlElement newRule = document.DocumentElement.CreateElement("Rule");
								newRule.SetAttribute("Uuid", oldRule.GetAttribute("Uuid"));
								newRuleList.AppendChild(newRule);
								break;
						}
					}

					newRuleTask.AppendChild(newRuleList);
				}
				return newRuleTask;
			}

			/// <summary>
			/// An Actions body that fails to convert is logged as a warning and left empty, like
			/// the other fragment kinds.
			/// </summary>
			private XmlElement ConvertActionTask(XmlDocument document, XmlElement oldActionTask)
			{
				XmlElement newActionTask = document.DocumentElement.CreateElement("ActionTask");
				ConvertTask(oldActionTask, newActionTask);

				// Actions
				XmlElement actionsElement = oldActionTask.GetChildElement("Actions");
				if (actionsElement != null)
				{
					XmlElement newActionsElement = document.DocumentElement.CreateElement("Actions");
					newActionsElement.SetAttribute("Language", "bal");
					try
					{
						string actionsAsString = ConvertActions(actionsElement);
						newActionsElement.AppendChild(document.CreateCDataSection(actionsAsString));
					}
					catch
					{
						LogError(ErrorMessageSeverity.Warning, ShellResources.GetString("RfxMigrationTool.FailedToMigrateActions", newActionTask.GetAttribute("Identifier")));
					}
					newActionTask.AppendChild(newActionsElement);
				}

				return newActionTask;
			}

			private XmlElement ConvertSubflowTask(XmlDocument document, XmlElement oldSubflowTask)
			{
				// A subflow carries only the common task parts plus the referenced Uuid.
				XmlElement newSubflowTask = document.DocumentElement.CreateElement("SubflowTask");
				ConvertTask(oldSubflowTask, newSubflowTask);

				// Uuid
				newSubflowTask.SetAttribute("Uuid", oldSubflowTask.GetAttribute("Uuid"));
				return newSubflowTask;
			}

			/// <summary>
			/// Identifier comes from the old Name, matching the _oldTasks key, so nodes referencing
			/// a task by name stay consistent. InitialActions is appended before FinalActions.
			/// </summary>
			private void ConvertTask(XmlElement oldTask, XmlElement newTask)
			{
				XmlDocument document = newTask.OwnerDocument;
				XmlElement initialActionsElement = oldTask.GetChildElement("InitialActions");

				newTask.SetAttribute("Identifier", oldTask.GetAttribute("Name"));

				// InitialActions
				if (initialActionsElement != null)
				{
					XmlElement newInitialActionsElement = document.DocumentElement.CreateElement("InitialActions");
					newInitialActionsElement.SetAttribute("Language", "bal");
					try
					{
						string actionsAsString = ConvertActions(initialActionsElement);
						newInitialActionsElement.AppendChild(document.CreateCDataSection(actionsAsString));
					}
					catch
					{
						LogError(ErrorMessageSeverity.Warning, ShellResources.GetString("RfxMigrationTool.FailedToMigrateInitialActions", newTask.GetAttribute("Identifier")));
					}
					newTask.AppendChild(newInitialActionsElement);
				}

				// FinalActions
				XmlElement finalActionsElement = oldTask.GetChildElement("FinalActions");
				if (finalActionsElement != null)
				{
					XmlElement newFinalActionsElement = document.DocumentElement.CreateElement("FinalActions");
					newFinalActionsElement.SetAttribute("Language", "bal");
					try
					{
						string actionsAsString = ConvertActions(finalActionsElement);
						newFinalActionsElement.AppendChild(document.CreateCDataSection(actionsAsString));
					}
					catch
					{
						LogError(ErrorMessageSeverity.Warning, ShellResources.GetString("RfxMigrationTool.FailedToMigrateFinalActions", newTask.GetAttribute("Identifier")));
					}
					newTask.AppendChild(newFinalActionsElement);
				}
			}

			private XmlElement ConvertResources(XmlDocument document, XmlElement oldResourceContainer)
			{
				// Old resource sets that fail conversion return null and are left out.
				XmlElement newResources = document.DocumentElement.CreateElement("Resources");
				if (oldResourceContainer != null)
				{
					// Convert ResourceSets
					for (XmlElement oldResources = oldResourceContainer.GetFirstChildElement(); oldResources != null; oldResources = oldResources.GetNextSiblingElement())
					{
						XmlElement newResourceSet = ConvertResourceSet(document, oldResources);
						if (newResourceSet != null)
							newResources.AppendChild(newResourceSet);
					}
				}

				// Find resourceset for invariant locale
				XmlElement invariantResourceSet = null;
				// The first set without a Locale attribute counts as invariant, which is how
				// ConvertResourceSet marks the invariant culture.
				for (XmlElement resourceSet = newResources.GetFirstChildElement(); resourceSet != null; resourceSet = resourceSet.GetNextSiblingElement())
				{
					if (string.IsNullOrEmpty(resourceSet.GetAttribute("Locale")))
					{
						invariantResourceSet = resourceSet;
						break;
					}
				}

				// Create resourceset for invariant locale if it does not yet exist
				if (invariantResourceSet == null)
				{
					// Created when no invariant set exists, so the layout flag always has a home.
					invariantResourceSet = document.DocumentElement.CreateElement("ResourceSet");
					newResources.AppendChild(invariantResourceSet);
				}

				// Add PerformLayoutOnLoad
				invariantResourceSet.AppendChild(CreateDataElement(invariantResourceSet, "RuleflowDesigner", "PerformLayoutOnLoad", Boolean.TrueString));

				return newResources;
			}

			private XmlElement ConvertResourceSet(XmlDocument document, XmlElement oldResourceSet)
			{
				XmlElement newResourceSet = document.DocumentElement.CreateElement("ResourceSet");

				CultureInfo culture;
				// The culture id must parse as an integer; an id that CultureInfo rejects logs an
				// error and the whole set is skipped.
				int lcid = XmlConvert.ToInt32(oldResourceSet.GetAttribute("Lcid"));
				try
				{
					// This may fail with an exception
					culture = new CultureInfo(lcid);
				}
				catch (ArgumentException)
				{
					LogError(ErrorMessageSeverity.Error, ShellResources.GetString("MigrationTool.InvalidResourceSetCultureID", lcid));
					return null;
				}
				// Only non-invariant cultures get a Locale attribute; its absence marks the
				// invariant set.
				if (lcid != CultureInfo.InvariantCulture.LCID)
					newResourceSet.SetAttribute("Locale", culture.BrlName());

				IDictionary resources;
				try
				{
					// A resource string that cannot be read logs an error naming the culture and
					// skips the set.
					resources = MigrationUtilities.ReadResourcesFromString(oldResourceSet.InnerText);
				}
				catch (Exception exception)
				{
					LogError(ErrorMessageSeverity.Error, ShellResources.GetString("MigrationTool.FailedToConvertResourceSet", culture.Name, exception.Message));
					return null;
				}

				foreach (DictionaryEntry entry in resources)
				{
					// Get definition id and property
					string key = (string)entry.Key;
					// Keys have the form "id#property", split at the first '#'. For example,
					// "n1#Name" gives identifier "n1" and property "Name".
					int hashIndex = key.IndexOf('#');
					string identifier = key.Substring(0, hashIndex);
					string propertyName = key.Substring(hashIndex + 1);
					object propertyValue = entry.Value;

					// Check id to see if it is a link by checking for the + in the Id
					int plusIndex = identifier.IndexOf('+');
					// A '+' after the first character marks a link key ("source+target"); anything
					// else is treated as a node key.
					if (plusIndex > 0)
					{
						// Skip properties of links other than DisplayText.
						string linkIdentifier;
						// Of link properties, only DisplayText of a known link survives, as the
						// transition's Label; empty text is dropped.
						if (_linkIdentifiers.TryGetValue(identifier, out linkIdentifier) && propertyName == "DisplayText")
						{
							// DisplayText of link -> link | Label
							string stringPropertyValue = (string)propertyValue;
							if (!string.IsNullOrEmpty(stringPropertyValue))
								newResourceSet.AppendChild(CreateDataElement(newResourceSet, linkIdentifier, "Label", stringPropertyValue));
						}
					}
					else
					{
						string nodeIdentifier;
						// Of node properties, only Name of a known node survives, as TaskName
						// under the generated node identifier.
						if (_nodeIdentifiers.TryGetValue(identifier, out nodeIdentifier) && propertyName == "Name")
						{
							// Name of node -> node | TaskName
							newResourceSet.AppendChild(CreateDataElement(newResourceSet, nodeIdentifier, "TaskName", (string)propertyValue));
						}
					}
				}
				return newResourceSet;
			}

			/// <summary>
			/// Builds a Data element named "id#property" whose value is held in a CDATA section.
			/// </summary>
			private static XmlElement CreateDataElement(XmlElement resourceSet, string id, string propertyName, string propertyValue)
			{
				XmlElement data = resourceSet.CreateElement("Data");
				data.SetAttribute("Name", id + "#" + propertyName);
				data.AppendChild(resourceSet.OwnerDocument.CreateCDataSection(propertyValue));
				return data;
			}

			/// <summary>
			/// Old content is imported into a fresh Actions element in the BAL 3.0 namespace,
			/// cleaned, parsed into a syntax tree and printed as BAL text. Exceptions propagate to
			/// the caller, which logs them as warnings.
			/// </summary>
			private string ConvertActions(XmlElement actions)
			{
				// Create new Actions element with rules language namespace and content of old Actions element
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(@"<Actions xmlns=""" + TargetNamespaceBal30 + @"""/>");
				XmlElement newActions = doc.DocumentElement;

				for (XmlNode node = actions.FirstChild; node != null; node = node.NextSibling)
					newActions.AppendChild(doc.ImportNode(node, true));

				// Fix wrongly introduced MissingAction, MissingExpression, ...
				XmlRuleUtilities.RemoveMissingFragments(doc.DocumentElement);

				// Convert and output
				IlrSyntaxTree tree = _actionsBlxConverter.ToStandardActions(newActions);
				return _actionsBlxConverter.BrlConverter.Convert(tree);
			}

			/// <summary>
			/// Same pipeline as ConvertActions, but the tree is built as a condition.
			/// </summary>
			private string ConvertConditions(XmlElement conditions)
			{
				// Create new Conditions element with rules language namespace and content of old Conditions element
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(@"<Conditions xmlns=""" + TargetNamespaceBal30 + @"""/>");
				XmlElement newConditions = doc.DocumentElement;

				for (XmlNode node = conditions.FirstChild; node != null; node = node.NextSibling)
					newConditions.AppendChild(doc.ImportNode(node, true));

				// Fix wrongly introduced MissingAction, MissingExpression, ...
				XmlRuleUtilities.RemoveMissingFragments(doc.DocumentElement);

				// Convert and output
				IlrSyntaxTree tree = _conditionsBlxConverter.ToCondition(newConditions);
				return _conditionsBlxConverter.BrlConverter.Convert(tree);
			}

			/// <summary>
			/// The select's own Conditions child supplies the content, and rule-property accesses
			/// are rewritten before cleanup and conversion.
			/// </summary>
			private string ConvertSelect(XmlElement select)
			{
				// Create new Conditions element with rules language namespace and content of the old Conditions element
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(@"<Conditions xmlns=""" + TargetNamespaceBal30 + @"""/>");
				XmlElement newConditions = doc.DocumentElement;

				XmlElement expression = select.GetChildElement("Conditions");
				for (XmlNode node = expression.FirstChild; node != null; node = node.NextSibling)
					newConditions.AppendChild(doc.ImportNode(node, true));

				// Migrate ValueExpressions accessing Rule properties
				MigrateRulePropertiesAccess(newConditions);

				// Fix wrongly introduced MissingAction, MissingExpression, ...
				XmlRuleUtilities.RemoveMissingFragments(doc.DocumentElement);

				// Convert and output
				IlrSyntaxTree tree = _selectBlxConverter.ToSelect(newConditions);
				return _selectBlxConverter.BrlConverter.Convert(tree);
			}

			/// <summary>
			/// Maps direct accessors of the built-ixbelix properties to qualified names in the
			/// properties namespace, so they are looked up like GetProperty arguments.
			/// </summary>
			static readonly IDictionary<string, string> BuiltIxbeLixProperties = new Dictionary<string, string>
			{
				{ @"ILOG.Rules.Rule.Author", TargetNamespaceProperties + ":Author" },
				{ @"ILOG.Rules.Rule.Name", TargetNamespaceProperties + ":Name" },
				{ @"ILOG.Rules.Rule.Package", TargetNamespaceProperties + ":Package" },
				{ @"ILOG.Rules.Rule.Priority", TargetNamespaceProperties + ":Priority" },
				{ @"ILOG.Rules.Rule.Active", TargetNamespaceProperties + ":Active" }
			};

			/// <summary>
			/// The matches are copied to a list first because the loop edits the tree it searched.
			/// </summary>
			private void MigrateRulePropertiesAccess(XmlElement conditions)
			{
				IList<XmlElement> members = conditions.Descendants("Member").Where(e => e.InnerText.StartsWith("ILOG.Rules.Rule.")).ToList();
				foreach (XmlElement member in members)
				{
					string qname = null;
					// In the GetProperty form, the property name is read from the next sibling's
					// Value, and that sibling is then removed.
					if (member.InnerText.StartsWith("ILOG.Rules.Rule.GetProperty"))
					{
						XmlElement qnameElement = member.GetNextSiblingElement();
						qname = qnameElement.Element("Value").InnerText;
						qnameElement.ParentNode.RemoveChild(qnameElement);
					}
					else
					{
						// Direct accessors are looked up in the table; an unknown accessor leaves
						// qname null.
						BuiltIxbeLixProperties.TryGetValue(member.InnerText, out qname);
					}

					RulePropertyDescriptor foundProperty = null;
					if (!string.IsNullOrEmpty(qname))
					{
						// The name is matched against the property descriptors defined for BRL
						// rules.
						foundProperty = _environment.RuleModel.ModelDefinition.GetPropertyDescriptors(RuleArtifactType.BrlRule).FirstOrDefault(p => p.Name == qname);
					}

					if (foundProperty == null)
					{
						// An unresolved access logs a warning and the member is left as it was.
						LogError(ErrorMessageSeverity.Warning, ShellResources.GetString("RfxMigrationTool.FailedToMigrateRulePropertyAccess", qname));
					}
					else
					{
						// Change ValueExpression from
						//
						// <ValueExpression>
						//   <Value Type="System.String">ILOG.Rules.Rule.GetProperty(sr.middle.rl:Rule.ExitCriteria)</Value>
						// </ValueExpression>
						//
						// into:
						//
						// <ValueExpression>
						//   <Value Type="System.String">ILOG.Rules.Rule.get_ExitCriteria()</Value>
						//   <ObjectExpression>
						//     <IdentifierPath>
						//       <Identifier Type="ILOG.Rules.Rule" MemberType="ImplicitVariable">this</Identifier>
						//     </IdentifierPath>
						//   </ObjectExpression>
						// </ValueExpression>

						member.RemoveAll();
						// For example, DisplayName "ExitCriteria" yields
						// "ILOG.Rules.Rule.get_ExitCriteria()". The Type attribute becomes the
						// property's CLR type full name.
						member.InnerText = @"ILOG.Rules.Rule.get_" + foundProperty.DisplayName + "()";
						member.SetAttribute("Type", ((System.ComponentModel.PropertyDescriptor)foundProperty).PropertyType.FullName);

						// Adds an object path whose member is an implicit variable of type Rule,
						// so the getter is called on the current rule.
						var objectElement = (XmlElement)member.ParentNode.AppendChild(member.CreateElementNS("Object"));
						XmlElement pathElement = (XmlElement)objectElement.AppendChild(member.CreateElementNS("Path"));
						XmlElement identifierElement = (XmlElement)pathElement.AppendChild(member.CreateElementNS("Member"));
						identifierElement.SetAttribute("MemberType", "ImplicitVariable");
						identifierElement.SetAttribute("Type", "ILOG.Rules.Rule");
					}
				}
			}

			/// <summary>
			/// TaskList is placed first in Body and NodeList directly after it, keeping the list
			/// order that Convert produces.
			/// </summary>
			private void EnsureTaskListAndNodeListExist(XmlDocument document)
			{
				if (_newTaskList == null)
				{
					_newTaskList = document.DocumentElement.CreateElement("TaskList");
					_body.PrependChild(_newTaskList);
				}

				if (_newNodeList == null)
				{
					_newNodeList = document.DocumentElement.CreateElement("NodeList");
					_body.InsertAfter(_newNodeList, _newTaskList);
				}
			}

			private void LogError(ErrorMessageSeverity severity, string message)
			{
				// Every entry shares one caption; severity says whether the entry is a warning or
				// an error.
				_errors.Add(new ErrorMessage(severity, ErrorCaption, message));
			}
		}
		#endregion
	}
}
