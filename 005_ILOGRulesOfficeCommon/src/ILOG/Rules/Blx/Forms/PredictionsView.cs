using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// Lists the predictions of the rule parser whose proposal starts with <see cref="Filter"/>,
	/// flat or grouped by concept.
	/// </summary>
	public class PredictionsView : TreeView
	{
		#region Fields

		private readonly List<IlrParserPrediction> _predictions = new List<IlrParserPrediction>();
		private string _filter = string.Empty;
		private PredictionsViewMode _viewMode = PredictionsViewMode.Flat;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an empty view.
		/// </summary>
		public PredictionsView()
		{
			HideSelection = false;
			FullRowSelect = true;
			ShowLines = false;
			ShowRootLines = false;
			ShowPlusMinus = false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Occurs when <see cref="ViewMode"/> changes.
		/// </summary>
		public event EventHandler ViewModeChanged;

		/// <summary>
		/// The vocabulary of the predictions; its locale compares the proposals with the filter.
		/// </summary>
		public IlrVocabulary Vocabulary { get; set; }

		/// <summary>
		/// Flat or grouped by concept.
		/// </summary>
		public PredictionsViewMode ViewMode
		{
			get { return _viewMode; }
			set
			{
				if (_viewMode == value)
					return;
				_viewMode = value;
				ShowRootLines = ShowPlusMinus = value == PredictionsViewMode.Hierarchical;
				Populate();
				if (ViewModeChanged != null)
					ViewModeChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The text the proposals shown start with (case ignored); setting it lists them again
		/// and selects the first one when it is not empty.
		/// </summary>
		public string Filter
		{
			get { return _filter; }
			set
			{
				_filter = value ?? string.Empty;
				Populate();
			}
		}

		/// <summary>
		/// True when no prediction passes the filter.
		/// </summary>
		public bool NoSuggestionAvailable
		{
			get { return Nodes.Count == 0; }
		}

		/// <summary>
		/// The prediction of the selected entry, or null when none or a group is selected.
		/// </summary>
		public IlrParserPrediction SelectedPrediction
		{
			get { return SelectedNode != null ? SelectedNode.Tag as IlrParserPrediction : null; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Selects the first prediction listed.
		/// </summary>
		public void SelectFirstMatch()
		{
			TreeNode node = Nodes.Count > 0 ? Nodes[0] : null;
			while (node != null && node.Nodes.Count > 0)
				node = node.Nodes[0];
			SelectedNode = node;
		}

		/// <summary>
		/// Replaces the predictions listed, filtered by <paramref name="filter"/>.
		/// </summary>
		internal void Fill(IEnumerable predictions, string filter)
		{
			_predictions.Clear();
			if (predictions != null)
			{
				foreach (object item in predictions)
				{
					IlrParserPrediction prediction = item as IlrParserPrediction;
					if (prediction != null && !string.IsNullOrEmpty(prediction.GetProposal()))
						_predictions.Add(prediction);
				}
			}
			_predictions.Sort((a, b) => string.Compare(a.GetProposal(), b.GetProposal(), StringComparison.CurrentCultureIgnoreCase));
			Filter = filter;
		}

		private void Populate()
		{
			CultureInfo culture = Vocabulary != null && Vocabulary.GetLocale() != null ? Vocabulary.GetLocale() : CultureInfo.CurrentCulture;
			BeginUpdate();
			Nodes.Clear();
			foreach (IlrParserPrediction prediction in _predictions)
			{
				if (!culture.CompareInfo.IsPrefix(prediction.GetProposal(), _filter, CompareOptions.IgnoreCase))
					continue;
				TreeNodeCollection nodes = Nodes;
				if (_viewMode == PredictionsViewMode.Hierarchical)
				{
					IlrConcept concept = prediction.GetConcept();
					string group = concept != null ? concept.GetLabel() ?? concept.GetName() : prediction.GetKind().ToString();
					TreeNode groupNode = Nodes[group] ?? Nodes.Add(group, group);
					nodes = groupNode.Nodes;
				}
				nodes.Add(new TreeNode(prediction.GetProposal()) { Tag = prediction });
			}
			if (_viewMode == PredictionsViewMode.Hierarchical)
				ExpandAll();
			EndUpdate();
			if (_filter.Length > 0)
				SelectFirstMatch();
		}

		#endregion
	}
}
