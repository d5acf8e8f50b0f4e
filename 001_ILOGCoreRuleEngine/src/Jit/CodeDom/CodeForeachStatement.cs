/*
 * A foreach loop held as a CodeDom snippet, built from a loop variable name, its type reference,
 * the collection expression and a body. Validate renders the collection, body and type through
 * codegen and writes them out as one loop. It fails when any of the three required parts is
 * missing.
 */
using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom {

	internal class CodeForeachStatement : CodeSnippetStatement, ICodeObject  {

  	// OBJECT FILEDS
		//
		private CodeTypeReference type;
		private string name;
		private CodeExpression collection;
		private CodeStatementCollection body = new CodeStatementCollection();
		protected CodeGenerator codegen = new CodeGenerator();


		public CodeForeachStatement() {
		}

		public CodeForeachStatement(string name, CodeTypeReference type) {
			this.name = name;
			this.type = type;
		}

		public CodeForeachStatement(string name, CodeTypeReference type, CodeExpression collection, CodeStatementCollection body) {
			this.name = name;
			this.type = type;
			this.collection  = collection;
			this.body = body;
		}

		public CodeTypeReference Type {
			get { 
				return(type); 
			}
			set {
				type = value;
			}
		}

		public string Name {
			get { 
				return(name); 
			}
			set {
				name = value;
			}
		}

		public CodeExpression Collection {
			get { 
				return(collection); 
			}
			set {
				collection = value;
			}
		}

		public CodeStatementCollection Body {
			get { 
				return(body); 
			}
			set {
				body = value;
			}
		}


		/// <summary>
		/// Name, type and collection are required; the body may be empty. The loop variable's type
		/// is written with its generic arguments and array ranks.
		/// </summary>
		public bool Validate() {
			if (name != null && type!= null && collection != null) {
				string coll = codegen.GetString(collection);
				// The body is rendered as one collection in a single call, rather than statement
				// by statement as in the block and for snippets.
				string bdy = codegen.GetString(body);
				StringBuilder buf = new StringBuilder();
				buf.Append("foreach(");
				buf.Append(codegen.GetString(type));
				buf.Append(" ");
				buf.Append(name);
				buf.Append(" in ");
				buf.Append(coll);
				// For a variable x and collection text list, the result reads foreach(<type> x in
				// list) {\n followed by the body text and a closing brace.
				buf.Append(") {\n");
				buf.Append(bdy);
				buf.Append("}");
				Value = buf.ToString();
				return true;
			} else {
				return false;
			}
		}
	}
}
