/*
 * Holds a method call: an optional target object expression, the method, and an isSuper flag. The
 * three shorter constructors all chain to the full one, filling a missing object with null and the
 * flag with false. Its type is the method's return type, read on each GetType call.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITInvokeExpr : SolbevanJITCallExpr,SolbevanJITObjectExpr
    {

        private SolbevanJITExpr obj0;

        private SolbevanJITMethod method;

        /// <summary>
        /// False unless set by the full constructor or by SetSuper.
        /// </summary>
        private bool isSuper;

        public SolbevanJITInvokeExpr()
            : this( null, null, false)
        {
        }

        /// <summary>
        /// The target object is left null.
        /// </summary>
        public SolbevanJITInvokeExpr(SolbevanJITMethod method)
            : this(null, method, false)
        {
        }

        public SolbevanJITInvokeExpr(SolbevanJITExpr obj0, SolbevanJITMethod method)
            : this( obj0, method, false)
        {
        }

        public SolbevanJITInvokeExpr(SolbevanJITExpr obj0, SolbevanJITMethod method, bool isSuper)
        {
            this.obj0 = obj0;
            this.method = method;
            this.isSuper = isSuper;
        }

        /// <returns>SolbevanJITType</returns>
        public sealed override SolbevanJITType GetType()
        {
            // The method must be set first; the call's arguments from the base class are not read
            // when computing the type.
            return this.method.GetReturnType();
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetObject()
        {
            return this.obj0;
        }

        public void SetObject(SolbevanJITExpr obj0)
        {
            this.obj0 = obj0;
        }

        /// <returns>SolbevanJITMethod</returns>
        public SolbevanJITMethod GetMethod()
        {
            return this.method;
        }

        public void SetMethod(SolbevanJITMethod method)
        {
            this.method = method;
        }

        /// <returns>bool</returns>
        public bool IsSuper()
        {
            return this.isSuper;
        }

        public void SetSuper(bool on)
        {
            this.isSuper = on;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
