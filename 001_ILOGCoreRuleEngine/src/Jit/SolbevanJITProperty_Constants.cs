/*
 * Bit flags for property accessors, where GET | SET gives 3.
 */
namespace ILOG.CoreRuleEngine.Jit
{

    public class SolbevanJITProperty_Constants
    {
        public const int GET = 1;
        public const int SET = 2;
    }

}
