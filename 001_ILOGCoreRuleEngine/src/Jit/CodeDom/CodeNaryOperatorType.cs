/*
 * Operators that combine several operands: only conditional AND and OR.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
	public enum CodeNaryOperatorType { COND_AND,COND_OR }
}
