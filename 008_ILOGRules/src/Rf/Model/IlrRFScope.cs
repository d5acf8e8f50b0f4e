using System.Collections.Generic;

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// The rules a rule task fires: rules and decision tables by uuid, and packages by name.
	/// </summary>
	public interface IlrRFScope
	{
		IList<IlrRFScope_Constants.ScopeEntry> GetEntries();
	}
}
