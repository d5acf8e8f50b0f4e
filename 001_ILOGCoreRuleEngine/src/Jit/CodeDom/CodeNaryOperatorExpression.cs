using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent the n-ary operator <code>(L_OP1 &amp;&amp; (L_OP2 &amp;&amp;...)</code>.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeNaryOperatorExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The type of operator.
        /// </summary>
        protected CodeNaryOperatorType m_op;

        /// <summary>
        /// All the operands as expressions.
        /// </summary>
        protected CodeExpressionCollection m_expr = new CodeExpressionCollection();

        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeNaryOperatorExpression</code> class.
        /// </summary>
        public CodeNaryOperatorExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeNaryOperatorExpression</code> class.
        /// </summary>
        /// <param name="op">The type of operator.</param>
        public CodeNaryOperatorExpression(CodeNaryOperatorType op)
        {
            m_op = op;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeNaryOperatorExpression</code> class.
        /// </summary>
        /// <param name="op">The type of operator.</param>
        /// <param name="expr">The collection of operands.</param>
        public CodeNaryOperatorExpression(CodeNaryOperatorType op, CodeExpressionCollection expr)
        {
            m_op = op;
            m_expr = expr;
        }

        /// <summary>
        /// Gets or sets the operator type.
        /// </summary>
        /// <returns>The operator type.</returns>
        public CodeNaryOperatorType Operator
        {
            get { return m_op; }
            set { m_op = value; }
        }

        /// <summary>
        /// Gets or sets the operands as CodeExpressions.
        /// </summary>
        /// <returns>The expression collection of operands.</returns>
        public CodeExpressionCollection Expressions
        {
            get { return m_expr; }
            set { m_expr = value; }
        }

        /// <summary>
        /// Validates this n-ary operator.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            // The comparison with zero rejects only negative operator values cast from an int. Any
            // valid enum value passes.
            if (m_op >= 0)
            {
                var buffer = new StringBuilder();

                // This input allows variable size of operators so we have to build the expression dynamically
                var nb = m_expr.Count;
                // Every operand except the last is followed by the operator. Only COND_AND gives "&&",
                // and every other operator value gives "||". An empty collection makes nb zero,
                // and reading index -1 below throws.
                for (var i = 0; i < nb - 1; i++)
                {
                    buffer.Append(this.codegen.GetString(m_expr[i]));
                     if (this.Operator == CodeNaryOperatorType.COND_AND)
                    {
                        buffer.Append(" && ");
                    }
                    else
                    {
                        buffer.Append(" || ");
                    }
                }

                buffer.Append(this.codegen.GetString(m_expr[nb - 1]));

                buffer.Append(")");
                // The whole chain is wrapped in one pair of parentheses, for example operands a,
                // b, c with AND give "(a && b && c)". This lets the chain be embedded safely
                // inside a larger expression.
                this.Value = "(" + buffer.ToString();
                return true;
            }
            
            return false;
        }
    }
}
