/*
 * Keeps an expression-error flag (DTElement.CheckExpressionErrorFlag) current on a decision table
 * document's preconditions, its condition and action definitions, and their expression instances.
 * A full pass clears the definition flags, marks the document checked, then sets each flag again
 * from the element's IsValid. Document events start either that full pass or a narrower recheck of
 * one definition or one expression. Instance flags are computed only while their definition's own
 * expression is valid, so a broken definition leaves its instances unflagged after the clear.
 * Elements whose error state may have changed are reported through MarkElementChecked or
 * CheckService.CheckedElements.
 */
using System;

namespace ILOG.Rules.Dtx.Services.Check
{
    public class DTExpressionChecker : DTChecker
    {
        #region API for derived services

        /// <summary>Update the check.</summary>
        public override void UpdateCheck()
        {
            // Flags are cleared before the recheck because Check only sets flags where it reaches
            // an element; without the clear, an instance under a now-invalid definition would keep
            // a stale error.
            ClearCheck();
            MarkDocumentChecked();
            Check();
        }

        #endregion API for derived services

        #region Private APIs

        /// <summary>
        /// Resets the flag on every condition and action definition and on all their instances;
        /// preconditions need no reset because CheckPreconditions overwrites their flag whenever
        /// they exist.
        /// </summary>
        private void ClearCheck()
        {
            // Clear the check flags that had been set.
            foreach (DTConditionDefinition conditionDefinition in Document.ConditionDefinitions)
                ClearCheck(conditionDefinition);
            foreach (DTActionDefinition actionDefinition in Document.ActionDefinitions)
                ClearCheck(actionDefinition);
        }
        
        /// <summary>
        /// Recomputes every flag in the document; the change indicators returned by
        /// CheckPreconditions are discarded, since UpdateCheck has already marked the whole
        /// document as checked.
        /// </summary>
        private void Check()
        {
            // Check pre-conditions.
            CheckPreconditions(Document.Preconditions);
            // Check conditions and actions.
            foreach (DTConditionDefinition conditionDefinition in Document.ConditionDefinitions)
                CheckDefinition(conditionDefinition);
            foreach (DTActionDefinition actionDefinition in Document.ActionDefinitions)
                CheckDefinition(actionDefinition);
        }

        private static void ClearCheck(DTDefinition definition)
        {
            definition.ExpressionDefinition.SetFlag(DTElement.CheckExpressionErrorFlag, false);
            foreach (DTExpressionInstance expressionInstance in definition.GetExpressionInstances())
                expressionInstance.SetFlag(DTElement.CheckExpressionErrorFlag, false);
        }

        /// <summary>
        /// Single-definition form of the full pass: clear, report the definition as checked, then
        /// recompute its flags. It runs when a definition is added, when its expression changes and
        /// when one of its partitions is removed.
        /// </summary>
        private void UpdateCheck(DTDefinition definition)
        {
            ClearCheck(definition);
            MarkElementChecked(definition);
            CheckDefinition(definition);
        }

        /// <summary>
        /// When the definition expression is invalid, only the definition gets flagged and its
        /// instances keep whatever flag they had; every caller clears them first, so they end up
        /// unflagged.
        /// </summary>
        private static void CheckDefinition(DTDefinition definition)
        {
            // Update the flag of the expression definition.
            bool isExpressionDefinitionValid = definition.ExpressionDefinition.IsValid;
            definition.ExpressionDefinition.SetFlag(DTElement.CheckExpressionErrorFlag, !isExpressionDefinitionValid);
            // Update the flags of the expression instances if the expression definition is correct.
            if (isExpressionDefinitionValid)
            {
                foreach (DTExpressionInstance expressionInstance in definition.GetExpressionInstances())
                    CheckExpressionInstance(expressionInstance);
            }
        }

        /// <summary>
        /// Stores the new error state and returns true when the instance is invalid now or was
        /// flagged before. Example: previously flagged and now valid clears the flag and returns
        /// true; valid both times returns false, so callers skip MarkElementChecked.
        /// </summary>
        private static bool CheckExpressionInstance(DTExpressionInstance expression)
        {
            bool isOldValid = !expression.GetFlag(DTElement.CheckExpressionErrorFlag);
            bool isNewValid = expression.IsValid;
            expression.SetFlag(DTElement.CheckExpressionErrorFlag, !isNewValid);
            return !isNewValid || !isOldValid;
        }

        /// <summary>
        /// Unlike CheckExpressionInstance, this returns true only when validity actually flipped,
        /// or when there are no preconditions; an invalid-to-invalid recheck returns false.
        /// </summary>
        private static bool CheckPreconditions(DTPreconditions preconditions)
        {
            if (preconditions != null)
            {
                bool isOldValid = !preconditions.GetFlag(DTElement.CheckExpressionErrorFlag);
                bool isNewValid = preconditions.IsValid;
                preconditions.SetFlag(DTElement.CheckExpressionErrorFlag, !isNewValid);
                return isNewValid != isOldValid;
            }
            return true;
        }

        #endregion Private APIs

        #region Document event handlers

