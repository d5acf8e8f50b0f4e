/*
 * Keeps a HasGap flag on every partition of a decision table's condition definitions, recomputing
 * it for the whole document, one definition or one partition as document events arrive. A full
 * pass first clears the flags, then, if gap checking is on for both the document and the
 * definition, asks a gap analyzer to evaluate each partition. Afterwards it reports the checked
 * element to the check service. The analyzer is chosen by the definition's expression type from a
 * static registry keyed by concept name plus an optional context suffix. The Check.Gap property
 * handler stays subscribed while the other handlers are attached and detached as the document
 * switch changes.
 */
namespace ILOG.Rules.Dtx.Services.Check
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using ILOG.Rules.Dt.Expression;
    using ILOG.Rules.Dt.Model;
    using ILOG.Rules.Dt.Model.Services;
    using ILOG.Rules.Vocabulary.Model;

    /// <summary>
    /// Gap checker.
    /// </summary>
    internal class DTGapChecker : DTChecker
    {
        /// <summary>
        /// Update the check for the whole document.
        /// </summary>
        public override void UpdateCheck()
        {
            // Clearing comes before checking, so partitions whose definitions are skipped by Check
            // end with HasGap false instead of a stale value.
            ClearCheck();
            Check();
            MarkDocumentChecked();
        }

        #region Clear

        private void ClearCheck()
        {
            // With no document element loaded, nothing is reset and the flags keep their current
            // values.
            if (Document.DocumentElement == null)
            {
                return;
            }

            foreach (DTConditionDefinition definition in Document.ConditionDefinitions)
            {
                ClearCheck(definition);
            }
        }

        #endregion

        #region Check

        private void Check()
        {
            // Document-level switch: when it is off, the flags just cleared stay false.
            if (!Document.CheckGap)
            {
                return;
            }

            foreach (DTConditionDefinition definition in Document.ConditionDefinitions)
            {
                Check(definition);
            }
        }

        /// <summary>
        /// Single-definition refresh used by expression and property events. It resets the
        /// partitions, rechecks them and reports the definition to the check service even when no
        /// flag changed.
        /// </summary>
        private void UpdateCheck(DTConditionDefinition definition)
        {
            ClearCheck(definition);
            Check(definition);
            MarkElementChecked(definition);
        }

        private static void ClearCheck(DTConditionDefinition definition)
        {
            foreach (DTPartition partition in definition.Partitions)
            {
                partition.HasGap = false;
            }
        }

        /// <summary>
        /// Definitions are skipped if their own or the document's switch is off, or if
        /// DTCheckUtilities.CanCheckGap rejects them; their partitions keep whatever ClearCheck
        /// set.
        /// </summary>
        private static void Check(DTConditionDefinition definition)
        {
            if (!MustCheckGap(definition))
            {
                return;
            }

            foreach (DTPartition partition in definition.Partitions)
            {
                Check(partition);
            }
        }

        /// <summary>
        /// The partition is reported to the check service only when its HasGap flag actually
        /// flipped, so unchanged partitions produce no checked mark.
        /// </summary>
        private void UpdateCheck(DTPartition partition)
        {
            if (Check(partition))
            {
                MarkElementChecked(partition);
            }
        }

        /// <summary>
        /// Returns whether HasGap changed. When the partition must not be checked, the flag is left
        /// as it is and the result is false. Any result other than Gap counts as no gap: a flag
        /// that was true becomes false after an Undefined result, and the method returns true.
        /// </summary>
        private static bool Check(DTPartition partition)
        {
            bool oldHasGap = partition.HasGap;

            if (MustCheckGap(partition))
            {
                GapCheckResult gapCheckResult = CheckGap(partition);
                partition.HasGap = (gapCheckResult == GapCheckResult.Gap);
            }

            return oldHasGap != partition.HasGap;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Check if the gap must be check for the specified condition definition.
        /// </summary>
        /// <param name="definition"> Condition definition instance </param>
        /// <returns> Returns true if the condition definition must be checked, false otherwise. </returns>
        protected static bool MustCheckGap(DTConditionDefinition definition)
        {
            // The document switch is tested here as well as in Check(), so the single-partition
            // paths reached from condition events are also gated by it.
            return definition.DTDocument.CheckGap && definition.CheckGap && DTCheckUtilities.CanCheckGap(definition);
        }

        /// <summary>
        /// Check if the gap must be check for the specified partition.
        /// </summary>
        /// <param name="partition"> Partition instance </param>
        /// <returns> Returns true if the partition must be checked, false otherwise. </returns>
        protected static bool MustCheckGap(DTPartition partition)
        {
            return MustCheckGap(partition.Definition);
        }

        private static GapCheckResult CheckGap(DTPartition partition)
        {
            // A partition with no condition that has a complete expression yields Undefined, which
            // the caller stores as no gap.
            if (IsEmptyPartition(partition))
            {
                return GapCheckResult.Undefined;
            }

            IDTGapAnalyzer analyzer = GetAnalyzer(partition.Definition.ExpressionDefinition);
            if (analyzer != null)
            {
                return analyzer.CheckGap(partition);
            }

            return GapCheckResult.Undefined;
        }

        /// <summary>
        /// Check if the specified partition is empty.
        /// </summary>
        /// <param name="partition"> Partition instance </param>
        /// <returns> Returns true if the partition is empty, false otherwise. </returns>
        private static bool IsEmptyPartition(DTPartition partition)
        {
            // Any over an empty Conditions list is false, so a partition with no conditions at all
            // counts as empty.
            return !partition.Conditions.Any(condition => condition.Expression.IsExpressionComplete);
        }

        /// <summary>
        /// Get the gap analyzer for the given expression definition.
        /// </summary>
        /// <param name="exprDefinition"> ExpressionDefinition instance </param>
        /// <returns> Returns the associated gap analyzer if any, null otherwise. </returns>
        private static IDTGapAnalyzer GetAnalyzer(DTExpressionDefinition exprDefinition)
        {
            ExpressionDefinition expr = exprDefinition.BrlExpressionDefinition;

            // Without a holder role concept there is no type name to build a registry key from, so
            // no analyzer is returned.
            IlrConcept concept = expr.GetHolderRoleConcept();
            if (concept == null)
            {
                return null;
            }

            // The expression type becomes the context suffix of the registry key built in
            // GetAnalyzer.
            string context = ExpressionHelper.GetExpressionType(expr);
            IDTGapAnalyzer analyzer = GetAnalyzer(concept, context, true);
            // Fallback: when no type-specific analyzer is found and the expression has exactly one
            // placeholder, the shared domain analyzer is used. Otherwise the result stays null and
            // CheckGap reports Undefined.
            if (analyzer == null && expr.GetPlaceHolderCount() == 1)
            {
                analyzer = DTDomainGapAnalyzer.Instance;
            }

            return analyzer;
        }

        /// <summary>
        /// Get the gap analyzer for the given concept and context.
        /// </summary>
        /// <param name="concept"> Concept instance </param>
        /// <param name="context"> Context </param>
        /// <param name="lookupParent"> Indicate if the parent concept must be looked up if no analyzer in found for the given concept </param>
        /// <returns> Returns the associated gap analyzear if any, null otherwise. </returns>
        protected static IDTGapAnalyzer GetAnalyzer(IlrConcept concept, string context, bool lookupParent)
        {
            // The key is the concept name followed by the context. For example, the Number concept
            // with context ":discrete" gives "ilog.rules.brl.Number:discrete", which maps to the
            // long-based analyzer. A null context leaves the bare name, which maps to the
            // double-based one.
            string id = concept.GetName();
            if (context != null)
            {
                id += context;
            }

            // Lookup order: the exact key, then the alias analyzer, then each parent concept
            // recursively. The last two steps run only when lookupParent is true, and the first
            // non-null result wins.
            IDTGapAnalyzer analyzer = FindAnalyzer(id);
            if (analyzer == null)
            {
                if (lookupParent)
                {
                    analyzer = GetAliasAnalyzer(concept, context);
                }
            }
            if (analyzer == null)
            {
                if (lookupParent)
                {
                    // Parents are searched depth-first in list order. Each parent's own alias and
                    // ancestors are tried before the next parent.
                    IList parentConcepts = concept.GetVocabulary().GetParentConcepts(concept);
                    if (parentConcepts != null)
                    {
                        foreach (IlrConcept parent in parentConcepts)
                        {
                            analyzer = GetAnalyzer(parent, context, true);
                            if (analyzer != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return analyzer;
        }

        /// <summary>
        /// Float-alias and int-alias concepts resolve to the continuous or the discrete number
        /// analyzer. That analyzer is also registered under the concept identifier plus context,
        /// and null is returned for any other concept.
        /// </summary>
        protected static IDTGapAnalyzer GetAliasAnalyzer(IlrConcept concept, string context)
        {
            if (IlrDTPredicateHelper.IsFloatAlias(concept))
            {
                string floatAliasId = concept.GetIdentifier();
                // Both alias branches reuse analyzers created when the registry is first filled
                // rather than building new ones.
                IDTGapAnalyzer floatAliasAnalyzer = FindAnalyzer(TypeFloat + ContextContinuous);
                // A null context is appended as an empty string, matching the bare-name key form
                // used when there is no context.
                RegisterAnalyzer(floatAliasId + (context ?? ""), floatAliasAnalyzer);
                return floatAliasAnalyzer;
            }
            else if (IlrDTPredicateHelper.IsIntAlias(concept))
            {
                string intAliasId = concept.GetIdentifier();
                // Int aliases share the long-based discrete number analyzer, not the double-based
                // one.
                IDTGapAnalyzer intAliasAnalyzer = FindAnalyzer(TypeFloat + ContextDiscrete);
                RegisterAnalyzer(intAliasId + (context ?? ""), intAliasAnalyzer);
                return intAliasAnalyzer;
            }
            return null;
        }

        private static IDTGapAnalyzer FindAnalyzer(string id)
        {
            IDTGapAnalyzer gapAnalyzer;
            // An unknown key yields null instead of the KeyNotFoundException the dictionary
            // indexer would throw.
            if (!Analyzers.TryGetValue(id, out gapAnalyzer))
            {
                return null;
            }

            return gapAnalyzer;
        }

        private static void RegisterAnalyzer(string id, IDTGapAnalyzer analyzer)
        {
            // Indexer assignment replaces an existing entry with the same id, where Add would
            // throw.
            Analyzers[id] = analyzer;
        }

        private static IDictionary<string, IDTGapAnalyzer> Analyzers
        {
            get
            {
                // The registry is created on first access, and each of its keys is a type name or
                // a type name plus a context suffix.
                if (_analyzers == null)
                {
                    // Filled before it is published, so a checker on another thread never adds to
                    // a registry that a second first use has replaced.
                    Dictionary<string, IDTGapAnalyzer> analyzers = new Dictionary<string, IDTGapAnalyzer>();
                    // A plain Number key and Number with the continuous context both get double
                    // analyzers, while the discrete context gets a long analyzer. Date uses the
                    // analyzer's parameterless constructor, and SimpleDate gets a dedicated
                    // interval builder.
                    analyzers.Add(TypeFloat, new DTGapAnalyzer<double>(new DTNumberIntervalBuilder()));
                    analyzers.Add(TypeFloat + ContextContinuous, new DTGapAnalyzer<double>(new DTNumberIntervalBuilder()));
                    analyzers.Add(TypeFloat + ContextDiscrete, new DTGapAnalyzer<long>(new DTIntegerIntervalBuilder()));
                    analyzers.Add(TypeDate, new DTGapAnalyzer<DateTime>());
                    analyzers.Add(TypeSimpleDate, new DTGapAnalyzer<DateTime>(new DTSimpleDateIntervalBuilder()));
                    _analyzers = analyzers;
                }

                return _analyzers;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// ElementPropertyChanged is kept out of the core set so that toggling Check.Gap can detach
        /// and reattach the core handlers while this handler itself stays subscribed.
        /// </summary>
        protected override void AddEventHandlers()
        {
            AddEventHandlersCore();
            Document.ElementPropertyChanged += OnElementPropertyChanged;
        }

        private void AddEventHandlersCore()
        {
            Document.ExpressionChanged += OnExpressionChanged;
            Document.DocumentChanged += OnDocumentChanged;
            Document.ConditionRemoved += OnConditionRemoved;
            Document.ConditionAdded += OnConditionAdded;
            Document.ConditionDefinitionRemoved += OnConditionDefinitionRemoved;
            Document.ConditionDefinitionAdded += OnConditionDefinitionAdded;
        }

        /// <summary>
        /// Removes both the core set and the property handler; the base class calls this before
        /// rebinding the check service and whenever the check mode changes.
        /// </summary>
        protected override void RemoveEventHandlers()
        {
            RemoveEventHandlersCore();
            Document.ElementPropertyChanged -= OnElementPropertyChanged;
        }

        private void RemoveEventHandlersCore()
        {
            Document.ExpressionChanged -= OnExpressionChanged;
            Document.DocumentChanged -= OnDocumentChanged;
            Document.ConditionRemoved -= OnConditionRemoved;
            Document.ConditionAdded -= OnConditionAdded;
            Document.ConditionDefinitionRemoved -= OnConditionDefinitionRemoved;
            Document.ConditionDefinitionAdded -= OnConditionDefinitionAdded;
        }

        /// <summary>
        /// A changed condition rechecks only its owning partition, while a changed definition
        /// rechecks every partition of that definition.
        /// </summary>
        private void OnExpressionChanged(object sender, DTExpressionEventArgs e)
        {
            if (!Document.CheckGap)
            {
                return;
            }

            DTCondition condition = e.Element as DTCondition;
            if (condition != null)
            {
                UpdateCheck(condition.Partition);
                return;
            }

            DTConditionDefinition conditionDefinition = e.Element as DTConditionDefinition;
            if (conditionDefinition != null)
            {
                UpdateCheck(conditionDefinition);
            }
        }

        private void OnDocumentChanged(object sender, DTEventArgs e)
        {
            // Only model load and clear trigger a full recheck; other document actions are ignored
            // here.
            if (e.DocumentAction == DTDocumentAction.LoadModel || e.DocumentAction == DTDocumentAction.ClearModel)
            {
                UpdateCheck();
            }
        }

        private void OnConditionRemoved(object sender, DTConditionEventArgs e)
        {
            // The partition comes from the event arguments rather than from the removed condition.
            UpdateCheck(e.Partition);
        }

        private void OnConditionAdded(object sender, DTConditionEventArgs e)
        {
            UpdateCheck(e.Condition.Partition);
        }

        /// <summary>
        /// Adding or removing a definition reruns the whole-document check instead of a
        /// per-definition update.
        /// </summary>
        private void OnConditionDefinitionRemoved(object sender, DTDefinitionEventArgs e)
        {
            UpdateCheck();
        }

        private void OnConditionDefinitionAdded(object sender, DTDefinitionEventArgs e)
        {
            UpdateCheck();
        }

        private void OnElementPropertyChanged(object sender, DTPropertyChangedEventArgs e)
        {
            // Only this exact, case-sensitive property name is handled.
            if (e.PropertyName != "Check.Gap")
            {
                return;
            }

            // The object casts force a reference comparison with the body element, bypassing any
            // overloaded equality operator.
            if ((object)e.Element == (object)Document.BodyElement)
            {
                // Turning the document switch on subscribes the core handlers and rechecks
                // everything. Turning it off clears the flags, detaches the handlers and marks the
                // document checked, so the cleared state is reported.
                if (Document.CheckGap)
                {
                    AddEventHandlersCore();
                    UpdateCheck();
                }
                else
                {
                    ClearCheck();
                    RemoveEventHandlersCore();
                    MarkDocumentChecked();
                }
            }
            else
            {
                DTConditionDefinition definition = e.Element as DTConditionDefinition;
                if (definition != null)
                {
                    // A definition-level toggle touches only that definition's partitions; turning
                    // it off clears them and still reports the definition as checked.
                    if (definition.CheckGap)
                    {
                        UpdateCheck(definition);
                    }
                    else
                    {
                        ClearCheck(definition);
                        MarkElementChecked(definition);
                    }
                }
            }
        }

        #endregion

        private const string TypeFloat = "ilog.rules.brl.Number";
        private const string TypeDate = "ilog.rules.brl.Date";
        private const string TypeSimpleDate = "ilog.rules.brl.SimpleDate";
        private const string ContextContinuous = ":continuous";
        private const string ContextDiscrete = ":discrete";

        /// <summary>
        /// Shared by every checker instance; stays null until the Analyzers property is first read.
        /// </summary>
        private static Dictionary<string, IDTGapAnalyzer> _analyzers;
    }
}
