/*
 * Code objects expose Validate, which reports validity as a boolean result.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
	public interface ICodeObject 
	{
		bool Validate();
	}

}
