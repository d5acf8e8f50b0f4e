/*
 * A continue statement held as a CodeDom snippet. Validate sets its text to the fixed "continue;"
 * and always reports success.
 */
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom {
	public class CodeContinueStatement : CodeSnippetStatement, ICodeObject  {
  	// OBJECT FILEDS
		//
		protected CodeStatement statement;


		public CodeContinueStatement() {
		}

		public CodeContinueStatement(CodeStatement statement) {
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
			Value = "continue;";
			return true;
		}

	}
}
