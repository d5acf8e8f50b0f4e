
namespace ILOG.CoreRuleEngine.Jit
{
    /// C# specific exception used to indicate internal Reflection errors.

    [System.Serializable]
    public class SolbevanJITCSharpException : ILOG.J2CsMapping.RuntimeException
    {

        /// <summary>
        /// Carries a message; the public constructor carries none.
        /// </summary>
        protected internal SolbevanJITCSharpException(string message) : base(message)
        {
        }

        public SolbevanJITCSharpException()
        {
        }
    }
}
