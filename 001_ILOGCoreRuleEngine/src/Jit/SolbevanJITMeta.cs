namespace ILOG.CoreRuleEngine.Jit
{

    /// <summary>
    /// Class defining textual constructs to allow generating (J)CSharp
    /// from the JIT model.
    /// </summary>
    public abstract class SolbevanJITMeta
    {
        protected internal SolbevanJITMeta()
        {
        }    
        public const bool JAVA = false;

        public const bool JAVA_1_5 = true;

        public const bool CSHARP = true;

        #region Primitive operators
        /// <summary>
        /// Bitwise complement: BitwiseNot(0) is -1 and BitwiseNot(5) is -6; overloads cover int and
        /// long.
        /// </summary>
        public static int BitwiseNot(int i)
        {
            return ~i;
        }
        public static long BitwiseNot(long l)
        {
            return ~l;
        }
        #endregion
    }

}
