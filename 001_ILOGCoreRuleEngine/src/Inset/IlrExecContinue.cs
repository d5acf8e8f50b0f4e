/*
 * Continue statement: Execute records a "continue" action on the match context and then sets the
 * context's control value to CONTINUE (3); it reports itself as one statement.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecContinue : IlrExecStatement {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecContinue() : base() {
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount() {
			return 1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env) {
			env.NextAction("continue");
			env.SetControl(IlrExecControlValues_Constants.CONTINUE);
		}
    }
}
