namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	/// <summary>
	/// Marker interface with no members; the values are held in IlrExecControlValues_Constants.
	/// </summary>
	public interface IlrExecControlValues
	{
	}

	/// <summary>
	/// Control-flow codes set on the match context by return, break and continue statements; NONE
	/// means normal flow.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecControlValues_Constants {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int RETURN = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int BREAK = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int CONTINUE = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NONE = 4;
	}
}
