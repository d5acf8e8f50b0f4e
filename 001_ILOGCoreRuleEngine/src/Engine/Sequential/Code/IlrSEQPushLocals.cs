/*
 * A node that owns a growable list of IlrSEQLocal nodes and chains to its successor. The list is
 * created by the constructor that every other constructor chains to, so it is never null, and
 * locals are added with AddLocal and read back by position with GetLocal and GetLocalCount.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQPushLocals : IlrSEQCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushLocals() : this((IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPushLocals(IlrSEQCode nextCode) : base(nextCode)
        {
            locals = new ArrayList();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList locals;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetLocalCount()
        {
            return locals.Count;
        }

        /// <summary>
        /// The cast holds because AddLocal accepts only IlrSEQLocal, and an index outside 0 to
        /// GetLocalCount() - 1 makes the ArrayList indexer throw ArgumentOutOfRangeException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQLocal GetLocal(int index)
        {
            return (IlrSEQLocal
                ) locals[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddLocal(IlrSEQLocal local)
        {
            Collections.Add(locals, local);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
