/*
 * Parses a timeof expression over an event expression and yields an IlrEventTimeValue wrapping
 * that event's value. Its source span runs from the timeof keyword to the closing token; the
 * opening token passed to the constructor is not kept.
 */
using System.ComponentModel;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrTimeofExpression:IlrExpression {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token timeof;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token close;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression evt0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTimeofExpression(Token timeof_0, Token open, IlrExpression evt0, Token close_1) {
            timeof = timeof_0;
            this.evt0 = evt0;
            close = close_1;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetBeginToken() {
            return timeof;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetEndToken() {
            return close;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrValue GetValue(IlrRuleExplorer explorer) {
            IlrValue value0 = evt0.GetValue(explorer);
            // If the event fails to evaluate, its errors are copied onto this expression and null
            // is returned instead of a wrapped value.
            if (value0 == null) {
                AddErrors(evt0);
                return null;
            }
            return new IlrEventTimeValue(value0);
        }
    }
}
