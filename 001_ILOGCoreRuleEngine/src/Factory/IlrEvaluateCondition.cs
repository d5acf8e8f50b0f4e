/*
 * Test condition built from a reflect model that, when explored, dispatches to the explorer's
 * overload for evaluate conditions.
 */
namespace ILOG.CoreRuleEngine.Factory {

    public class IlrEvaluateCondition : IlrTestCondition
    {

        internal IlrEvaluateCondition(int arg)
        {
        }

        public IlrEvaluateCondition(IlrReflect reflect)
        {
            this.reflect = reflect;
        }

        public override object ExploreCondition(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreCondition(this);
        }
    }
}
