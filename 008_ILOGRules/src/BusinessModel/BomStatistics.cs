using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Counts of the elements of a model, for tracing.
	/// </summary>
	internal static class BomStatistics
	{
		/// <summary>
		/// Writes to the trace, and returns, the number of types, members and extenders of the
		/// model.
		/// </summary>
		internal static string GetSummary(BomModel model)
		{
			int types = model.SelectTypes().Count();
			int externalTypes = model.SelectTypes().Count(t => t.IsExternal);
			int members = model.SelectMembers().Count(m => m is BomRuntimeMember);
			string summary = string.Format(CultureInfo.InvariantCulture,
				"BOM model '{0}': {1} types ({2} external), {3} members, {4} type extenders",
				model.ModelName, types, externalTypes, members, model.TypeExtenders.Count);
			BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
			Trace.WriteLine(summary);
			return summary;
		}
	}
}
