using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser {
    /// <summary>
    /// A parser representation of a grouped expression.
    /// </summary>
    /// <remarks>
    /// This class is used to represent an parenthesized expression.
    /// </remarks>
    /// <example>
    /// Given the following rule:
    /// <code>
    /// [When]
    ///    if(!(employee.age >= 65 || greaterThan(weight, 110)) == true )
    /// [Then]
    ///    candidate.employee = employee;
    /// </code>
    /// The test is represented by an
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrIfExpression" />; its test
    /// expression is an
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrFunctionCallExpression" />
    /// </example>
    /// 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrGroupedExpression : IlrExpression {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token opar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token cpar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExpression expr;

        /// <summary>
        /// Constructs a grouped expression.
        /// </summary>
        /// <param name="opar_0">The token representing the opening parenthesis.
        /// </param>
        /// <param name="cpar_1">The token representing the closing parenthesis.
        /// </param>
        /// <param name="expr_2">The expression up to which we want to add
        /// parentheses.</param>
        /// 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrGroupedExpression(Token opar_0, Token cpar_1,
                                    IlrExpression expr_2) {
            opar = opar_0; cpar = cpar_1; expr = expr_2;
        }

        // BEGIN NotIRL

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken() {
            return opar;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken() {
            return cpar;
        }

        /// <summary>
        /// The parentheses add no semantics: the inner value is returned unchanged. The inner
        /// errors are copied only when it fails.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrValue GetValue(IlrRuleExplorer explorer) {
            IlrValue exp = expr.GetValue(explorer);
            if(exp == null) {
                AddErrors(expr);
            }
            return exp;
        }

        // END NotIRL
    }
}
