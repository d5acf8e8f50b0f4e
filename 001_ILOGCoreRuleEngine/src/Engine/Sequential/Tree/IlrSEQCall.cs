/*
 * A tree node that refers to a subroutine; Accept only calls the visitor's Visit for this node, so
 * the visitor decides whether to walk the subroutine's body.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{// Begin class IlrSEQCall
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class IlrSEQCall : IlrSEQTree
    {
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private IlrSEQSubRoutine subRoutine;

	/// <summary>
	/// Starts with no subroutine; SetSubRoutine can attach one later.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQCall():this(null) {}
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQCall(IlrSEQSubRoutine subRoutine):base()
        {
            this.subRoutine = subRoutine;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQSubRoutine GetSubRoutine()
        {
            return this.subRoutine;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetSubRoutine(IlrSEQSubRoutine subRoutine)
        {
            this.subRoutine = subRoutine;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        sealed public override void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }// End class IlrSEQCall
}
