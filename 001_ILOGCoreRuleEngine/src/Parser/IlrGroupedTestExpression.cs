using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
    /// <summary>
    /// A parser representation of a grouped test expression.
    /// </summary>
    /// <remarks>
    /// This class is used to represent a parenthesized test expression.
    /// </remarks>
    /// <example>
    /// Given the following rule:
    /// <code>
    /// [When]
    ///    if(employee.age &gt;= 18 || employee.age &lt;= 65) [Then]
    ///    output(employee.age+" is valid");
    /// </code>
    /// The test is represented by an
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrIfExpression" />; its
    /// test expression is a
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrOrExpression" />. This last
    /// element is made of two instances of
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrBinaryTestExpression" />.
    /// </example>
    /// 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrGroupedTestExpression : IlrTestExpression {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token opar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token cpar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTestExpression test;


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrGroupedTestExpression(Token opar_0,
                                    Token cpar_1,
                                    IlrTestExpression test_2) {
            opar = opar_0;
            cpar = cpar_1;
            test = test_2;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void Simplify(IlrAndExpression expr) {
            test.Simplify(expr);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void Simplify(IlrOrExpression expr) {
            test.Simplify(expr);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SimplifyNot(IlrAndExpression expr) {
            test.SimplifyNot(expr);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SimplifyNot(IlrOrExpression expr) {
            test.SimplifyNot(expr);
        }

        // BEGIN NotIRL

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrTest Explore(IlrRuleExplorer explorer) {
            return test.Explore(explorer);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken() {
            return opar;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken() {
            return cpar;
        }

        /// <summary>
        /// A missing inner test reports no error here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool HasError() {
            return test != null && test.HasError();
        }


        // END NotIRL

    }
}
