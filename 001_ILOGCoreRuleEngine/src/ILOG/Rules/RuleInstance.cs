/*
 * Represents one pending activation of a rule. An instance is either engine-backed, holding its
 * rule memory and partial match chain, or standalone, holding a context, rule name and objects
 * given to the public constructor. Most accessors choose between the two on whether standalone is
 * null. IsAheadOf decides agenda order, using an attached comparator if there is one and the
 * built-in tie-break chain otherwise. The previous and next links are owned by the agenda list
 * that holds the instance.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.Rules
{
    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RuleInstance
    {
        private string MATCHED_OBJECT_PROPERTYNAME = "ilog.rules.engine.matchedobjectnames";

        /// <summary>
        /// The owning rule memory, left unset for standalone instances. It supplies the rule, the
        /// engine, the event mask and the level.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrRuleMem ruleMem;

        /// <summary>
        /// Matched objects chained through tail. The first node holds the last object of the tuple.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrPartial partial;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int priority;

        /// <summary>
        /// Compared after priority and event timestamps. A higher value is ahead.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int recency;

        /// <summary>
        /// Compared only when both instances' rule memories have a nonzero event mask. An earlier
        /// stamp is ahead.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal long timeStamp;

        /// <summary>
        /// Links maintained by IlrDefaultAgenda while the instance is in its list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleInstance previous;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleInstance next;

        /// <summary>
        /// Null means the built-in ordering is used. StandardTaskRuleRunner sets it before sorting.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleInstance.Comparator comparator;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleInstance.Standalone standalone;

        private System.Collections.IDictionary objectnames;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetRecency()
        {
            return recency;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RuleInstance(RuleEngineBase context_0, string ruleName_1, object[] objects_2, int priority_3) : base()
        {
            this.comparator = null;
            this.priority = priority_3;
            // ruleMem and partial stay unset here, so Fire throws NotSupportedException.
            this.standalone = new RuleInstance.Standalone(context_0, ruleName_1, objects_2);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleInstance(IlrRuleMem rulemem, IlrPartial partial_0, int prio, int recency_1, long stamp) : base()
        {
            this.comparator = null;
            this.ruleMem = rulemem;
            this.partial = partial_0;
            this.priority = prio;
            this.recency = recency_1;
            this.timeStamp = stamp;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void Init(IlrMatchContext env, int level)
        {
            // The context's rule mode is set with this instance's name before the partial chain is
            // initialised at the given level.
            env.SetRuleMode(GetRuleName(), this);
            partial.Init(env, level);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool IsAheadOf(RuleInstance instance)
        {
            if (this.comparator == null)
            {
                // Higher priority is ahead. Example: with equal priorities, both masks nonzero and
                // stamps 10 and 12, the stamp-10 instance is ahead.
                int comp = priority - instance.priority;
                if (comp > 0)
                {
                    return true;
                }
                else{
                    if (comp < 0)
                    {
                        return false;
                    }
                }
                if (ruleMem.GetEventMask() != 0 && instance.ruleMem.GetEventMask() != 0)
                {
                    long sgn2 = timeStamp - instance.timeStamp;
                    if (sgn2 < 0)
                    {
                        return true;
                    }
                    else{
                        if (sgn2 > 0)
                        {
                            return false;
                        }
                    }
                }
                // If recency is lower, this returns false rather than falling through to the
                // level test, so a less recent instance is never ahead on level or name length.
                if (recency > instance.recency)
                {
                    return true;
                }
                if (recency < instance.recency)
                {
                    return false;
                }
                // At equal recency, the rule memory with the greater level is ahead.
                comp = ruleMem.level - instance.ruleMem.level;
                if (comp > 0)
                {
                    return true;
                }
                else{
                    if (comp < 0)
                    {
                        return false;
                    }
                }
                int length1 = this.GetRuleName().Length;
                int length2 = instance.GetRuleName().Length;
                // Equal lengths return true, so two instances equal on every key are each ahead of
                // the other. In the agenda's AddInstance, this places a newcomer before an equal
                // instance already in the list.
                return length1 >= length2;
            }
            else
            {
                return comparator.IsAheadOf(this, instance);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RuleBase GetRule()
        {
            // A standalone instance resolves its rule by name in the context's ruleset on every
            // call.
            return standalone == null ? ruleMem.ruleNode.rule : standalone.GetRule();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetRuleName()
        {
            return standalone == null ? GetRule().GetName() : standalone.GetRuleName();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetPriority()
        {
            return priority;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object[] InternalGetObjects()
        {
            if (standalone == null)
            {
                // Each head is inserted at index 0 while walking tail links, so a chain c -> b ->
                // a gives [a, b, c].
                IlrVector objects = new IlrVector(15);
                IlrPartial p = partial;
                for (; p != null; p = p.tail)
                {
                    objects.InsertElementAt(p.head, 0);
                }
                objects.TrimToSize();
                // The vector's backing array is returned directly once trimming has made its
                // length match the element count.
                return objects.elementData;
            }
            else
            {
                return standalone.GetObjects();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Fire()
        {
            if (standalone == null)
            {
                ruleMem.Execute(this);
            }
            else
            {
                throw new System.NotSupportedException();
            }
        }

        public IDictionary Properties
        {
            get
            {
                // Null when the rule cannot be resolved, for example when a standalone name is not
                // in the ruleset.
                return GetRule() == null ? null : GetRule().Properties;
            }
        }

        public RuleEngineBase RuleEngine
        {
            get
            {
                return standalone == null ? ruleMem.engine.context : standalone.GetContext();
            }
        }

        public ICollection GetMatchedObjects()
        {
            // Returns a new list without null entries, or null when there is no object array.
            if (this.MatchedObjects != null)
            {
                ArrayList list = new ArrayList();
                foreach (object o in this.MatchedObjects)
                {
                    if (o != null)
                    {
                        list.Add(o);
                    }
                }
                return list;
            }
            return null;
        }

        public string Name
        {
            get
            {
                return GetRule() == null ? null : GetRule().Name;
            }
        }

        public int Priority
        {
            get
            {
                return GetPriority();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal object[] MatchedObjects
        {
            get
            {
                return InternalGetObjects();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class Standalone
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private RuleEngineBase context;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private string ruleName;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private object[] objects;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Standalone() : base()
            {
                this.context = null;
                this.ruleName = null;
                this.objects = null;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Standalone(RuleEngineBase context_0, string ruleName_1, object[] objects_2) : base()
            {
                this.context = context_0;
                this.ruleName = ruleName_1;
                this.objects = objects_2;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public RuleEngineBase GetContext()
            {
                return context;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public string GetRuleName()
            {
                return ruleName;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public object[] GetObjects()
            {
                return objects;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public RuleBase GetRule()
            {
                // The lookup runs against the ruleset the context holds at call time.
                RuleSetBase ruleset = context.GetRuleset();
                RuleBase rule = ruleset.GetRule(ruleName);
                return rule;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public interface Comparator
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            bool IsAheadOf(RuleInstance rule1, RuleInstance rule2);
        }
    }
}
