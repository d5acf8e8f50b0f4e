/*
 * Holds an array-creation node built on the block expression base, adding only the array type,
 * which GetType returns as is, so it stays null until set through the constructor or SetArrayType.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITNewFilledArrayExpr : SolbevanJITBlockExpr
    {
        private SolbevanJITType arrayType;

        public SolbevanJITNewFilledArrayExpr()
            : base()
        {
            this.arrayType = null;
        }

        public SolbevanJITNewFilledArrayExpr(SolbevanJITType arrayType)
            : base()
        {
            this.arrayType = arrayType;
        }

        /// <returns>SolbevanJITType</returns>
        public sealed override SolbevanJITType GetType()
        {
            return this.arrayType;
        }

        /// <returns>SolbevanJITType</returns>
        public SolbevanJITType GetArrayType()
        {
            return this.arrayType;
        }

        public void SetArrayType(SolbevanJITType arrayType)
        {
            this.arrayType = arrayType;
        }

        /// <seealso cref="SolbevanJITExpr.Accept(SolbevanJITExprVisitor)"/>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            // Overload resolution picks the expression visitor's Visit for this node type.
            visitor.Visit(this);
        }

    }
}
