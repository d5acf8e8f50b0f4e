/*
 * Describes a constructor call applied to an object expression, with its arguments held by the
 * inherited call list. The node's own type is the void type obtained through the constructor's
 * reflect object, so it never reports the constructed class as its value type.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITConstructExpr : SolbevanJITCallExpr, SolbevanJITObjectExpr
    {
        /// <summary>
        /// The object the constructor is applied to; it stays null until it is set.
        /// </summary>
        private SolbevanJITExpr obj0;

        private SolbevanJITConstructor constructor;

        /// <summary>
        /// Both parts start null, so the constructor must be set before GetType is called.
        /// </summary>
        public SolbevanJITConstructExpr()
        {
            this.obj0 = null;
            this.constructor = null;
        }

        public SolbevanJITConstructExpr(SolbevanJITExpr obj0, SolbevanJITConstructor constructor)
        {
            this.obj0 = obj0;
            this.constructor = constructor;
        }

        /// <summary>
        /// With no constructor set, this dereferences null and throws.
        /// </summary>
        public sealed override SolbevanJITType GetType()
        {
            SolbevanJITReflect reflect = constructor.GetReflect();
            return reflect.GetVoidType();
        }

        public SolbevanJITExpr GetObject()
        {
            return obj0;
        }

        public void SetObject(SolbevanJITExpr obj0)
        {
            this.obj0 = obj0;
        }

        public SolbevanJITConstructor GetConstructor()
        {
            return constructor;
        }

        public void SetConstructor(SolbevanJITConstructor constructor)
        {
            this.constructor = constructor;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
