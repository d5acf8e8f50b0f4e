/*
 * A left network node that sits one level below a father node. It takes its event mask from the
 * father and removes itself from the father once it has no child nodes and no join nodes left. It
 * also carries a time value: MakeExecutableValue compiles it, and GetContextDependency computes
 * its context dependency once and caches the result.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util;


using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine
{
  using System;
  using System.Collections;
  using ILOG.CoreRuleEngine.Engine.Base;

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal sealed class IlrWatchNode : IlrLeftNode
  {
    /// <summary>
    /// The node's level is father.level + 1; father is assigned after the base constructor runs.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrWatchNode(IlrNetwork network,
			IlrLeftNode father) : base(network, father.level + 1, 4)
		{
			this.father = father;
		}


    /// <summary>
    /// Read from the father on every call, so it always reflects the father's current mask.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override int GetEventMask()
		{
			return father.GetEventMask();
		}

    /// <summary>
    /// After the join is removed, a node left with no children and no joins detaches from its
    /// father. If the father is itself a watch node, it runs the same check and the removal can
    /// cascade upward.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void RemoveNode(IlrJoinNode joinNode)
    {
      ILOG.J2CsMapping.Collections.Collections.Remove(this.joinNodes, joinNode);
      if (this.childNodes.Count == 0 && this.joinNodes.Count == 0)
        father.RemoveNode(this);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void RemoveNode(IlrWatchNode watchNode)
    {
      ILOG.J2CsMapping.Collections.Collections.Remove(this.childNodes, watchNode);
      if (this.childNodes.Count == 0 && this.joinNodes.Count == 0)
        father.RemoveNode(this);
    }

    /// <summary>
    /// Rule nodes are kept in childNodes along with watch nodes, so they count toward the emptiness
    /// check.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void RemoveNode(IlrRuleNode ruleNode)
    {
      ILOG.J2CsMapping.Collections.Collections.Remove(this.childNodes, ruleNode);
      if (this.childNodes.Count == 0 && this.joinNodes.Count == 0)
        father.RemoveNode(this);
    }

    /// <summary>
    /// Lazy cache: null means not yet computed. The first call runs the explorer on timeValue and
    /// stores the boxed result, and later calls only unbox it, so later changes to timeValue are
    /// not seen.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override bool GetContextDependency()
		{
			if (contextDependency == null)
			{
				IlrRtContextValueExplorer explorer = new IlrRtContextValueExplorer();
				contextDependency = explorer.DependsOnContext(timeValue);
			}
			return ((bool?)contextDependency).Value;
		}

    /// <summary>
    /// Returns null when there is no time value; otherwise the value is compiled at this node's
    /// level.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal ILOG.CoreRuleEngine.Inset.IlrExecValue MakeExecutableValue(IlrExecCompiler compiler)
		{
			if (timeValue == null)
			{
				return null;
			}
			else
			{
				return compiler.MakeConditionValue(timeValue, level);
			}
		}

    /// <summary>
    /// The node this one hangs under and reports its own removal to.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrLeftNode father;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrLeftNode endNode;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrRuleNode ruleNode;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal bool hard;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal bool until;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrRtValue timeValue;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal ArrayList bindings;
    /// <summary>
    /// A boxed bool, or null until GetContextDependency fills it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal Object contextDependency;
  }//class
}//namespace
