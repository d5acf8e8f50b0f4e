/*
 * Describes a named variable with a reflected type inside a ruleset.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface for a variable element.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrVariableElement
        : IlrRulesetElement
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
		string GetName();

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrReflectClass GetReflectType();

		/// <summary>
		/// GetShortName repeats the signature inherited from IlrRulesetElement, so a single public
		/// method satisfies both.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		string GetShortName();
	}
}
