using System.Collections.Generic;

namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// The actions of one row of a decision table.
	/// </summary>
	public interface DTActionSet : DTStatement
	{
		IList<DTAction> GetActionList();

		IList<DTAction> GetExecutableActionList();

		DTAction GetActionForDefinition(DTActionDefinition definition);
	}
}
