/*
 * Builds an occursin test that checks an event value against a time interval whose bounds are both
 * optional. Explore evaluates the event first and stops with null if that fails; a value that is
 * not an event is reported at the keyword, but exploration goes on. Each bound present in the
 * interval is evaluated and reports its own errors, while an absent bound becomes the factory's
 * NULL value. The result is an IlrOccursinTest over the event and both bounds, spanning from the
 * event's first token to the interval's closing brace.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Reflect;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using Debug = System.Diagnostics.Debug;
namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrUnaryTemporalTestExpression : IlrTemporalTestExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression evt0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTimeInterval interval;

        /// <summary>
        /// The <code>occursin</code> keyword.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token keyword;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrUnaryTemporalTestExpression(IlrExpression evt0, IlrTimeInterval interval, Token keyword)
        {
            this.evt0 = evt0;
            this.interval = interval;
            this.keyword = keyword;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetBeginToken()
        {
            return evt0.GetBeginToken();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return interval.closeBrace;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrTest Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrReflect reflect = parser.reflect;
            IlrValue event0 = evt0.GetValue(explorer);
            if (event0 == null)
            {
                evt0.InsertErrors(parser);
                return null;
            }
            // This error does not return, so if both bounds succeed an IlrOccursinTest is still
            // returned while the reporter holds the Typing.41 error.
            if (event0.IsEvent() == false)
            {
                String msg = IlrMessages.GetMessage("messages.Typing.41");
                IlrSourceZone zone = parser.MakeSourceZone(keyword);
                IlrSourceSupport support = parser.support;
                IlrParserError error = new IlrParserError(zone, msg, support, parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                parser.reporter.InsertError(error);
            }
            IlrValue start;
            if (interval.lowerBound != null)
            {
                start = interval.lowerBound.GetValue(explorer);
                if (start == null)
                {
                    interval.lowerBound.InsertErrors(parser);
                }
            }
            else
            {
                // For example, an interval with only an upper bound gets reflect.factory.NULL as
                // its start, and the test is built with that start and the evaluated end.
                start = reflect.factory.NULL;
            }
            IlrValue end;
            if (interval.upperBound != null)
            {
                end = interval.upperBound.GetValue(explorer);
                if (end == null)
                {
                    interval.upperBound.InsertErrors(parser);
                }
            }
            else
            {
                end = reflect.factory.NULL;
            }
            // Both bounds are evaluated before this check, so errors in the lower and the upper
            // bound are reported in the same pass.
            if (start == null || end == null)
            {
                return null;
            }
            IlrTest @out = new IlrOccursinTest(event0, start, end);
            SetSourceZone(explorer, @out);
            return @out;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override bool HasError()
        {
            // Only errors counted on the event expression are considered; errors in the interval
            // bounds do not make this true.
            return evt0 != null && evt0.GetErrorCount() > 0;
        }
    }
}
