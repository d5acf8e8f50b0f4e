/*
 * Marks conditions within the same partition whose expressions overlap, and keeps those marks in
 * step with edits to the document. A full check clears every condition definition, checks the
 * definitions that have overlap checking turned on, and then marks the document checked. Event
 * handlers run smaller rechecks for a single condition, definition or action set, and they mark a
 * partition checked when its overlapped state changes. Two expressions are compared by an analyzer
 * picked from the expression's concept, using a static registry shared by every checker. The
 * registry is seeded on first use and grows as lookups cache what they resolve.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model.Services;
using ILOG.Rules.Dtx;
using ILOG.Rules.Vocabulary.Model;


namespace ILOG.Rules.Dtx.Services.Check
{

    internal class DTOverlapChecker : DTChecker
    {
        /// <summary>
        /// Clearing comes before checking, so stale overlap marks are removed even when checking is
        /// off and Check returns at once.
        /// </summary>
        public override void UpdateCheck()
        {
            ClearCheck();
            Check();
            MarkDocumentChecked();
        }

        void ClearCheck()
        {
            // A document without a root element has nothing to clear.
            if (Document.DocumentElement == null)
                return;
            foreach (DTConditionDefinition definition in Document.ConditionDefinitions)
                ClearCheck(definition);
        }

        void Check()
        {
            // The document-level switch; a definition's own CheckOverlap flag is tested later in
            // MustCheckOverlap.
            if (!Document.CheckOverlap)
                return;
            foreach (DTConditionDefinition definition in Document.ConditionDefinitions)
                Check(definition);
        }

        void UpdateCheck(DTConditionDefinition definition)
        {
            ClearCheck(definition);
            Check(definition);
            MarkElementChecked(definition);
        }

        static void ClearCheck(DTConditionDefinition definition)
        {
            // Clears the transient "OverlapAnalyzer" property, the same key GetAnalyzer uses to
            // cache an analyzer on an expression definition.
            definition.SetTransientProperty("OverlapAnalyzer", null);

            foreach (DTPartition partition in definition.Partitions)
            {
                // Clears the overlap marks on every condition in every partition of the
                // definition.
                foreach (DTCondition condition in partition.Conditions)
                    DTCheckUtilities.ClearOverlapSet(condition, false);
            }            
        }

        static void Check(DTConditionDefinition definition)
        {
            // Skips the definition unless the document flag, its own flag and DTCheckUtilities all
            // allow checking.
            if (!MustCheckOverlap(definition))
                return;
            foreach (DTPartition partition in definition.Partitions)
                Check(partition);
        }

        static void Check(DTPartition partition)
        {
            DTElementList<DTCondition> conditions = partition.Conditions;
            foreach (DTCondition condition1 in conditions)
            {
                // Each condition is compared only with the ones after it, so each unordered pair
                // is checked once: A, B, C give A-B, A-C and B-C, three checks. Overlap is marked
                // on both conditions, so one check per pair is enough.
                for (DTCondition condition2 = condition1.NextCondition; condition2 != null; condition2 = condition2.NextCondition)
                    CheckOverlap(condition1, condition2);
            }
        }

        protected static bool MustCheckOverlap(DTConditionDefinition definition)
        {
            return definition.DTDocument.CheckOverlap && definition.CheckOverlap && DTCheckUtilities.CanCheckOverlap(definition);
        }

        protected static bool MustCheckOverlap(DTPartition partition)
        {
            return MustCheckOverlap(partition.Definition);
        }

        void UpdateCheck(DTCondition condition)
        {
            // The partition is marked checked only when its overlapped state actually changed.
            if (Check(condition))
                MarkElementChecked(condition.Partition);
        }

        static bool Check(DTCondition condition)
        {

            // Records the partition state before this condition's marks are cleared, so the result
            // can report a change.
            bool wasOverlapped = IsOverlapped(condition.Partition);

            DTCheckUtilities.ClearOverlapSet(condition, true);
            if (!MustCheckOverlap(condition.Partition))
                return wasOverlapped;

            foreach (DTCondition otherCondition in condition.Partition.Conditions)
            {
                // Unlike the pairwise partition check, this compares the condition with every
                // other condition in the partition and skips only itself.
                if (condition == otherCondition)
                    continue;
                CheckOverlap(condition, otherCondition);
            }

            // True when the partition moved between overlapped and not overlapped, in either
            // direction.
            return IsOverlapped(condition.Partition) != wasOverlapped;
        }

        void UpdateCheck(DTActionSet actionSet)
        {
            // An action change can affect a condition, so each parent condition of the action set
            // is rechecked.
            foreach (DTCondition condition in DTUtilities.GetParentConditions(actionSet))
                this.UpdateCheck(condition);
        }

        static bool IsOverlapped(DTPartition partition)
        {
            // A partition counts as overlapped as soon as any one of its conditions is overlapped.
            return partition.Conditions.Any(DTCheckUtilities.IsOverlapped);            
        }

        internal static bool CheckOverlap(DTCondition condition1, DTCondition condition2)
        {
            OverlapCheckResult result = CheckOverlap(condition1.Expression, condition2.Expression);
            bool overlap = result == OverlapCheckResult.Overlap;
            // Only a definite Overlap result is marked; Distinct and Undefined leave both
            // conditions unchanged.
            if (overlap)
            {
                // Overlap sets are created on demand, and both sides are recorded so each
                // condition lists the other.
                DTCheckUtilities.GetOverlapSet(condition1, true).SetOverlaped(condition2, true);
                DTCheckUtilities.GetOverlapSet(condition2, true).SetOverlaped(condition1, true);
            }
            return overlap;
        }

        internal static OverlapCheckResult CheckOverlap(DTExpressionInstance predicate1, DTExpressionInstance predicate2)
        {
            // Expressions from different definitions are never compared and give Undefined.
            if (predicate1.ExpressionDefinition != predicate2.ExpressionDefinition)
                return OverlapCheckResult.Undefined;
            bool p1undef = !predicate1.IsExpressionMeaningful;
            bool p2undef = !predicate2.IsExpressionMeaningful;
            // An expression that isn't meaningful on either side gives Undefined before any
            // otherwise test.
            if (p1undef || p2undef)
                return OverlapCheckResult.Undefined;
            bool otherw1 = predicate1.IsOtherwisePredicate;
            bool otherw2 = predicate2.IsOtherwisePredicate;
            // Two otherwise predicates overlap, while an otherwise predicate against an ordinary
            // one is Distinct, so an otherwise row never overlaps a regular row.
            if (otherw1 || otherw2)
                return (otherw1 && otherw2) ? OverlapCheckResult.Overlap : OverlapCheckResult.Distinct;
            // Invalid expressions give Undefined instead of being passed to an analyzer.
            if (!predicate1.IsValid || !predicate2.IsValid)
                return OverlapCheckResult.Undefined;
            IDTOverlapAnalyzer analyzer = GetAnalyzer(predicate1.ExpressionDefinition);
            // With no concept behind the expression, there is no analyzer and the result is
            // Undefined.
            if (analyzer == null)
                return OverlapCheckResult.Undefined;
            return analyzer.CheckOverlap(predicate1, predicate2);
        }

        /// <summary>
        /// Static registry keyed by concept name plus context, shared by all checkers;
        /// RegisterAnalyzer adds to it after seeding.
        /// </summary>
        static Dictionary<string, IDTOverlapAnalyzer> _analyzers;

        static IDictionary<string, IDTOverlapAnalyzer> Analyzers
        {
            get
            {
                // Seeded on first access; the locally built dictionary is assigned only when it is
                // complete.
                if (_analyzers == null)
                {
                    // Filled before it is published, as checkers may run on several threads.
                    Dictionary<string, IDTOverlapAnalyzer> analyzers = new Dictionary<string, IDTOverlapAnalyzer>();
                    // One double analyzer serves both the plain and the continuous Number keys,
                    // while the discrete key uses a long-based analyzer with an integer interval
                    // builder.
                    DTOverlapAnalyzer<double> numberAnalyzer = new DTOverlapAnalyzer<double>(new DTNumberIntervalBuilder());
                    analyzers.Add("ilog.rules.brl.Number", numberAnalyzer);
                    analyzers.Add("ilog.rules.brl.Number:continuous", numberAnalyzer);
                    analyzers.Add("ilog.rules.brl.Number:discrete", new DTOverlapAnalyzer<long>(new DTIntegerIntervalBuilder()));
                    analyzers.Add("ilog.rules.brl.Object", DTObjectOverlapAnalyzer.Instance);
                    analyzers.Add("ilog.rules.brl.Date", new DTOverlapAnalyzer<DateTime>());
                    _analyzers = analyzers;
                }
                return _analyzers;
            }
        }

        static IDTOverlapAnalyzer GetAnalyzer(DTExpressionDefinition exprDefinition)
        {
            // The analyzer found for an expression definition is cached on it as a transient
            // property, so later comparisons skip the concept lookup.
            IDTOverlapAnalyzer analyzer = (IDTOverlapAnalyzer)exprDefinition.GetTransientProperty("OverlapAnalyzer");
            if (analyzer != null)
                return analyzer;
            ILOG.Rules.Dt.Expression.ExpressionDefinition brlExprDef = exprDefinition.BrlExpressionDefinition;
            IlrConcept concept = brlExprDef.GetHolderRoleConcept();
            if (concept == null)
                return null;
            // The expression type is passed as context, so one concept can map to different
            // analyzers for different expression types.
            string context = ExpressionHelper.GetExpressionType(brlExprDef);
            analyzer = GetAnalyzer(concept, context, true);
            exprDefinition.SetTransientProperty("OverlapAnalyzer", analyzer);
            return analyzer;

        }

        protected static IDTOverlapAnalyzer GetAnalyzer(IlrConcept concept, string context, bool lookupParent)
        {
            // The key is the concept name followed by the context when one is given: name "N" with
            // context "C" gives "NC".
            string id = concept.GetName();
            if (context != null)
                id += context;
            IDTOverlapAnalyzer analyzer = FindAnalyzer(id);
            if (analyzer == null)
            {
                // Alias lookup is tried only when parent lookup is allowed.
                if (lookupParent)
                    analyzer = GetAliasAnalyzer(concept, context);
            }
            if (analyzer == null)
            {
                if (lookupParent)
                {
                    // Parent concepts are searched recursively when neither the direct key nor an
                    // alias matched.
                    IList parents = concept.GetVocabulary().GetParentConcepts(concept);
                    if (parents != null)
                    {
                        foreach (IlrConcept parent in parents)
                        {
                            // Each recursive call ends in the fallback below when nothing else
                            // matches, so it yields an analyzer and the loop stops at the first
                            // parent.
                            analyzer = GetAnalyzer(parent, context, true);
                            if (analyzer != null)
                                break;
                        }
                    }
                }
            }
            if (analyzer == null)
            {
                // With no match, the object analyzer is used and registered under this key, so the
                // next lookup of the same key finds it directly.
                analyzer = DTObjectOverlapAnalyzer.Instance;
                RegisterAnalyzer(id, analyzer);
            }
            return analyzer;
        }

        protected static IDTOverlapAnalyzer GetAliasAnalyzer(IlrConcept concept, string context)
        {
            // Float aliases map to the continuous number analyzer, and int aliases to the discrete
            // one.
            if (IlrDTPredicateHelper.IsFloatAlias(concept))
            {
                string id = concept.GetIdentifier();
                IDTOverlapAnalyzer analyzer = FindAnalyzer("ilog.rules.brl.Number:continuous");
                // The result is registered under the concept identifier plus context, with a null
                // context counted as empty.
                RegisterAnalyzer(id + (context ?? ""), analyzer);
                return analyzer;
            }
            else if (IlrDTPredicateHelper.IsIntAlias(concept))
            {
                string id = concept.GetIdentifier();
                IDTOverlapAnalyzer analyzer = FindAnalyzer("ilog.rules.brl.Number:discrete");
                RegisterAnalyzer(id + (context ?? ""), analyzer);
                return analyzer;
            }
            return null;
        }

        static IDTOverlapAnalyzer FindAnalyzer(string id)
        {
            IDTOverlapAnalyzer analyzer;
            // Returns null for an unknown key instead of throwing.
            if (Analyzers.TryGetValue(id, out analyzer))
                return analyzer;
            return null;
        }

        static void RegisterAnalyzer(string id, IDTOverlapAnalyzer analyzer)
        {
            // The indexer adds a new entry or replaces an existing one.
            Analyzers[id] = analyzer;
        }


        #region Listen to the document



        /// <summary>
        /// ElementPropertyChanged is subscribed apart from the core handlers, so the checker can
        /// drop the core handlers when checking is turned off and still see it turned back on.
        /// </summary>
        protected override void AddEventHandlers()
        {
            AddEventHandlersCore();
            Document.ElementPropertyChanged += OnElementPropertyChanged;
        }

        void AddEventHandlersCore()
        {
            Document.ExpressionChanged += OnExpressionChanged;
            Document.DocumentChanged += OnDocumentChanged;
            Document.ConditionRemoved += OnConditionRemoved;
            Document.ConditionAdded += OnConditionAdded;
            Document.ActionAdded += OnActionAdded;
            Document.ActionRemoved += OnActionRemoved;
            Document.ConditionDefinitionRemoved += OnConditionDefinitionRemoved;
            Document.ConditionDefinitionAdded += OnConditionDefinitionAdded;
        }

        protected override void RemoveEventHandlers()
        {
            RemoveEventHandlersCore();
            Document.ElementPropertyChanged -= OnElementPropertyChanged;
        }

        void RemoveEventHandlersCore()
        {
            Document.ExpressionChanged -= OnExpressionChanged;
            Document.DocumentChanged -= OnDocumentChanged;
            Document.ConditionRemoved -= OnConditionRemoved;
            Document.ConditionAdded -= OnConditionAdded;
            Document.ActionAdded -= OnActionAdded;
            Document.ActionRemoved -= OnActionRemoved;
            Document.ConditionDefinitionRemoved -= OnConditionDefinitionRemoved;
            Document.ConditionDefinitionAdded -= OnConditionDefinitionAdded;        
        }

        void OnExpressionChanged(object sender, DTExpressionEventArgs e)
        {
            // Expression edits are ignored while document-level checking is off.
            if (!Document.CheckOverlap)
                return;
            // A condition edit rechecks only that condition; a definition edit rechecks the whole
            // definition.
            DTCondition condition = e.Element as DTCondition;
            if (condition != null)
                UpdateCheck(condition);
            else
            {
                DTConditionDefinition definition = e.Element as DTConditionDefinition;
                if (definition != null)
                    UpdateCheck(definition);
            }
        }

        void OnDocumentChanged(object sender, DTEventArgs e)
        {
            // Only loading or clearing the model triggers a full recheck here.
            if (e.DocumentAction == DTDocumentAction.LoadModel ||
                e.DocumentAction == DTDocumentAction.ClearModel)
                UpdateCheck();
        }

        void OnConditionRemoved(object sender, DTConditionEventArgs e)
        {
            // A removed condition with no overlap set never overlapped anything, so nothing
            // changes.
            DTOverlapSet overlapSet = DTCheckUtilities.GetOverlapSet(e.Condition, false);
            if (overlapSet == null)
                return;
            ICollection overlappedConditions = overlapSet.OverlappedConditions;
            if (overlappedConditions.Count > 0)
            {
                // The state is taken before the removed condition's marks are cleared, so the
                // partition is marked only when clearing changed it.
                bool overlapped = IsOverlapped(e.Partition);
                overlapSet.Clear();
                DTCheckUtilities.ClearOverlapSet(e.Condition, false);                
                if (IsOverlapped(e.Partition) != overlapped)
                    MarkElementChecked(e.Partition);
            }
        }

        void OnConditionAdded(object sender, DTConditionEventArgs e)
        {
            UpdateCheck(e.Condition);
        }

        void OnConditionDefinitionRemoved(object sender, DTDefinitionEventArgs e)
        {
            // Adding or removing a condition definition triggers a full recheck of the document.
            UpdateCheck();
        }

        void OnConditionDefinitionAdded(object sender, DTDefinitionEventArgs e)
        {
            UpdateCheck();
        }

        void OnActionAdded(object sender, DTActionEventArgs e)
        {
            // Action changes are routed through the conditions that own the action set.
            UpdateCheck(e.ActionSet);
        }

        void OnActionRemoved(object sender, DTActionEventArgs e)
        {
           UpdateCheck(e.ActionSet);
        }


        void OnElementPropertyChanged(object sender, DTPropertyChangedEventArgs e)
        {
            // Only the "Check.Overlap" property matters to this checker.
            if (e.PropertyName != "Check.Overlap")
                return;

            // A change on the body element is the document-level switch.
            if (e.Element == Document.BodyElement)
            {
                if (Document.CheckOverlap)
                {
                    // Handlers are re-added before the full check so later edits keep the marks
                    // current.
                    AddEventHandlersCore();
                    UpdateCheck();
                }
                else
                {
                    // Marks are cleared before the handlers are removed, and the document is
                    // marked checked so the cleared state is reported.
                    ClearCheck();
                    RemoveEventHandlersCore();
                    MarkDocumentChecked();
                }
            }
            else
            {
                DTConditionDefinition cd = e.Element as DTConditionDefinition;
                if (cd != null)
                {
                    // A per-definition switch rechecks or clears only that definition.
                    if (cd.CheckOverlap)
                        UpdateCheck(cd);
                    else
                    {
                        ClearCheck(cd);
                        MarkElementChecked(cd);
                    }
                }
            }
        }

        #endregion



    }
}
