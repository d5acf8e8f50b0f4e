/*
 * Checks a labelled timeout action block against the rule being explored and turns it into an
 * IlrTimeOutBlock statement. Explore looks for a time condition in the rule whose bound variable
 * has the label's name. It requires that condition to carry a set time and at least one nested
 * condition, and it rejects a name already used by a timeout block among the rule's statements.
 * Each rejection reports a parser error located at the label and yields null instead of a
 * statement. Only after these checks pass are the block's actions explored, inside a variable
 * stack mark named after the timeout.
 */
using System;
using System.ComponentModel;
using System.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using Debug = System.Diagnostics.Debug;
namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    class IlrTimeOutExpression : IlrActionBlockExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token label;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTimeOutExpression(Token keyword, Token obrace, Token cbrace, Token semiColon, Token label, System.Collections.IList actions)
            :
            base(keyword, obrace, cbrace, semiColon, actions)
        {
            this.label = label;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool ExistsSameTimeOut(IlrRuleFactory rule, string timeOutName)
        {
            ILOG.J2CsMapping.Collections.IIterator statements = rule.EnumerateStatements();
            while(statements.HasNext()){
                IlrStatement statement = (IlrStatement) statements.Next();
                if (statement is IlrTimeOutBlock && timeOutName.Equals(((IlrTimeOutBlock) statement).GetLabel())){
                    return true;
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrErrorReporter reporter = parser.reporter;
            IlrSourceSupport support = parser.support;
            string name = label.image;
            IlrTimeCondition time = null;
            ILOG.J2CsMapping.Collections.IIterator conditions = explorer.rule.EnumerateConditions();
            while(conditions.HasNext())
            {
                object condition = conditions.Next();
                if(condition is IlrTimeCondition)
                {
                    IlrTimeCondition testCondition = (IlrTimeCondition) condition;
                    IlrVariable timeVariable = testCondition.GetObjectBinding();
                    // Conditions without an object binding are skipped, and the break makes the
                    // first matching time condition win, so a later condition bound to the same
                    // name is never considered.
                    if(timeVariable != null && timeVariable.GetName().Equals(name))
                    {
                        time = testCondition;
                        break;
                    }
                }
            }
            if (time == null)
            {
                String msg = "timeout action named " + name + " does not correspond to any time condition";
                IlrSourceZone errorZone = parser.MakeSourceZone(label);
                IlrParserError error = new IlrParserError(errorZone, msg, support, parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                reporter.InsertError(error);
                return null;
            }
            // A matched time condition still fails when its time is not set or when it holds zero
            // nested conditions; for example a condition bound to t1 with no nested tests gives
            // this error for t1.
            if (!time.IsTimeSet() || time.GetConditionCount() == 0)
            {
                String msg = "time condition named " + name + " cannot have a timeout action";
                IlrSourceZone errorZone = parser.MakeSourceZone(label);
                IlrParserError error = new IlrParserError(errorZone, msg, support, parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                reporter.InsertError(error);
                return null;
            }
            // The check runs against statements already added to the rule, so the first timeout
            // block for a name is accepted and a later one with the same label is reported.
            if (ExistsSameTimeOut(explorer.rule, name))
            {
                String msg = "time condition named " + name + " is twice defined";
                IlrSourceZone errorZone = parser.MakeSourceZone(label);
                IlrParserError error = new IlrParserError(errorZone, msg, support, parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                reporter.InsertError(error);
                return null;
            }
            // The mark is named from the label, so a timeout labelled t1 opens a mark named
            // "timeout t1" around the exploration of its actions.
            IlrObjectStack.Mark mark = explorer.variableStack.BeginMark("timeout " + name);
            IlrStatement[] statements_0 = ExploreActions(explorer, null);
            // The mark is ended before the result is checked, so the variable stack is restored
            // even when exploring the actions fails and null is returned.
            explorer.variableStack.EndMark(mark);
            if (statements_0 == null)
            {
                return null;
            }
            IlrTimeOutBlock timeout = new IlrTimeOutBlock(name, statements_0);
            SetSourceZone(explorer, timeout);
            return timeout;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
        {
            BuildBlock(parser, support);
        }
    }
}
