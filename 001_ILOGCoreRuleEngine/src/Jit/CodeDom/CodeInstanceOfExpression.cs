using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent the instance of expression <code>EXPRESSION instanceOf TYPE</code>.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeInstanceOfExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The argument of <code>instanceOf</code>.
        /// </summary>
        protected CodeExpression argument;

        /// <summary>
        /// The type of <code>instanceOf</code>.
        /// </summary>
        protected CodeTypeReference type;

        /// <summary>
        /// The C# code generator.
        /// </summary>
        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeInstanceOfExpression</code> class.
        /// </summary>
        public CodeInstanceOfExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeInstanceOfExpression</code> class.
        /// </summary>
        /// <param name="argument">The argument of the <code>instanceOf</code> expression.</param>
        /// <param name="type">The type of the <code>instanceOf</code> expression.</param>
        public CodeInstanceOfExpression(CodeExpression argument, CodeTypeReference type)
        {
            this.argument = argument;
            this.type = type;
        }

        /// <summary>
        /// Gets or sets the <code>instanceOf</code> expression argument.
        /// </summary>
        /// <returns>The <code>instanceOf</code> expression argument.</returns>
        public CodeExpression Argument
        {
            get { return this.argument; }

            set { this.argument = value; }
        }

        /// <summary>
        /// Gets or sets the <code>instanceOf</code> expression type.
        /// </summary>
        /// <returns>The <code>instanceOf</code> expression type.</returns>
        public CodeTypeReference Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Validates this <code>instanceOf</code> expression.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            // Both the argument and the type are needed, otherwise Value is left untouched and
            // false is returned.
            if (this.argument != null && this.type != null)
            {
                var arg = this.codegen.GetString(this.argument);
                // CodeDom writes a nested type's name as "Outer+Inner", while C# source needs
                // "Outer.Inner", so every '+' is replaced. Only BaseType is used, so the type's
                // generic arguments and array ranks do not appear in the text.
                this.Value = arg + " is " + this.type.BaseType.Replace("+", ".");
                return true;
            }

            return false;
        }
    }
}
