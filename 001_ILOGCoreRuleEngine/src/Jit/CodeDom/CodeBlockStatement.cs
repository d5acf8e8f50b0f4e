/*
 * A brace-delimited block held as a CodeDom snippet. Validate renders each statement of Body
 * through codegen, places the results between "{ " and "}", and stores that as the snippet text.
 */
using System.Text;
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom {
	public class CodeBlockStatement : CodeSnippetStatement, ICodeObject  {
  	// OBJECT FILEDS
		//
		protected CodeStatementCollection bodyPart = new CodeStatementCollection();
		protected CodeGenerator codegen = new CodeGenerator();


		public CodeBlockStatement() {
		}

		public CodeBlockStatement(CodeStatementCollection bodyPart) {
			this.bodyPart = bodyPart;
		}

		public CodeStatementCollection Body {
			get { 
				return(bodyPart); 
			}
		}

		/// <summary>
		/// The text is a snapshot, so a caller that changes Body afterwards must call Validate
		/// again.
		/// </summary>
		public bool Validate() {
			if (bodyPart != null) {
				StringBuilder buf = new StringBuilder();
				buf.Append("{ ");
				foreach (CodeStatement child in bodyPart) {
					buf.Append(codegen.GetString(child));
				}
				buf.Append("}");
				Value = buf.ToString();
				return true;
			}
			return false;
		}

	}
}
