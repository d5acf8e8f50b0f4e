using System.CodeDom;
using System.Collections;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent a <code>let</code> statement construct.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    internal class CodeLetStatementExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The <code>let</code> variable.
        /// </summary>
        protected SolbevanJITLocal variable;

        /// <summary>
        /// The variable initial value.
        /// </summary>
        protected CodeExpression initValue;

		/// <summary>
        /// The <code>let</code> body of statements.
        /// </summary>
        protected CodeStatementCollection body = new CodeStatementCollection();

        /// <summary>
        /// The extra variables defined inside the body.
        /// </summary>
        protected ArrayList extraParameters = new ArrayList();

        protected CodeGenerator codegen = new CodeGenerator();

        private static int letCount = 0;

        private readonly int letId = System.Threading.Interlocked.Increment(ref letCount);

        /// <summary>
        /// Initializes a new instance of the <code>CodeLetStatementExpression</code> class.
        /// </summary>
        public CodeLetStatementExpression() {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeLetStatementExpression</code> class.
        /// </summary>
        /// <param name="local">The variable of the <code>let</code></param>
        /// <param name="val">The initial value of the variable.</param>
        public CodeLetStatementExpression(SolbevanJITLocal local, CodeExpression val) {
            variable = local;
            initValue = val;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeLetStatementExpression</code> class.
        /// </summary>
        /// <param name="local">The variable of the <code>let</code></param>
        /// <param name="val">The initial value of the variable.</param>
        /// <param name="body">The body of the <code>let</code></param>
        public CodeLetStatementExpression(SolbevanJITLocal local, CodeExpression val, CodeStatementCollection body) : this() {
            variable = local;
            initValue = val;
            this.body = body;
        }

        /// <summary>
        /// Gets or sets the <code>let</code> variable.
        /// </summary>
        /// <returns>The <code>let</code> variable.</returns>
        public SolbevanJITLocal Variable {
            get { return variable; }
            set { variable = value; }
        }

        /// <summary>
        /// Gets or sets the <code>let</code> initial value expression.
        /// </summary>
        /// <returns>The <code>let</code> initial value expression.</returns>
        public CodeExpression Value {
            get { return initValue; }
            set { initValue = value; }
        }

        /// <summary>
        /// Gets or sets the <code>let</code> body statement collection.
        /// </summary>
        /// <returns>The <code>let</code> body statement collection.</returns>
        public CodeStatementCollection Body {
            get { return body; }
            set { body = value; }
        }

        /// <summary>
        /// Sets the extra variables to create over local variables.
        /// </summary>
        /// <param name="extra">A <code>java.util.ArrayList</code>.</param>
        public void SetExtraFunctionParameter(ArrayList extra) {
            extraParameters = extra;
        }

        /// <summary>
        /// Gets a code dom member method that contains an anonymous function with all the local variables used in the <code>let</code> body.
        /// </summary>
        /// <returns>A <code>CodeMemberMethod</code> method that represents the anonymous method.</returns>
        public CodeMemberMethod GetAnonymousFunction() {
            CodeMemberMethod method = new CodeMemberMethod();
            // A per-instance number is appended to the name, so two let statements over
            // variables with the same name produce helper methods with distinct names.
            method.Name = variable.GetName() + "LetFunction" + letId;
            string name = variable.GetName();
            string type = variable.GetType().GetFullName();
            CodeParameterDeclarationExpression expr = new CodeParameterDeclarationExpression(type, name);
            method.Parameters.Add(expr);
            foreach(SolbevanJITLocal l in extraParameters) {
                name = l.GetName();
                type = l.GetType().GetFullName();
                expr = new CodeParameterDeclarationExpression(type, name);
                // Extra locals are passed by reference so that changes made inside the body reach
                // the caller.
                expr.Direction = FieldDirection.Ref;
                method.Parameters.Add(expr);
            }

            method.Attributes = MemberAttributes.Private;
            foreach (CodeStatement statement in body) {
                method.Statements.Add(statement);
            }

            // The final value of the let variable is returned, which is what the call that
            // Validate writes evaluates to.
            method.Statements.Add(new CodeMethodReturnStatement(
                                new CodeVariableReferenceExpression(variable.GetName())));
	    method.ReturnType = (new CodeTypeReference(variable.GetType().GetFullName()));

            return method;
        }

        /// <summary>
        /// Generates an internal AST to represent <c>let</c>.
        /// </summary>
        /// <returns><code>true</code> if successfull.</returns>
        public bool Validate() {
            if (initValue != null) {
                StringBuilder b = new StringBuilder();
                // This must be the same name that GetAnonymousFunction gives the helper.
                b.Append(variable.GetName() + "LetFunction" + letId + "(");
                b.Append(codegen.GetString(initValue));
                foreach(SolbevanJITLocal l in extraParameters) {
                    b.Append(",");
                    b.Append("ref ");
                    b.Append(l.GetName());
                }
                b.Append(")");
                // base.Value is used because the Value property here holds the initial value
                // expression, not the snippet text.
                base.Value = b.ToString();
                return true;
            }

            return false;
        }
    }
}
