/*
 * Unary operator kinds, with prefix and postfix increment and decrement kept distinct.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
	public enum CodeUnaryOperatorType { 
		POS, NEG, NOT,PRE_DECR, PRE_INCR, POST_DECR, POST_INCR 
	}
}
