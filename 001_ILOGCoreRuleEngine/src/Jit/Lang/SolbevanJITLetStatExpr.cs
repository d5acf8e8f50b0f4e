
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// Representation of a letstat with expression local in the intermediate
    /// language, SolbevanJITLetStatExpr.
    /// </summary>
    public class SolbevanJITLetStatExpr : SolbevanJITExpr
    {

        /// <summary>
        /// The variable to be defined. 
        /// </summary>
        private SolbevanJITLocal local;

        /// <summary>
        /// The value to be assigned to the variable.
        /// </summary>
        private SolbevanJITExpr value;

        /// <summary>
        /// The expression body.
        /// </summary>
        private SolbevanJITStat body;


        /// <summary>
        /// Builds an uninitialized let expression.
        /// </summary>
        public SolbevanJITLetStatExpr()
            : base()
        {
            this.local = null;
            this.value = null;
            this.body = null;
        }

        /// <summary>
        /// Builds a let expression with a local, a value and no body.
        /// </summary>
        /// <param name="local">The local to be assigned.</param>
        /// <param name="value">The expression to be assigned.</param>
        public SolbevanJITLetStatExpr(SolbevanJITLocal local, SolbevanJITExpr value)
            : base()
        {
            this.local = local;
            this.value = value;
            // The body stays null, so a visitor must allow a let with no body.
            this.body = null;
        }

        /// <summary>
        /// Builds a let expression with a local, a value and a body.
        /// </summary>
        /// <param name="local">The local to be assigned.</param>
        /// <param name="value">The expression to be assigned.</param>
        /// <param name="body">The main expression.</param>
        public SolbevanJITLetStatExpr(SolbevanJITLocal local, SolbevanJITExpr value, SolbevanJITStat body)
            : base()
        {
            this.local = local;
            this.value = value;
            this.body = body;
        }


        /// <summary>
        /// Gets the type of this expression. 
        /// </summary>
        /// <returns>Type of this expression.</returns>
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

        /// <summary>
        /// Getter for the body expression.
        /// </summary>
        /// <returns>The body expression.</returns>
        public SolbevanJITStat GetBody()
        {
            return this.body;
        }

        /// <summary>
        /// Setter for the body expression.
        /// </summary>
        /// <param name="body">The new body expression.</param>
        public void SetBody(SolbevanJITStat body)
        {
            this.body = body;
        }

        /// <seealso cref="SolbevanJITExpr.Accept"/>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
