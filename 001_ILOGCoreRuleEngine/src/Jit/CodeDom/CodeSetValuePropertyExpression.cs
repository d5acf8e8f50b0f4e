using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent the setValue operation for a set_ method.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeSetValuePropertyExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The object representing the property to set.
        /// </summary>
        protected CodeExpression property;

        /// <summary>
        /// The value of the property to set.
        /// </summary>
        protected CodeExpression val;

        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeSetValuePropertyExpression</code> class.
        /// </summary>
        public CodeSetValuePropertyExpression(CodeExpression leftExpr, CodeExpression rightExpr)
        {
            property = leftExpr;    
            val = rightExpr;
        }

        /// <summary>
        /// Gets or sets the property object to set.
        /// </summary>
        /// <returns>The property object.</returns>
        public CodeExpression Property
        {
            get { return property; }

            set { property = value; }
        }

        /// <summary>
        /// Gets or sets the value of the property to set.
        /// </summary>
        /// <returns>The new property value.</returns>
        public CodeExpression Val
        {
            get { return val; }

            set { val = value; }
        }

        /// <summary>
        /// Validates this set_ operation.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            if (val != null && property != null)
            {
                var strBuilder = new StringBuilder();

                // The left side is written as it is, so it must render as an assignable C# target
                // such as a property reference.
                var method = codegen.GetString(property);
                
                var value = codegen.GetString(val);
                
                strBuilder.Append(method);
                strBuilder.Append(" = ");
                strBuilder.Append(value);
                // The result is an assignment expression with no trailing semicolon. GetString
                // with brace removal skips this type, so any outer parentheses are kept.
                this.Value = strBuilder.ToString();
                return true;
            }

            return false;
        }
    }
}
