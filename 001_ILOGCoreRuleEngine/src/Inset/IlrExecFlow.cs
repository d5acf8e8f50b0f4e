////////////////////////////////////////////////////////////////////////////////
// File: ilrexecflow.cs
////////////////////////////////////////////////////////////////////////////////
namespace ILOG.CoreRuleEngine.Inset
{
	using System.ComponentModel;
	/// <summary>
	/// Wraps the root node of an execution flow. The root may be null, and GetRoot returns it
	/// unchanged.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecFlow
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecFlowNode root; //( may be null )
		
		/*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_CONSTRUCTORS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFlow( IlrExecFlowNode root_0 ):base()
		{
			// Stored as given, with no null check.
			this.root = root_0;
		}
		
		/*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_METHODS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFlowNode GetRoot()
		{
			return(this.root);
		}
	}
}
