/*
 * A for loop held as a CodeDom snippet. The test, the init statements, the increment expressions
 * and the body are stored separately, and Validate assembles them into the loop text through
 * codegen. Only the test is required; the collections start empty unless the four-part constructor
 * supplies them.
 */
using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom {
	public class CodeForStatement : CodeSnippetStatement, ICodeObject  {
  	// OBJECT FILEDS
		//
		protected CodeExpression testPart;
		protected CodeStatementCollection bodyPart = new CodeStatementCollection();
		protected CodeStatementCollection initPart = new CodeStatementCollection();
		protected CodeExpressionCollection incrPart = new CodeExpressionCollection();
		protected CodeGenerator codegen = new CodeGenerator();

		public CodeForStatement() {
		}

		public CodeForStatement(CodeExpression testPart, CodeStatementCollection initPart, CodeExpressionCollection incrPart, CodeStatementCollection bodyPart) {
			this.testPart = testPart;
			this.initPart = initPart;
			this.incrPart = incrPart;
			this.bodyPart = bodyPart;
		}

		public CodeExpression Test {
			get { 
				return(testPart); 
			}
			set {
				testPart = value;
			}
		}
		public CodeStatementCollection Body {
			get { 
				return(bodyPart); 
			}
		}
		public CodeStatementCollection Inits {
			get { 
				return(initPart); 
			}
		}
		public CodeExpressionCollection Incrs {
			get { 
				return(incrPart); 
			}
		}
		public bool Validate() {
			if (testPart != null) {
				StringBuilder buf = new StringBuilder();
				string codeTest = codegen.GetString(testPart);
				StringBuilder buf1 = new StringBuilder();

				// Only the first init statement goes into the loop header. Any further ones are
				// emitted as separate statements ahead of the loop, because buf receives them
				// before "for (" is appended. Example: inits i=0 and j=0 with test i<n and
				// increment i++ give the text of j=0, then ";\n", then a for header starting with
				// i=0.
				if (initPart.Count >= 1) {
					buf1.Append(codegen.GetString(initPart[0],true));
				}
				if (initPart.Count > 1) {
					for (int i = 1; i < initPart.Count; i++) {
						buf.Append(codegen.GetString(initPart[i],true));
						buf.Append(";\n");
					}
				}
				StringBuilder buf2 = new StringBuilder();
				// Increments are joined with commas so that several of them fit in the third slot
				// of the header.
				for (int i = 0; i < incrPart.Count; i++) {
					buf2.Append(codegen.GetString(incrPart[i]));
					if (i < incrPart.Count -1)
						buf2.Append(",");
				}

				buf.Append("for (");
				buf.Append(buf1.ToString());
				buf.Append(" ;");
				buf.Append(codeTest);
				buf.Append("; ");
				buf.Append(buf2.ToString());
				buf.Append(") { ");
				foreach (CodeStatement child in bodyPart) {
					buf.Append(codegen.GetString(child));
				}
				buf.Append("}");
				Value = buf.ToString();
				return true;
			} else {
				return false;
			}
		}


	}
}
