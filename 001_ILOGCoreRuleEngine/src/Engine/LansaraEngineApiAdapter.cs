/*
 * Static helpers that reach into a rule set's compiled network and an engine's working memories,
 * so outside code can inspect how facts are hashed and indexed. A caller gets the network from a
 * rule set, lists the hasher discrimination nodes under a class node, and then reads each node's
 * label and join nodes. Through an engine it can also fetch each node's discrimination or join
 * memory. The memory-kind checks test the runtime type of a memory, and the info lookup turns a
 * key into a memory key and copies the matching entries into an array. The class holds no state,
 * so each method works only on its arguments.
 */
using System;
using System.Collections;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Util;
using System.Text;


namespace ILOG.CoreRuleEngine.Engine
{
    /// <summary>
    /// This class represents an adapter to the Rule Engine API.
    /// </summary>
    public class LansaraEngineApiAdapter
    {
        /// <summary>
        /// Maps the type into the rule set's reflection and looks up the member, first as an
        /// attribute and then as a component property. It returns true only if some hasher of that
        /// class maps this same member and has the requested constancy; an unknown member gives
        /// false.
        /// </summary>
        public static bool HasHasherOnMember(RuleSetBase ruleset, Type memberClass, String memberName, bool constantHasher)
        {
            IlrReflectClass rClass = ruleset.GetReflect().MapClass(memberClass);

            IlrMember member = rClass.GetAttribute(memberName);
            if (member == null)
            {
                member = rClass.GetComponentProperty(memberName);
            }
            if (member != null)
            {
                ArrayList hashers = new ArrayList();
                ruleset.GetHashers(rClass, hashers);
                for (int i = 0; i < hashers.Count; i++)
                {
                    IlrRtHasher hasher = (IlrRtHasher)hashers[i];
                    // Only the first field mapping is compared, so a hasher over several fields
                    // counts when this member comes first.
                    if (hasher.GetFieldMapping()[0] == member
                        && hasher.IsConstant() == constantHasher)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public static bool IsIteratedRule(RuleBase rule)
        {
            return rule.ruleNode is IlrIteratedRuleNode;
        }
        public static IlrNetwork GetNetwork(RuleSetBase ruleset)
        {
            return (IlrNetwork)ruleset.network;
        }
        /// <summary>
        /// Gives an empty list, not null, when the class has no class node. Otherwise it gathers
        /// the children of every discrimination node, and childless discrimination nodes add
        /// nothing.
        /// </summary>
        public static ArrayList GetHasherDiscNodes(IlrNetwork network, String className)
        {
            ArrayList result = new ArrayList();
            IlrClassNode cnode = network.GetClassNode(className);
            if (cnode != null)
            {
                ArrayList discNodes = cnode.discNodes;
                result = new ArrayList();
                for (int i = 0; i < discNodes.Count; i++)
                {
                    IlrDiscNode discNode = (IlrDiscNode)discNodes[i];
                    // We want only hasher nodes.
                    if (discNode.childDiscNodes.Count != 0)
                    {
                        result.AddRange(discNode.childDiscNodes);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a label from the hasher variable's fully qualified type name and its name, e.g. a
        /// variable p of type Ns.Person gives "hasher(Ns.Person p)"; any other object gives null.
        /// </summary>
        public static String GetDiscHasherName(Object node)
        {
            String nodeText = null;
            if (node is IlrDiscNode)
            {
                IlrDiscNode discNode = (IlrDiscNode)node;
                IlrRtHasher hasher = discNode.hasherInfo.hasher;
                StringBuilder sbuffer = new StringBuilder("hasher");
                sbuffer.Append('(');
                sbuffer.Append(hasher.GetVariable().type.GetFullyQualifiedName());
                sbuffer.Append(' ');
                sbuffer.Append(hasher.GetVariable().name);
                sbuffer.Append(')');
                nodeText = sbuffer.ToString();
            }
            return nodeText;
        }
        /// <summary>
        /// The join nodes are taken from the discrimination node's right node; any other object
        /// gives null.
        /// </summary>
        public static ArrayList GetDiscJoinNodes(Object node)
        {
            if (node is IlrDiscNode)
            {
                IlrDiscNode discNode = (IlrDiscNode)node;
                return discNode.rightNode.joinNodes;
            }
            return null;
        }
        /// <summary>
        /// A join node counts here when it reports itself as a hasher node; any other object gives
        /// false.
        /// </summary>
        public static bool IsAutoFinderJoinNode(Object node)
        {
            if (node is IlrJoinNode)
            {
                IlrJoinNode joinNode = (IlrJoinNode)node;
                return joinNode.IsHasherNode();
            }
            return false;
        }
        /// <summary>
        /// The memory is looked up through the engine's inner engine, so the same node can have a
        /// separate memory in each engine; a non-discrimination node gives null.
        /// </summary>
        public static IlrDiscMem GetDiscMem(RuleEngineBase engine, Object node)
        {
            if (node is IlrDiscNode)
            {
                IlrDiscNode discNode = (IlrDiscNode)node;
                return engine.engine.GetDiscMem(discNode);
            }
            return null;
        }
        /// <summary>
        /// As with discrimination memories, the lookup goes through the given engine, and a
        /// non-join node gives null.
        /// </summary>
        public static IlrJoinMem GetJoinMem(RuleEngineBase engine, Object node)
        {
            if (node is IlrJoinNode)
            {
                IlrJoinNode joinNode = (IlrJoinNode)node;
                return engine.engine.GetJoinMem(joinNode);
            }
            return null;
        }
        public static Object GetJoinMemNode(IlrHashingJoinMem mem)
        {
            return mem.joinNode;
        }

        /// <summary>
        /// check whether the disc memory node is the single key accurate mem.
        /// </summary>
        public static Boolean IsDiscSingleKeyAccurateMem(IlrHashingDiscMem discMem)
        {
            // Compares the full runtime type name of the internal memory, where '+' separates a
            // nested type from its enclosing type; renaming or moving that nested type makes this
            // return false.
            String memClassName = discMem.GetInternalMemory().GetType().FullName;
            return "ILOG.CoreRuleEngine.Engine.IlrHashingMemory+SingleKeyAccurateMem".Equals(memClassName);
        }

        public static bool IsDiscEqualityHashMem(IlrHashingDiscMem discMem)
        {
            String memClassName = discMem.GetInternalMemory().GetType().FullName;
            return "ILOG.CoreRuleEngine.Engine.IlrHashingMemory+EqualityHashMem".Equals(memClassName);
        }

        public static bool IsDiscInequalityHashMem(IlrHashingDiscMem discMem)
        {
            String memClassName = discMem.GetInternalMemory().GetType().FullName;
            return "ILOG.CoreRuleEngine.Engine.IlrHashingMemory+InequalityHashMem".Equals(memClassName);
        }

        /// <summary>
        /// leftHashing chooses which nested memory type matches: StandardMem when false and HashMem
        /// when true. IsJoinEqualityMem below follows the same rule for equality joins.
        /// </summary>
        public static bool IsJoinInequalityMem(IlrJoinMem joinMem, bool leftHashing)
        {
            if (!leftHashing)
            {
                return joinMem is IlrHashingInequalJoinMem.StandardMem;
            }
            else
            {
                return joinMem is IlrHashingInequalJoinMem.HashMem;
            }
        }
        public static bool IsJoinEqualityMem(IlrJoinMem joinMem, bool leftHashing)
        {
            if (!leftHashing)
            {
                return joinMem is IlrHashingEqualJoinMem.StandardMem;
            }
            else
            {
                return joinMem is IlrHashingEqualJoinMem.HashMem;
            }
        }

        public static ArrayList GetDiscJoinMems(IlrHashingDiscMem discMem)
        {
            return discMem.infoMems;
        }

        public static IlrDiscMem GetJoinRightDiscMem(IlrHashingJoinMem joinMem)
        {
            return joinMem.discMem;
        }

        public static ILOG.CoreRuleEngine.Engine.Util.IlrInfo[] GetAutoFinderDiscInfoMem(IlrHashingDiscMem mem, Object[] keys)
        {
            return null;
        }

        /// <summary>
        /// if sets false, the specified key is hashCode() value.
        /// </summary>
        public static ILOG.CoreRuleEngine.Engine.Util.IlrInfo[] GetHashingDiscInfoMem(IlrHashingDiscMem mem, Object intermediateKey, Boolean accurate)
        {
            // When accurate is false and the key's type passes the check, the key is replaced by
            // its GetHashCode value before FinalizeMemoryKey turns it into the memory's own key.
            Type intermediateKeyType = intermediateKey.GetType();
            if (!accurate && !intermediateKeyType.IsAssignableFrom(typeof(ValueType)))
            {
                if (intermediateKey != null) intermediateKey = intermediateKey.GetHashCode();
            }
            Object memKey = mem.GetInternalMemory().FinalizeMemoryKey(intermediateKey);

            IlrList infos = mem.GetInternalMemory().GetInstances(memKey);
            int infoCount = infos.Length();
            ILOG.CoreRuleEngine.Engine.Util.IlrInfo[] infoArray = new ILOG.CoreRuleEngine.Engine.Util.IlrInfo[infoCount];
            // Walks the linked cells from the first one for exactly Length() steps, casting each
            // cell's value to an info; an empty list gives an empty array.
            IlrCell cell = infos.Get();
            for (int i = 0; i < infoCount; i++)
            {
                infoArray[i] = (ILOG.CoreRuleEngine.Engine.Util.IlrInfo)(cell.value_ren);
                cell = cell.next;
            }

            return infoArray;
        }

        public static int GetJoinNodeLeftRightValueTest(Object node)
        {
            // The node must be a IlrJoinNode, or the cast throws.
            return ((IlrJoinNode)node).hasherInfo.leftRightTestKind;
        }

    }
}
