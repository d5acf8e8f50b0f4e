/*
 * Wraps a literal token with its constant value. GetValue returns the stored value, except that a
 * double literal written without a d or D suffix is narrowed to float precision, unless the
 * parser's boolean property 2 is set.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrConstantExpression : IlrExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token token;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrConstantValue value_ren;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrConstantExpression(Token token, IlrConstantValue value)
        {
            this.token = token;
            this.value_ren = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal Token GetBeginToken()
        {
            return token;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal Token GetEndToken()
        {
            return token;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrValue GetValue(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrReflect reflect = parser.GetReflect();
            if (value_ren.GetReflectType() != reflect.DoubleType())
                return value_ren;
            // A constant without a token has no suffix to inspect, so it keeps its double value.
            if (token == null)
                return value_ren;
            String val = token.image;
            int length = val.Length;
            char lastChar = val[length - 1];
            // ToLower makes the suffix check case-insensitive, so 2.5d and 2.5D both stay double.
            if (Char.ToLower(lastChar) == 'd')
                return value_ren;
            bool v2Option = parser.GetBooleanProperty(2, false);
            if (v2Option)
                return value_ren;
            // (float) value, rounded at 7 digits.
            float floatVal = Convert.ToSingle(value_ren.GetValue());
            return new IlrConstantValue(reflect, floatVal);
        }
    }
}
