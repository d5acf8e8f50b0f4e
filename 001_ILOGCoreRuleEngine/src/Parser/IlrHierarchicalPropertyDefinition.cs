/*
 * Declares a named hierarchical property from a parsed tree of node expressions. The constructor
 * links the root node expression back to this definition, and ExploreFirstPass does all the work.
 * It rejects a name that matches a class known to reflect, and a name the ruleset already
 * declares, except "ilog.rules.PackageHierarchy", which is quietly left as it is. Otherwise it
 * builds the property, creates its root node, builds the rest of the tree through the root
 * expression, declares the property and closes it. The second pass does nothing.
 */
using System;

using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrHierarchicalPropertyDefinition : IlrDefinition
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token obrace;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token cbrace;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal string name;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHierarchicalPropertyNodeExpression root;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHierarchicalProperty factory;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHierarchicalPropertyDefinition(Token keyword, IlrSimpleTypeExpression name_
            , IlrHierarchicalPropertyNodeExpression root_) : base(keyword)
        {
            name = name_.GetName();
            root = root_;
            // The root needs this back-link so that AddChild can pass the definition on to every
            // node added below it.
            root_.hierarchyDefinition = this;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
        {
            // Returns null, so every error this definition reports carries a null support.
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
        {
            return null;
        }

        // first pass
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExploreFirstPass(IlrRulesetParser parser)
        {
            IlrReflect reflect = parser.reflect;
            IlrReflectClass classType = reflect.FindClassByName(name);
            // A hierarchical property may not share its name with a class.
            if (classType != null)
            {
                string msg = CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.HierarchicalPpty.4"
                    , new object[] { name });
                IlrSourceZone zone = parser.MakeSourceZone(keyword);
                IlrSourceSupport support = MakeSupport(parser);
                parser.support = support;
                IlrParserError error = new IlrParserError(zone, msg, support, (IlrDefinition)this
                    );
                parser.reporter.InsertError(error);
                return;
            }
            IlrRulesetFactory ruleset = parser.ruleset;
            IlrHierarchicalProperty propfactory = ruleset.GetHierarchicalProperty(name);
            if (propfactory != null)
            {
                // A name that is already declared is an error, except this exact name, which is
                // accepted without building anything.
                if (!name.Equals("ilog.rules.PackageHierarchy"))
                {
                    string msg = CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.HierarchicalPpty.3"
                        , new object[] { name });
                    IlrSourceZone zone = parser.MakeSourceZone(keyword);
                    IlrSourceSupport support = MakeSupport(parser);
                    parser.support = support;
                    IlrParserError error = new IlrParserError(zone, msg, support, (IlrDefinition)this
                        );
                    parser.reporter.InsertError(error);
                    return;
                }
            }
            else
            {
                factory = new IlrHierarchicalProperty(name);
                // The root node is created by the property and stored on the root expression
                // first, so root.Explore reuses it and builds only the descendants.
                IlrHierarchicalPropertyNode rootNode = factory.CreateRoot(root.name);
                root.factory = rootNode;
                root.Explore(parser);
                ruleset.DeclareHierarchicalProperty(factory);
                // The property is declared with the ruleset before Close is called on it.
                factory.Close();
            }
        }

        // second pass
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExploreSecondPass(IlrRulesetParser parser)
        {
        }
    }
}
