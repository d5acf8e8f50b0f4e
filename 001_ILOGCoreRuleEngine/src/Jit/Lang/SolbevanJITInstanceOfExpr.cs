/*
 * Holds a type test of an argument expression against a type, and its own type is always the
 * boolean type, obtained from the reflect object of the tested type.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITInstanceOfExpr : SolbevanJITExpr
    {

        private SolbevanJITExpr argument;

        private SolbevanJITType testType;


        public SolbevanJITInstanceOfExpr()
        {
            this.argument = null;
            this.testType = null;
        }

        public SolbevanJITInstanceOfExpr(SolbevanJITExpr argument, SolbevanJITType testType)
        {
            this.argument = argument;
            this.testType = testType;
        }

        /// <returns>SolbevanJITType</returns>
        public sealed override SolbevanJITType GetType()
        {
            // testType must be set before GetType, since its reflect object supplies the boolean
            // type; the argument is not consulted.
            SolbevanJITReflect reflect = testType.GetReflect();
            return reflect.GetBooleanType();
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetArgument()
        {
            return this.argument;
        }

        public void SetArgument(SolbevanJITExpr argument)
        {
            this.argument = argument;
        }

        /// <returns>SolbevanJITType</returns>
        public SolbevanJITType GetTestType()
        {
            return this.testType;
        }

        public void SetTestType(SolbevanJITType testType)
        {
            this.testType = testType;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
