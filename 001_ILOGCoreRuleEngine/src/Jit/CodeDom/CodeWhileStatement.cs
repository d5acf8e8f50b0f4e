using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent the <code>while</code> (EXPRESSION) { STATEMENT } construct.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeWhileStatement : CodeSnippetStatement, ICodeObject
    {
        /// <summary>
        /// The test part of the <code>while</code> statement.
        /// </summary>
        protected CodeExpression testPart;

        /// <summary>
        /// The body part of the <code>while</code> statement.
        /// </summary>
        protected CodeStatementCollection bodyPart = new CodeStatementCollection();

        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeWhileStatement</code> class.
        /// </summary>
        public CodeWhileStatement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeWhileStatement</code> class.
        /// </summary>
        /// <param name="testPart">The test part of the <code>while</code> statement.</param>
        public CodeWhileStatement(CodeExpression testPart)
        {
            this.testPart = testPart;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeWhileStatement</code> class.
        /// </summary>
        /// <param name="testPart">The test part of the <code>while</code> statement.</param>
        /// <param name="bodyPart">The body part of the <code>while</code> statement.</param>
        public CodeWhileStatement(CodeExpression testPart, CodeStatementCollection bodyPart)
        {
            this.testPart = testPart;
            this.bodyPart = bodyPart;
        }

        /// <summary>
        /// Gets or sets the <code>while</code> statement test part.
        /// </summary>
        /// <returns>The <code>while</code> statement test part.</returns>
        public CodeExpression Test
        {
            get { return testPart; }

            set { testPart = value; }
        }

        /// <summary>
        /// Gets the <code>while</code> statement body part.
        /// </summary>
        /// <returns>The <code>while</code> statement body part.</returns>
        public CodeStatementCollection Body
        {
            get { return bodyPart; }
        }

        /// <summary>
        /// Validates this <code>while</code> statement.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            // Without a test part no loop text is produced, and Value keeps what it held before.
            if (testPart != null)
            {
                var buffer = new StringBuilder();
                var test = codegen.GetString(testPart);

                buffer.Append("while (");
                buffer.Append(test);
                buffer.Append(") {\n");

                foreach (CodeStatement statement in bodyPart)
                {
                    // Each body statement is written as the generator produces it, with no
                    // separator between statements. Each one is expected to end with its own
                    // semicolon and newline.
                    buffer.Append(codegen.GetString(statement));
                }

                buffer.Append("}");
                this.Value = buffer.ToString();
                return true;
            }

            return false;
        }
    }
}
