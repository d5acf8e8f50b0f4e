using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent a unary operator set.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeUnaryOperatorExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The type of operator.
        /// </summary>
        protected CodeUnaryOperatorType m_op;

        /// <summary>
        /// The operand as an expression.
        /// </summary>
        protected CodeExpression m_expr;

        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeUnaryOperatorExpression</code> class.
        /// </summary>
        public CodeUnaryOperatorExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeUnaryOperatorExpression</code> class.
        /// </summary>
        /// <param name="op">The type of operator.</param>
        /// <param name="expression">The CodeExpression of the operand.</param>
        public CodeUnaryOperatorExpression(CodeUnaryOperatorType op, CodeExpression expression)
        {
            m_op = op;
            m_expr = expression;
        }

        /// <summary>
        /// Gets or sets the operator type.
        /// </summary>
        /// <returns>The operator type.</returns>
        public CodeUnaryOperatorType Operator
        {
            get { return m_op; }
            set { m_op = value; }
        }

        /// <summary>
        /// Gets or sets the operand as a CodeExpression.
        /// </summary>
        /// <returns>The operand expression.</returns>
        public CodeExpression Expression
        {
            get { return m_expr; }
            set { m_expr = value; }
        }

        /// <summary>
        /// Validates this unary operation.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            // Only a negative operator value cast from an int is rejected. An enum value that has
            // no matching case passes the check and produces empty text.
            if (m_expr != null && m_op >= 0)
            {
                var operation = new StringBuilder();
                var arg = new StringBuilder();

                // The operand is always parenthesized, so "-(a+b)" keeps its meaning. For the
                // increment and decrement forms this yields text like "(x)++", which the C#
                // compiler accepts when x is a variable.
                arg.Append("(");
                arg.Append(codegen.GetString(m_expr));
                arg.Append(")");

                switch (m_op)
                {
                    case CodeUnaryOperatorType.NEG:
                        // The trailing space keeps a negation of a negative literal from being
                        // read as "--".
                        operation.Append("- ");
                        operation.Append(arg.ToString());
                        break;
                    case CodeUnaryOperatorType.NOT:
                        operation.Append("! ");
                        operation.Append(arg.ToString());
                        break;
                    case CodeUnaryOperatorType.POS:
                        // The space after "+" keeps "+ (+x)" from being read as "++".
                        operation.Append("+ ");
                        operation.Append(arg.ToString());
                        break;
                    case CodeUnaryOperatorType.PRE_DECR:
                        operation.Append("--");
                        operation.Append(arg.ToString());
                        break;
                    case CodeUnaryOperatorType.PRE_INCR:
                        operation.Append("++");
                        operation.Append(arg.ToString());
                        break;
                    case CodeUnaryOperatorType.POST_DECR:
                        operation.Append(arg.ToString());
                        operation.Append("--");
                        break;
                    case CodeUnaryOperatorType.POST_INCR:
                        operation.Append(arg.ToString());
                        operation.Append("++");
                        break;
                }

                this.Value = operation.ToString();
                return true;
            }
            
            return false;
        }
    }
}
