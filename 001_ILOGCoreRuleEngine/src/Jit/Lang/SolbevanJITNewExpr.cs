namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// Representation of new object expressions in the intermediate
    /// language. <code>SolbevanJITNewExpr</code> expressions create
    /// new objects.
    /// </summary>
    public class SolbevanJITNewExpr : SolbevanJITCallExpr
    {
        /// <summary>
        /// The constructor to be called.
        /// </summary>
        private SolbevanJITConstructor constructor;


        /// <summary>
        /// Constructs an uninitialized <code>SolbevanJITNewExpr</code> expression.
        /// </summary>
        public SolbevanJITNewExpr()
            : base()
        {
            this.constructor = null;
        }

        /// <summary>
        /// Constructs a <code>SolbevanJITNewExpr</code> with a constructor.
        /// </summary>
        /// <param name="constructor">The constructor to be called.</param>
        public SolbevanJITNewExpr(SolbevanJITConstructor constructor)
            : base()
        {
            this.constructor = constructor;
        }


        /// <summary>
        /// Computes the type of the new object expression.
        /// </summary>
        /// <returns>The type.</returns>
        public sealed override SolbevanJITType GetType()
        {
            return this.constructor.GetDeclaringType();
        }

        /// <summary>
        /// Getter for the constructor.
        /// </summary>
        /// <returns>The constructor.</returns>
        public SolbevanJITConstructor GetConstructor()
        {
            return this.constructor;
        }

        /// <summary>
        /// Setter for the constructor.
        /// </summary>
        /// <param name="constructor">The new constructor.</param>
        public void SetConstructor(SolbevanJITConstructor constructor)
        {
            this.constructor = constructor;
        }

        /// <seealso cref="SolbevanJITExpr.Accept"/>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
