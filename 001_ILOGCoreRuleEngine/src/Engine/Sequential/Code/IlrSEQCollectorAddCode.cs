/*
 * Sequential code that adds a local's value to the current collector. It keeps the tuple index and
 * next-code link in its base classes and holds only the IlrSEQLocal itself.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
//--------------------------------------------------------------------------
// Class   : IlrSEQCollectorAddCode
// Purpose : Adds the local value to the current collector.
//--------------------------------------------------------------------------
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQCollectorAddCode : IlrSEQTupleCode
    {
        /// <summary>
        /// Refers to another code in the sequence, which is why the writer prints it as a listing
        /// position.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQLocal local;

        /// <summary>
        /// Leaves the index at -1 and both the local and the next code null until they are set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCollectorAddCode() : this(-1, null, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCollectorAddCode(int index, IlrSEQLocal local_0) : this(index, local_0, null)
        {
        }

        /// <summary>
        /// The index and next code go to the base class; only the local is stored here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCollectorAddCode(int index, IlrSEQLocal local_0, IlrSEQCode nextCode) : base(index, nextCode)
        {
            local = local_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQLocal GetLocal()
        {
            return local;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetLocal(IlrSEQLocal local_0)
        {
            local = local_0;
        }

        /// <summary>
        /// Sealed, so every subclass dispatches to the collector-add Visit overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
