/*
 * Wraps a CodeDom expression as a statement. Validate renders the expression to text through a
 * CodeGenerator and stores it, ending in a semicolon, as the snippet's Value; with no expression
 * it returns false.
 */
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
	class ExpressionStatement:CodeSnippetStatement, ICodeObject
	{	
		protected CodeExpression val;		
		
		protected CodeGenerator codegen = new CodeGenerator();
	
		public ExpressionStatement()
		{
		}
		
		public ExpressionStatement(CodeExpression val):this()
		{
			this.val = val;
		}		
		
		public CodeExpression Expression
		{
			get  {
				return val;
			}
			set  {
				val = value;
			}
		}
		
		public bool Validate()
		{
			if (val != null) 
			{
				string exp = codegen.GetString (val, true);
				this.Value = exp + ";"; 
				return true;
			}
			else return false;
		}
	}
}
