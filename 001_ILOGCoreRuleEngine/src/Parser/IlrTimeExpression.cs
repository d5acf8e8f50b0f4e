/*
 * Parses a time condition from an optional time value, an optional logical token, nested class
 * conditions and an optional label, and builds an IlrTimeCondition from them. Explore sets
 * variable-stack marks first, then checks the time value, rejects forms that lack the required
 * nested conditions, explores those conditions and finally binds the label. Errors in the time
 * value or the label are reported but the condition is still returned; only the two
 * missing-condition checks return null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser
{


    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrTimeExpression : IlrConditionExpression, IlrConditionContainer
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token keyword;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token logicalToken;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token label;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool until;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression time;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly IList conditions = new ArrayList(5);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTimeExpression(Token keyword, Token logicalToken)
        {
            this.keyword = keyword;
            this.logicalToken = logicalToken;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetObjectBinding(Token label)
        {
            this.label = label;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetTime(bool until, IlrExpression time)
        {
            this.until = until;
            this.time = time;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AddCondition(IlrConditionExpression condition)
        {
            conditions.Add(condition);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrCondition Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrReflect reflect = parser.reflect;
            IlrSourceSupport support = parser.support;
            IlrErrorReporter reporter = parser.reporter;
            // The mark is set only when absent, so a second time condition on the same stack does
            // not add it again.
            if (!explorer.variableStack.ContainsMark("rule priority"))
            {
                explorer.variableStack.SetMark("rule priority");
            }
            if (label != null)
                explorer.variableStack.SetMark("timeout " + label.image);
            // Whether a logical token was parsed is fixed into the condition when it is created.
            IlrTimeCondition timeCondition = new IlrTimeCondition(reflect, logicalToken
                != null);
            if (time != null)
            {
                IlrValue value_Renamed = time.GetValue(explorer);
                if (value_Renamed == null)
                {
                    time.InsertErrors(parser);
                }
                else if (!reflect.LongType().IsApplicable(value_Renamed.GetReflectType()))
                {
                    System.String message = IlrMessages.GetMessage("messages.Time.21");
                    reporter.InsertError(time.GetError(parser, message));
                }
                else
                {
                    timeCondition.SetTime(until, value_Renamed);
                }
            }
            else if (conditions.Count == 0)
            {
                System.String message = IlrMessages.GetMessage("messages.Time.10");
                IlrSourceZone src = parser.MakeSourceZone(keyword);
                IlrParserError error = new IlrParserError(src, message, support, parser.currentDefinition
                    );
                error.errorPlace = parser.currentParsedSection;
                reporter.InsertError(error);
                return null;
            }
            // Without a logical token, nested conditions are required even when a time is given: a
            // time with no conditions and no logical token passes the check above but fails here.
            if (logicalToken == null && conditions.Count == 0)
            {
                System.String message = IlrMessages.GetMessage("messages.Time.12");
                IlrSourceZone src = parser.MakeSourceZone(keyword);
                IlrParserError error = new IlrParserError(src, message, support, parser.currentDefinition
                    );
                error.errorPlace = parser.currentParsedSection;
                reporter.InsertError(error);
                return null;
            }
            {
                int i = conditions.Count;
                for (int j = 0; j < i; j++)
                {
                    IlrConditionExpression condition = (IlrConditionExpression)conditions[j];
                    IlrClassCondition subcond = (IlrClassCondition)condition.Explore(explorer);
                    // Nested conditions that explore to null are dropped with no further error
                    // here.
                    if (subcond != null)
                    {
                        timeCondition.AddCondition(subcond);
                    }
                }
            }
            if (label != null)
            {
                System.String name = label.image;
                // An existing binding with the same name counts as a duplicate: the error is
                // reported and the label is not bound, but the condition is still returned.
                IlrVariable variable = explorer.GetBinding(name, true);
                if (variable != null)
                {
                    System.String message = IlrMessages.GetMessage("messages.Variable.1", name);
                    IlrSourceZone src = parser.MakeSourceZone(label);
                    IlrParserError error = new IlrParserError(src, message, support, parser.currentDefinition
                        );
                    error.errorPlace = parser.currentParsedSection;
                    reporter.InsertError(error);
                }
                else
                {
                    // Binding happens after the nested conditions are explored; the variable is
                    // registered on the stack as a delayed object and declared with the parser at
                    // the label's position.
                    variable = timeCondition.BindObject(name);
                    explorer.variableStack.AddDelayedObject(name, variable);
                    parser.DeclareBinding((IlrVariableElement)variable, label);
                }
            }
            return timeCondition;
        }
    }
}
