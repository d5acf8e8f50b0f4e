/*
 * Holds a local variable declaration statement, pairing the local with the expression for its
 * value, both null after the parameterless constructor and replaceable through setters, and it is
 * the element type of the for-loop node's header list of locals.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITLocalStat : SolbevanJITStat
    {

        private SolbevanJITLocal local;

        private SolbevanJITExpr value;


        public SolbevanJITLocalStat()
        {
            this.local = null;
            this.value = null;
        }

        public SolbevanJITLocalStat(SolbevanJITLocal local, SolbevanJITExpr value)
        {
            this.local = local;
            this.value = value;
        }

        /// <returns>SolbevanJITLocal</returns>
        public SolbevanJITLocal GetLocal()
        {
            return this.local;
        }

        public void SetLocal(SolbevanJITLocal local)
        {
            this.local = local;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetValue()
        {
            return this.value;
        }

        public void SetValue(SolbevanJITExpr value)
        {
            this.value = value;
        }

        public sealed override void Accept(SolbevanJITStatVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