        /// <summary>
        /// Each subscription here is undone by a matching line in RemoveEventHandlers; keep the two
        /// lists in step when adding events, or the handler stays attached to the document.
        /// </summary>
        protected override void AddEventHandlers()
        {
            Document.ExpressionChanged += new DTExpressionEventHandler(OnExpressionChanged);
            Document.DocumentChanged += new DTChangeEventHandler(OnDocumentChanged);
            Document.ConditionDefinitionAdded += new DTDefinitionEventHandler(OnDefinitionAdded);
            Document.ActionDefinitionAdded += new DTDefinitionEventHandler(OnDefinitionAdded);
            Document.ConditionDefinitionRemoved += new DTDefinitionEventHandler(OnDefinitionRemoved);
            Document.ActionDefinitionRemoved += new DTDefinitionEventHandler(OnDefinitionRemoved);
            Document.PartitionAdded += new DTPartitionEventHandler(OnPartitionAdded);
            Document.PartitionRemoved += new DTPartitionEventHandler(OnPartitionRemoved);
            Document.ActionAdded += new DTActionEventHandler(OnActionAdded);
            Document.ActionRemoved += new DTActionEventHandler(OnActionRemoved);
            Document.ConditionAdded += new DTConditionEventHandler(OnConditionAdded);
            Document.ConditionRemoved += new DTConditionEventHandler(OnConditionRemoved);
        }

        protected override void RemoveEventHandlers()
        {
            // Unsubscribing with a newly created delegate works because delegates compare equal
            // when their target and method match.
            Document.ExpressionChanged -= new DTExpressionEventHandler(OnExpressionChanged);
            Document.DocumentChanged -= new DTChangeEventHandler(OnDocumentChanged);
            Document.ConditionDefinitionAdded -= new DTDefinitionEventHandler(OnDefinitionAdded);
            Document.ActionDefinitionAdded -= new DTDefinitionEventHandler(OnDefinitionAdded);
            Document.ConditionDefinitionRemoved -= new DTDefinitionEventHandler(OnDefinitionRemoved);
            Document.ActionDefinitionRemoved -= new DTDefinitionEventHandler(OnDefinitionRemoved);
            Document.PartitionAdded -= new DTPartitionEventHandler(OnPartitionAdded);
            Document.PartitionRemoved -= new DTPartitionEventHandler(OnPartitionRemoved);
            Document.ActionAdded -= new DTActionEventHandler(OnActionAdded);
            Document.ActionRemoved -= new DTActionEventHandler(OnActionRemoved);
            Document.ConditionAdded -= new DTConditionEventHandler(OnConditionAdded);
            Document.ConditionRemoved -= new DTConditionEventHandler(OnConditionRemoved);
        }

        /// <summary>
        /// Dispatches on the kind of element whose expression changed: an instance is rechecked
        /// alone, a definition gets its own clear-and-check, and preconditions trigger a full pass.
        /// </summary>
        private void OnExpressionChanged(object sender, DTExpressionEventArgs e)
        {
            if (e.Element is DTExpressionInstanceHolder)
            {
                DTExpressionInstance expression = ((DTExpressionInstanceHolder)e.Element).Expression;
                // Instances are rechecked only while their definition expression is valid, as in
                // CheckDefinition, and the holder is reported only when the instance is or was in
                // error.
                if (expression.ExpressionDefinition.IsValid && CheckExpressionInstance(expression))
                    MarkElementChecked(e.Element);
            }
            else if (e.Element is DTDefinition)
            {
                UpdateCheck((DTDefinition)e.Element);
            }
            else if (e.Element is DTPreconditions)
            {
                UpdateCheck();
            }
        }

        private void OnDocumentChanged(object sender, DTEventArgs e)
        {
            // Loading or clearing the model replaces its whole content, so everything is
            // rechecked; all other document actions are ignored here.
            if (e.DocumentAction == DTDocumentAction.LoadModel
                || e.DocumentAction == DTDocumentAction.ClearModel)
                UpdateCheck();
        }

        private void OnDefinitionAdded(object sender, DTDefinitionEventArgs e)
        {
            UpdateCheck(e.Definition);
        }

        private void OnDefinitionRemoved(object sender, DTDefinitionEventArgs e)
        {
            // A removed definition has no flags left to compute; only the document is reported as
            // checked.
            MarkDocumentChecked();
        }

        private void OnPartitionAdded(object sender, DTPartitionEventArgs e)
        {
            // Each condition of the new partition is checked on its own and reported only if it is
            // or was in error; the owning definition's validity is not consulted here.
            foreach (DTCondition condition in e.Partition.Conditions)
            {
                if (CheckExpressionInstance(condition.Expression))
                    MarkElementChecked(condition.Expression);
            }
        }

        private void OnPartitionRemoved(object sender, DTPartitionEventArgs e)
        {
            // Rechecks the whole owning definition instead of single instances.
            UpdateCheck((DTDefinition)e.Partition.Definition);
        }

        private void OnActionRemoved(object sender, DTActionEventArgs e)
        {
            // Removing an action computes no flag; only its action set is recorded as checked.
            CheckService.CheckedElements.Add(e.ActionSet);
        }

        private void OnActionAdded(object sender, DTActionEventArgs e)
        {
            // A new action's expression is checked alone, without the definition-validity test
            // that OnExpressionChanged applies first.
            if (CheckExpressionInstance(e.Action.Expression))
                MarkElementChecked(e.Action.Expression);
        }

        private void OnConditionRemoved(object sender, DTConditionEventArgs e)
        {
            // Removing a condition triggers a recheck of the whole document, not just of the
            // owning definition.
            UpdateCheck();
        }

        private void OnConditionAdded(object sender, DTConditionEventArgs e)
        {
            // Adding a condition recomputes no flag; only the first action set found for it, if
            // there is one, is recorded as checked.
            DTActionSet actionSet = DTUtilities.GetFirstActionSet(e.Condition);
            if (actionSet != null)
                CheckService.CheckedElements.Add(actionSet);
        }

        #endregion Document event handlers
    }
}
