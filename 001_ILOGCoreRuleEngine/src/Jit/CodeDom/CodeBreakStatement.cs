/*
 * A break statement held as a CodeDom snippet. Validate sets its text to the fixed "break;" and
 * always reports success.
 */
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom {
	public class CodeBreakStatement : CodeSnippetStatement, ICodeObject  {
  	// OBJECT FILEDS
		//
		protected CodeStatement statement;

		public CodeBreakStatement() {
		}

		public CodeBreakStatement(CodeStatement statement) {
			this.statement = statement;
		}

		public CodeStatement Statement {
			get { 
				return(statement); 
			}
			set {
				statement = value;
			}
		}

		public bool Validate() {
			Value = "break;";
			return true;
		}

	}
}
