using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface for a ruleset element.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrRulesetElement
    {
		/// <summary>
		/// The package that holds this element.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrPackageElement GetPackageElement();

		[EditorBrowsable(EditorBrowsableState.Never)]
		string GetShortName();
	}
}
