using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to represent a multi dimension array creation <code>new TYPE[SIZE,SIZE]</code>..
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    public class CodeMultiDimArrayCreateExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The type of the array.
        /// </summary>
        protected CodeTypeReference type;

        /// <summary>
        /// The dimensions size.
        /// </summary>
        protected CodeExpression[] dims;

        /// <summary>
        /// The array initial value.
        /// </summary>
        protected CodeExpressionCollection initializers;

        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeMultiDimArrayCreateExpression</code> class.
        /// </summary>
        public CodeMultiDimArrayCreateExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeMultiDimArrayCreateExpression</code> class.
        /// </summary>
        /// <param name="type">The type of the array.</param>
        public CodeMultiDimArrayCreateExpression(CodeTypeReference type)
        {
            this.type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeMultiDimArrayCreateExpression</code> class.
        /// </summary>
        /// <param name="type">The type of the array.</param>
        /// <param name="dims">The array of dimension size.</param>
        public CodeMultiDimArrayCreateExpression(CodeTypeReference type, CodeExpression[] dims)
        {
            this.type = type;
            this.dims = dims;
        }

        /// <summary>
        /// Gets or sets the array type.
        /// </summary>
        /// <returns>The array type.</returns>
        public CodeTypeReference Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets or sets the array of dimension size.
        /// </summary>
        /// <returns>The array of dimension size.</returns>
        public CodeExpression[] Dims
        {
            get { return dims; }
            set { dims = value; }
        }

        /// <summary>
        /// Gets or sets the collection of initial values.
        /// </summary>
        /// <returns>The collection of initial values.</returns>
        public CodeExpressionCollection Initializers
        {
            get { return initializers; }
            set { initializers = value; }
        }

        /// <summary>
        /// Validates this array of dimension.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            if (this.type != null)
            {
                var buffer = new StringBuilder();

                buffer.Append("new ");
                buffer.Append(this.type.BaseType);
                buffer.Append("[");
                // The sizes are joined with commas inside a single pair of brackets, for example
                // sizes 2 and 3 give "new T[2,3]". A null dims array throws here, and an empty one
                // gives "new T[]". Initializers are never written.
                for (var i = 0; i < this.dims.Length; i++)
                {
                    buffer.Append(this.codegen.GetString(this.dims[i]));
                    if (i < this.dims.Length - 1)
                    {
                        buffer.Append(",");
                    }
                }

                buffer.Append("]");
                this.Value = buffer.ToString();
                return true;
            }

            return false;
        }
    }
}
