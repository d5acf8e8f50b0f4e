using System.CodeDom;
using System.Collections;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent a <code>let</code> construct.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    internal class CodeLetExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The variable of this <code>let</code>.
        /// </summary>
        protected SolbevanJITLocal variable;

        /// <summary>
        /// The variable initial value.
        /// </summary>
        protected CodeExpression initValue;

        /// <summary>
        /// A counter used to generate a unique ID for the anonymous function called "Let".
        /// </summary>
        protected static int CPT;

        /// <summary>
        /// The anonymous function ID.
        /// </summary>
        protected int func;

        /// <summary>
        /// The body expressions of this <code>let</code>.
        /// </summary>
        protected CodeExpressionCollection body = new CodeExpressionCollection();

        /// <summary>
        /// An extra (java) var passed as a parameter.
        /// </summary>
        protected ArrayList extraParameters = new ArrayList();

        /// <summary>
        /// Each instance has its own generator, which is used to turn the initial value into text.
        /// </summary>
        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeLetExpression</code> class.
        /// </summary>
        public CodeLetExpression() {
            // The static counter gives each let a distinct number, so two lets over a variable
            // with the same name get different helper method names. The increment is not
            // synchronized across threads.
            this.func = CPT++;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeLetExpression</code> class.
        /// </summary>
        /// <param name="local">The variable of the <code>let</code></param>
        /// <param name="val">The initial value of the variable.</param>
        public CodeLetExpression(SolbevanJITLocal local, CodeExpression val) {
            variable = local;
            initValue = val;
            this.func = CPT++;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeLetExpression</code> class.
        /// </summary>
        /// <param name="local">The variable of the <code>let</code></param>
        /// <param name="val">The initial value of the variable.</param>
        /// <param name="body">The body of the <code>let</code></param>
        public CodeLetExpression(SolbevanJITLocal local, CodeExpression val, CodeExpressionCollection body) {
            variable = local;
            initValue = val;
            this.body = body;
            this.func = CPT++;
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
        /// Gets or sets the <code>java variable</code> initial value expression.
        /// </summary>
        public CodeExpression Value {
            get { return initValue; }
            set { initValue = value; }
        }

        /// <summary>
        /// Gets or sets the <code>java let</code> body expression collection.
        /// </summary>
        /// <returns>The <code>java let</code> body expression collection.</returns>
        public CodeExpressionCollection Body {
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
        /// Gets a code dom member method that contains an anonymous function with all the local variables used in the <code>java let</code> body.
        /// </summary>
        /// <returns>A <code>CodeMemberMethod</code> method that represents the anonymous method.</returns>
        public CodeMemberMethod GetAnonymousFunction() {
            CodeMemberMethod method = new CodeMemberMethod();
            // This name must match the call text that Validate builds from the same name and
            // number, otherwise the generated call will not resolve.
            method.Name = variable.GetName() + func + "LetFunction";
            string name = variable.GetName();
            string type = variable.GetType().GetFullName();
            CodeParameterDeclarationExpression expr = new CodeParameterDeclarationExpression(type, name);
            method.Parameters.Add(expr);
            foreach(SolbevanJITLocal l in extraParameters) {
                name = l.GetName();
                type = l.GetType().GetFullName();
                expr = new CodeParameterDeclarationExpression(type, name);
                // Extra locals are passed by reference, so any assignments the body makes to them
                // are visible to the caller after the helper returns.
                expr.Direction = FieldDirection.Ref;
                method.Parameters.Add(expr);
            }

            method.Attributes = MemberAttributes.Private;
            // The body expressions are added directly as statements. The let variable is the first
            // parameter, so it is already in scope in the body without being declared.
            foreach (CodeExpression statement in body) {
                method.Statements.Add(statement);
            }

            // After the body runs, the helper returns the final value of the let variable, which
            // becomes the value of the whole let expression.
            method.Statements.Add(new CodeMethodReturnStatement(
                                new CodeVariableReferenceExpression(variable.GetName())));
	    method.ReturnType = (new CodeTypeReference(variable.GetType().GetFullName()));

            return method;
        }

	/// <summary>
	/// Generate a CodeDom model
	/// </summary>
	/// <returns><code>true</code></returns>
        public bool Validate() {
            // The initial value is the first argument of the call, so without it no call is
            // produced.
            if (initValue != null) {
                StringBuilder b = new StringBuilder();
                b.Append(variable.GetName());
                b.Append(func);
                b.Append("LetFunction(");
                b.Append(codegen.GetString(initValue));
                // The extra arguments must appear in the same order, and each must be marked
                // "ref", exactly as the helper declares its parameters.
                foreach(SolbevanJITLocal l in extraParameters) {
                    b.Append(",");
                    b.Append("ref ");
                    b.Append(l.GetName());
                }
                b.Append(")");
                // base.Value is named explicitly because this class hides the snippet's Value with
                // its own property for the initial value.
                base.Value = b.ToString();
                return true;
            }

            return false;
        }
    }
}
