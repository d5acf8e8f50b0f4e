/*
 * Break statement: Execute records a "break" action on the match context and then sets the
 * context's control value to BREAK (2); it counts as one statement.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	using ILOG.CoreRuleEngine.Util.Prefs;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecBreak : IlrExecStatement {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecBreak() : base() {
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount() {
			return 1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env) {
			env.NextAction("break");
			env.SetControl(IlrExecControlValues_Constants.BREAK);
		}
    }
}
