/*
 * Records a class together with the instances to register for it: either individual expressions
 * added by AddInstance, or one list expression set by SetInstances. It registers them with the
 * ruleset factory in the second exploration pass. ExploreSecondPass resolves the class and rejects
 * it when the factory already holds a class list for it. It then stores the evaluated list
 * expression through factory.SetInstances, then evaluates and adds each individual instance. A
 * failed class lookup, class-list check, list value or empty definition inserts an error at the
 * keyword and stops the pass, while a failing individual instance is reported and skipped.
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
    public class IlrClassInstancesDefinition : IlrDefinition
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTypeExpression type;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList instances;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression instanceList;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClassInstancesDefinition(Token keyword, IlrTypeExpression type)
            : base(keyword)
        {
            instances = new ArrayList();
            this.type = type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddInstance(IlrExpression expr)
        {
            instances.Add(expr);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetInstances(IlrExpression expr)
        {
            instanceList = expr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrSourceSupport MakeSupport(IlrRulesetParser parser)
        {
            IlrSourceZone zone = parser.MakeSourceZone(keyword);
            return new IlrSourceSupport(keyword.image, zone);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ExploreFirstPass(IlrRulesetParser parser)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ExploreSecondPass(IlrRulesetParser parser)
        {
            IlrParserError error = null;
            IlrSourceZone zone = parser.MakeSourceZone(keyword);
            IlrSourceSupport support = MakeSupport(parser);
            // Later code reads this support through parser.support, so errors raised while
            // evaluating instance expressions are tied to this definition.
            parser.support = support;
            // Look for the class.
            IlrReflectClass clazz = type.GetClass(parser);
            IlrRulesetFactory factory = parser.ruleset;
            IlrRuleExplorer explorer = new IlrRuleExplorer(parser);
            explorer.RemoveRulesetVariables();
            if (clazz == null)
            {
                String msg = IlrMessages.Format(
                    "messages.Names.51",
                    new object[]
                        {
                            type.GetName()
                        });
                error = new IlrParserError(zone, msg, support, this);
                parser.reporter.InsertError(error);
                return;
            }
            // Can add instances only to non-dynamic classes.
            Object list = factory.GetClassList(clazz);
            // A non-null class list means the class already has one, so no instances are added and
            // the pass stops here.
            if (list != null)
            {
                String msg = IlrMessages.Format(
                    "messages.Instances.1",
                    new object[]
                        {
                            type.GetName()
                        });
                error = new IlrParserError(zone, msg, support, this);
                parser.reporter.InsertError(error);
                return;
            }
            // Add a dynamic instances list, if present.
            if (instanceList != null)
            {
                IlrValue obj = instanceList.GetValue(explorer);
                if (obj != null)
                {
                    // The list is registered before any individual instance, so a definition with
                    // both sets the list first and then adds each instance.
                    factory.SetInstances(clazz, obj);
                }
                else
                {
                    // The list expression's own errors are inserted before the general message,
                    // and the return means no individual instance is added after a failed list.
                    instanceList.InsertErrors(parser);
                    String msg = IlrMessages.GetMessage(
                        "messages.Instances.2");
                    error = new IlrParserError(zone, msg, support, this);
                    parser.reporter.InsertError(error);
                    return;
                }
            }
            // Add individual instances.
            int ninst = instances.Count;
            // Neither instances nor a list is an error; a list with zero instances passes, and the
            // loop below then does nothing.
            if (ninst == 0 && instanceList == null)
            {
                String msg = IlrMessages.Format(
                    "messages.Instances.3",
                    new object[]
                        {
                            type.GetName()
                        });
                error = new IlrParserError(zone, msg, support, this);
                parser.reporter.InsertError(error);
                return;
            }
            // A failing instance is reported without returning, so with three instances where the
            // second fails, the first and third are still added.
            for (int i = 0; i < ninst; i++)
            {
                IlrExpression expr = (IlrExpression)instances[i];
                IlrValue obj = expr.GetValue(explorer);
                if (obj != null)
                {
					factory.AddInstance(clazz, obj);
                }
                else
                {
                    String msg = IlrMessages.Format(
                        "messages.Instances.2",
                        new object[]
                            {
                                type.GetName()
                            });
                    error = new IlrParserError(zone, msg, support, this);
                    parser.reporter.InsertError(error);
                }
            }
        }
    }
}
