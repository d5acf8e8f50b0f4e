/*
 * Holds one named node of a parsed hierarchical-property tree, with links to its children and to
 * its parent. AddChild links a child in both directions and copies the owning definition onto it.
 * Explore walks the tree depth-first and builds a matching IlrHierarchicalPropertyNode for each
 * node expression. Each built child is attached to its parent node both ways.
 */
using System.Collections;

using ILOG.CoreRuleEngine.Factory;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Parser
{

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrHierarchicalPropertyNodeExpression
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token keyword;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal string name;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Collections.ArrayList children;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHierarchicalPropertyNodeExpression father;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHierarchicalPropertyDefinition hierarchyDefinition;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHierarchicalPropertyNode factory;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHierarchicalPropertyNodeExpression(Token keyword_0, IlrHierarchicalPropertyDefinition
             hierarchyDefinition_1)
        {
            name = keyword_0.image;
            hierarchyDefinition = hierarchyDefinition_1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void AddChild(IlrHierarchicalPropertyNodeExpression child)
        {
            // The list is created on the first child only, so leaf nodes keep a null list, which
            // Explore checks for.
            if (children == null)
            {
                children = new System.Collections.ArrayList();
            }
            Collections.Add(children, child);
            child.father = this;
            // The child takes the definition this node holds at the moment it is added.
            child.hierarchyDefinition = hierarchyDefinition;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrHierarchicalPropertyNode Explore(IlrRulesetParser parser)
        {
            // The node is created only if none is set; the root's node is set in advance by the
            // definition, and new nodes are tied to that definition's property.
            if (factory == null)
            {
                factory = new IlrHierarchicalPropertyNode(name, hierarchyDefinition.factory);
            }
            if (children != null)
            {
                // Children are visited in the order they were added, recursing into each before
                // the next. For example, with root A, children B and C, and D under B, nodes are
                // built for B, then D, then C.
                for (int i = children.Count, j = 0; j < i; j++)
                {
                    IlrHierarchicalPropertyNodeExpression child = (IlrHierarchicalPropertyNodeExpression
                        )children[j];
                    IlrHierarchicalPropertyNode childFactory = child.Explore(parser);
                    // The link is made from both sides: the child goes into the parent node's
                    // children, and the parent is set as the child's father.
                    factory.AddChild(childFactory);
                    childFactory.SetFather(factory);
                }
            }
            return factory;
        }

    }
}
