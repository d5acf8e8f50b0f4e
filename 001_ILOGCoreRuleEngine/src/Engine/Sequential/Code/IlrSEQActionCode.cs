/*
 * Holds one statement as a node of sequential code, chained to a following node through the base
 * constructor, and dispatches visitors to the overload for this class. The shorter constructors
 * delegate down to the full one, so an omitted statement or next node ends up null. The statement
 * can be swapped later through the setter, which stores the reference without any check.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Sequential.Tree;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQActionCode : IlrSEQCode
    {

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQActionCode()
            : this(null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQActionCode(IlrSEQStatement statement_0)
            : this(statement_0, null)
        {
        }

        /// <summary>
        /// Passes nextCode to the base before the statement is stored; either argument may be null,
        /// and the parameterless and one-argument constructors rely on that by forwarding null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQActionCode(IlrSEQStatement statement_0, IlrSEQCode nextCode)
            : base(nextCode)
        {
            this.statement = statement_0;
        }

        /// <summary> Returns the statement.</summary>
        /// <returns> the statement.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQStatement GetStatement()
        {
            return this.statement;
        }

        /// <summary> Sets the statement.</summary>
        /// <param name="">
        /// statement the statement to set.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetStatement(IlrSEQStatement statement_0)
        {
            this.statement = statement_0;
        }

        /// <summary>  - non-Javadoc
        /// </summary>
        /// <seealso cref="ILOG.CoreRuleEngine.Engine.Sequential.Code.IlrSEQCode.accept(ILOG.CoreRuleEngine.Engine.Sequential.Code.IlrSEQCodeVisitor) ">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            // Because this is statically typed as IlrSEQActionCode, overload resolution binds the
            // visitor's Visit overload for this class at compile time, and sealing keeps
            // subclasses from redirecting that dispatch.
            visitor.Visit(this);
        }

        /// <summary>Statement of the action. </summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQStatement statement = null;
    }
}
