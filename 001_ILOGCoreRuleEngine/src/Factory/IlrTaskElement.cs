using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface for a task element.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrTaskElement : IlrRulesetElement
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
		string GetName();
	}
}
