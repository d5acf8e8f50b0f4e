using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.Parser;
using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Model;
using ILOG.Rules.Rf.Parsing;

namespace ILOG.Rules.Rf.Check
{
	/// <summary>
	/// Checks a ruleflow model: its start and stop nodes, the links of its nodes, the guards of
	/// its transitions, its forks, the references of its tasks and, on demand, the text of its
	/// bodies.
	/// </summary>
	public abstract class IlrRFErrorManager
	{
		private const string Prefix = "Ruleflow.checker.";

		private readonly IlrRFEnvironment _environment;
		/// <summary>
		/// Replaced by each GetAllErrors call. It holds only the errors of the model being checked.
		/// </summary>
		private List<IlrRFError> _errors;

		protected IlrRFErrorManager(IlrRFEnvironment environment)
		{
			_environment = environment;
		}

		/// <summary>
		/// The categories of the rules the bodies may refer to.
		/// </summary>
		public abstract ILOG.J2CsMapping.Collections.Generics.ISet<string> GetCategoryFilter();

		/// <summary>
		/// The locale the bodies are written in.
		/// </summary>
		public abstract CultureInfo GetLocale();

		/// <summary>
		/// The faults of the model; with checkBodies, the parsing errors of its bodies as well.
		/// </summary>
		public IList<IlrRFError> GetAllErrors(IlrRFModel model, bool checkBodies)
		{
			// A new list on each call, so a list returned earlier is not changed by later checks.
			_errors = new List<IlrRFError>();
			List<IlrRFTaskNode> starts = model.GetTaskNodes<IlrRFStartTask>();
			List<IlrRFTaskNode> stops = model.GetTaskNodes<IlrRFStopTask>();
			// A missing start or stop gives one error with no element. Every node after the first
			// is reported as a duplicate.
			CheckUnique(starts, "missingStartNode", "duplicateStartNode");
			CheckUnique(stops, "missingStopNode", "duplicateStopNode");

			foreach (IlrRFTransition t in model.GetTransitionList())
			{
				// Source and target are checked independently, so one transition can give two
				// errors.
				if (t.GetSource() == null)
				{
					Add(t, "missingSource");
				}
				else if (IsTask<IlrRFStopTask>(t.GetSource()))
				{
					Add(t, "transitionFromStop");
				}
				else if (t.GetSource().IsFork() && t.GetGuardKind() == IlrRFGuardKind.IF)
				{
					Add(t, "forbiddenGuardOnFork");
				}
				if (t.GetTarget() == null)
				{
					Add(t, "missingTarget");
				}
				else if (IsTask<IlrRFStartTask>(t.GetTarget()))
				{
					Add(t, "transitionToStart");
				}
			}

			// Nodes reachable forwards from any start, and nodes that reach some stop backwards.
			HashSet<IlrRFNode> fromStart = Reach(starts, true);
			HashSet<IlrRFNode> toStop = Reach(stops, false);
			foreach (IlrRFNode node in model.GetNodeList())
			{
				// With no start or stop node, the connection errors are skipped. The missing-node
				// error already covers them.
				CheckNode(node, starts.Count > 0 && !fromStart.Contains(node), stops.Count > 0 && !toStop.Contains(node));
			}

			foreach (IlrRFTask task in model.GetTaskList())
			{
				CheckTask(task);
				if (checkBodies)
				{
					IlrRFGenericTask generic = task as IlrRFGenericTask;
					if (generic != null)
					{
						CheckBody(task, generic.GetInitialActions(), "InitialActions");
						CheckBody(task, generic.GetFinalActions(), "FinalActions");
					}
					// Every task must be IlrRFBodyable. A rule task's body is checked as "Select",
					// any other task's body as "Actions".
					CheckBody(task, ((IlrRFBodyable)task).GetBody(), task is IlrRFRuleTask ? "Select" : "Actions");
				}
			}
			// Transition conditions are parsed after all the tasks, so their errors come last.
			if (checkBodies)
			{
				foreach (IlrRFTransition t in model.GetTransitionList())
				{
					CheckBody(t, t.GetBody(), "Conditions");
				}
			}
			return _errors;
		}

		private void Add(IlrRFModelElement element, string key, params object[] args)
		{
			Add(element, key, IlrRFError.Level.ERROR, args);
		}

		private void Add(IlrRFModelElement element, string key, IlrRFError.Level level, params object[] args)
		{
			// Without arguments, the only argument is the element's ID, or null for errors that
			// belong to the whole model.
			_errors.Add(new IlrRFError(element, Prefix + key, args.Length > 0 ? args : new object[] { element == null ? null : element.GetID() }, level));
		}

		private static bool IsTask<T>(IlrRFNode node) where T : IlrRFTask
		{
			IlrRFTaskNode taskNode = node as IlrRFTaskNode;
			return taskNode != null && taskNode.GetTask() is T;
		}

		private void CheckUnique(List<IlrRFTaskNode> nodes, string missingKey, string duplicateKey)
		{
			if (nodes.Count == 0)
			{
				Add(null, missingKey);
			}
			// The first node is kept as the real one; every later node is a duplicate.
			for (int i = 1; i < nodes.Count; i++)
			{
				Add(nodes[i], duplicateKey);
			}
		}

