using System.Collections.Generic;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// An element of a ruleflow diagram (a node or a transition), known by the identifier it has
	/// in the ruleflow document, with the errors the last validation found on it.
	/// </summary>
	public interface IRuleflowElement
	{
		string Identifier { get; }

		/// <summary>
		/// The name shown to the user: the task name, the label, or the kind of element.
		/// </summary>
		string DisplayName { get; }

		IList<ErrorMessage> GetErrors();

		/// <summary>
		/// Applies the theme of the editor again.
		/// </summary>
		void UpdateStyles();
	}
}
