using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Vocabulary.Forms
{
	/// <summary>
	/// Lists the concepts of one or more vocabularies, each with the sentences of the fact types
	/// it holds; the tool strip filters the list by text.
	/// </summary>
	public class VocabularyBrowserControl : UserControl
	{
		#region Fields

		/// <summary>
		/// Matches a slot such as "{0}"; group 1 is the text between the braces.
		/// </summary>
		private static readonly Regex SlotPattern = new Regex(@"\{([^}]*)\}");

		private readonly ObservableCollection<IlrVocabulary> _vocabularies = new ObservableCollection<IlrVocabulary>();
		private readonly TreeView _treeView = new TreeView();
		private readonly ToolStrip _toolStrip = new ToolStrip();
		private readonly ToolStripTextBox _filterTextBox = new ToolStripTextBox();
		private IlrVocabulary _vocabulary;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an empty browser.
		/// </summary>
		public VocabularyBrowserControl()
		{
			_treeView.Dock = DockStyle.Fill;
			_treeView.HideSelection = false;
			_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			_toolStrip.Items.Add(new ToolStripLabel("Find:"));
			_toolStrip.Items.Add(_filterTextBox);
			// Every keystroke and every change to Vocabularies rebuilds the whole tree.
			_filterTextBox.TextChanged += delegate { Populate(); };
			_vocabularies.CollectionChanged += delegate { Populate(); };
			// The tree goes in before the tool strip, so the strip takes its docked space first
			// and the tree fills the rest.
			Controls.Add(_treeView);
			Controls.Add(_toolStrip);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The vocabulary browsed; null for none.
		/// </summary>
		public IlrVocabulary Vocabulary
		{
			get { return _vocabulary; }
			// Assigning rebuilds the tree, even when the value is the same.
			set
			{
				_vocabulary = value;
				Populate();
			}
		}

		/// <summary>
		/// More vocabularies browsed after <see cref="Vocabulary"/>.
		/// </summary>
		public Collection<IlrVocabulary> Vocabularies
		{
			get { return _vocabularies; }
		}

		/// <summary>
		/// The tool strip above the list.
		/// </summary>
		public ToolStrip ToolStrip
		{
			get { return _toolStrip; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Vocabulary comes first, then the collection. Null entries and entries already listed are
		/// skipped.
		/// </summary>
		private void Populate()
		{
			string filter = _filterTextBox.Text.Trim();
			List<IlrVocabulary> vocabularies = new List<IlrVocabulary>();
			if (_vocabulary != null)
				vocabularies.Add(_vocabulary);
			foreach (IlrVocabulary vocabulary in _vocabularies)
			{
				if (vocabulary != null && !vocabularies.Contains(vocabulary))
					vocabularies.Add(vocabulary);
			}

			// Redrawing is held off until EndUpdate, so the rebuild shows once.
			_treeView.BeginUpdate();
			_treeView.Nodes.Clear();
			foreach (IlrVocabulary vocabulary in vocabularies)
			{
				Dictionary<IlrConcept, TreeNode> conceptNodes = new Dictionary<IlrConcept, TreeNode>();
				Predicate<IlrConcept> conceptFilter = VocabularyTreeBuilder.GetConceptFilter(vocabulary);
				string displayName = VocabularyTreeBuilder.GetDisplayName(vocabulary);
				// A vocabulary without a display name puts its nodes at the root; with one, they
				// go under a node of that name.
				TreeNodeCollection target = displayName == null ? _treeView.Nodes : _treeView.Nodes.Add(displayName).Nodes;
				IlrBRLVariableProvider variables = VocabularyTreeBuilder.GetVariableProvider(vocabulary);
				// An empty filter matches every variable name.
				if (variables != null)
					variables.Visit(vocabulary, new VariableNodeAdder(target, filter));
				foreach (IlrConcept concept in vocabulary.GetConcepts())
				{
					// A concept left out here gets no node, so the sentences it holds are skipped
					// below too.
					if (conceptFilter != null && !conceptFilter(concept))
						continue;
					TreeNode node = new TreeNode(GetLabel(concept)) { Tag = concept };
					conceptNodes[concept] = node;
				}
				foreach (IlrFactType factType in vocabulary.GetFactTypes())
				{
					IlrRole holder = factType.GetHolderRole();
					TreeNode conceptNode;
					// Sentences appear only under the node of their holder concept. Fact types
					// without one are not shown.
					if (holder == null || holder.GetConcept() == null || !conceptNodes.TryGetValue(holder.GetConcept(), out conceptNode))
						continue;
					foreach (IlrSentence sentence in factType.GetSentences())
					{
						conceptNode.Nodes.Add(new TreeNode(GetText(sentence)) { Tag = sentence });
					}
				}
				foreach (TreeNode node in conceptNodes.Values)
				{
					if (filter.Length > 0)
					{
						// Walks backwards so RemoveAt does not shift the nodes still to be
						// checked.
						for (int i = node.Nodes.Count - 1; i >= 0; i--)
						{
							if (!Contains(node.Nodes[i].Text, filter))
								node.Nodes.RemoveAt(i);
						}
						// A concept stays when its label or any of its sentences matches. A
						// matching concept with no matching sentence shows empty.
						if (node.Nodes.Count == 0 && !Contains(node.Text, filter))
							continue;
						node.Expand();
					}
					target.Add(node);
				}
			}
			// Sorts every level by text, so variables and concepts end up interleaved whatever the
			// order they were added in.
			_treeView.Sort();
			_treeView.EndUpdate();
		}

		private static bool Contains(string text, string filter)
		{
			// The match ignores case under the current culture; an empty filter matches any text.
			return text.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
		}

		private static string GetLabel(IlrConcept concept)
		{
			// Only a null label falls back to the name; an empty label shows as empty text.
			return concept.GetLabel() ?? concept.GetName();
		}

		/// <summary>
		/// The text of a sentence, each slot showing the concept of its role: "the age of {person}".
		/// </summary>
		private static string GetText(IlrSentence sentence)
		{
			IlrFactType factType = sentence.GetFactType();
			// A null template gives empty text.
			return SlotPattern.Replace(sentence.GetTextTemplate() ?? string.Empty, delegate(Match slot)
			{
				int index;
				// The slot must hold a role index. Without a role of that index having a concept,
				// the slot is shown unchanged, braces included.
				if (factType != null && int.TryParse(slot.Groups[1].Value, out index))
				{
					foreach (IlrRole role in factType.GetRoles())
					{
						if (role.GetIndex() == index && role.GetConcept() != null)
							return "{" + GetLabel(role.GetConcept()) + "}";
					}
				}
				return slot.Value;
			});
		}

		#endregion

		/// <summary>
		/// Adds a node for each variable whose name contains the filter.
		/// </summary>
		private class VariableNodeAdder : IlrBRLVariableProvider_Constants.Visitor
		{
			private readonly TreeNodeCollection _nodes;
			private readonly string _filter;

			public VariableNodeAdder(TreeNodeCollection nodes, string filter)
			{
				_nodes = nodes;
				_filter = filter;
			}

			public bool Visit(IlrBRLVariable variable)
			{
				if (Contains(variable.GetName(), _filter))
					_nodes.Add(new TreeNode(variable.GetName()) { Tag = variable });
				return true;
			}
		}
	}
}
