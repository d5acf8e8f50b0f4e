/*
 * Describes a test element that records a source zone, can be walked by an IlrFactoryExplorer, and
 * may carry a custom reflected type.
 */
using System.ComponentModel;
using IlrSourceElement = ILOG.CoreRuleEngine.Factory.IlrSourceElement;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface for a test element.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrTest
        : IlrSourceElement
    {
		/// <summary>
		/// Returns whatever the explorer produces for this test, as an untyped object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreTest(IlrFactoryExplorer explorer);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrReflectClass GetCustomReflectType();
	}
}
