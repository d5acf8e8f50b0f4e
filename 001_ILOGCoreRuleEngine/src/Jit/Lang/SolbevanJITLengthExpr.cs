namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// Representation of length expressions in the intermediate
    /// language. <code>SolbevanJITLengthExpr</code> expression
    /// represent the length of an array. An optional "first dimension"
    /// argument is used in Java but not in .Net.
    /// </summary>
    public class SolbevanJITLengthExpr : SolbevanJITArrayExpr
    {

        /// <summary>
        /// Dimension expression.
        /// </summary>
        private SolbevanJITExpr dimension;


        /// <summary>
        /// Constructs an uninitialized <code>SolbevanJITLengthExpr</code> expression.
        /// </summary>
        public SolbevanJITLengthExpr()
            : base()
        {
            this.dimension = null;
        }

        /// <summary>
        /// Constructs a <code>SolbevanJITLengthExpr</code> expression with an sub expression.
        /// </summary>
        /// <param name="array">An array expression.</param>
        public SolbevanJITLengthExpr(SolbevanJITExpr array)
            : this(array, null)
        {
        }


        /// <summary>
        /// Constructs a <code>SolbevanJITLengthExpr</code> expression with a 
        /// <code>SolbevanJITExpr</code> expression. 
        /// </summary>
        /// <param name="array">An array expression.</param>
        /// <param name="dimension">The dimension expression.</param>
        public SolbevanJITLengthExpr(SolbevanJITExpr array, SolbevanJITExpr dimension)
            : base(array)
        {
            this.dimension = dimension;
        }


        /// <summary>
        /// Returns <code>true</code> if this type has a dimension.
        /// </summary>
        /// <returns><code>true</code> if this type has a dimension.</returns>
        /// <seealso cref="SetDimension"/>
        /// <seealso cref="GetDimension"/>
        public bool HasDimension()
        {
            // A null dimension is the only state that counts as none.
            return !(this.dimension == null);
        }

        /// <summary>
        /// Returns the dimension or <code>null</code> if this type
        /// has no dimension.
        /// </summary>
        /// <returns>The dimension or <code>null</code></returns>
        public SolbevanJITExpr GetDimension()
        {
            return this.dimension;
        }

        /// <summary>
        /// Sets or clears the dimension.
        /// </summary>
        /// <param name="dimension">
        /// A <code>SolbevanJITExpr</code> expression or <code>null</code>.
        /// </param>
        public void SetDimension(SolbevanJITExpr dimension)
        {
            this.dimension = dimension;
        }

        /// <summary>
        /// Returns an expression type.
        /// </summary>
        /// <returns>A type.</returns>
        public sealed override SolbevanJITType GetType()
        {
            SolbevanJITExpr array = this.GetArray();
            // The reflect is taken from the array type, so the array expression needs a type.
            SolbevanJITType t = array.GetType();
            SolbevanJITReflect reflect = t.GetReflect();
            // Always int, whether or not a dimension is set.
            return reflect.GetIntType();
        }

        /// <seealso cref="SolbevanJITExpr.Accept"/>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
