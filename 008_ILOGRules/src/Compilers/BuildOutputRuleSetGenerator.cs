/*
 * Decodes a binary rule set from a build output file and replays it into the compiler
 * environment's rule set builder. Each decoded rule is also registered in the environment's
 * compiled rules. Ruleflow input goes through an inner wrapper builder, which forwards most calls
 * unchanged. That wrapper rebuilds each rule task's rule list from the task's RuleList element and
 * records fatal errors for rule and subflow references the project does not contain. Generate sets
 * the shared fields before decoding and clears them afterwards, so the decode handler only works
 * while Load runs inside Generate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ILOG.Rules.Compilers.Rfx;
using ILOG.Rules.Model;
using ILOG.Rules.Rf.Check;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;
using ILOG.J2CsMapping.Collections;

using System.Xml;
using ILOG.J2CsMapping.Collections.Generics;
namespace ILOG.Rules.Compilers
{
	/// <summary>Loads a binary rule set from a build output file and replays it into the rule set builder of the compiler environment.
	/// Generate() returns the compiler results collected while the rule set was loaded.</summary>
	internal class BuildOutputRuleSetGenerator
	{
		
		// A map of elements indexed by their UUIDs.
		private IDictionary<Guid, XmlElement> _elements = null;
		
		// The current compiler environment.
		private CompilerEnvironment _env = null;
		
		// The current decision table object that has been created.
		private DecisionTable _dtObject = null;
		
		/// <summary>Loads the binary rule set into <i>env.RuleSetBuilder</i>.</summary>
		/// <param name="env">The current compiler environment.</param>
		/// <param name="input">The input document to give to the rule set builder.</param>
		public CompilerResults Generate(CompilerEnvironment env, XmlElement input, string buildOutputPath, string sourcePath)
		{
			// The fields must be set before the handler is attached and Load runs, because
			// OnRuleDecoded reads _env and _elements during decoding.
			_env = env;
			// The map covers the whole owner document, not only the input element, so rules and
			// decision tables can be found wherever they sit in the document.
			_elements = XmlRuleUtilities.CollectRuleArtifacts(input.OwnerDocument);
			RuleSet.BinaryRuleSetDecoder decoder = new RuleSet.BinaryRuleSetDecoder();
			// A fresh decoder is built on every call, so handlers from earlier calls never stay
			// attached.
			decoder.RuleDecoded += OnRuleDecoded;
			
			CompilerResults result;
			
			// Documents in this namespace are ruleflows and go through the filtering,
			// error-collecting wrapper; any other input decodes straight into env.RuleSetBuilder.
			if (input.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow")
			{
				// The wrapper captures env.RuleSetBuilder in its constructor and forwards to it,
				// so both branches end up feeding the same builder.
				RfxBuildOutputRuleSetBuilder b = new RfxBuildOutputRuleSetBuilder(env, input, sourcePath);
				
				using (FileStream inputStream = File.OpenRead(buildOutputPath))
				{
					// The reader reads from the stream opened above; disposing the FileStream at
					// the end of the using block closes the file.
					BinaryReader br = new BinaryReader(inputStream);
					decoder.Load(br, b);
				}
				
				// Combine the result of the rule set builder with the error list generated during
				// the construction of the ruleList element.
				result = b.Result;
			}
			else
			{
				using (FileStream inputStream = File.OpenRead(buildOutputPath))
				{
					BinaryReader br = new BinaryReader(inputStream);
					decoder.Load(br, _env.RuleSetBuilder);
				}
				
				// This branch gathers no errors of its own, so a fresh CompilerResults is
				// returned.
				result = new CompilerResults();
			}
			
			// Dropping the references here means a later Generate cannot reuse the decision table
			// or environment left over from this call.
			_dtObject = null;
			_env = null;
			_elements = null;
			return result;
		}
		
		/// <summary>Called when a rule has been decoded during the load process.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void OnRuleDecoded(object sender, RuleSet.DecoderItemEventArgs e)
		{
			Rule rule;
			
			// An empty DtUuid marks a rule outside any decision table; its own Uuid must then be a
			// key in _elements, or the dictionary indexer throws KeyNotFoundException.
			if (e.DtUuid == Guid.Empty)
			{
				// This is a BRL rule.
				// Retrieve the corresponding XmlElement.
				XmlElement ruleElement = _elements[e.Uuid];
				
				// Create the rule object.
				rule = new Rule(null, _env.RuleModel.PropertiesBuilder.CreateProperties(ruleElement));
			}
			else
			{
				// Consecutive decision-table rows of the same table share one DecisionTable,
				// built from the metadata of their DtUuid. A row whose DtUuid differs gets a new
				// object. Generate resets it to null,
				// so the next load starts without one.
				if (_dtObject == null || _dtObject.Uuid != e.DtUuid)
				{
					// Retrieve the DT info from this row.
					XmlElement dtElement = _elements[e.DtUuid];
					
					// Create a DT only containing the metadata.
					_dtObject = new DecisionTable(null, _env.RuleModel.PropertiesBuilder.CreateProperties(dtElement));
				}
				
				// A row rule is built from its UUID alone, unlike a BRL rule, and takes its table
				// metadata from the shared DecisionTable object.
				rule = new Rule(null, e.Uuid);
				rule.SetDecisionTable(_dtObject);
			}
			
			// Add to RuleSet that will be used at compile resolution.
			_env.CompiledRules.Add(rule);
		}

		/// <summary>
		/// Wrapper passed to the decoder for ruleflows. It forwards to the environment's builder
		/// but drops AddRule and EndRuleList and replaces StartRuleList with a computed list. It
		/// also adds hooks after rule-task and flow-task calls. Errors are gathered in _result
		/// instead of being thrown.
		/// </summary>
		class RfxBuildOutputRuleSetBuilder : IRuleSetBuilder
		{
			private readonly CompilerEnvironment _env;
			private readonly XmlElement _input;
			private readonly IRuleSetBuilder _encoder;
			private readonly CompilerResults _result;
			private readonly string _sourcePath;
			
			/// <summary>
			/// This is set by OnStartRuleTask and cleared by OnEndRuleTask. DoStartRuleList
			/// dereferences it, so a rule list decoded outside a rule task would fail with a
			/// NullReferenceException.
			/// </summary>
			private XmlElement _currentTaskElement;
			
			public RfxBuildOutputRuleSetBuilder(CompilerEnvironment env, XmlElement input, string sourcePath)
			{
				_env = env;
				_input = input;
				_encoder = env.RuleSetBuilder;
				_sourcePath = sourcePath;
				// Errors from every rule task and flow task are merged into this single result,
				// which Generate returns through Result.
				_result = new CompilerResults();
			}
			
			/// <summary>Gets the compiler results.</summary>
			public CompilerResults Result
			{
				get
				{
					return this._result;
				}
			}
			
			/// <summary>Runs <tt>startRuleList()</tt>.</summary>
			private void DoStartRuleList()
			{
				// The set removes duplicates when a rule is named directly and also through its
				// package. HashSet does not specify an enumeration order, so the emitted rule
				// order does not necessarily follow the RuleList.
				HashSet<RuleArtifact> artifacts = new HashSet<RuleArtifact>();
				
				// Compute artifacts to be included in the rule list.
				foreach (XmlElement element in _currentTaskElement.Element("RuleList").Elements())
				{
					if (element.LocalName == "Rule")
					{
						// The Uuid attribute must parse as a GUID, or the Guid constructor throws
						// FormatException.
						var ruleUuid = new Guid(element.GetAttribute("Uuid"));
						
						RuleArtifact artifact;
						// An unknown rule becomes a fatal error in _result rather than an
						// exception, so the remaining entries are still processed.
						if (!_env.ArtifactsByKey.TryGetValue(ruleUuid, out artifact))
						{
							// The referenced rule is not part of the rule project.
							ErrorMessage error = new ErrorMessage();
							error.Severity = ErrorMessageSeverity.Fatal;
							error.Origin = _currentTaskElement.GetAttribute("Identifier");
							
							var messageKey = "Ruleflow.checker.invalidScopeReference";
							error.Code = RfxErrorCodes.FromMessageKey(messageKey);
							// The missing rule's UUID is the only message argument, and the task
							// Identifier serves both as the error origin and as the source of the
							// message.
							IlrRFError rfxError = new IlrRFError(_currentTaskElement.GetAttribute("Identifier"), messageKey, new object[] { ruleUuid }, IlrRFError.Level.ERROR);
							error.MessageText = rfxError.GetMessage(System.Globalization.CultureInfo.CurrentUICulture);
							
							error.Url = _sourcePath;
							
							_result.Combine(new CompilerResults(error));
						}
						else
						{
							// The referenced rule is part of the project.
							if (!artifacts.Contains(artifact))
							{
								artifacts.Add(artifact);
							}
						}
						
					}
					else if (element.LocalName == "Package")
					{
						var pname = element.GetAttribute("Name");
						
						// This matches the package itself and its subpackages. For example, pname
						// "a.b" matches "a.b" and "a.b.c". It does not match "a.bc": StartsWith
						// holds, but the character at index 3 is 'c' rather than '.'. Because &&
						// binds tighter than ||, the prefix test and the dot test form a single
						// alternative.
						bool Selector(RuleArtifact p)
						{
							return !artifacts.Contains(p)
								&& (p.PackageName == pname || p.PackageName.StartsWith(pname) && p.PackageName[pname.Length] == '.');
						}
						
						// The query enumerates _env.Artifacts, not artifacts, so adding to the set
						// while iterating is allowed. Selector rechecks the set for each
						// candidate.
						foreach (RuleArtifact artifact in _env.Artifacts.Where(Selector))
						{
							artifacts.Add(artifact);
						}
					}
				}
				
				// If at least one rule is present, add a ruleList element.
				if (artifacts.Any())
				{
					// Start the rule list.
					_encoder.StartRuleList();
					
					// Add rules.
					foreach (RuleArtifact artifact in artifacts)
					{
						// Artifacts of any other type stay in the set but emit no rule.
						if (artifact.ArtifactType == RuleArtifactType.DecisionTable)
						{
							IList<Rule> rules;
							// A decision table with no compiled rows emits nothing, while a BRL
							// artifact missing from CompiledBrlRulesByKey throws from the indexer
							// below.
							if (_env.CompiledDecisionTablesByKey.TryGetValue(artifact.Guid, out rules))
							{
								foreach (var rule in rules)
								{
									// A DT generates one rule per line.
									_encoder.AddRule(IrlUtilities.GetDecisionTableRowNameFromGuid(rule.DecisionTable.Uuid, rule.Uuid));
								}
							}
						}
						else if (artifact.ArtifactType == RuleArtifactType.BrlRule)
						{
							// The indexer throws KeyNotFoundException if this BRL artifact was
							// never compiled.
							Rule rule = _env.CompiledBrlRulesByKey[artifact.Guid];
							// A BRL rule generates one rule per definition.
							_encoder.AddRule(IrlUtilities.GetRuleNameFromGuid(rule.Uuid));
						}
					}
					
					// End the rule list.
					_encoder.EndRuleList();
				}
			}
			
			private void OnStartRuleTask(String name)
			{
				// The encoded task name is mapped back to the Identifier used in the TaskList.
				var taskName = IrlUtilities.GetTaskNameFromTaskName(name);
				// First throws InvalidOperationException when no task has this Identifier.
				_currentTaskElement = _input.Element("Body").Element("TaskList").Elements().First(p => p.GetAttribute("Identifier") == taskName);
			}
			
			private void OnEndRuleTask()
			{
				_currentTaskElement = null;
			}
			
			/// <summary>Called after the encoder has started a flow task.</summary>
			/// <param name="name">The name of the task.</param>
			private void OnStartFlowTask(String name)
			{
				var taskName = IrlUtilities.GetTaskNameFromTaskName(name);
				
				// Flow tasks whose derived name is null or empty skip the subflow check.
				if (!String.IsNullOrEmpty(taskName))
				{
					XmlElement identifierElement = _input.Element("Body").Element("TaskList").Elements().First(p => p.GetAttribute("Identifier") == taskName);
					// A flow task must resolve, through its Uuid, to a project artifact; otherwise
					// it becomes a fatal unresolvedSubflowReference error without message
					// arguments.
					if (!_env.ArtifactsByKey.ContainsKey(new Guid(identifierElement.GetAttribute("Uuid"))))
					{
						ErrorMessage error = new ErrorMessage();
						error.Severity = ErrorMessageSeverity.Fatal;
						error.Origin = taskName;
						var messageKey = "Ruleflow.checker.unresolvedSubflowReference";
						error.Code = RfxErrorCodes.FromMessageKey(messageKey);
						IlrRFError rfxError = new IlrRFError(taskName, messageKey, null, IlrRFError.Level.ERROR);
						error.MessageText = rfxError.GetMessage(System.Globalization.CultureInfo.CurrentUICulture);
						error.Url = _sourcePath;
						
						_result.Combine(new CompilerResults(error));
					}
				}
			}
			
			/// <summary>Called after the encoder has ended a flow task.</summary>
			private void OnEndFlowTask()
			{
			}
			
			#region IRuleSetBuilder members
			
			/// <summary>
			/// The interface is implemented explicitly, so these members are reachable only through
			/// IRuleSetBuilder, which is how the decoder calls them.
			/// </summary>
			void IRuleSetBuilder.Add()
			{
				_encoder.Add();
			}

			/// <summary>
			/// Decoded rule names are discarded; DoStartRuleList emits the rule names instead.
			/// </summary>
			void IRuleSetBuilder.AddRule(string name)
			{
			}

			void IRuleSetBuilder.Algorithm(RuleTaskAlgorithm algorithm)
			{
				_encoder.Algorithm(algorithm);
			}

			void IRuleSetBuilder.AndTest(int arguments)
			{
				_encoder.AndTest(arguments);
			}

			void IRuleSetBuilder.Array(string componentType, int elements)
			{
				_encoder.Array(componentType, elements);
			}

			void IRuleSetBuilder.Assert()
			{
				_encoder.Assert();
			}

			void IRuleSetBuilder.Assign()
			{
				_encoder.Assign();
			}

			void IRuleSetBuilder.Bind(string name)
			{
				_encoder.Bind(name);
			}

			void IRuleSetBuilder.Binding(string name)
			{
				_encoder.Binding(name);
			}

			void IRuleSetBuilder.Cast(string type)
			{
				_encoder.Cast(type);
			}

			void IRuleSetBuilder.Constant(string type, object v)
			{
				_encoder.Constant(type, v);
			}

			void IRuleSetBuilder.DeclareFlowTask(string name)
			{
				_encoder.DeclareFlowTask(name);
			}

			void IRuleSetBuilder.DeclareFunctionTask(string name)
			{
				_encoder.DeclareFunctionTask(name);
			}

			void IRuleSetBuilder.DeclareRuleTask(string name)
			{
				_encoder.DeclareRuleTask(name);
			}

			void IRuleSetBuilder.Divide()
			{
				_encoder.Divide();
			}

			void IRuleSetBuilder.EmptyStatement(string label)
			{
				_encoder.EmptyStatement(label);
			}

			void IRuleSetBuilder.EndCollectCondition()
			{
				_encoder.EndCollectCondition();
			}

			void IRuleSetBuilder.EndCollectElement()
			{
				_encoder.EndCollectElement();
			}

			void IRuleSetBuilder.EndConditionalGotoStatement()
			{
				_encoder.EndConditionalGotoStatement();
			}

			void IRuleSetBuilder.EndDomain()
			{
				_encoder.EndDomain();
			}

			void IRuleSetBuilder.EndElse()
			{
				_encoder.EndElse();
			}

			void IRuleSetBuilder.EndEvaluate()
			{
				_encoder.EndEvaluate();
			}

			void IRuleSetBuilder.EndExistsCondition()
			{
				_encoder.EndExistsCondition();
			}

			void IRuleSetBuilder.EndFinalActions()
			{
				_encoder.EndFinalActions();
			}

			void IRuleSetBuilder.EndFlow()
			{
				_encoder.EndFlow();
			}

			/// <summary>
			/// The encoder is called before the hook, which keeps the encoder's call sequence
			/// identical to an unwrapped decode.
			/// </summary>
			void IRuleSetBuilder.EndFlowTask()
			{
				this._encoder.EndFlowTask();
				
				OnEndFlowTask();
			}

			void IRuleSetBuilder.EndForeach()
			{
				_encoder.EndForeach();
			}

			void IRuleSetBuilder.EndFromClause()
			{
				_encoder.EndFromClause();
			}

			void IRuleSetBuilder.EndFunction()
			{
				_encoder.EndFunction();
			}

			/// <summary>
			/// Function tasks get no hook, unlike rule tasks and flow tasks.
			/// </summary>
			void IRuleSetBuilder.EndFunctionTask()
			{
				_encoder.EndFunctionTask();
			}

			void IRuleSetBuilder.EndInClause()
			{
				_encoder.EndInClause();
			}

			void IRuleSetBuilder.EndInitialActions()
			{
				_encoder.EndInitialActions();
			}

			void IRuleSetBuilder.EndNotCondition()
			{
				_encoder.EndNotCondition();
			}

			void IRuleSetBuilder.EndRule()
			{
				_encoder.EndRule();
			}

			/// <summary>
			/// Dropped because DoStartRuleList already closes its own list; forwarding would emit
			/// an unmatched EndRuleList.
			/// </summary>
			void IRuleSetBuilder.EndRuleList()
			{
			}

			/// <summary>
			/// The task element is cleared after the encoder closes the task, so a rule list
			/// outside a task finds no stale element.
			/// </summary>
			void IRuleSetBuilder.EndRuleTask()
			{
				_encoder.EndRuleTask();
				OnEndRuleTask();
			}

			void IRuleSetBuilder.EndSelect()
			{
				_encoder.EndSelect();
			}

			void IRuleSetBuilder.EndSimpleCondition()
			{
				_encoder.EndSimpleCondition();
			}

			void IRuleSetBuilder.EndStaticSelect()
			{
				_encoder.EndStaticSelect();
			}

			void IRuleSetBuilder.EndThen()
			{
				_encoder.EndThen();
			}

			void IRuleSetBuilder.EqualTest()
			{
				_encoder.EqualTest();
			}

			void IRuleSetBuilder.False()
			{
				_encoder.False();
			}

			void IRuleSetBuilder.Field(string name)
			{
				_encoder.Field(name);
			}

			void IRuleSetBuilder.Firing(RuleTaskFiring v)
			{
				_encoder.Firing(v);
			}

			void IRuleSetBuilder.FiringLimit(int n)
			{
				_encoder.FiringLimit(n);
			}

			void IRuleSetBuilder.GotoStatement(string target)
			{
				_encoder.GotoStatement(target);
			}

			void IRuleSetBuilder.GreaterOrEqualTest()
			{
				_encoder.GreaterOrEqualTest();
			}

			void IRuleSetBuilder.GreaterThanTest()
			{
				_encoder.GreaterThanTest();
			}

			void IRuleSetBuilder.InOutParameter(string name, string type)
			{
				_encoder.InOutParameter(name, type);
			}

			void IRuleSetBuilder.InParameter(string name, string type)
			{
				_encoder.InParameter(name, type);
			}

			void IRuleSetBuilder.LessOrEqualTest()
			{
				_encoder.LessOrEqualTest();
			}

			void IRuleSetBuilder.LessThanTest()
			{
				_encoder.LessThanTest();
			}

			void IRuleSetBuilder.MethodCall(string name, int arguments)
			{
				_encoder.MethodCall(name, arguments);
			}

			void IRuleSetBuilder.Multiply()
			{
				_encoder.Multiply();
			}

			void IRuleSetBuilder.New(int arguments, String type)
			{
				_encoder.New(arguments, type);
			}

			void IRuleSetBuilder.Not()
			{
				_encoder.Not();
			}

			void IRuleSetBuilder.NotEqualTest()
			{
				_encoder.NotEqualTest();
			}

			void IRuleSetBuilder.NotTest()
			{
				_encoder.NotTest();
			}

			void IRuleSetBuilder.Null()
			{
				_encoder.Null();
			}

			void IRuleSetBuilder.OrTest(int arguments)
			{
				_encoder.OrTest(arguments);
			}

			void IRuleSetBuilder.Ordering(RuleTaskOrdering ordering)
			{
				_encoder.Ordering(ordering);
			}

			void IRuleSetBuilder.OutParameter(string name, string type)
			{
				_encoder.OutParameter(name, type);
			}

			void IRuleSetBuilder.Parameter(String name)
			{
				_encoder.Parameter(name);
			}

			void IRuleSetBuilder.Priority()
			{
				_encoder.Priority();
			}

			void IRuleSetBuilder.Property(String name)
			{
				_encoder.Property(name);
			}

			void IRuleSetBuilder.Property(String name, bool value)
			{
				_encoder.Property(name, value);
			}

			void IRuleSetBuilder.Property(String name, String value)
			{
				_encoder.Property(name, value);
			}

			void IRuleSetBuilder.Retract()
			{
				_encoder.Retract();
			}

			void IRuleSetBuilder.Return()
			{
				_encoder.Return();
			}

			void IRuleSetBuilder.StartCollectCondition(String variable)
			{
				_encoder.StartCollectCondition(variable);
			}

			void IRuleSetBuilder.StartCollectElement(String type)
			{
				_encoder.StartCollectElement(type);
			}

			void IRuleSetBuilder.StartConditionalGotoStatement(String target)
			{
				_encoder.StartConditionalGotoStatement(target);
			}

			void IRuleSetBuilder.StartDomain()
			{
				_encoder.StartDomain();
			}

			void IRuleSetBuilder.StartElse()
			{
				_encoder.StartElse();
			}

			void IRuleSetBuilder.StartEvaluate()
			{
				_encoder.StartEvaluate();
			}

			void IRuleSetBuilder.StartExistsCondition(String type)
			{
				_encoder.StartExistsCondition(type);
			}

			void IRuleSetBuilder.StartFinalActions()
			{
				_encoder.StartFinalActions();
			}

			void IRuleSetBuilder.StartFlow()
			{
				_encoder.StartFlow();
			}

			/// <summary>
			/// The subflow check only adds errors to _result and never changes what the encoder
			/// receives.
			/// </summary>
			void IRuleSetBuilder.StartFlowTask(String name)
			{
				_encoder.StartFlowTask(name);
				
				OnStartFlowTask(name);
			}

			void IRuleSetBuilder.StartForeach(String name, String type)
			{
				_encoder.StartForeach(name, type);
			}

			void IRuleSetBuilder.StartFromClause()
			{
				_encoder.StartFromClause();
			}

			void IRuleSetBuilder.StartFunction()
			{
				_encoder.StartFunction();
			}

			void IRuleSetBuilder.StartFunctionTask(String name)
			{
				_encoder.StartFunctionTask(name);
			}

			void IRuleSetBuilder.StartInClause()
			{
				_encoder.StartInClause();
			}

			void IRuleSetBuilder.StartInitialActions()
			{
				_encoder.StartInitialActions();
			}

			void IRuleSetBuilder.StartNotCondition(String type)
			{
				_encoder.StartNotCondition(type);
			}

			/// <summary>
			/// StartRule and EndRule still reach the encoder; only rule-list entries are replaced.
			/// </summary>
			void IRuleSetBuilder.StartRule(String name)
			{
				_encoder.StartRule(name);
			}

			/// <summary>
			/// Not forwarded: DoStartRuleList decides whether a list is started at all and emits
			/// StartRuleList itself.
			/// </summary>
			void IRuleSetBuilder.StartRuleList()
			{
				DoStartRuleList();
			}

			/// <summary>
			/// _currentTaskElement is set here, after the encoder call, so it is in place before
			/// any StartRuleList decoded inside this task.
			/// </summary>
			void IRuleSetBuilder.StartRuleTask(String name)
			{
				_encoder.StartRuleTask(name);
				OnStartRuleTask(name);
			}

			void IRuleSetBuilder.StartSelect()
			{
				_encoder.StartSelect();
			}

			void IRuleSetBuilder.StartSimpleCondition(String variable, String type)
			{
				_encoder.StartSimpleCondition(variable, type);
			}

			void IRuleSetBuilder.StartStaticSelect()
			{
				_encoder.StartStaticSelect();
			}

			void IRuleSetBuilder.StartThen()
			{
				_encoder.StartThen();
			}

			/// <summary>
			/// The remaining members forward their arguments to the encoder unchanged.
			/// </summary>
			void IRuleSetBuilder.StaticField(string name, string type)
			{
				this._encoder.StaticField(name, type);
			}

			void IRuleSetBuilder.StaticMethodCall(string name, int arguments, string type)
			{
				this._encoder.StaticMethodCall(name, arguments, type);
			}

			void IRuleSetBuilder.StaticProperty(string name, string type)
			{
				this._encoder.StaticProperty(name, type);
			}

			void IRuleSetBuilder.Subtract()
			{
				this._encoder.Subtract();
			}

			void IRuleSetBuilder.TaskStatement(string label, string task)
			{
				this._encoder.TaskStatement(label, task);
			}

			void IRuleSetBuilder.True()
			{
				this._encoder.True();
			}

			void IRuleSetBuilder.UnaryTest()
			{
				this._encoder.UnaryTest();
			}

			void IRuleSetBuilder.Update()
			{
				this._encoder.Update();
			}

			void IRuleSetBuilder.Variable(string name)
			{
				this._encoder.Variable(name);
			}
			#endregion
		}
	}
}
