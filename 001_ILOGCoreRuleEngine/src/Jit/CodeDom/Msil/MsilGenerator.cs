
/*
 * Write and WriteLine take a string and have empty bodies, so calling them has no effect.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
    public class MsilGenerator
    {
        public void Write(string str)
        {
        }
        public void WriteLine(string str)
        {
        }
    }
}
