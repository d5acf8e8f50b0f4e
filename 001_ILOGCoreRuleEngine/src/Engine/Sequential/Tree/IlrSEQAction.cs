/*
 * A tree node that carries one statement and has no children; Accept dispatches to the visitor's
 * Visit overload for this type.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{// Begin class IlrSEQAction
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class IlrSEQAction : IlrSEQTree
    {
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private IlrSEQStatement statement;

	/// <summary>
	/// Creates an action with no statement; SetStatement can fill it later.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQAction():this(null) {}
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQAction(IlrSEQStatement statement):base()
        {
            this.statement = statement;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQStatement GetStatement()
        {
            return this.statement;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetStatement(IlrSEQStatement statement)
        {
            this.statement = statement;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        sealed public override void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }// End class IlrSEQAction
}
