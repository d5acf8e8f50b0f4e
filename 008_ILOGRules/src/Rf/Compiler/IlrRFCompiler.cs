using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Rf.Compiler.Model;
using ILOG.Rules.Rf.Model;
using ILOG.Rules.Rf.Parsing;

namespace ILOG.Rules.Rf.Compiler
{
	/// <summary>
	/// Compiles a ruleflow model into statements and hands them to a printer: first the definition
	/// of each rule, function and subflow task, then the main flow. The flow is a list of labelled
	/// branches, one per node reached from the start node, each ending with gotos to the branches
	/// of the next nodes; the stop nodes come last, so that a goto to one of them ends the flow.
	/// </summary>
	public class IlrRFCompiler
	{
		/// <summary>
		/// The ruleflow to compile and the names it is to be compiled under.
		/// </summary>
		public interface Input
		{
			IDictionary GetTranslationProperties();

			IList<string> ExpansePackage(string packageName);

			ILOG.J2CsMapping.Collections.Generics.ISet<string> GetCategoryFilter();

			object GetExternalProperty(string property);

			string GetFullyQualifiedNameForUuid(string uuid);

			CultureInfo GetLocale();

			IlrRFModel GetRFModel();

			string GetRuleflowName();

			string GetRuleflowPackageName();

			string GetTaskName(IlrRFTask task);

			string GetVariableName(string variableName);
		}

		/// <summary>
		/// Writes the compiled statements out.
		/// </summary>
		public interface Printer
		{
			IlrRFTranslationMapping GetTranslationMapping();

			void PrintBranchStatement(IlrRFBranchStatement statement);

			void PrintFlowTaskStatement(IlrRFFlowTaskStatement statement);

			void PrintForkStatement(IlrRFForkStatement statement);

			void PrintFunctionTaskStatement(IlrRFFunctionTaskStatement statement);

			void PrintGotoStatement(IlrRFGotoStatement statement);

			void PrintGuardStatement(IlrRFGuardStatement statement);

			void PrintTransitionStatement(IlrRFTransitionStatement statement);

			void PrintInvokeStatement(IlrRFInvokeStatement statement);

			void PrintRuleTaskStatement(IlrRFRuleTaskStatement statement);

			void PrintRuleflowFooter(Input input, Context context);

			void PrintRuleflowHeader(Input input, Context context);

			void PrintSubflowTaskStatement(IlrRFSubflowTaskStatement statement);

			void StartPrint(IlrRFElement element);

			void StopPrint(IlrRFElement element);
		}

		/// <summary>
		/// The state of one compilation: its input and environment, and the labels that gotos
		/// refer to.
		/// </summary>
		public class Context
		{
			private readonly Input _input;
			private readonly IlrRFEnvironment _environment;
			private readonly HashSet<string> _referencedLabels = new HashSet<string>();

			public Context(Input input, IlrRFEnvironment environment)
			{
				_input = input;
				_environment = environment;
			}

			public Input GetInput()
			{
				return _input;
			}

			public void AddReferencedLabel(string label)
			{
				_referencedLabels.Add(label);
			}

			public bool IsReferencedLabel(string label)
			{
				return _referencedLabels.Contains(label);
			}

			/// <summary>
			/// Parses a body of the element with the parser the environment gives for its kind and
			/// the locale of the input.
			/// </summary>
			public IlrSyntaxTree GetSyntaxTree(IlrRFBody body, IlrRFElement element, Input input)
			{
				return IlrRFParsingHelper.Parse(_environment, body, input.GetLocale(), input.GetCategoryFilter(), null);
			}
		}

		public void Compile(Input input, Printer printer, IlrRFEnvironment environment)
		{
			Context context = new Context(input, environment);
			IlrRFModel model = input.GetRFModel();
			IlrRFTranslationMapping mapping = printer.GetTranslationMapping();
			IlrRFFlowTaskStatement flow = BuildFlow(context, model, mapping);

			printer.PrintRuleflowHeader(input, context);
			flow.Print(printer);
			foreach (IlrRFTask task in model.GetTaskList())
			{
				IlrRFPrintableStatement statement = null;
				if (task is IlrRFRuleTask)
				{
					statement = new IlrRFRuleTaskStatement(context, (IlrRFRuleTask)task);
				}
				else if (task is IlrRFFunctionTask)
				{
					statement = new IlrRFFunctionTaskStatement(context, (IlrRFFunctionTask)task);
				}
				else if (task is IlrRFSubflowTask)
				{
					statement = new IlrRFSubflowTaskStatement(context, (IlrRFSubflowTask)task);
				}
				if (statement != null)
				{
					if (mapping != null)
					{
						mapping.Map(input.GetTaskName(task), task);
					}
					printer.StartPrint(task);
					statement.Print(printer);
					printer.StopPrint(task);
				}
			}
			printer.PrintRuleflowFooter(input, context);
		}

