/*
 * Holds the property key under which SolbevanMSILClassTranslator looks up its trace directory.
 */
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Jit.Vm
{
    public class SolbevanJITClassBuilder
    {
        public static string TRACE_FILE_DIR = "";
    }
}
