using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent a <code>switch</code> statement.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeSwitchStatement : CodeSnippetStatement, ICodeObject
    {
        /// <summary>
        /// The object to switch on.
        /// </summary>
        protected CodeExpression m_switcher;

        /// <summary>
        /// The code statement collection representing all the cases.
        /// </summary>
        protected CodeStatementCollection m_cases;

        /// <summary>
        /// The default statement (optional).
        /// </summary>
        protected CodeStatementCollection m_default;

        /// <summary>
        /// Code generator.
        /// </summary>
        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeSwitchStatement</code> class.
        /// </summary>
        public CodeSwitchStatement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeSwitchStatement</code> class.
        /// </summary>
        /// <param name="switcher">The switcher.</param>
        /// <param name="cases">The collection of cases.</param>
        /// <param name="defaultCase">The collection of default statements.</param>
        public CodeSwitchStatement(CodeExpression switcher, CodeStatementCollection cases, CodeStatementCollection defaultCase)
        {
            m_switcher = switcher;
            m_cases = cases;
            m_default = defaultCase;
        }

        /// <summary>
        /// Gets or sets the switcher.
        /// </summary>
        /// <returns>The switcher.</returns>
        public CodeExpression Switcher
        {
            get { return m_switcher; }
            set { m_switcher = value; }
        }

        /// <summary>
        /// Gets or sets the cases collection.
        /// </summary>
        /// <returns>The cases collection.</returns>
        public CodeStatementCollection Cases
        {
            get { return m_cases; }
            set { m_cases = value; }
        }

        /// <summary>
        /// Gets or sets the default collection.
        /// </summary>
        /// <returns>The default collection.</returns>
        public CodeStatementCollection Default
        {
            get { return m_default; }
            set { m_default = value; }
        }

        /// <summary>
        /// Validates this switch statement.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            var strBuilder = new StringBuilder();
            strBuilder.Append("switch (");
            strBuilder.Append(codegen.GetString(m_switcher));
            strBuilder.Append(") {\n");
            // Every item in the cases collection is cast to CodeCaseStatement, so any other
            // statement type throws an InvalidCastException. A null collection of cases or a null
            // switcher also throws.
            foreach (CodeCaseStatement statement in m_cases)
            {
                strBuilder.Append("case ");
                strBuilder.Append(codegen.GetString(statement.Value));
                strBuilder.Append(" :\n");
                // The statements of the case body are written as they are, with no "break" added.
                // The body must end in a jump, or the C# compiler rejects the fall-through.
                strBuilder.Append(codegen.GetString(statement.Body));
                strBuilder.Append("\n");
            }

            // The default section is optional and is written after all the cases.
            if (m_default != null)
            {
                strBuilder.Append("default: \n");
                strBuilder.Append(codegen.GetString(m_default));
                strBuilder.Append("\n");
            }

            strBuilder.Append("}");
            this.Value = strBuilder.ToString();

            return true;
        }
    }

    /// <summary>
    /// A code dom to model a <c>case</c> of a <c>switch</c> statement.
    /// </summary>
    public class CodeCaseStatement : CodeSnippetStatement, ICodeObject
    {
        /// <summary>
        /// The value of the case.
        /// </summary>
        protected CodeExpression m_value;

        /// <summary>
        /// The body of the case.
        /// </summary>
        protected CodeStatementCollection m_body = new CodeStatementCollection();

        /// <summary>
        /// Initializes a new instance of the <code>CodeCaseStatement</code> class.
        /// </summary>
        public CodeCaseStatement() {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeCaseStatement</code> class.
        /// </summary>
        /// <param name="val">The value of the case.</param>
        /// <param name="body">The body of the case.</param>
        public CodeCaseStatement(CodeExpression val, CodeStatementCollection body) {
            m_value = val;
            m_body = body;
        }

        /// <summary>
        /// Gets or sets the value of the case.
        /// </summary>
        /// <returns>The value of the case.</returns>
        public CodeExpression Value {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Gets or sets the body of the case.
        /// </summary>
        public CodeStatementCollection Body {
            get { return m_body; }
            set { m_body = value; }
        }

		/// <summary>
		/// Validates this case statement.
        /// Validation is done when the object is defined.
		/// </summary>
		/// <returns>@see cref=true</returns>
        public bool Validate() {
            if (m_value != null) {
                string strBuffer = "";
                // A case renders as empty text on its own because CodeSwitchStatement writes the
                // value and body itself. Value is read by the switch through the hiding property,
                // not through base.Value.
                base.Value = strBuffer;
                return true;
            }
            return false;
        }
    }
}
