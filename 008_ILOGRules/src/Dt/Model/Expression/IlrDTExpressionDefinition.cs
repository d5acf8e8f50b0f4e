using System.Collections.Generic;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt.Model.Expression
{
	/// <summary>
	/// The expression of a column, with placeholders for the values of its cells.
	/// </summary>
	public interface IlrDTExpressionDefinition : IlrDTExpressionText
	{
		IList<IlrDTExpressionPlaceHolder> GetPlaceHolders();

		/// <summary>The concept of the object the expression is about.</summary>
		IlrConcept GetHolderRoleConcept();

		IlrSentence GetSentence();

		/// <summary>True if the expression parses and has no error.</summary>
		bool IsExpressionValid();
	}
}
