using System.Collections.Generic;
using ILOG.Rules.Brl.Semantic;

namespace ILOG.Rules.Brl.SyntaxTree
{
	/// <summary>
	/// Keeps the frozen parts of a rule made from a template: each syntax tree built is searched
	/// for the node of each freeze info (same node name and, for a value, same text), at its XPath
	/// or, when the text moved, anywhere else; the infos follow the nodes found. A frozen part no
	/// longer found gets a marker of the <c>template</c> category.
	/// </summary>
	public class IlrSyntaxTreeTemplateMatcherProcessor : IlrBRL.SyntaxTreeProcessor
	{
		private IlrSyntaxTree _syntaxTree;
		private IlrBRLTemplateInfo[] _templateInfos;

		/// <param name="syntaxTree">The tree of the template text (or of the rule's last valid text).</param>
		/// <param name="templateInfos">The frozen parts, located in that tree.</param>
		public IlrSyntaxTreeTemplateMatcherProcessor(IlrSyntaxTree syntaxTree, IlrBRLTemplateInfo[] templateInfos)
		{
			_syntaxTree = syntaxTree;
			_templateInfos = templateInfos;
		}

		/// <summary>The tree last processed, or the template's tree before any.</summary>
		public IlrSyntaxTree GetSyntaxTree()
		{
			return _syntaxTree;
		}

		/// <summary>The frozen parts, located in the tree last processed.</summary>
		public IlrBRLTemplateInfo[] GetTemplateInfos()
		{
			return _templateInfos;
		}

		public void Process(IlrSyntaxTree syntaxTree)
		{
			List<IlrBRLTemplateInfo> infos = new List<IlrBRLTemplateInfo>();
			HashSet<IlrSyntaxTree.Node> used = new HashSet<IlrSyntaxTree.Node>();
			IlrBRLSemanticContext context = syntaxTree.GetSemanticContext() as IlrBRLSemanticContext;
			foreach (IlrBRLTemplateInfo info in _templateInfos)
			{
				IlrSyntaxTree.Node expected = Find(_syntaxTree, info.GetXPath());
				string name = info.GetNodeType() ?? (expected == null ? null : expected.GetName());
				string value = string.IsNullOrEmpty(info.GetValue()) ? null : info.GetValue();
				IlrSyntaxTree.Node node = Find(syntaxTree, info.GetXPath());
				if (node == null || used.Contains(node) || !Matches(node, name, value))
				{
					node = null;
					IlrSyntaxTree.Iterator iterator = new IlrSyntaxTree.Iterator(syntaxTree);
					while (node == null && iterator.HasNext())
					{
						IlrSyntaxTree.Node candidate = iterator.NextNode();
						if (!used.Contains(candidate) && Matches(candidate, name, value))
							node = candidate;
					}
				}
				if (node != null)
				{
					used.Add(node);
					infos.Add(new IlrBRLTemplateInfo(node.GetXPath(), info.GetNodeType(), info.GetValue()));
				}
				else if (context != null)
				{
					string text = value ?? (expected == null ? name : expected.GetContents());
					context.AddMarker(new IlrBRLMarker(new IlrBRLMarkerDescriptorExtension("FrozenTemplatePart", "template"),
						"The template part '" + text + "' cannot be changed.", 0, 0, IlrBRLMarker.Severity.Error, true, null, null));
				}
			}
			_syntaxTree = syntaxTree;
			_templateInfos = infos.ToArray();
		}

		private static bool Matches(IlrSyntaxTree.Node node, string name, string value)
		{
			return (name == null || name == node.GetName()) && (value == null || value == node.GetContents());
		}

		/// <summary>The node at an XPath of the form <c>/name[i]/name[i]...</c>, or null.</summary>
		private static IlrSyntaxTree.Node Find(IlrSyntaxTree tree, string xpath)
		{
			IlrSyntaxTree.Node node = null;
			if (tree == null || string.IsNullOrEmpty(xpath))
				return null;
			foreach (string step in xpath.Trim('/').Split('/'))
			{
				int bracket = step.IndexOf('[');
				string name = bracket < 0 ? step : step.Substring(0, bracket);
				int index = bracket < 0 ? 1 : int.Parse(step.Substring(bracket + 1, step.Length - bracket - 2));
				IList<IlrSyntaxTree.Node> candidates = node == null ? new[] { tree.GetRoot() } : node.GetSubNodes();
				node = null;
				foreach (IlrSyntaxTree.Node candidate in candidates)
				{
					if (candidate != null && candidate.GetName() == name && --index == 0)
					{
						node = candidate;
						break;
					}
				}
				if (node == null)
					return null;
			}
			return node;
		}
	}
}
