using System.Collections;
using System.Collections.Generic;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model.Helper;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// An argument of a column's expression, in a cell or for the whole column: its place
	/// holder and the values it may take.
	/// </summary>
	public class DTExpressionParameterInfo
	{
		public DTExpressionParameterInfo(DTExpressionDefinition definition, DTExpressionInstance instance, int index)
		{
			Definition = definition;
			Instance = instance;
			Index = index;
		}

		public DTExpressionDefinition Definition { get; private set; }

		/// <summary>
		/// The expression of the cell; null for the whole column.
		/// </summary>
		public DTExpressionInstance Instance { get; private set; }

		public int Index { get; private set; }

		public IlrDTExpressionPlaceHolder PlaceHolder
		{
			get { return Index < Definition.PlaceHolders.Count ? Definition.PlaceHolders[Index] : null; }
		}

		/// <summary>
		/// The values of a boolean or of a domain (the labels of the concept's instances); null
		/// when the values are free.
		/// </summary>
		public ICollection StandardValues
		{
			get
			{
				IlrConcept concept = PlaceHolder == null ? null : PlaceHolder.GetConcept();
				if (concept == null)
				{
					return null;
				}
				if (IlrVocabularyHelper.IsBoolean(concept))
				{
					return new[] { "true", "false" };
				}
				List<string> labels = new List<string>();
				foreach (IlrConceptInstance instance in concept.GetVocabulary().GetConceptInstances(concept))
				{
					labels.Add(instance.GetLabel());
				}
				return labels.Count == 0 ? null : labels;
			}
		}
	}
}
