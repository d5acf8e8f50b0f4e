using System.Collections.Generic;

namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// The definition of a condition column.
	/// </summary>
	public interface DTConditionDefinition : DTDefinition
	{
		ICollection<DTPartition> GetAllPartitions();
	}
}
