using System;
using System.Collections.Generic;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Parsing.Parser.Prediction
{
	/// <summary>
	/// A text that may come at an offset of a rule text: a keyword or phrase, a variable, a
	/// value or a placeholder.
	/// </summary>
	public class IlrParserPrediction : IComparable
	{
		/// <summary>The kinds of prediction.</summary>
		public enum Kind
		{
			Keyword,
			Vocabulary,
			Variable,
			Value,
			PlaceHolder
		}

		private readonly string _proposal;
		private readonly Kind _kind;
		private readonly IlrVocabularyElement _element;
		private readonly IlrConcept _concept;
		private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
		private IlrBRLSemanticContext.Position _selection;

		/// <summary>A value proposal.</summary>
		public IlrParserPrediction(string proposal)
			: this(proposal, Kind.Value, null, null)
		{
		}

		public IlrParserPrediction(string proposal, Kind kind, IlrVocabularyElement element, IlrConcept concept)
		{
			_proposal = proposal;
			_kind = kind;
			_element = element;
			_concept = concept;
		}

		/// <summary>The text proposed.</summary>
		public string GetProposal()
		{
			return _proposal;
		}

		public Kind GetKind()
		{
			return _kind;
		}

		/// <summary>The vocabulary element the proposal comes from, or null.</summary>
		public IlrVocabularyElement GetElement()
		{
			return _element;
		}

		/// <summary>The concept of the predicted expression, or null.</summary>
		public IlrConcept GetConcept()
		{
			return _concept;
		}

		public bool IsValue()
		{
			return _kind == Kind.Value;
		}

		/// <summary>The text shown for the prediction in a list.</summary>
		public string GetDisplay()
		{
			return _proposal;
		}

		/// <summary>A property attached to the prediction (such as "valueEditor", "valueDescriptor"), or null.</summary>
		public object GetProperty(string key)
		{
			object value;
			return _properties.TryGetValue(key, out value) ? value : null;
		}

		public void SetProperty(string key, object value)
		{
			_properties[key] = value;
		}

		/// <summary>The region to select in the proposal once inserted, relative to its start; null for none.</summary>
		public IlrBRLSemanticContext.Position GetSelection()
		{
			return _selection;
		}

		public void SetSelection(IlrBRLSemanticContext.Position selection)
		{
			_selection = selection;
		}

		/// <summary>Orders predictions by their proposals, as the current culture sorts text.</summary>
		public int CompareTo(object obj)
		{
			IlrParserPrediction other = obj as IlrParserPrediction;
			return other == null ? 1 : string.Compare(_proposal, other._proposal, StringComparison.CurrentCulture);
		}

		public override bool Equals(object obj)
		{
			IlrParserPrediction other = obj as IlrParserPrediction;
			return other != null && other._proposal == _proposal;
		}

		public override int GetHashCode()
		{
			return _proposal.GetHashCode();
		}

		public override string ToString()
		{
			return _proposal;
		}
	}
}
