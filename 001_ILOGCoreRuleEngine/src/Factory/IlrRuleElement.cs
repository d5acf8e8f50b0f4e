using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface for a rule element.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrRuleElement : IlrRulesetElement
    {
	}
}
