/*
 * Represents converting an argument expression to a target type. The node reports the target type,
 * not the argument's type, and both parts can be given at construction or set later.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITCastExpr : SolbevanJITExpr
    {
        private SolbevanJITExpr argument;
        private SolbevanJITType type;

        /// <summary>
        /// Both parts start null, so they must be set before GetType or a visitor relies on them.
        /// </summary>
        public SolbevanJITCastExpr()
        {
            argument = null;
            type = null;
        }

        public SolbevanJITCastExpr(SolbevanJITExpr argument, SolbevanJITType type)
        {
            this.argument = argument;
            this.type = type;
        }

        public SolbevanJITExpr GetArgument()
        {
            return argument;
        }

        public void SetArgument(SolbevanJITExpr argument)
        {
            this.argument = argument;
        }

        /// <summary>
        /// Returns the cast's target type as held here, so an unset target yields null.
        /// </summary>
        public sealed override SolbevanJITType GetType()
        {
            return type;
        }

        public void SetType(SolbevanJITType type)
        {
            this.type = type;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
