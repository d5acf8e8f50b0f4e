using System.ComponentModel.Design;
using System.Drawing.Design;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// Chooses the value picker of an argument.
	/// </summary>
	public static class DTExpressionParameterEditor
	{
		/// <summary>
		/// A calendar for a date; null when the argument has no picker.
		/// </summary>
		public static UITypeEditor GetUITypeEditor(DTExpressionDefinition definition, DTExpressionInstance instance, int index)
		{
			IlrConcept concept = new DTExpressionParameterInfo(definition, instance, index).PlaceHolder?.GetConcept();
			return concept != null && DTUtilities.IsDate(concept) ? new DateTimeEditor() : null;
		}
	}
}
