namespace ILOG.CoreRuleEngine.Jit.CodeDom {
    using Microsoft.CSharp;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.IO;

    /// <summary>
    /// A routine to generate code from the code dom.
    /// The <code>gen</code> field is the internal object that performs the operation.
    /// </summary>
    /// <seealso cref="System.CodeDom.CodeExpression"/>
    /// <seealso cref="System.CodeDom.CodeStatement"/>
    /// <seealso cref="System.IO.StringWriter"/>
    public class CodeGenerator
    {
        /// <summary>
        /// Instance of the (C#) CodeDom code generator.
        /// </summary>
        protected ICodeGenerator gen = new CSharpCodeProvider().CreateGenerator();

        /// <summary>
        /// Initialize a new instance of the <code>CodeGenerator</code> class.
        /// </summary>
        public CodeGenerator() {
        }

        /// <summary>
        /// Generates the C# code from a <code>CodeExpression</code>.
        /// </summary>
        /// <param name="expr">The <code>CodeExpression</code>.</param>
        /// <param name="removeBrace"><code>true</code> to remove the braces (if any), <code>false</code> otherwise.</param>
        /// <returns>Returns the C# code.</returns>
        public string GetString(CodeExpression expr,bool removeBrace) {
            StringWriter sw = new StringWriter();
            gen.GenerateCodeFromExpression(expr, sw, new CodeGeneratorOptions());
            string statement = sw.ToString();
	    // The outer parentheses are dropped only when the text both starts with '(' and ends with
	    // ')'. Method calls, binary operations and property assignments keep theirs, because for
	    // those the two characters need not be one enclosing pair, as in "(a) + (b)". An empty
	    // result would throw on the index here.
	    if(removeBrace &&  statement[0]=='(' && statement[statement.Length-1]==')' && !(expr is CodeMethodInvokeExpression) && !(expr is CodeBinaryOpExpression) && !(expr is CodeSetValuePropertyExpression) ) {
		statement=statement.Substring(1,statement.Length-2);
	    }
            return statement;
        }
	    
        /// <summary>
        /// Generates the C# code from a <code>CodeExpression</code>.
        /// </summary>
        /// <param name="expr">The <code>CodeExpression</code>.</param>
        /// <returns>Returns the C# code.</returns>
        public string GetString(CodeExpression expr) {
            // Brace removal is off by default, so the generated text is returned exactly as the
            // CodeDom generator wrote it.
            return GetString(expr,false);
        }

        /// <summary>
        /// Generates the C# code from a <code>CodeTypeReference</code>.
        /// </summary>
        /// <param name="expr">The <code>CodeTypeReference</code>.</param>
        /// <returns>Returns the C# code.</returns>
        public string GetString(CodeTypeReference expr) {
            // The generator writes the type with its generic arguments and array ranks.
            return gen.GetTypeOutput(expr);
        }

        /// <summary>
        /// Generates the C# code from a <code>CodeStatement</code>.
        /// </summary>
        /// <param name="expr">The <code>CodeStatement</code>.</param>
        /// <returns>Returns the C# code.</returns>
        public string GetString(CodeStatement expr) {
          return GetString(expr,false);
	}
	/// <summary>
	/// Generate the C# code from a <code>CodeStatement</code>.
	/// </summary>
	/// <param name="expr">The <code>CodeStatement</code>.</param>
	/// <param name="removeComa"><code>true</code> to remove statement C# comma.</param>
	/// <returns>Generated C# code.</returns>
        public string GetString(CodeStatement expr,bool removeComa) {
            StringWriter sw = new StringWriter();
            gen.GenerateCodeFromStatement(expr, sw, new CodeGeneratorOptions());
            string statement = sw.ToString();
	    // Only the last semicolon and everything after it, such as the trailing newline, are cut.
	    // Earlier semicolons inside the statement stay.
	    int i = statement.LastIndexOf(";");
	    // A semicolon at index 0 is left in place, so the result is never cut down to an empty
	    // string.
	    if (removeComa && (i > 0)) {
		statement = statement.Substring(0,i);
	    }
            return statement;
        }

        /// <summary>
        /// Gets the C# code without the parentheses.
        /// </summary>
        /// <param name="expr">The code statement.</param>
        /// <returns>Returns the C# code.</returns>
        private string GetStringWithoutPar(CodeStatement expr) {
            StringWriter sw = new StringWriter();
            gen.GenerateCodeFromStatement(expr, sw, new CodeGeneratorOptions());
            string statement = sw.ToString();
            return statement;
        }

        /// <summary>
        /// Generates the C# code from a <code>CodeStatementCollection</code>.
        /// </summary>
        /// <param name="expr">The <code>CodeStatementCollection</code>.</param>
        /// <returns>Returns the C# code.</returns>
        public string GetString(CodeStatementCollection expr) {
            string statements = "";
            foreach (CodeStatement statement in expr)
            {
                // Each statement is followed by ";\n" even when the generator already ended it
                // with a semicolon. An empty collection yields an empty string.
                statements = statements + this.GetStringWithoutPar(statement) + ";\n";
            }

            return statements;
        }
    }
}
