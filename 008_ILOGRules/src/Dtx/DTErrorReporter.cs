/*
 * Gathers validation errors for a decision-table document and its parts into lists of DTError,
 * each with a localized message taken from ShellResources. Each public GetErrors overload starts
 * with a null list and calls a private CollectErrors overload. The list is passed through each
 * check and created only when the first error is found, so callers get null rather than an empty
 * collection when nothing is wrong. The whole-document pass checks preconditions, then condition
 * columns with their partitions and conditions, then actions under action columns whose expression
 * is valid. The DTElement overload picks a checker from the element's runtime type.
 */
using System;
using System.Collections.Generic;
using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dtx.Services.Check;
using System.Globalization;
using System.Collections;
namespace ILOG.Rules.Dtx
{
    public static class DTErrorReporter
    {
        public static ICollection<DTError> GetErrors(DTDocument document)
        {
            // Stays null until a collector finds a problem; each collector may return a newly
            // created list, so every call's result must be assigned back to errors.
            List<DTError> errors = null;
			if (document.Preconditions != null)
            {
                errors = CollectErrors(document.Preconditions, errors);
			}
            foreach (DTConditionDefinition conditionDefinition in document.ConditionDefinitions)
            {
                // Only the Expression cause is requested here, so column-level overlap and gap
                // messages are not produced; the per-partition pass below reports them instead.
                errors = CollectErrors(conditionDefinition, DTErrorCause.Expression, errors);
                DTExpressionDefinition expression = conditionDefinition.ExpressionDefinition;
                // Partitions and conditions are checked only under a specified, valid column
                // expression, so a column whose expression is broken reports only its expression
                // errors.
                if (expression.IsSpecified && expression.IsValid)
                {
                    foreach (DTPartition partition in conditionDefinition.Partitions)
                    {
                        errors = CollectErrors(partition, errors);
                        foreach (DTCondition condition in partition.Conditions)
                        {
                            // Only Expression is checked per condition here, because overlaps are
                            // already reported once per partition by the partition collector.
                            errors = CollectErrors(condition, DTErrorCause.Expression, errors);
                        }
                    }
                }
            }
            {
                // Holds the ids of action columns whose expression is specified and valid; actions
                // belonging to any other column are skipped below.
                List<string> validActionDefinitions = new List<string>();
                foreach (DTActionDefinition actionDefinition in document.ActionDefinitions)
                {
                    errors = CollectErrors(actionDefinition, DTErrorCause.Expression, errors);
                    DTExpressionDefinition expression = actionDefinition.ExpressionDefinition;
                    if (expression.IsSpecified && expression.IsValid)
                    {
                        validActionDefinitions.Add(actionDefinition.Id);
                    }
                }
                if (validActionDefinitions.Count > 0)
                {
                    foreach (DTActionSet actionSet in document.ActionSets)
                    {
                        foreach (DTAction action in actionSet.Actions)
                        {
                            if (validActionDefinitions.Contains(action.DefinitionId))
                            {
                                // All is passed, but the action collector acts only on the
                                // Expression bit.
                                errors = CollectErrors(action, DTErrorCause.All, errors);
                            }
                        }
                    }
                }
                // Null when no check found anything.
                return errors;
            }
		}

		public static ICollection<DTError> GetErrors(DTDefinition definition)
		{
			return GetErrors(definition, DTErrorCause.All);
		}

		public static ICollection<DTError> GetErrors(DTDefinition definition, DTErrorCause origin)
		{
            return CollectErrors(definition, origin, null);
		}