		/// <summary>
		/// The nodes reached from the given ones, following the transitions forwards or backwards.
		/// </summary>
		private static HashSet<IlrRFNode> Reach(IEnumerable<IlrRFTaskNode> from, bool forwards)
		{
			HashSet<IlrRFNode> reached = new HashSet<IlrRFNode>();
			Stack<IlrRFNode> work = new Stack<IlrRFNode>(from);
			while (work.Count > 0)
			{
				IlrRFNode node = work.Pop();
				// Null ends of transitions are skipped. A node already reached is not expanded
				// again, so cycles end.
				if (node == null || !reached.Add(node))
				{
					continue;
				}
				foreach (IlrRFTransition t in forwards ? node.GetOutgoingTransitions() : node.GetIncomingTransitions())
				{
					work.Push(forwards ? t.GetTarget() : t.GetSource());
				}
			}
			return reached;
		}

		private void CheckNode(IlrRFNode node, bool disconnected, bool notConnectedToStop)
		{
			IList<IlrRFTransition> outgoing = node.GetOutgoingTransitions();
			// A missing link comes with the connection error it causes (RfxErrorCodes.IsRedundantError).
			if (!IsTask<IlrRFStartTask>(node) && node.GetIncomingTransitions().Count == 0)
			{
				Add(node, "missingIncomingLink");
			}
			if (disconnected)
			{
				Add(node, "disconnectedNode");
			}
			if (!IsTask<IlrRFStopTask>(node) && outgoing.Count == 0)
			{
				Add(node, "missingOutgoingLink");
			}
			if (notConnectedToStop)
			{
				Add(node, "notConnectedToStop");
			}
			// Fork nodes skip the guard checks below.
			if (node.IsFork())
			{
				if (outgoing.Count < 2)
				{
					Add(node, "insufficientLinkOnForkNode");
				}
				IlrRFNode join = null;
				foreach (IlrRFTransition t in outgoing)
				{
					IlrRFNode branchJoin = null;
					// Every branch must end at a join, and all branches at the same one. Only the
					// first mismatch is reported.
					IlrRFCompiler.GetForkBranch(t, ref branchJoin);
					if (branchJoin == null || (join != null && join != branchJoin))
					{
						Add(node, "malformedFork");
						break;
					}
					join = branchJoin;
				}
				return;
			}
			int unguarded = 0;
			foreach (IlrRFTransition t in outgoing)
			{
				// ++unguarded runs only for non-IF transitions. Every one after the first is
				// reported: three of them give two errors.
				if (t.GetGuardKind() != IlrRFGuardKind.IF && ++unguarded > 1)
				{
					Add(t, "missingGuard");
				}
			}
			// Guards on every outgoing transition with no else only give a warning.
			if (outgoing.Count > 0 && unguarded == 0)
			{
				Add(node, "guardWithoutElse", IlrRFError.Level.WARNING);
			}
		}

		private void CheckTask(IlrRFTask task)
		{
			IlrRFRuleTask ruleTask = task as IlrRFRuleTask;
			if (ruleTask != null)
			{
				IlrRFScope scope = ruleTask.GetScope();
				// A rule task is empty when it has no scope entries and no Select text.
				if ((scope == null || scope.GetEntries().Count == 0) && IsEmpty(ruleTask.GetBody()))
				{
					Add(task, "emptyRuleTask", IlrRFError.Level.WARNING);
				}
				if (scope != null)
				{
					foreach (IlrRFScope_Constants.ScopeEntry entry in scope.GetEntries())
					{
						// Only Rule entries are checked. Package entries are not looked up.
						if (entry.GetType() == "Rule" && !_environment.IsValidScopeReference(entry.GetID()))
						{
							Add(task, "invalidScopeReference", entry.GetID());
						}
					}
				}
			}
			else if (task is IlrRFFunctionTask && IsEmpty(((IlrRFFunctionTask)task).GetBody()))
			{
				Add(task, "emptyActionTask", IlrRFError.Level.WARNING);
			}
			else if (task is IlrRFSubflowTask)
			{
				string uuid = ((IlrRFSubflowTask)task).GetUuid();
				// An empty uuid is reported without a lookup.
				if (string.IsNullOrEmpty(uuid) || _environment.GetRFModelFromUUID(uuid) == null)
				{
					Add(task, "unresolvedSubflowReference");
				}
			}
		}

		private static bool IsEmpty(IlrRFBody body)
		{
			// Whitespace-only text counts as empty.
			return body == null || string.IsNullOrWhiteSpace(body.GetText());
		}

		/// <summary>
		/// Each parsing error of the body gives an error with the parser's marker; its arguments are
		/// the element's identifier, the parser's message and the property of the body.
		/// </summary>
		private void CheckBody(IlrRFModelElement element, IlrRFBody body, string property)
		{
			// Empty bodies are not parsed, so they never give parsing errors.
			if (IsEmpty(body))
			{
				return;
			}
			List<RuleParsingError> parsingErrors = new List<RuleParsingError>();
			IlrRFParsingHelper.Parse(_environment, body, GetLocale(), GetCategoryFilter(), parsingErrors);
			foreach (RuleParsingError error in parsingErrors)
			{
				// Parser levels other than Error and Warning become MESSAGE.
				IlrRFError.Level level = error.ErrorLevel == RuleParsingErrorLevel.Error ? IlrRFError.Level.ERROR
					: error.ErrorLevel == RuleParsingErrorLevel.Warning ? IlrRFError.Level.WARNING : IlrRFError.Level.MESSAGE;
				// The key ends with the property, e.g. "Ruleflow.checker.balParsingErrorSelect".
				_errors.Add(new IlrRFError(element, Prefix + "balParsingError" + property,
					new object[] { element.GetID(), error.Message, property }, level, error.Marker));
			}
		}
	}
}