		/// <summary>
		/// Orders the nodes from the first start node, depth first; the nodes inside the branches
		/// of a fork go with the fork, and the stop nodes last.
		/// </summary>
		private IlrRFFlowTaskStatement BuildFlow(Context context, IlrRFModel model, IlrRFTranslationMapping mapping)
		{
			IlrRFFlowTaskStatement flow = new IlrRFFlowTaskStatement(context);
			List<IlrRFTaskNode> starts = model.GetTaskNodes<IlrRFStartTask>();
			if (starts.Count == 0)
			{
				return flow;
			}
			List<IlrRFNode> order = new List<IlrRFNode>();
			List<IlrRFNode> stops = new List<IlrRFNode>();
			Visit(starts[0], new HashSet<IlrRFNode>(), order, stops);

			string endLabel = stops.Count > 0 ? stops[0].GetID() : "__ruleflow_end_label";
			foreach (IlrRFNode node in order)
			{
				IlrRFBranchStatement branch = new IlrRFBranchStatement(context, node.GetID());
				if (mapping != null)
				{
					mapping.Map(node.GetID(), node);
				}
				AddInvoke(context, branch, node);
				if (node.IsFork())
				{
					IlrRFForkStatement fork = new IlrRFForkStatement(context);
					IlrRFNode join = null;
					foreach (IlrRFTransition t in node.GetOutgoingTransitions())
					{
						foreach (IlrRFNode n in GetForkBranch(t, ref join))
						{
							AddInvoke(context, fork, n);
						}
					}
					branch.GetStatements().Add(fork);
					branch.GetStatements().Add(new IlrRFGotoStatement(context, join != null ? join.GetID() : endLabel));
				}
				else
				{
					AddExits(context, branch, node, endLabel);
				}
				flow.GetStatements().Add(branch);
			}
			foreach (IlrRFNode stop in stops)
			{
				flow.GetStatements().Add(new IlrRFBranchStatement(context, stop.GetID()));
			}
			if (stops.Count == 0)
			{
				flow.GetStatements().Add(new IlrRFBranchStatement(context, endLabel));
			}
			return flow;
		}

		private static void Visit(IlrRFNode node, HashSet<IlrRFNode> seen, List<IlrRFNode> order, List<IlrRFNode> stops)
		{
			if (node == null || !seen.Add(node))
			{
				return;
			}
			IlrRFTaskNode taskNode = node as IlrRFTaskNode;
			if (taskNode != null && taskNode.GetTask() is IlrRFStopTask)
			{
				stops.Add(node);
				return;
			}
			order.Add(node);
			if (node.IsFork())
			{
				IlrRFNode join = null;
				foreach (IlrRFTransition t in node.GetOutgoingTransitions())
				{
					foreach (IlrRFNode n in GetForkBranch(t, ref join))
					{
						seen.Add(n);
					}
				}
				Visit(join, seen, order, stops);
				return;
			}
			foreach (IlrRFTransition t in node.GetOutgoingTransitions())
			{
				Visit(t.GetTarget(), seen, order, stops);
			}
		}

		/// <summary>
		/// The nodes of one branch of a fork: from the target of the transition, each followed by
		/// its only way out, up to a join node (given back in join when none was found yet).
		/// </summary>
		internal static List<IlrRFNode> GetForkBranch(IlrRFTransition transition, ref IlrRFNode join)
		{
			List<IlrRFNode> nodes = new List<IlrRFNode>();
			IlrRFNode node = transition.GetTarget();
			while (node != null && !node.IsJoin() && !nodes.Contains(node))
			{
				nodes.Add(node);
				IList<IlrRFTransition> outgoing = node.GetOutgoingTransitions();
				node = outgoing.Count == 1 ? outgoing[0].GetTarget() : null;
			}
			if (node != null && node.IsJoin() && join == null)
			{
				join = node;
			}
			return nodes;
		}

		private static void AddInvoke(Context context, IlrRFPrintableStatement parent, IlrRFNode node)
		{
			IlrRFTaskNode taskNode = node as IlrRFTaskNode;
			if (taskNode != null && taskNode.GetTask() is IlrRFGenericTask)
			{
				parent.GetStatements().Add(new IlrRFInvokeStatement(context, node.GetID() + "_task", taskNode));
			}
		}

		/// <summary>
		/// A single unguarded way out becomes a goto to its target. Otherwise the ways out form a
		/// guard, each a transition followed by a goto to its target, and the flow ends when no
		/// guard holds.
		/// </summary>
		private static void AddExits(Context context, IlrRFBranchStatement branch, IlrRFNode node, string endLabel)
		{
			List<IlrRFTransition> exits = new List<IlrRFTransition>();
			foreach (IlrRFTransition t in node.GetOutgoingTransitions())
			{
				if (t.GetTarget() != null)
				{
					exits.Add(t);
				}
			}
			if (exits.Count == 1 && exits[0].GetGuardKind() == IlrRFGuardKind.NONE)
			{
				branch.GetStatements().Add(NewTransition(context, exits[0]));
				return;
			}
			if (exits.Count > 0)
			{
				IlrRFGuardStatement guard = new IlrRFGuardStatement(context);
				foreach (IlrRFTransition t in exits)
				{
					guard.GetStatements().Add(NewTransition(context, t));
				}
				branch.GetStatements().Add(guard);
			}
			branch.GetStatements().Add(new IlrRFGotoStatement(context, endLabel));
		}

		private static IlrRFTransitionStatement NewTransition(Context context, IlrRFTransition transition)
		{
			IlrRFTransitionStatement statement = new IlrRFTransitionStatement(context, transition);
			statement.GetStatements().Add(new IlrRFGotoStatement(context, transition.GetTarget().GetID()));
			return statement;
		}
	}
}
