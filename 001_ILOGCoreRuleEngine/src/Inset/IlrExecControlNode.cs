////////////////////////////////////////////////////////////////////////////////
// File: ilrexeccontrolnode.cs
////////////////////////////////////////////////////////////////////////////////
namespace ILOG.CoreRuleEngine.Inset
{
	using System.ComponentModel;
	
	/// <summary>
	/// Base for control nodes. Subclasses supply only KindToString, which also serves as ToString.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecControlNode : IlrExecFlowNode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract string KindToString();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsControlNode()
		{
			return true;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			// Instantiate labels work items with ToString, so a control node's work item label is
			// its kind string.
			return KindToString();
		}
	}
}
