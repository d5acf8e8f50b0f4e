using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    /// <summary>
    /// Kind codes returned by GetKind on runtime types. The primitive codes 0 to 8 equal the
    /// rectangle cache row indexes in SolbevanJITRuntime.
    /// </summary>
    public class SolbevanJITRuntimeType_Constants
    {
        public SolbevanJITRuntimeType_Constants()
        {
        }

        public const int ILLEGAL = -1;
        public const int BOOLEAN = 0;
        public const int BYTE = 1;
        public const int SHORT = 2;
        public const int INT = 3;
        public const int LONG = 4;
        public const int FLOAT = 5;
        public const int DOUBLE = 6;
        public const int CHAR = 7;
        public const int VOID = 8;
        public const int CLASS = 9;
        public const int RECTANGLE = 10;
    }
}
