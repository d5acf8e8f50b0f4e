/*
 * Works as the statement counterpart of the code expression: it holds an arbitrary code object
 * with no type and hands itself to statement visitors.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITCodeStat : SolbevanJITStat
    {
        private object code;

        /// <summary>
        /// The code starts null until it is set through SetCode.
        /// </summary>
        public SolbevanJITCodeStat()
        {
            code = null;
        }

        public SolbevanJITCodeStat(object code)
        {
            this.code = code;
        }

        public object GetCode()
        {
            return code;
        }

        public void SetCode(object code)
        {
            this.code = code;
        }

        /// <summary>
        /// Dispatches to the statement visitor, not the expression visitor.
        /// </summary>
        public sealed override void Accept(SolbevanJITStatVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
