using System.ComponentModel;
using IlrSourceElement = ILOG.CoreRuleEngine.Factory.IlrSourceElement;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface for a statement tester or executer element.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrStatement
         : IlrSourceElement
    {
		/// <summary>
		/// Uses the visitor pattern: the explorer's result is returned as an object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrFactoryExplorer explorer);
	}
}
