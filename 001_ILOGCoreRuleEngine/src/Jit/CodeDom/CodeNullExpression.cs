using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent a null expression <code>null</code>.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeNullExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The optional type.
        /// </summary>
        protected string type;

        /// <summary>
        /// Initializes a new instance of the <code>CodeNullExpression</code> class.
        /// </summary>
        public CodeNullExpression() {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeNullExpression</code> class.
        /// </summary>
        /// <param name="type">The optional type.</param>
        public CodeNullExpression(string type) {
            this.type = type;
        }

        /// <summary>
        /// Gets or sets the null expression type.
        /// </summary>
        /// <returns>The null expression type.</returns>
        public string Type {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Validates this null.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate() {
            // The type is only a guard here: without it no text is produced, and when it is set it
            // never appears in the output, which is always the plain "null".
            if (type != null) {
                string nullText = "";
                nullText = nullText + "null";
                this.Value = nullText;
                return true;
            }
            return false;
        }
    }
}
