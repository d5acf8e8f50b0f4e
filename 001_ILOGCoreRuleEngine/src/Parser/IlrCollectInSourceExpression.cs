/*
 * Evaluates a collect expression used as a value, building an IlrCollectInSourceValue that gathers
 * objects of a given class from a source into a collector. GetValue rejects use inside a
 * condition. It takes the collector from the container expression, or creates a new ArrayList
 * instance when there is none, then resolves the collected class and the source and checks the
 * clause. It explores the object tests with a placeholder for each collected object in scope, and
 * the collection tests with a placeholder for the collector in scope, and stores both test lists
 * in the result. Each failure returns null after its error is recorded.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.CoreRuleEngine.Util.Prefs;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrCollectInSourceExpression : IlrExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token keyword;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression container;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTypeExpression collectedType;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrAndExpression objectTests;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrAndExpression collectionTests;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string clause;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression source;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token whereOPar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token whereCPar;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCollectInSourceExpression(
            Token keyword,
            IlrExpression container,
            IlrTypeExpression collectedType,
            IlrAndExpression objectTests,
            IlrAndExpression collectionTests,
            string clause,
            IlrExpression source)
        {
            this.keyword = keyword;
            this.container = container;
            this.collectedType = collectedType;
            this.objectTests = objectTests;
            this.collectionTests = collectionTests;
            this.clause = clause;
            this.source = source;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal Token GetBeginToken()
        {
            return keyword;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal Token GetEndToken()
        {
            // The expression ends at the where part's closing parenthesis when there is one,
            // otherwise at the end of the source expression.
            if (whereCPar != null)
            {
                return whereCPar;
            }
            return source.GetEndToken();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrValue GetValue(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            // Use inside a condition is an error spanning the whole expression, and it is attached
            // to this expression through AddError rather than inserted into the reporter.
            if (explorer.IsInCondition())
            {
                String msg = IlrMessages.GetMessage(
                    "messages.Lang.54");
                IlrSourceZone zone = parser.MakeSourceZone(
                    GetBeginToken(), GetEndToken());
                IlrParserError error = new IlrParserError(
                    zone,
                    msg,
                    parser.support,
                    parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                AddError(error);
                return null;
            }
            IlrReflect reflect = parser.GetReflect();
            IlrValue collector = null;
            if (container != null)
            {
                collector = ExploreContainer(explorer);
                if (collector == null)
                {
                    AddErrors(container);
                    return null;
                }
            }
            else
            {
                // With no container, the collector is a new ArrayList built with no arguments, and
                // the result's last constructor argument records this case as true.
                IlrReflectClass arrayListClass = reflect.ArrayListClass();
                collector = new IlrNewInstanceValue(arrayListClass, (IlrValue[])null);
            }
            IlrReflectClass collectorClass = collector.GetReflectType();
            // Placeholder object values stand for the collector and for each collected object
            // while the tests are explored.
            IlrObjectValue collectorObj = new IlrObjectValue(collectorClass);
            IlrReflectClass collectedClass = collectedType.GetClass(parser);
            if (collectedClass == null)
            {
                String msg = IlrMessages.Format(
                    "messages.Names.51",
                    new object[]
                    {
                        collectedType.GetName()
                    });
                parser.reporter.InsertError(collectedType.GetError(parser, msg));
                return null;
            }
            IlrObjectValue collectedObj = new IlrObjectValue(collectedClass);
            // The source is evaluated only after the collected class resolves, so an unknown class
            // is reported before any source error.
            IlrValue sourceValue = source.GetValue(explorer);
            if (sourceValue == null)
            {
                AddErrors(source);
                return null;
            }
            IlrCollectInSourceValue result = new IlrCollectInSourceValue(
                reflect,
                collector,
                collectedObj,
                collectorObj,
                collectedClass,
                clause,
                sourceValue,
                (container == null));
            if (result.GetClause() == null)
            {
                String msg = IlrMessages.Format(
                    "messages.Typing.51",
                    new object[]
                    {
                        clause
                    });
                parser.reporter.InsertError(GetError(parser, msg));
                return null;
            }
            explorer.BeginCollectValue(result);
            // objectExploration is true only while the object tests are explored and is reset
            // before the collection tests.
            result.objectExploration = true;
            explorer.BeginObjectScope(collectedObj);
            explorer.EnterBlock();
            IList objectExprs = ExploreTests(explorer, objectTests);
            explorer.ExitBlock();
            explorer.EndObjectScope();
            result.objectExploration = false;
            explorer.BeginObjectScope(collectorObj);
            explorer.EnterBlock();
            IList collectionExprs = ExploreTests(explorer, collectionTests);
            explorer.EndObjectScope();
            explorer.ExitBlock();
            explorer.EndCollectValue();
            // Both lists are stored after exploration ends; either may be empty when its selector
            // is null or all of its tests failed.
            result.SetTests(objectExprs, collectionExprs);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrValue ExploreContainer(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            // A null value returns without a new error here; GetValue then adds the container's
            // own errors through AddErrors.
            IlrValue containerValue = container.GetValue(explorer);
            if (containerValue == null)
            {
                return null;
            }
            IlrReflectClass containerClass = containerValue.GetReflectType();
            // A container with no reflect type, or one not assignable to the collection class,
            // gets the same error through ShouldImplementCollection.
            if (containerClass == null)
            {
                ShouldImplementCollection(parser, container);
                return null;
            }
            IlrReflectClass collectionClass = parser.reflect.CollectionClass();
            if (!collectionClass.IsAssignableFrom(containerClass))
            {
                ShouldImplementCollection(parser, container);
                return null;
            }
            return containerValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ShouldImplementCollection(
            IlrRulesetParser parser,
            IlrExpression containerExpr)
        {
            String msg = IlrMessages.GetMessage(
                "messages.Typing.62");
            // The error is created on the container expression itself, not on the whole collect
            // expression.
            containerExpr.MakeError(parser, msg);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList ExploreTests(
            IlrRuleExplorer explorer,
            IlrAndExpression selector)
        {
            // Always returns a list, empty for a null selector; failing tests are left out, so the
            // result can be shorter than selector.tests.
            ArrayList result = new ArrayList();
            if (selector == null)
            {
                return result;
            }
            selector.Simplify();
            int ntest = selector.tests.Count;
            for (int i = 0; i < ntest; i++)
            {
                IlrTestExpression expr = (IlrTestExpression)selector.tests[i];
                IlrTest test = expr.Explore(explorer);
                if (test != null)
                {
                    result.Add(test);
                }
            }
            return result;
        }
    }
}
