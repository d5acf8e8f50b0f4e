/*
 * Decides whether a rule's conditions can be treated as iterated, using a model built from the
 * rule set's actions. Each class condition is accepted only when it is not an event condition, has
 * no enumerator, and the model shows nothing that could change its result: exists conditions also
 * require the class never to be inserted, not conditions require it never to be retracted, and
 * join tests must not read or modify members that the model marks as updated. Collect, evaluate
 * and time conditions always fail the check. IsIteratedRule drives the check one condition at a
 * time through ExploreCondition, and AreIteratedJoinTests reuses the shared member collector for
 * each condition's join tests.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Analysis
{
    /// <summary>
    /// Visitor over rule conditions; each ExploreCondition overload returns a boxed bool telling
    /// whether that condition passes.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrRuleConditionAnalyser : IlrDefaultTestExplorer, IlrConditionExplorer
    {
        /// <summary>
        /// Model consulted during one IsIteratedRule call; a null class entry means no action
        /// touched that class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrModelAnalysis model;
        /// <summary>
        /// Reset before each join-test check, so members from one condition do not leak into the
        /// next.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrMemberCollector memberCollector;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRuleConditionAnalyser() : base()
        {
            memberCollector = new IlrMemberCollector();
        }
        /// <summary>
        /// Returns false for a single-condition rule and as soon as any condition fails; true only
        /// when every condition of a multi-condition rule passes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsIteratedRule(RuleBase rule, IlrModelAnalysis model)
        {
            this.model = model;
            int len = rule.GetConditionCount();
            if (len == 1)
            {
                return false;
            }
            for (int i = 0; i < len; i++)
            {
                IlrRtCondition cond = rule.GetConditionAt(i);
                // Conditions return boxed bools, so the check compares against false with Equals
                // rather than by reference.
                if (false.Equals(cond.ExploreCondition(this)))
                {
                    return false;
                }
            }
            memberCollector.Reset();
            this.model = null;
            return true;
        }
        /// <summary>
        /// Returns true when none of the observed or modified members in the join tests is marked
        /// updated in its declaring class's entry.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool AreIteratedJoinTests(ArrayList tests)
        {
            // No join tests means nothing can be invalidated, so the check passes.
            if (tests == null || tests.Count == 0)
            {
                return true;
            }
            memberCollector.Reset();
            memberCollector.ExploreTests(tests);
            // Observed members are checked first; a member whose class has no entry in the model
            // was never touched by actions and passes.
            ILOG.J2CsMapping.Collections.ISet observed = memberCollector.GetObservers();
            IIterator iter = new IteratorAdapter(((System.Collections.IEnumerable) observed).GetEnumerator());
            while (iter.HasNext())
            {
                IlrMember observer = (IlrMember) iter.Next();
                IlrModelAnalysis.ClassInfo info = model.GetClassInfo(observer.GetDeclaringClass());
                if (info != null && info.IsUpdatedMember(observer))
                {
                    return false;
                }
            }
            // Modified members are checked the same way; one updated member is enough to fail.
            ILOG.J2CsMapping.Collections.ISet modified = memberCollector.GetModifiers();
            IIterator iter2 = new IteratorAdapter(((System.Collections.IEnumerable) modified).GetEnumerator());
            while (iter2.HasNext())
            {
                IlrMember modifier = (IlrMember) iter2.Next();
                IlrModelAnalysis.ClassInfo info = model.GetClassInfo(modifier.GetDeclaringClass());
                if (info != null && info.IsUpdatedMember(modifier))
                {
                    return false;
                }
            }
            memberCollector.Reset();
            return true;
        }
        /// <summary>
        /// Collect conditions never pass.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreCondition(IlrCollectClassCondition cond)
        {
            return false;
        }
        /// <summary>
        /// Passes when the class is never touched by actions, or when it is never inserted and its
        /// join tests pass; event conditions and conditions with an enumerator fail.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreCondition(IlrExistsClassCondition cond)
        {
            object result = false;
            if (!cond.eventCondition && cond.enumerator == null)
            {
                IlrModelAnalysis.ClassInfo info = model.GetClassInfo(cond.clazz);
                if (info == null)
                {
                    result = true;
                }
                else if (!info.inserted && AreIteratedJoinTests(cond.joins))
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Like the exists case, but the class must never be retracted rather than never inserted.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreCondition(IlrNotClassCondition cond)
        {
            object result = false;
            if (!cond.eventCondition && cond.enumerator == null)
            {
                IlrModelAnalysis.ClassInfo info = model.GetClassInfo(cond.clazz);
                if (info == null)
                {
                    result = true;
                }
                else if (!info.retracted && AreIteratedJoinTests(cond.joins))
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Evaluate and time conditions never pass.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreCondition(IlrRtEvaluateCondition cond)
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreCondition(IlrRtTimeCondition cond)
        {
            return false;
        }
        /// <summary>
        /// Only the event, enumerator and join-test checks apply; whether the class is inserted or
        /// retracted is not considered.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreCondition(IlrSimpleClassCondition cond)
        {
            object result = false;
            if (!cond.eventCondition && cond.enumerator == null)
            {
                IlrModelAnalysis.ClassInfo info = model.GetClassInfo(cond.clazz);
                if (info == null)
                {
                    result = true;
                }
                else if (AreIteratedJoinTests(cond.joins))
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
