/*
 * Delegate that turns a System.CodeDom CodeTypeReference into a TypeInfo result.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
	public delegate TypeInfo TypeResolver (System.CodeDom.CodeTypeReference typeReference);
}
