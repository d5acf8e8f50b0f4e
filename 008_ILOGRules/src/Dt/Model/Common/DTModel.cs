using System.Collections.Generic;

namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// A decision table: its columns, its condition tree and its rows.
	/// </summary>
	public interface DTModel : ILOG.Rules.Shared.Model.IlrDecorableElement
	{
		IList<DTConditionDefinition> GetConditionDefinitionList();

		IList<DTActionDefinition> GetActionDefinitionList();

		DTPartition GetRootPartition();

		IList<DTActionSet> GetActionSetList();

		string GetPreconditionText();

		DTDefinition GetDefinition(string id);
	}
}
