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

		IList<ErrorMessage> GetErrors();
	}
}
