using System.ComponentModel;
using IlrSourceZone = ILOG.CoreRuleEngine.Data.IlrSourceZone;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface for a ruleset element that records its source zone.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrSourceElement
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrSourceZone GetSourceZone();

		/// <summary>
		/// Records the position in the ruleset source that errors for this element are reported
		/// against.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetSourceZone(IlrSourceZone zone);
	}
}