        /// <summary>
        /// Expression errors add one entry per BRL error, or a single generic entry if there are
        /// none. Condition columns with a valid expression can then add at most one overlap entry
        /// and one gap entry for the whole column.
        /// </summary>
        private static List<DTError> CollectErrors(DTDefinition definition, DTErrorCause origin, List<DTError> errors)
		{
			// True when the column expression is specified and valid. BRL errors are still
			// reported for a valid expression whenever HasBrlErrors is set.
			bool validExpression = definition.ExpressionDefinition.IsSpecified && definition.ExpressionDefinition.IsValid;
			if ((origin & DTErrorCause.Expression) != 0)
			{
				if (!validExpression || definition.ExpressionDefinition.HasBrlErrors)
				{
                    if (errors == null)
                    {
                        errors = new List<DTError>();
                    }					
					// Count snapshot: if GetBrlErrors adds nothing, for example when the
					// expression is unspecified, the generic message below still records the
					// problem, so this branch always adds at least one entry.
					int errorCount = errors.Count;
					foreach (IlrDTError error in definition.ExpressionDefinition.GetBrlErrors())
					{
						string message = GetColumnExpressionInvalidMessage(error.GetFormattedMessage(definition.DTDocument, false));
                        errors.Add(new DTError(definition, error, message));
					}
					if (errorCount == errors.Count)
					{
                        errors.Add(new DTError(definition, DefinitionExpressionInvalidMessage, DTErrorCause.Expression));
					}
				}
			}
			{
				DTConditionDefinition conditionDefinition = definition as DTConditionDefinition;
				// Only IsValid is tested here, not IsSpecified as in the expression check above.
				if (conditionDefinition != null && conditionDefinition.ExpressionDefinition.IsValid)
				{
					bool checkOverlap = (origin & DTErrorCause.Overlap) != 0;
					bool checkGap = (origin & DTErrorCause.Gap) != 0;
					if (checkOverlap || checkGap)
					{
						// overlapError latches to true at the first overlapped condition, and
						// noGapError latches to false at the first partition with a gap. Example:
						// if P1 overlaps and P2 has a gap, both are set after P2 and the loop
						// breaks. When only Overlap is requested, noGapError stays true, so the
						// loop visits every partition but skips the overlap scan once one is
						// found.
						bool overlapError = false;
						bool noGapError = true;
						foreach (DTPartition partition in conditionDefinition.Partitions)
						{
							if (checkOverlap && !overlapError)
							{
								foreach (DTCondition condition in partition.Conditions)
								{
									if (DTCheckUtilities.IsOverlapped(condition))
									{
										overlapError = true;
										break;
									}
								}
							}
							if (checkGap)
							{
								if (noGapError)
								{
									noGapError = !partition.HasGap;
								}
							}
							if (overlapError && !noGapError)
							{
								break;
							}
						}
						if (overlapError)
						{
                            if (errors == null)
                            {
                                errors = new List<DTError>();
                            }
                            errors.Add(new DTError(definition, DefinitionOverlapMessage, DTErrorCause.Overlap));
						}
						if (!noGapError)
						{
                            if (errors == null)
                            {
                                errors = new List<DTError>();
                            }
                            errors.Add(new DTError(definition, DefinitionNotContiguousMessage, DTErrorCause.Gap));
						}
					}
				}
				return errors;
			}
		}

		public static ICollection<DTError> GetErrors(DTPartition partition)
		{
			return CollectErrors(partition, null);
		}

        /// <summary>
        /// A partition gets at most one overlap entry however many of its conditions overlap (break
        /// after the first), plus at most one gap entry.
        /// </summary>
        private static List<DTError> CollectErrors(DTPartition partition, List<DTError> errors)
        {
			foreach (DTCondition condition in partition.Conditions)
			{
				if (DTCheckUtilities.IsOverlapped(condition))
				{
                    if (errors == null)
                    {
                        errors = new List<DTError>();
                    }
                    errors.Add(new DTError(partition, PartitionOverlapMessage, DTErrorCause.Overlap));
					break;
				}
			}
			// Gap is checked regardless of whether an overlap was found.
			if (partition.HasGap)
			{
                if (errors == null)
                {
                    errors = new List<DTError>();
                }
                errors.Add(new DTError(partition, PartitionNotContiguousMessage, DTErrorCause.Gap));
			}
			return errors;
		}

		public static ICollection<DTError> GetErrors(DTCondition condition)
		{
			return GetErrors(condition, DTErrorCause.All);
		}

		public static ICollection<DTError> GetErrors(DTCondition condition, DTErrorCause origin)
		{
            return CollectErrors(condition, origin, null);
		}

        private static List<DTError> CollectErrors(DTCondition condition, DTErrorCause origin, List<DTError> errors)
        {
			// The overlap message carries a count of the conditions this one overlaps with; see
			// GetConditionOverlapMessage.
			if ((origin & DTErrorCause.Overlap) != 0 && DTCheckUtilities.IsOverlapped(condition))
			{
                if (errors == null)
                {
                    errors = new List<DTError>();
                }				
				string message = GetConditionOverlapMessage(condition);
                errors.Add(new DTError(condition, message, DTErrorCause.Overlap));
			}
			if ((origin & DTErrorCause.Expression) != 0)
			{
				// Same fallback pattern as for definitions: when no BRL errors come back, the
				// incomplete-condition message is added instead.
				if (!condition.IsValid || condition.Expression.HasBrlErrors)
				{
                    if (errors == null)
                    {
                        errors = new List<DTError>();
                    }				
					int errorCount = errors.Count;
					foreach (IlrDTError error in condition.Expression.GetBrlErrors())
					{
						string message = GetConditionInvalidMessage(error.GetFormattedMessage(condition.DTDocument, false));
                        errors.Add(new DTError(condition, error, message));
					}
					if (errorCount == errors.Count)
					{
						string message = ShellResources.GetString("DTError.ConditionIncomplete.Message");
                        errors.Add(new DTError(condition, message, DTErrorCause.Expression));
					}
				}
			}
			return errors;
		}

		public static ICollection<DTError> GetErrors(DTAction action)
		{
			return GetErrors(action, DTErrorCause.All);
		}

		public static ICollection<DTError> GetErrors(DTAction action, DTErrorCause origin)
		{
            return CollectErrors(action, origin, null);
		}

