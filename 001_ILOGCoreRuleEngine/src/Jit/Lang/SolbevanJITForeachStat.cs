/*
 * Holds a foreach loop as a tree node (the loop local, the expression yielding the collection, and
 * the body), set either all at once through the three-argument constructor or one by one through
 * setters, with the parameterless constructor leaving all three null.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;

namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITForeachStat : SolbevanJITLoopStat
    {

        private SolbevanJITLocal local;

        private SolbevanJITExpr collection;

        private SolbevanJITStat body;


        public SolbevanJITForeachStat()
        {
            this.local = null;
            this.collection = null;
            this.body = null;
        }

        public SolbevanJITForeachStat(SolbevanJITLocal local, SolbevanJITExpr collection, SolbevanJITStat body)
        {
            this.local = local;
            this.collection = collection;
            this.body = body;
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
        public SolbevanJITExpr GetCollection()
        {
            return this.collection;
        }

        public void SetCollection(SolbevanJITExpr collection)
        {
            this.collection = collection;
        }

        /// <returns>SolbevanJITStat</returns>
        public sealed override SolbevanJITStat GetBody()
        {
            return this.body;
        }

        public sealed override void SetBody(SolbevanJITStat body)
        {
            this.body = body;
        }

        /// <summary>
        /// Overload resolution picks the statement visitor's Visit for this node type; the visitor
        /// then reads the parts through GetLocal, GetCollection and GetBody.
        /// </summary>
        public sealed override void Accept(SolbevanJITStatVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
