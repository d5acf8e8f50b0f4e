using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// A wildcard type argument of a generic type: "?", "? extends Type" (upper bound) or
    /// "? super Type" (lower bound).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrWildcardExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token qmark;

        /// <summary>True for "extends", false for "super".</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool upperBound;

        /// <summary>The bound, or null for "?".</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTypeExpression bound;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrWildcardExpression(Token qmark, bool upperBound, IlrTypeExpression bound)
        {
            this.qmark = qmark;
            this.upperBound = upperBound;
            this.bound = bound;
        }

        /// <summary>The wildcard type, or null when its bound cannot be resolved.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrType GetType(IlrRulesetParser parser)
        {
            IlrWildcardType type = parser.reflect.GetModelFactory().CreateWildcardType();
            if (bound == null)
                return type;
            IlrType boundType = bound.GetClass(parser);
            if (boundType == null)
                return null;
            if (upperBound)
                type.SetUpperBounds(new IlrType[] { boundType });
            else
                type.SetLowerBounds(new IlrType[] { boundType });
            return type;
        }
    }
}
