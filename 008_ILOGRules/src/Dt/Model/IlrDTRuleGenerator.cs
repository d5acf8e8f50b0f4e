using System.Collections.Generic;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dt.Model
{
	/// <summary>
	/// Builds the rule that an action set of a decision table stands for: "if" the conditions on
	/// the path from the first column to the action set (an otherwise cell standing for none of
	/// its siblings), "then" its executable actions.
	/// </summary>
	public static class IlrDTRuleGenerator
	{
		/// <summary>
		/// The syntax tree of the rule of the action set, or null when its table has no context.
		/// </summary>
		/// <param name="actionSet">The action set.</param>
		/// <param name="withPreconditions">Whether the preconditions of the table come first in the conditions.</param>
		public static IlrSyntaxTree GetRuleAST(DTActionSet actionSet, bool withPreconditions)
		{
			DTContext context = actionSet.GetModel() as DTContext;
			if (context == null)
				return null;
			IlrDTExpressionManager manager = context.GetExpressionManager();
			IlrSyntaxTree tree = new IlrSyntaxTree(context.GetVocabulary(), manager.GetBALDefinition());
			IlrSyntaxTree.Node rule = new IlrSyntaxTree.Node("T-rule", IlrSyntaxTreeType.NODE);
			IlrSyntaxTree.Node conditions = new IlrSyntaxTree.Node("T-if", IlrSyntaxTreeType.NODE);
			IlrSyntaxTree.Node actions = new IlrSyntaxTree.Node("T-then", IlrSyntaxTreeType.NODE);

			List<IlrSyntaxTree.Node> tests = new List<IlrSyntaxTree.Node>();
			for (DTCondition condition = actionSet.GetParentCondition(); condition != null; condition = condition.GetHolderPartition().GetParentCondition())
			{
				IlrSyntaxTree.Node test = Test(condition, manager);
				if (test != null)
					tests.Insert(0, test);
			}
			if (withPreconditions && manager.GetPreconditionsTree() != null)
				tests.Insert(0, manager.GetPreconditionsTree().GetRoot().Clone());
			foreach (IlrSyntaxTree.Node test in tests)
				conditions.AddSubNode(test);
			foreach (DTAction action in actionSet.GetExecutableActionList())
			{
				IlrSyntaxTree.Node node = Root(action.GetExpressionInstance());
				if (node != null)
					actions.AddSubNode(node);
			}
			rule.AddSubNode(conditions);
			rule.AddSubNode(actions);
			tree.SetRoot(rule);
			return tree;
		}

		private static IlrSyntaxTree.Node Test(DTCondition condition, IlrDTExpressionManager manager)
		{
			IlrDTExpressionInstance instance = condition.GetExpressionInstance();
			if (instance != manager.GetOtherwiseExpression())
				return Root(instance);
			IlrSyntaxTree.Node otherwise = new IlrSyntaxTree.Node("T-otherwise", IlrSyntaxTreeType.NODE);
			foreach (DTCondition sibling in condition.GetHolderPartition().GetConditionList())
			{
				IlrSyntaxTree.Node node = sibling == condition ? null : Root(sibling.GetExpressionInstance());
				if (node != null)
					otherwise.AddSubNode(node);
			}
			return otherwise;
		}

		private static IlrSyntaxTree.Node Root(IlrDTExpressionInstance instance)
		{
			IlrSyntaxTree tree = instance == null ? null : instance.GetSyntaxTree();
			return tree == null || tree.GetRoot() == null ? null : tree.GetRoot().Clone();
		}
	}
}