        private static List<DTError> CollectErrors(DTAction action, DTErrorCause origin, List<DTError> errors)
        {
			if ((origin & DTErrorCause.Expression) != 0)
			{
				if (!action.IsValid || action.Expression.HasBrlErrors)
				{
                    if (errors == null)
                    {
                        errors = new List<DTError>();
                    }				
					int errorCount = errors.Count;
					foreach (IlrDTError error in action.Expression.GetBrlErrors())
					{
						string message = GetActionInvalidMessage(error.GetFormattedMessage(action.DTDocument, false));
                        // Unlike the definition and condition collectors, this passes only the
                        // message and cause to DTError, not the IlrDTError itself.
                        errors.Add(new DTError(action, message, DTErrorCause.Expression));
					}
					// Fallback entry when the action is invalid or flagged but GetBrlErrors yields
					// nothing.
					if (errorCount == errors.Count)
					{
						string message = ShellResources.GetString("DTError.ActionIncomplete.Message");
                        errors.Add(new DTError(action, message, DTErrorCause.Expression));
					}
				}
			}
			return errors;
		}

		public static ICollection<DTError> GetErrors(DTPreconditions preconditions)
		{
            return CollectErrors(preconditions, null);
        }

        /// <summary>
        /// Preconditions have no generic fallback: only BRL errors are reported, and an empty error
        /// collection leaves the list untouched, possibly null.
        /// </summary>
        private static List<DTError> CollectErrors(DTPreconditions preconditions, List<DTError> errors)
        {
			ICollection preconditionErrors = preconditions.GetBrlErrors();
			if (preconditionErrors.Count > 0)
			{
				if (errors == null)
				{
					errors = new List<DTError>();
				}
				foreach (IlrDTError error in preconditionErrors)
				{
					string msg = error.GetFormattedMessage(preconditions.DTDocument, false);
					string message = GetPreconditionsInvalidMessage(msg);
                    errors.Add(new DTError(preconditions, error, message));
				}
			}
			return errors;
		}

		public static ICollection<DTError> GetErrors(DTElement element)
		{
			// The body element is tested first because it stands for the whole document and goes
			// to the full document pass. Element types not matched below return null, the same
			// value as "no errors".
			if (element == element.DTDocument.BodyElement)
			{
				return GetErrors(element.DTDocument);
			}
			else if (element is DTDefinition)
			{
				return GetErrors((DTDefinition) element);
			}
			else if (element is DTCondition)
			{
				return GetErrors((DTCondition) element);
			}
			else if (element is DTPartition)
			{
				return GetErrors((DTPartition) element);
			}
			else if (element is DTAction)
			{
				return GetErrors((DTAction) element);
			}
			else if (element is DTPreconditions)
			{
				return GetErrors((DTPreconditions) element);
			}
			return null;
		}

		/// <summary>
		/// Each message property fetches its resource again on every read; nothing is cached.
		/// </summary>
		public static string DefinitionOverlapMessage
		{
			get
			{
				return ShellResources.GetString("DTError.DefinitionOverlap.Message");
			}
		}

		public static string DefinitionNotContiguousMessage
		{
			get
			{
				return ShellResources.GetString("DTError.DefinitionNotContiguous.Message");
			}
		}

		/// <summary>
		/// The formatted BRL error text is passed as an argument to the resource string; the same
		/// shape is used by the next three helpers.
		/// </summary>
		public static string GetPreconditionsInvalidMessage(string error)
		{
			return ShellResources.GetString("DTError.PreconditionsInvalid.Message", error);
		}

		public static string GetConditionInvalidMessage(string error)
		{
			return ShellResources.GetString("DTError.ConditionInvalid.Message", error);
		}

		public static string GetActionInvalidMessage(string error)
		{
			return ShellResources.GetString("DTError.ActionInvalid.Message", error);
		}

		public static string GetColumnExpressionInvalidMessage(string error)
		{
			return ShellResources.GetString("DTError.ColumnExpressionInvalid.Message", error);
		}

		public static string DefinitionExpressionInvalidMessage
		{
			get
			{
				return ShellResources.GetString("DTError.DefinitionExpressionInvalid.Message");
			}
		}

		public static string PartitionOverlapMessage
		{
			get
			{
				return ShellResources.GetString("DTError.PartitionOverlap.Message");
			}
		}

		public static string PartitionOverlapBUMessage
		{
			get
			{
				return ShellResources.GetString("DTError.PartitionOverlap.Message.BU");
			}
		}

		public static string PartitionNotContiguousMessage
		{
			get
			{
				return ShellResources.GetString("DTError.PartitionNotContiguous.Message");
			}
		}

		public static string PartitionNotContiguousBUMessage
		{
			get
			{
				return ShellResources.GetString("DTError.PartitionNotContiguous.Message.BU");
			}
		}

		public static string GetConditionOverlapMessage(DTCondition condition)
		{
			// The count of overlapped conditions from GetOverlapSet(condition, false) is inserted
			// into the resource format with invariant culture, so number formatting does not
			// depend on the current thread culture.
			return string.Format(CultureInfo.InvariantCulture, ShellResources.GetString("DTError.ConditionOverlap.Message"), DTCheckUtilities.GetOverlapSet(condition, false).OverlappedConditions.Count);
		}
    }
}
