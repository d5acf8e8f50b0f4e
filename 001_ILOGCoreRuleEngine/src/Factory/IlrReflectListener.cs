using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface of an object that listens to changes to a {@link IlrReflect} object.
	/// </summary>
	/// <remarks>
	/// Objects that implement this interface add themselves to the list of listeners 
	/// by using {@link IlrReflect.AddListener}.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectListener
    {
		/// <summary>
		/// Called after the observed reflect object changes, so any class or member lookups cached
		/// from it can be refreshed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyUpdateReflect();
	}
}
