/*
 * Binary operator kinds, each with an _ASSIGN twin; values follow declaration order, so reordering
 * changes the underlying integers.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
	public enum CodeBinaryOpType { ADD, ADD_ASSIGN, AND, AND_ASSIGN, 
			    	ASSIGN, COND_AND, COND_AND_ASSIGN, COND_OR, COND_OR_ASSIGN, 
			    	DIV, DIV_ASSIGN, EQ, GE, GT, LE, LT, MUL, MUL_ASSIGN, NE, 
			    	OR, OR_ASSIGN, REM_ASSIGN, REM, SHL, SHL_ASSIGN, SHR, SHR_ASSIGN, 
			    	SUB, SUB_ASSIGN, USHR, USHR_ASSIGN, XOR, XOR_ASSIGN
					}
}
