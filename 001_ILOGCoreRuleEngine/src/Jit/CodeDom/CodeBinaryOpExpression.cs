/*
 * A binary operation held as a CodeDom snippet. The operator and both operands are stored as
 * fields, and Validate turns them into the snippet's text by rendering each operand through
 * codegen and joining the two with the C# operator. Unsigned right shifts, which C# has no
 * operator for, are written as calls to the static UnsignedShiftRight overloads in this same
 * class.
 */
using System.CodeDom;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit.CodeDom {
	public class CodeBinaryOpExpression : CodeSnippetExpression, ICodeObject  {
		// OBJECT FILEDS
		//

		protected CodeBinaryOpType op;
		protected CodeExpression leftExpr;
		protected CodeExpression rightExpr;
		protected CodeGenerator codegen = new CodeGenerator();


		public CodeBinaryOpExpression(CodeBinaryOpType op) {
			this.op = op;
		}
		public CodeBinaryOpExpression(CodeBinaryOpType op, CodeExpression leftExpr, CodeExpression rightExpr) {
			this.op = op;
			this.leftExpr = leftExpr;
			this.rightExpr = rightExpr;
		}

		public CodeBinaryOpType Operator {
			get { 
				return(op); 
			}
			set {
				op = value;
			}
		}

		public CodeExpression Left {
			get { 
				return(leftExpr); 
			}
			set {
				leftExpr = value;
			}
		}

		public CodeExpression Right {
			get { 
				return(rightExpr); 
			}
			set {
				rightExpr = value;
			}
		}

		public bool Validate() {
			// Both operands are required; when either is missing, Validate returns false and
			// leaves Value as it was.
			if (leftExpr != null && rightExpr != null && op >= 0) {
				StringBuilder buf = new StringBuilder();
				string lExpr = codegen.GetString(leftExpr);
				string rExpr = codegen.GetString(rightExpr);
				buf.Append(lExpr);
				buf.Append(" ");
				// Assignment forms are written without outer parentheses so they stay valid as
				// statements, while every other form is wrapped: ADD with x and y gives "(x +
				// \ny)".
				bool assignmentop = false;
				switch (op) {
					case CodeBinaryOpType.ADD:
						buf.Append("+");
						break;
					case CodeBinaryOpType.ADD_ASSIGN:
						buf.Append("+=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.AND:
						buf.Append("&");
						break;
					case CodeBinaryOpType.AND_ASSIGN:
						buf.Append("&=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.ASSIGN:
						buf.Append("=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.COND_AND:
						buf.Append("&&");
						break;
					case CodeBinaryOpType.COND_AND_ASSIGN:
						// C# has no &&= or ||=, so the left operand is repeated: COND_AND_ASSIGN
						// of a and b gives "a = a && \nb".
						buf.Append("= " + lExpr + " &&");
						assignmentop = true;
						break;
					case CodeBinaryOpType.COND_OR:
						buf.Append("||");
						break;
					case CodeBinaryOpType.COND_OR_ASSIGN:
						buf.Append("= " + lExpr + " ||");
						assignmentop = true;
						break;
					case CodeBinaryOpType.DIV:
						buf.Append("/");
						break;
					case CodeBinaryOpType.DIV_ASSIGN:
						buf.Append("/=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.EQ:
						buf.Append("==");
						break;
					case CodeBinaryOpType.GE:
						buf.Append(">=");
						break;
					case CodeBinaryOpType.GT:
						buf.Append(">");
						break;
					case CodeBinaryOpType.LE:
						buf.Append("<=");
						break;
					case CodeBinaryOpType.LT:
						buf.Append("<");
						break;
					case CodeBinaryOpType.MUL:
						buf.Append("*");
						break;
					case CodeBinaryOpType.MUL_ASSIGN:
						buf.Append("*=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.NE:
						buf.Append("!=");
						break;
					case CodeBinaryOpType.OR:
						buf.Append("|");
						break;
					case CodeBinaryOpType.OR_ASSIGN:
						buf.Append("|=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.REM_ASSIGN:
						buf.Append("%=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.REM:
						buf.Append("%");
						break;
					case CodeBinaryOpType.SHL:
						buf.Append("<<");
						break;
					case CodeBinaryOpType.SHL_ASSIGN:
						buf.Append("<<=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.SHR:
						buf.Append(">>");
						break;
					case CodeBinaryOpType.SHR_ASSIGN:
						buf.Append(">>=");
						assignmentop = true;
						break;
					case CodeBinaryOpType.SUB:
						buf.Append("-");
						break;
					case CodeBinaryOpType.SUB_ASSIGN:
						buf.Append("-=");
						assignmentop = true;
						break;
					// Unsigned right shift has no C# operator, and ">>" keeps the sign bit of a
					// signed operand, so it is written as a call to UnsignedShiftRight below.
					case CodeBinaryOpType.USHR:
						Value = "(" + UnsignedShiftRightCall(lExpr, rExpr) + ")";
						return true;
					case CodeBinaryOpType.USHR_ASSIGN:
						// The assigning form repeats the left operand as the target, giving x =
						// followed by the helper call on x and the count.
						Value = lExpr + " = " + UnsignedShiftRightCall(lExpr, rExpr);
						return true;
					case CodeBinaryOpType.XOR:
						buf.Append("^");
						break;
					case CodeBinaryOpType.XOR_ASSIGN:
						buf.Append("^=");
						assignmentop = true;
						break;
				}
				buf.Append(" ");
				buf.Append("\n");
				buf.Append(rExpr);
				if (assignmentop)
					Value = buf.ToString();
				else {
					buf.Append(")");
					Value = "(" + buf.ToString();
				}
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// The global:: prefix and the full type name let generated code find the helper whatever
		/// namespaces it imports.
		/// </summary>
		private static string UnsignedShiftRightCall(string lExpr, string rExpr) {
			return "global::" + typeof(CodeBinaryOpExpression).FullName + ".UnsignedShiftRight(" + lExpr + ", " + rExpr + ")";
		}

		/// <summary>
		/// Unsigned right shift for generated code: the operand is shifted as an unsigned value,
		/// so zeros come in at the top. Narrower operands take the int form, as with ">>".
		/// </summary>
		public static int UnsignedShiftRight(int value, int count) {
			// Example: -8 shifted by 1 is reinterpreted as 0xFFFFFFF8, shifts to 0x7FFFFFFC and
			// returns 2147483644, where ">>" would give -4. As with ">>", the shift count is taken
			// modulo 32.
			return unchecked((int) ((uint) value >> count));
		}

		/// <summary>
		/// The long form reinterprets all 64 bits, and its shift count is taken modulo 64.
		/// </summary>
		public static long UnsignedShiftRight(long value, int count) {
			return unchecked((long) ((ulong) value >> count));
		}

		public static uint UnsignedShiftRight(uint value, int count) {
			return value >> count;
		}

		public static ulong UnsignedShiftRight(ulong value, int count) {
			return value >> count;
		}
	}
}
