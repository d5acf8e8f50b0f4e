/*
 * Turns one parsed hasher declaration into a hasher registered with the ruleset factory. The
 * declaration holds a type expression, a variable token, a key expression and a list of property
 * id and constant pairs that AddProperty fills in. ExploreFirstPass does nothing, so all the work
 * happens in ExploreSecondPass. That pass resolves the type, binds a variable of that type,
 * evaluates the expression with that binding, builds the hasher, applies the properties and adds
 * the hasher to the factory. A failed type or expression stops the build, while a bad property
 * only reports an error.
 */
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

using ILOG.J2CsMapping.Collections;

using Hasher = ILOG.CoreRuleEngine.Factory.IlrHasher;
using Variable = ILOG.CoreRuleEngine.Factory.IlrVariable;
using RuleExplorer = ILOG.CoreRuleEngine.Parser.IlrRuleExplorer;
using Messages = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages;

namespace ILOG.CoreRuleEngine.Parser
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrHasherDefinition : IlrDefinition
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTypeExpression type;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token variable;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExpression expression;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Collections.ArrayList propertyIds;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Collections.ArrayList propertyValues;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHasherDefinition(Token keyword, IlrTypeExpression type_0, Token variable_1, IlrExpression expr) : base(keyword)
        {
            // Both lists start empty, so a declaration with no properties runs zero loop
            // iterations when properties are explored.
            propertyValues = new System.Collections.ArrayList();
            propertyIds = new System.Collections.ArrayList();
            type = type_0;
            variable = variable_1;
            expression = expr;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void AddProperty(Token propertyId, IlrConstantExpression value_ren)
        {
            // Appending the id and the value in the same call keeps both lists the same length
            // with their indices aligned.
            Collections.Add(propertyIds, propertyId);
            Collections.Add(propertyValues, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
        {
            // The support and its zone are built from the keyword token, so errors from this
            // definition point at the keyword.
            IlrSourceZone zone = parser.MakeSourceZone(keyword);
            return new IlrSourceSupport(keyword.image, zone);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
        {
            // A hasher declaration has no block, so no block support is built.
            return null;
        }

        /// <summary>
        /// Intentionally empty: the hasher is built in ExploreSecondPass.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExploreFirstPass(IlrRulesetParser parser)
        {
        }

        /// <summary>
        /// Applies each property pair to the hasher in list order. The ids size, final, accurate
        /// and ordered each need a constant of one reflect type. A wrong type or an unknown id
        /// inserts an error, but the loop goes on, so later properties are still applied. A
        /// repeated id calls its setter again with the later value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void ExploreHasherProperties(IlrRulesetParser parser, Hasher hasher, IlrSourceZone zone
            , IlrSourceSupport support)
        {
            IlrReflect reflect = parser.GetReflect();
            for (int i = 0; i < propertyIds.Count; i++)
            {
                Token idToken = (Token)propertyIds[i];
                string id = idToken.image;
                IlrConstantValue val = ((IlrConstantExpression)propertyValues[i]).value_ren;
                if ("size".Equals(id))
                {
                    // The value's reflect type must be the same object as reflect.IntType(). For
                    // example, size = 10 gives SetSize(10), while size = true reports the message
                    // with the id "size".
                    if (val.GetReflectType() == reflect.IntType())
                    {
                        hasher.SetSize(((int?)val.GetValue()).Value);
                    }
                    else
                    {
                        string msg = Messages.Format("messages.Names.110", new object[] { id });
                        IlrParserError error = new IlrParserError(zone, msg, support, (IlrDefinition)this
                            );
                        parser.reporter.InsertError(error);
                    }
                }
                else if ("final".Equals(id))
                {
                    if (val.GetReflectType() == reflect.BooleanType())
                    {
                        // The final property is passed to SetConstant, not to a setter named after
                        // it.
                        hasher.SetConstant(((bool)val.GetValue()));
                    }
                    else
                    {
                        string msg = Messages.Format("messages.Names.110", new object[] { id });
                        IlrParserError error = new IlrParserError(zone, msg, support, (IlrDefinition)this
                            );
                        parser.reporter.InsertError(error);
                    }
                }
                else if ("accurate".Equals(id))
                {
                    if (val.GetReflectType() == reflect.BooleanType())
                    {
                        hasher.SetAccurate((((System.Boolean)val.GetValue())));
                    }
                    else
                    {
                        string msg = Messages.Format("messages.Names.110", new object[] { id });
                        IlrParserError error = new IlrParserError(zone, msg, support, (IlrDefinition)this
                            );
                        parser.reporter.InsertError(error);
                    }
                }
                else if ("ordered".Equals(id))
                {
                    if (val.GetReflectType() == reflect.BooleanType())
                    {
                        hasher.SetOrdered((((System.Boolean)val.GetValue())));
                    }
                    else
                    {
                        string msg = Messages.Format("messages.Names.110", new object[] { id });
                        IlrParserError error = new IlrParserError(zone, msg, support, (IlrDefinition)this
                            );
                        parser.reporter.InsertError(error);
                    }
                }
                else
                {
                    // An id that matches none of the four names uses a different message key from
                    // the type-mismatch errors.
                    string msg = Messages.Format("messages.Names.111", new object[] { id });
                    IlrParserError error = new IlrParserError(zone, msg, support, (IlrDefinition)this
                        );
                    parser.reporter.InsertError(error);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExploreSecondPass(IlrRulesetParser parser)
        {
            IlrParserError error = null;
            IlrRulesetFactory factory = parser.ruleset;
            IlrSourceZone zone = parser.MakeSourceZone(keyword);
            IlrSourceSupport support = MakeSupport(parser);
            // Stores this definition's support on the parser before any lookup that can fail.
            parser.support = support;
            IlrReflectClass type_0 = type.GetClass(parser);
            // If the type does not resolve, the error names the type as written and the method
            // returns, so no hasher is added.
            if (type_0 == null)
            {
                string msg = Messages.Format("messages.Names.51", new object[] { type.GetName(
                    ) });
                error = new IlrParserError(zone, msg, support, (IlrDefinition)this);
                parser.reporter.InsertError(error);
                return;
            }
            Variable var = new Variable(variable.image, type_0);
            RuleExplorer explorer = new RuleExplorer(parser);
            // The variable is bound in the explorer so that the expression can refer to it by the
            // name in the variable token.
            explorer.AddBinding(var);
            IlrValue val = expression.GetValue(explorer);
            // A null value means evaluation failed; the expression inserts its own errors and no
            // hasher is created.
            if (val == null)
            {
                expression.InsertErrors(parser);
                return;
            }
            // Properties are applied to the hasher before it is added to the factory. The hasher
            // is added even if some properties reported errors.
            Hasher hasher = new Hasher(var, val);
            ExploreHasherProperties(parser, hasher, zone, support);
            factory.AddHasher(hasher);
        }
    }
}
