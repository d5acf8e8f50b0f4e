/*
 * Holds a conditional statement: a test expression plus then and else statements. All three are
 * null after the parameterless constructor and can be replaced through the setters at any time.
 * Unlike the expression form it computes no type, and Accept only hands the node to the statement
 * visitor's overload for this type.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITIfStat : SolbevanJITStat
    {

        private SolbevanJITExpr test;

        private SolbevanJITStat thenStat;

        private SolbevanJITStat elseStat;


        public SolbevanJITIfStat()
        {
            this.test = null;
            this.thenStat = null;
            this.elseStat = null;
        }

        /// <summary>
        /// Arguments are stored as given, with no null checks.
        /// </summary>
        public SolbevanJITIfStat(SolbevanJITExpr test, SolbevanJITStat thenStat, SolbevanJITStat elseStat)
        {
            this.test = test;
            this.thenStat = thenStat;
            this.elseStat = elseStat;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetTest()
        {
            return this.test;
        }

        public void SetTest(SolbevanJITExpr test)
        {
            this.test = test;
        }

        /// <returns>SolbevanJITStat</returns>
        public SolbevanJITStat GetThen()
        {
            return this.thenStat;
        }

        public void SetThen(SolbevanJITStat then)
        {
            this.thenStat = then;
        }

        /// <returns>SolbevanJITStat</returns>
        public SolbevanJITStat GetElse()
        {
            return this.elseStat;
        }

        public void SetElse(SolbevanJITStat els)
        {
            this.elseStat = els;
        }

        public sealed override void Accept(SolbevanJITStatVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
