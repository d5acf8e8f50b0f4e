/*
 * Holds the parsed pieces of a time interval: lower and upper bound expressions plus the brace
 * tokens around them. The constructor does no checking and stores the values exactly as passed.
 */
using System.ComponentModel;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTimeInterval
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression lowerBound;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression upperBound;

        /// <summary>
        /// Together with closeBrace, marks where the interval sits in the source.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token openBrace;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token closeBrace;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTimeInterval(IlrExpression lowerBound_0, IlrExpression upperBound_1, 
        Token obrace, Token cbrace)
        {
            lowerBound = lowerBound_0;
            upperBound = upperBound_1;
            openBrace = obrace;
            closeBrace = cbrace;
        }
    }
}
