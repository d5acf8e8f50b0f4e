/*
 * Turns a parsed try block, its catch clauses and its optional finally clause into one
 * IlrTryCatchFinallyStatement. The constructor gives the base block only the keyword and an empty
 * action list; the catch list and finally block are attached afterwards through SetCatchPart and
 * SetFinallyPart. Explore handles the try actions first, then the finally actions, then each catch
 * clause in list order inside its own explorer block and declared code block. A catch clause whose
 * variable type equals that of an already accepted clause is reported and left out of the
 * statement. BuildSupport builds source support for the try block, every catch block and the
 * finally block, in that order.
 */
using System;
using System.ComponentModel;
using System.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using Debug = System.Diagnostics.Debug;
namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTryCatchFinallyExpression : IlrActionBlockExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal System.Collections.IList catchPart;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFinallyBlockExpression finallyPart;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTryCatchFinallyExpression(Token keyword) : base(keyword, null, null, null, new System.Collections.ArrayList(5))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetCatchPart(IList catchPart)
        {
            this.catchPart = catchPart;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetFinallyPart(IlrFinallyBlockExpression finallyPart)
        {
            this.finallyPart = finallyPart;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool HasCatchClause()
        {
            // An empty but non-null catch list counts as having no catch clause.
            return catchPart != null && catchPart.Count > 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool HasFinallyClause()
        {
            return finallyPart != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            // If the try actions fail, null is returned at once and neither the finally block nor
            // any catch clause is explored.
            IlrStatement[] tryActions = ExploreActions(explorer, null);
            if (tryActions == null)
            {
                return null;
            }
            IlrTryCatchFinallyStatement.FinallyBlock fin = null;
            if (finallyPart != null)
            {
                IlrStatement[] actions = finallyPart.ExploreActions(explorer, null);
                // A finally block whose actions fail does not abort the statement; fin stays null
                // and the statement is built as if there were no finally clause.
                if (actions != null)
                {
                    fin = new IlrTryCatchFinallyStatement.FinallyBlock(actions);
                }
            }
            ArrayList catches = null;
            if (catchPart != null)
            {
                IlrTryCatchFinallyStatement.CatchBlock cb = null;
                IlrVariable var = null;
                for (int i = 0; i < catchPart.Count; i++)
                {
                    IlrCatchBlockExpression c = (IlrCatchBlockExpression)catchPart[i];
                    explorer.EnterBlock();
                    Token obrace = c.obrace;
                    Token cbrace = c.cbrace;
                    // When the closing brace is missing, the code block ends at the opening brace,
                    // and the last argument tells DeclareCodeBlock whether the block was closed.
                    Token endBlock = cbrace != null ? cbrace : obrace;
                    parser.DeclareCodeBlock(obrace, endBlock, cbrace != null);
                    // The catch clause's value is taken as its caught variable, and a null value
                    // aborts the whole statement with null.
                    var = (IlrVariable)c.GetValue(explorer);
                    if (var != null)
                    {
                        // For example, with catch clauses for types A, B and A in that order, the
                        // first two are kept and the third is reported with Lang.12, because it
                        // matches a type that an earlier accepted clause already catches.
                        if (IsCatchReached(var, catches))
                        {
                            IlrStatement[] st = c.ExploreActions(explorer, null);
                            // The explorer block is exited right after the clause's actions are
                            // explored, before their result is checked.
                            explorer.ExitBlock();
                            if (st != null)
                            {
                                cb = new IlrTryCatchFinallyStatement.CatchBlock(var, st);
                                if (catches == null)
                                {
                                    // The list is created only when the first catch block is
                                    // accepted, so catches stays null when no clause is accepted,
                                    // and null is then passed to the statement.
                                    catches = new ArrayList(5);
                                }
                                catches.Add(cb);
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            String msg = IlrMessages.GetMessage("messages.Lang.12");
                            // The error zone spans the clause's braces, and the loop then goes on
                            // with the next clause instead of aborting.
                            IlrSourceZone errorZone = parser.MakeSourceZone(c.obrace, c.cbrace);
                            IlrParserError error = new IlrParserError(errorZone, msg, parser.support, parser.currentDefinition);
                            parser.reporter.InsertError(error);
                        }
                    }
                    else
                    {
                        return null;
                    }
                    parser.EndCodeBlock();
                }
            }
            IlrStatement @out = new IlrTryCatchFinallyStatement(tryActions, catches, fin);
            SetSourceZone(explorer, @out);
            return @out;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool IsCatchReached(IlrVariable variable, ArrayList catches)
        {
            if (catches == null)
            {
                return true;
            }
            IlrReflectClass cl = ((IlrVariableElement)variable).GetReflectType();
            IlrTryCatchFinallyStatement.CatchBlock cb = null;
            IlrReflectClass cl2 = null;
            IlrVariable var = null;
            for (int i = 0; i < catches.Count; i++)
            {
                cb = (IlrTryCatchFinallyStatement.CatchBlock)catches[i];
                var = cb.GetVariable();
                cl2 = ((IlrVariableElement)var).GetReflectType();
                if (cl2.Equals(cl))
                {
                    return false;
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
        {
            // The try block is built first, then each catch block in list order, then the finally
            // block if there is one.
            BuildBlock(parser, support);
            if (HasCatchClause())
            {
                for (int i = 0; i < catchPart.Count; i++)
                {
                    IlrCatchBlockExpression c = (IlrCatchBlockExpression)catchPart[i];
                    c.BuildBlock(parser, support);
                }
            }
            if (HasFinallyClause())
            {
                finallyPart.BuildBlock(parser, support);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetBeginToken()
        {
            return keyword;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return keyword;
        }
    }
}
