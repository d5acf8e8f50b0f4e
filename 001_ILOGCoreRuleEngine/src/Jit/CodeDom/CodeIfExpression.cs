using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class that represents the conditional expressions <code>(COND ? EXPRESSION : EXPRESSION)</code>.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeIfExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The test part of the <code>if</code>.
        /// </summary>
        protected CodeExpression testPart;

        /// <summary>
        /// The then part of the <code>if</code>.
        /// </summary>
        protected CodeExpression thenPart;

        /// <summary>
        /// The else part of the <code>if</code>.
        /// </summary>
        protected CodeExpression elsePart;

        /// <summary>
        /// Code generator.
        /// </summary>
        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeIfExpression</code> class.
        /// </summary>
        public CodeIfExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeIfExpression</code> class.
        /// </summary>
        /// <param name="testPart">The test part of the <code>if</code>.</param>
        public CodeIfExpression(CodeExpression testPart)
        {
            // With only the test set, Validate still runs and writes the then part from a null
            // expression.
            this.testPart = testPart;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeIfExpression</code> class.
        /// </summary>
        /// <param name="testPart">The test part of the <code>if</code>.</param>
        /// <param name="thenPart">The then part of the <code>if</code>.</param>
        /// <param name="elsePart">The else part of the <code>if</code>.</param>
        public CodeIfExpression(CodeExpression testPart, CodeExpression thenPart, CodeExpression elsePart)
        {
            this.testPart = testPart;
            this.thenPart = thenPart;
            this.elsePart = elsePart;
        }

        /// <summary>
        /// Gets or sets the <code>if</code> expression test part.
        /// </summary>
        /// <returns>The <code>if</code> expression test part.</returns>
        public CodeExpression Test
        {
            get { return this.testPart; }

            set { this.testPart = value; }
        }

        /// <summary>
        /// Gets or sets the <code>if</code> expression then part.
        /// </summary>
        /// <returns>The <code>if</code> expression then part.</returns>
        public CodeExpression ThenPart
        {
            get { return this.thenPart; }

            set { this.thenPart = value; }
        }

        /// <summary>
        /// Gets or sets the <code>if</code> expression else part.
        /// </summary>
        /// <returns>The <code>if</code> expression else part.</returns>
        public CodeExpression ElsePart
        {
            get { return this.elsePart; }

            set { this.elsePart = value; }
        }

        /// <summary>
        /// Validates this <code>if</code>.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            // No text is produced without a test part, and Value keeps whatever it held before.
            if (this.testPart != null)
            {
                var buffer = new StringBuilder();
                var test = this.codegen.GetString(this.testPart);

                // The test is wrapped in its own parentheses so that a low-precedence test such as
                // an assignment or "a || b" binds before the "?".
                buffer.Append("(");
                buffer.Append(test);
                buffer.Append(") ? ");
                buffer.Append(this.codegen.GetString(this.thenPart));              
                // Without an else part the text ends right after the then branch, so the result is
                // not a complete C# conditional.
                if (this.elsePart != null)
                {
                    buffer.Append(":");
                    buffer.Append(this.codegen.GetString(this.elsePart));
                } 
                
                this.Value = buffer.ToString();
                return true;
            }

            return false;
        }
    }
}
