using System;
using System.Collections.Generic;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.SyntaxTree
{
	/// <summary>
	/// Helpers on syntax trees.
	/// </summary>
	public static class IlrSyntaxTreeHelper
	{
		/// <summary>
		/// The vocabulary element a node uses, taken from the given vocabulary by its identifier
		/// (so a tree parsed with another vocabulary finds the element of this one); null for
		/// nodes that use none.
		/// </summary>
		public static IlrVocabularyElement FindVocabularyElement(IlrSyntaxTree.Node node, IlrVocabulary vocabulary)
		{
			IlrVocabularyElement element = node.GetVocabularyElement();
			if (element == null || vocabulary == null || element.GetVocabulary() == vocabulary)
				return element;
			return vocabulary.GetVocabularyElement(element.GetIdentifier()) ?? element;
		}

		/// <summary>
		/// Whether two trees say the same: same constructs, vocabulary elements, values and
		/// variables. Positions are left out when <paramref name="ignorePositions"/> is set, and
		/// keyword nodes when <paramref name="ignoreKeywords"/> is set (a tree built from the
		/// structured form of a rule has none).
		/// </summary>
		public static bool Compare(IlrSyntaxTree tree1, IlrSyntaxTree tree2, bool ignorePositions, bool ignoreKeywords)
		{
			if (tree1 == null || tree2 == null)
				return tree1 == tree2;
			return Compare(tree1.GetRoot(), tree2.GetRoot(), ignorePositions, ignoreKeywords);
		}

		private static bool Compare(IlrSyntaxTree.Node node1, IlrSyntaxTree.Node node2, bool ignorePositions, bool ignoreKeywords)
		{
			if (node1 == null || node2 == null)
				return node1 == node2;
			if (node1.GetName() != node2.GetName() || node1.GetSyntaxType() != node2.GetSyntaxType())
				return false;
			if (!ignorePositions && (node1.GetOffset() != node2.GetOffset() || node1.GetLength() != node2.GetLength()))
				return false;
			IlrVocabularyElement element1 = node1.GetVocabularyElement();
			IlrVocabularyElement element2 = node2.GetVocabularyElement();
			if ((element1 == null) != (element2 == null)
				|| (element1 != null && element1.GetIdentifier() != element2.GetIdentifier()))
				return false;
			if (!Equals(node1.GetProperty(IlrSyntaxTree.VALUE), node2.GetProperty(IlrSyntaxTree.VALUE)))
				return false;
			if (node1.GetSyntaxType() == IlrSyntaxTreeType.VARIABLE
				&& !string.Equals(node1.GetContents(), node2.GetContents(), StringComparison.Ordinal))
				return false;
			IList<IlrSyntaxTree.Node> sub1 = ignoreKeywords ? node1.GetOperands() : node1.GetSubNodes();
			IList<IlrSyntaxTree.Node> sub2 = ignoreKeywords ? node2.GetOperands() : node2.GetSubNodes();
			if (sub1.Count != sub2.Count)
				return false;
			for (int i = 0; i < sub1.Count; i++)
				if (!Compare(sub1[i], sub2[i], ignorePositions, ignoreKeywords))
					return false;
			return true;
		}
	}
}
