namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// Representation of local declaration expressions in the intermediate
    /// language. <code>SolbevanJITExpr</code> declaration expressions
    /// declares a local. A <code>SolbevanJITLocalStat</code> statement does the same.
    /// </summary>
    public class SolbevanJITLetExpr : SolbevanJITBlockExpr
    {

        /// <summary>
        /// The local value.
        /// </summary>
        private SolbevanJITLocal local;

        /// <summary>
        /// The assigned value expression.
        /// </summary>
        private SolbevanJITExpr value;


        /// <summary>
        /// Builds an uninitialized declaration expression.
        /// </summary>
        public SolbevanJITLetExpr()
            : base()
        {
            // Both parts stay null until set, and GetType throws until a local is set.
            this.local = null;
            this.value = null;
        }

        /// <summary>
        /// Builds a bounded declaration expression.
        /// </summary>
        /// <param name="local">The local value.</param>
        /// <param name="value">The initial value expression.</param>
        public SolbevanJITLetExpr(SolbevanJITLocal local, SolbevanJITExpr value)
            : base()
        {
            this.local = local;
            this.value = value;
        }


        /// <summary>
        /// Computes a type.
        /// </summary>
        /// <returns>A type or <code>null</code> if the type is undefined.</returns>
        public sealed override SolbevanJITType GetType()
        {
            return this.local.GetType();
        }

        /// <summary>
        /// Getter for the local expression.
        /// </summary>
        /// <returns>The local.</returns>
        public SolbevanJITLocal GetLocal()
        {
            return this.local;
        }

        /// <summary>
        /// Setter for the local expression.
        /// </summary>
        /// <param name="local">The new local.</param>
        public void SetLocal(SolbevanJITLocal local)
        {
            this.local = local;
        }

        /// <summary>
        /// Getter for the value expression.
        /// </summary>
        /// <returns>The value expression.</returns>
        public SolbevanJITExpr GetValue()
        {
            return this.value;
        }

        /// <summary>
        /// Setter for the value expression.
        /// </summary>
        /// <param name="value">The new value expression.</param>
        public void SetValue(SolbevanJITExpr value)
        {
            this.value = value;
        }

        /// <seealso cref="SolbevanJITExpr.Accept"/>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
