/*
 * Carries one integer size in a code node, hands the following node to the base constructor, and
 * lets Accept call the visitor's overload for this type. The parameterless constructor supplies
 * -1. The other constructors chain down to the two-argument one, which is the only one that
 * assigns the field.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQPushSearch : IlrSEQCode
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int size;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushSearch()
            : this(-1)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushSearch(int size_0)
            : this(size_0, (IlrSEQCode)null)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushSearch(int size_0, IlrSEQCode nextCode)
            : base(nextCode)
        {
            size = size_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetSize()
        {
            return size;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetSize(int size_0)
        {
            size = size_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
