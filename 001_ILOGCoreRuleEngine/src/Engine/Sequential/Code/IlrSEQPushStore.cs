/*
 * Pairs an integer index with a reflected class in a code node. The class and the following node
 * go to the base type-code constructor, while the index is kept here. Constructors chain down to
 * the three-argument one, and SetIndex lets the index change after construction.
 */
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQPushStore : IlrSEQTypeCode
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int index;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushStore()
            : this(-1, (IlrReflectClass)null)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushStore(int index_0, IlrReflectClass type)
            : this(index_0, type, (IlrSEQCode)null)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushStore(int index_0, IlrReflectClass type, IlrSEQCode nextCode)
            : base(type, nextCode)
        {
            index = index_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetIndex()
        {
            return index;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetIndex(int index_0)
        {
            index = index_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
