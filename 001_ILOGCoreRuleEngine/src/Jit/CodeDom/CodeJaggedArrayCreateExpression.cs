using System;
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
    /// <summary>
    /// Abstract syntax tree node class to build a jagged array creation <code>new TYPE[SIZE][SIZE]</code>..
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeMethodInvokeExpression"/>
    [Serializable]
    public class CodeJaggedArrayCreateExpression : CodeSnippetExpression, ICodeObject
    {
        /// <summary>
        /// The type of the array.
        /// </summary>
        private CodeTypeReference createType;

        /// <summary>
        /// When set, this expression takes precedence over the integer size in Validate.
        /// </summary>
        private CodeExpression sizeExpression;
        /// <summary>
        /// Used only when no size expression is set. It defaults to 0, which produces "new T[0]".
        /// </summary>
        private int size;

        /// <summary>
        /// The initial value of this array.
        /// </summary>
        private CodeExpressionCollection initializers = new CodeExpressionCollection();

        protected CodeGenerator codegen = new CodeGenerator();

        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class.
        /// </summary>
        public CodeJaggedArrayCreateExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the  <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type reference and initial value for the elements in the array object.
        /// </summary>
        /// <param name="createType">A <code>CodeTypeReference</code> instance indicated the type of the array to create.</param>
        /// <param name="initializers">An array of type <code>CodeExpression</code> containing the initial variables for the elements of array.</param>
        public CodeJaggedArrayCreateExpression(CodeTypeReference createType, params CodeExpression[] initializers)
        {
            // The initializers are stored and Validate writes them as the array's initial values.
            this.createType = createType;
            this.initializers.AddRange(initializers);
        }


        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type and initial value for the elements in the array object.
        /// </summary>
        /// <param name="createType">A <code>string</code> instance indicating the type of the array to create.</param>
        /// <param name="initializers">An array of type <code>CodeExpression</code> containing the initial variables for the elements of array.</param>
        public CodeJaggedArrayCreateExpression(string createType, params CodeExpression[] initializers)
        {
            this.createType = new CodeTypeReference(createType);
            this.initializers.AddRange(initializers);
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type and initial value for the elements in the array object.
        /// </summary>
        /// <param name="createType">A <code>Type</code> instance indicated the type of the array to create.</param>
        /// <param name="initializers">An array of type <code>CodeExpression</code> containing the initial variables for the elements of array.</param>
        public CodeJaggedArrayCreateExpression(Type createType, params CodeExpression[] initializers)
        {
            this.createType = new CodeTypeReference(createType);
            this.initializers.AddRange(initializers);
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type reference and size for the array object.
        /// </summary>
        /// <param name="createType">A <code>CodeTypeReference</code> instance indicated the type of the array to create.</param>
        /// <param name="size">An <code>int</code> value indicating the size of array to create.</param>
        public CodeJaggedArrayCreateExpression(CodeTypeReference createType, int size)
        {
            this.createType = createType;
            this.size = size;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type and size for the array object.
        /// </summary>
        /// <param name="createType">A <code>string</code> instance indicating the type of the array to create.</param>
        /// <param name="size">An <code>int</code> value indicating the size of array to create.</param>
        public CodeJaggedArrayCreateExpression(string createType, int size)
        {
            this.createType = new CodeTypeReference(createType);
            this.size = size;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type and size for the array object.
        /// </summary>
        /// <param name="createType">A <code>Type</code> instance indicated the type of the array to create.</param>
        /// <param name="size">An <code>int</code> value indicating the size of array to create.</param>
        public CodeJaggedArrayCreateExpression(Type createType, int size)
        {
            this.createType = new CodeTypeReference(createType);
            this.size = size;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type reference and size for the array object.
        /// </summary>
        /// <param name="createType">A <code>CodeTypeReference</code> instance indicated the type of the array to create.</param>
        /// <param name="size">An <code>CodeExpression</code> value indicating the size of array to create.</param>
        public CodeJaggedArrayCreateExpression(CodeTypeReference createType, CodeExpression size)
        {
            this.createType = createType;
            sizeExpression = size;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type and size for the array object.
        /// </summary>
        /// <param name="createType">A <code>string</code> instance indicating the type of the array to create.</param>
        /// <param name="size">An <code>CodeExpression</code> value indicating the size of array to create.</param>
        public CodeJaggedArrayCreateExpression(string createType, CodeExpression size)
        {
            this.createType = new CodeTypeReference(createType);
            sizeExpression = size;
        }

        /// <summary>
        /// Initializes a new instance of the <code>CodeJaggedArrayCreateExpression</code> class
        /// using the specified type and size for the array object.
        /// </summary>
        /// <param name="createType">A <code>Type</code> instance indicated the type of the array to create.</param>
        /// <param name="size">A <code>CodeExpression</code> value indicating the size of array to create.</param>
        public CodeJaggedArrayCreateExpression(Type createType, CodeExpression size)
        {
            this.createType = new CodeTypeReference(createType);
            sizeExpression = size;
        }

        /// <summary>
        /// Gets or sets the type of the array to create.
        /// </summary>
        /// <returns>A <code>CodeTypeReference</code> instance indicating the type of the array to create.</returns>
        public CodeTypeReference CreateType
        {
            get
            {
                if (createType == null)
                {
                    // An empty type reference is created lazily so that callers reading the
                    // property never see null.
                    createType = new CodeTypeReference("");
                }

                return createType;
            }

            set { createType = value; }
        }

        /// <summary>
        /// Gets the initial value for the elements of this array object.
        /// </summary>
        /// <returns>An array of type <code>CodeExpression</code> containing the initial value for the elements of array object.</returns>
        public CodeExpressionCollection Initializers
        {
            get { return initializers; }
        }

        /// <summary>
        /// Gets or sets the size of the array to create.
        /// </summary>
        /// <returns> An <code>int</code> value indicating the size of array to create.</returns>
        public int Size
        {
            get { return size; }

            set { size = value; }
        }

        /// <summary>
        /// Gets or sets the expression size of the array to create.
        /// </summary>
        /// <returns>A <code>CodeExpression</code> value indicating the size of the array to create.</returns>
        public CodeExpression SizeExpression
        {
            get { return sizeExpression; }
            set { sizeExpression = value; }
        }

        /// <summary>
        /// Validates this jagged array.
        /// Validation is done when the object is defined.
        /// </summary>
        /// <returns>@see cref=true</returns>
        public bool Validate()
        {
            // Default initializer, type 
            string initializer = "new " + createType.BaseType + "[";
            // Only the first dimension gets a size. C# allows only the outermost length of a
            // jagged array to be given, and the inner levels are written as empty "[]".
            if (sizeExpression != null)
            {
                initializer = initializer + codegen.GetString(SizeExpression) + "]";
            }
            else if (initializers.Count > 0)
            {
                initializer = initializer + "]";
            }
            else
            {
                // The integer size is used when no size expression or initializer is set, for
                // example Size 5 gives "new T[5]".
                initializer = initializer + Size + "]";
            }

            // The loop adds one "[]" for each nesting level below the element type that is itself
            // an array. For "int[][][]" with size 3 this gives "new int[3][][]". Validate reads
            // the createType field directly, so a null type throws before the CreateType getter
            // can replace it. A CreateType with no element type throws when the loop condition is
            // first checked.
            for (CodeTypeReference arrayType = CreateType.ArrayElementType; arrayType.ArrayElementType != null; arrayType = arrayType.ArrayElementType)
            {
                initializer = initializer + "[]";
            }

            if (initializers.Count > 0)
            {
                initializer = initializer + " {";
                for (int i = 0; i < initializers.Count; i++)
                {
                    initializer = initializer + (i > 0 ? ", " : " ") + codegen.GetString(initializers[i]);
                }
                initializer = initializer + " }";
            }

            this.Value = initializer;

            return true;
        }
    }
}
