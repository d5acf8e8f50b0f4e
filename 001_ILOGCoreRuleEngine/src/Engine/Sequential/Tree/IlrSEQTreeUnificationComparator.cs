/*
 * Answers relation queries on runtime tests by handing them to a supplied relation computer. It
 * also decides whether one tree unification should be preferred over another. Only a pair of
 * store-foreach nodes with the same index and the same concrete runtime type counts as better;
 * every other pair gives false.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Engine.Sequential.Test;
    using ILOG.CoreRuleEngine.Engine.Base;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQTreeUnificationComparator
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTestRelationKindComputer testRelationKindComputer;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTreeUnificationComparator()
        {
            testRelationKindComputer = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTreeUnificationComparator(IlrRtTestRelationKindComputer testRelationKindComputer_0)
        {
            testRelationKindComputer = testRelationKindComputer_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetRelationKind(IlrRtTest first, IlrRtTest second)
        {
            return testRelationKindComputer.GetRelationKind(first, second);
        }

        /// <summary>
        /// Both checks must hold. Two store-foreach nodes with equal indexes but different concrete
        /// classes give false, and so does any pair where either tree is some other kind of node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsBetterUnificationThan(IlrSEQTree first, IlrSEQTree second)
        {
            if (first is IlrSEQStoreForeach && second is IlrSEQStoreForeach)
            {
                IlrSEQStoreForeach foreachNode = (IlrSEQStoreForeach)(IlrSEQTree)first;
                IlrSEQStoreForeach foreachNode2 = (IlrSEQStoreForeach)(IlrSEQTree)second;
                // GetType().Equals compares exact runtime classes, so a subclass instance never
                // matches its base class here, even when the indexes agree.
                return foreachNode.GetIndex() == foreachNode2.GetIndex() && ((object)foreachNode.GetType()).Equals(foreachNode2.GetType());
            }
            return false;
        }
    }
}
