/*
 * Holds the parts of a classic for loop as a tree node: declared locals, initializer expressions,
 * an optional test, iterator expressions and a body. The three lists are created once in the
 * constructor and never replaced, so the count and indexed getters work at any time, while the
 * test and body start as null until set. Accept hands the node to the statement visitor's overload
 * for this type, and the visitor reads the parts back through the getters in whatever order it
 * emits them.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;

namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITForStat : SolbevanJITLoopStat
    {

        /// <summary>
        /// List[SolbevanJITLocalStat]
        /// </summary>
        private IList<SolbevanJITLocalStat> locals;

        /// <summary>
        /// List[SolbevanJITExpr]
        /// </summary>
        private IList<SolbevanJITExpr> initializers;

        /// <summary>
        /// Loop condition; it stays null after construction until SetTest is called, so readers
        /// must allow for a missing test.
        /// </summary>
        private SolbevanJITExpr test;

        /// <summary>
        /// List[SolbevanJITExpr]
        /// </summary>
        private IList<SolbevanJITExpr> iterators;

        /// <summary>
        /// Loop body, null until SetBody; its accessors are sealed overrides of the loop base, so
        /// subclasses cannot change how the body is stored.
        /// </summary>
        private SolbevanJITStat body;


        public SolbevanJITForStat()
        {
            this.locals = new List<SolbevanJITLocalStat>();
            this.initializers = new List<SolbevanJITExpr>();
            this.test = null;
            this.iterators = new List<SolbevanJITExpr>();
            this.body = null;
        }

        /// <returns>int</returns>
        public int GetLocalCount()
        {
            return this.locals.Count;
        }

        /// <returns>SolbevanJITLocalStat</returns>
        public SolbevanJITLocalStat GetLocalAt(int index)
        {
            // Valid indexes run from 0 to GetLocalCount() - 1; outside that range the List indexer
            // throws ArgumentOutOfRangeException.
            return (SolbevanJITLocalStat)this.locals[index];
        }

        public void AddLocal(SolbevanJITLocalStat local)
        {
            // Null and duplicate entries are accepted as given; nothing here checks them.
            this.locals.Add((SolbevanJITLocalStat)local);
        }

        public void ClearLocals()
        {
            ILOG.J2CsMapping.Collections.Generics.Collections.Clear(this.locals);
        }

        /// <returns>int</returns>
        public int GetInitializerCount()
        {
            return this.initializers.Count;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetInitializerAt(int index)
        {
            return (SolbevanJITExpr)this.initializers[index];
        }

        public void AddInitializer(SolbevanJITExpr initializer)
        {
            this.initializers.Add((SolbevanJITExpr)initializer);
        }

        public void ClearInitializers()
        {
            ILOG.J2CsMapping.Collections.Generics.Collections.Clear(this.initializers);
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

        /// <returns>int</returns>
        public int GetIteratorCount()
        {
            return this.iterators.Count;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetIteratorAt(int index)
        {
            // Same 0-based bounds as GetLocalAt, enforced by the List indexer.
            return (SolbevanJITExpr)this.iterators[index];
        }

        public void AddIterator(SolbevanJITExpr iterator)
        {
            this.iterators.Add((SolbevanJITExpr)iterator);
        }

        public void ClearIterators()
        {
            ILOG.J2CsMapping.Collections.Generics.Collections.Clear(this.iterators);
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

        public sealed override void Accept(SolbevanJITStatVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
