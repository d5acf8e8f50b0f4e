/*
 * Models a modify action on one rule-engine value. It holds the target value and a flushing flag,
 * and the statement list it edits is kept by the base action class. Callers build it with or
 * without statements, then add or remove statements and read them back as an array or an iterator.
 * ExploreStatement hands the action to a factory explorer visitor.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Engine;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrModifyAction : IlrAction 
    {
        /// <summary>
        /// Passes a null statement array to the base constructor, so no statements are supplied at
        /// construction.
        /// </summary>
        public IlrModifyAction(IlrValue obj0)
            : base((IlrStatement[])null)
        {
            this.value_ren = obj0;
        }

        public IlrModifyAction(IlrValue obj0, IlrStatement[] statements)
            : base(statements)
        {
            this.value_ren = obj0;
        }

        public IlrValue GetObject()
        {
            return value_ren;
        }

        /// <summary>
        /// The flag is only stored here, and nothing in this class reads it except IsFlushing.
        /// </summary>
        public void SetFlushing(bool flag)
        {
            this.flag = flag;
        }

        public bool IsFlushing()
        {
            return flag;
        }

        public void AddStatement(IlrStatement statement)
        {
            Collections.Add(statements, statement);
        }

        public void RemoveStatement(IlrStatement statement)
        {
            Collections.Remove(statements, statement);
        }

        public int GetStatementCount()
        {
            return statements.Count;
        }

        public IlrStatement[] GetStatements()
        {
            return GetStatementsAsArray();
        }

        public IIterator EnumerateStatements()
        {
            return new IteratorAdapter(statements.GetEnumerator());
        }

        /// <summary>
        /// Double dispatch: the explorer overload is picked from this static type, so each
        /// statement kind reaches its own handler.
        /// </summary>
        public override object ExploreStatement(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
    }
}
