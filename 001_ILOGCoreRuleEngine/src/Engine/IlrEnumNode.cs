/*
 * Describes a Rete step that binds objects taken from an enumerator value, evaluated on top of a
 * parent left node. It stores the network, the father node, the clause keyword and the runtime
 * enumerator. From these it derives the node level, a cached answer to whether the enumerator
 * depends on context, a condition mask, an executable enumerator, an equivalence test between
 * nodes, and an enumerator kind.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine {
    /// <summary>
    ///
    /// Rete node associating a left node to one or many instances of a discrimination node.
    ///
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrEnumNode : IlrSerializable {

        /// <summary>
        /// These kind codes are the possible results of the enumerator kind. GetEnumeratorType here
        /// only ever returns SINGLE, ENUMERATION or COLLECTION.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int SINGLE = 0;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int ARRAY = 1;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int VECTOR = 2;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int ENUMERATION = 3;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int COLLECTION = 4;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int DYNAMIC_ARRAY = 5;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrNetwork network;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrLeftNode father;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal string clause;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrRtValue enumerator;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal object contextDependency;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrEnumNode(
            IlrNetwork network,
            IlrLeftNode father,
            string clause,
            IlrRtValue enumerator
        )
        {
            this.network = network; this.father = father;
            this.clause = clause; this.enumerator = enumerator;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool GetContextDependency() {
            // The explorer runs only once, and later calls return the cached value.
            if (contextDependency == null)
            {
                IlrRtContextValueExplorer explorer = new IlrRtContextValueExplorer();
                contextDependency = explorer.DependsOnContext(enumerator);
            }
            return (bool) contextDependency;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetLevel() {
            // A node without a father sits at level 0; otherwise the level is one more than the
            // father's, so a father at level 2 gives 3.
            return (father != null) ? father.level + 1 : 0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool IsEquivalentTo(IlrEnumNode arg) {
            if (arg == null) return false;
            // Fathers are compared by reference, so two nodes are equivalent only if they share
            // the same parent instance.
            if (father != arg.father) return false;
            // The clause strings must be equal, and the enumerators are compared at this node's
            // level.
            return clause.Equals(arg.clause) && enumerator.IsEquivalentTo(arg.enumerator, GetLevel());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int ComputeMask() {
            // The mask is rebuilt from the enumerator's conditions on every call, with no caching.
            IlrRtConditionCollector collector = new IlrRtConditionCollector();
            collector.CollectValue(enumerator);
            return collector.GetMask();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue MakeExecEnumerator(IlrExecCompiler compiler) {
            return compiler.MakeUnsharedConditionValue(enumerator, GetLevel());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool IsStatic() {
            // The node is static when the collected condition mask has no bits set.
            return (ComputeMask()==0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetEnumeratorType() {
            // A "from" clause is SINGLE whatever the enumerator's type is.
            if (clause.Equals("from")) return SINGLE;
            IlrReflectClass type = enumerator.type;
            IlrReflectClass collection = network.ruleset.reflect.CollectionClass();
            // A type that cannot be assigned to the ruleset's collection class is treated as an
            // ENUMERATION, and any other type as a COLLECTION.
            if (!collection.IsAssignableFrom(type)) {
                return ENUMERATION;
            }
            else {
                return COLLECTION;
            }
        }
    }
}
