/*
 * Keeps an ordered, mutable list of statements for a block, and defines the execute statement as
 * such a block that dispatches to the explorer's execute-statement overload.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System.Linq;
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections;

    public abstract class IlrStatementBlock : IlrBaseStatement
    {
        private System.Collections.IList statements;

        internal IlrStatementBlock()
        {
            statements = new System.Collections.ArrayList(5);
        }

        /// <summary>
        /// A null array leaves the block empty; otherwise the given statements are added in array
        /// order.
        /// </summary>
        protected internal IlrStatementBlock(IlrStatement[] statements)
        {
            this.statements = new System.Collections.ArrayList(5);
            if (statements != null)
            {
                ILOG.J2CsMapping.Collections.Collections.AddAll(ILOG.J2CsMapping.Collections.Arrays.AsList(statements), this.statements);
            }
        }

        public void AddStatement(IlrStatement statement)
        {
            ILOG.J2CsMapping.Collections.Collections.Add(statements, statement);
        }

        public void RemoveStatement(IlrStatement statement)
        {
            ILOG.J2CsMapping.Collections.Collections.Remove(statements, statement);
        }

        public int GetStatementCount()
        {
            return statements.Count;
        }

        /// <summary>
        /// Returns an array sized to the current count, filled from the list in insertion order.
        /// </summary>
        public IlrStatement[] GetStatements()
        {
            return (IlrStatement[])ILOG.J2CsMapping.Collections.Collections.ToArray(statements, new IlrStatement[statements.Count]);
        }

        /// <summary>
        /// Wraps the list's enumerator, so the list should not be changed while the iterator is in
        /// use.
        /// </summary>
        public IIterator EnumerateStatements()
        {
            return new IteratorAdapter(statements.GetEnumerator());
        }
    }

    public sealed class IlrExecuteStatement : IlrStatementBlock
    {
        /// <summary>
        /// Passes null, so a block created this way starts empty.
        /// </summary>
        public IlrExecuteStatement() : base(null)
        {
        }

        public IlrExecuteStatement(IlrStatement[] statements) : base(statements)
        {
        }

        public override object ExploreStatement(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
    }
}
