using System.Collections.Generic;

namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// The conditions of a condition column under one parent condition.
	/// </summary>
	public interface DTPartition : DTStatement
	{
		DTConditionDefinition GetDefinition();

		IList<DTCondition> GetConditionList();
	}
}
