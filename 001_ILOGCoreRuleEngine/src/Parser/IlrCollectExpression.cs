/*
 * Turns a collect condition into an IlrCollectCondition. The element pattern is explored first
 * into an IlrCollectElement, then the collector expression is checked, or a default collector when
 * none is written, and finally the optional object binding and the where tests are attached.
 * Explore drives these steps in that order and returns null as soon as the element or the
 * collector fails, leaving the errors those steps inserted. Each pattern is explored between
 * BeginClassCondition and EndClassCondition, and each parenthesised part between DeclareCodeBlock
 * and EndCodeBlock, so the matching object value is declared for the code inside.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.CoreRuleEngine.Util.Prefs;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrCollectExpression : IlrConditionExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token objectToken;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression collector;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClassExpression element;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrAndExpression selector;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token whereOPar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token whereCPar;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCollectExpression(
            IlrExpression collector,
            IlrClassExpression element,
            IlrAndExpression tests)
        {
            whereCPar = null;
            whereOPar = null;
            objectToken = null;
            this.collector = collector;
            this.element = element;
            selector = tests;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetElement(IlrClassExpression element)
        {
            this.element = element;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetObjectBinding(Token token)
        {
            this.objectToken = token;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrCondition Explore(IlrRuleExplorer explorer)
        {
            if (element == null)
            {
                return null;
            }
            IlrRulesetParser parser = explorer.parser;
            // Without a closing parenthesis, block errors point at the opening one, and the last
            // argument is true only when cpar exists.
            Token errorToken = element.cpar != null ? element.cpar : element.opar;
            parser.DeclareCodeBlock(element.opar, errorToken, element.cpar != null);
            IlrCollectElement elem = ExploreElement(explorer);
            // The element block is closed whether or not ExploreElement succeeded, keeping
            // DeclareCodeBlock and EndCodeBlock paired.
            parser.EndCodeBlock();
            if (elem == null)
            {
                return null;
            }
            IlrCollectCondition cond = ExploreCollector(explorer, elem);
            if (cond == null)
            {
                return null;
            }
            // The enumerator is explored only once both the element and the collector are known to
            // be valid.
            element.ExploreEnumerator(explorer, elem);
            // From here on the explorer's object value belongs to cond, which the binding and the
            // where block use.
            explorer.BeginClassCondition(cond);
            ExploreObjectBinding(explorer, cond);
            errorToken = whereCPar != null ? whereCPar : whereOPar;
            if (whereOPar != null)
            {
                parser.DeclareCodeBlock(whereOPar, errorToken, whereCPar != null);
                IlrValue obj = explorer.GetObjectValue();
                parser.DeclareObjectValue(obj);
                if (obj.IsEvent())
                {
                    parser.DeclareTimeValue(explorer.GetEventTimeValue());
                }
                parser.EndCodeBlock();
            }
            // The where tests are explored after the where code block is closed, but still inside
            // the class condition of cond.
            ExploreTests(explorer);
            explorer.EndClassCondition();
            return cond;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetTests(IlrAndExpression tests)
        {
            selector = tests;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrCollectElement ExploreElement(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            // An event keyword on the element is rejected with an error at that keyword, and no
            // element is built.
            if (element.eventKeyword != null)
            {
                String msg = IlrMessages.Format(
                    "messages.Lexical.19",
                    new object[]
                        {
                            element.eventKeyword.image
                        });
                IlrSourceZone zone = parser.MakeSourceZone(element.eventKeyword);
                IlrSourceSupport support = parser.support;
                IlrParserError error = new IlrParserError(
                    zone,
                    msg,
                    support,
                    parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                parser.reporter.InsertError(error);
                return null;
            }
            IlrReflectClass clazz = element.type.GetClass(parser);
            if (clazz == null)
            {
                // When resolution fails, the error the type expression kept for itself is the one
                // inserted.
                parser.reporter.InsertError(element.type.error);;
                return null;
            }
            IlrCollectElement elem = new IlrCollectElement(clazz);
            // The element gets its own class condition, so its object value and tests stay
            // separate from those of the collect condition.
            explorer.BeginClassCondition(elem);
            IlrValue obj = explorer.GetObjectValue();
            parser.DeclareObjectValue(obj);
            if (obj.IsEvent())
            {
                parser.DeclareTimeValue(explorer.GetEventTimeValue());
            }
            explorer.EnterBlock();
            element.ExploreTests(explorer);
            explorer.ExitBlock();
            explorer.EndClassCondition();
            return elem;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrCollectCondition ExploreCollector(
            IlrRuleExplorer explorer,
            IlrCollectElement element)
        {
            // Without a collector expression the default collector is used; if its reflect type is
            // null, the error names the default collector class and sits at the element type's end
            // token.
            if (collector == null)
            {
                IlrCollectCondition result = new IlrCollectCondition(element);
                if (result.GetCollector().GetReflectType() == null)
                {
                    String msg = IlrMessages.Format(
                        "messages.Typing.80",
                        new Object[]
                            {
                                explorer.parser.reflect.IlrDefaultCollectorClass().GetFullyQualifiedName()
                            });
                    IlrSourceZone zone = explorer.parser.MakeSourceZone(
                        this.element.type.GetEndToken());
                    IlrParserError error = new IlrParserError(
                        zone,
                        msg,
                        explorer.parser.support,
                        explorer.parser.currentDefinition);
                    error.errorPlace = explorer.parser.currentParsedSection;
                    explorer.parser.reporter.InsertError(error);
                    return null;
                }
                return result;
            }
            IlrRulesetParser parser = explorer.parser;
            IlrValue val = collector.GetValue(explorer);
            // A collector that cannot be evaluated inserts its own errors, and the collect
            // condition is abandoned.
            if (val == null)
            {
                collector.InsertErrors(parser);
                return null;
            }
            IlrReflectClass collectionClass = parser.reflect.IlrCollectionClass();
            // The collector value must be assignable to the collection class from parser.reflect;
            // any other type is reported on the collector expression.
            if (!collectionClass.IsAssignableFrom(val.GetReflectType()))
            {
                String msg = IlrMessages.GetMessage(
                    "messages.Typing.52");
                parser.reporter.InsertError(collector.GetError(parser, msg));
                return null;
            }
            return new IlrCollectCondition(element, val);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreObjectBinding(
            IlrRuleExplorer explorer,
            IlrCollectCondition cond)
        {
            IlrRulesetParser parser = explorer.parser;
            if (objectToken == null)
            {
                return;
            }
            String image = objectToken.image;
            // A non-null variable means the name is already bound; that is reported at the binding
            // token and cond gets no binding.
            IlrVariable variable = explorer.GetBinding(image, true);
            explorer.GetObjectValue();
            if (variable == null)
            {
                // Otherwise the name is bound to the collected object of cond, added to the
                // explorer's bindings, and declared to the parser at its token.
                variable = cond.BindObject(image);
                explorer.AddBinding(variable);
                parser.DeclareBinding(variable, objectToken);
            }
            else
            {
                IlrSourceSupport support = parser.support;
                IlrSourceZone zone = parser.MakeSourceZone(objectToken);
                String msg = IlrMessages.Format(
                    "messages.Variable.1",
                    new object[]
                        {
                            image
                        });
                IlrParserError error = new IlrParserError(
                    zone,
                    msg,
                    support,
                    parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                parser.reporter.InsertError(error);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreTests(IlrRuleExplorer explorer)
        {
            if (selector == null)
            {
                return;
            }
            // Simplify runs before the count is taken, so the loop walks the simplified list of
            // tests.
            selector.Simplify();
            int ntest = selector.tests.Count;
            for (int i = 0; i < ntest; i++)
            {
                IlrTestExpression expr = (IlrTestExpression)selector.tests[i];
                IlrTest test = expr.Explore(explorer);
                // A test that fails to explore yields null and is skipped; the rest are added to
                // the current class condition in order.
                if (test != null)
                {
                    explorer.AddTest(test);
                }
            }
        }
    }
}
