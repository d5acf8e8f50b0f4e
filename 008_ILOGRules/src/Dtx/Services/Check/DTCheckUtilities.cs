/*
 * Supports decision table checking in three ways: classifying predicate sentences into comparison
 * op codes, listing value proposals for an expression parameter, and tracking overlap sets on
 * conditions. Op codes come from a table seeded with built-in Object, Number and Date sentences;
 * any other sentence id is classified once through the predicate helper and cached in the same
 * table under a lock. Overlap sets live as transient properties on each condition, created on
 * demand and detached to force recomputation. It also decides whether an element depends on a
 * reference element such as a definition, a partition or the table body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Dt.Model.Services;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;

namespace ILOG.Rules.Dtx.Services.Check
{
    public static class DTCheckUtilities
    {
        /// <summary>
        /// Shared table from sentence identifier to op code; null until first read, then grown as
        /// new sentence ids are classified.
        /// </summary>
        private static Dictionary<string, DTPredicateOpCode> _predicateOpCodes;

        /**
         * Enums invariant keys
         */
        public static Dictionary<string, DTPredicateOpCode> PredicateOpCodes
        {
            get
            {
                // Double-checked creation: the unlocked test avoids taking the lock once the table
                // exists.
                if (DTCheckUtilities._predicateOpCodes == null)
                {
                    lock (typeof(DTCheckUtilities))
                    {
                        if (DTCheckUtilities._predicateOpCodes == null)
                        {
                            // InitPredicateOpCodes fills its own dictionary and sets the field only
                            // once it is filled, so a reader that skips the lock never sees a
                            // partly seeded table.
                            DTCheckUtilities.InitPredicateOpCodes();
                        }
                    }
                }
                return DTCheckUtilities._predicateOpCodes;
            }
        }

        private static void InitPredicateOpCodes()
        {
            // Keys are sentence identifiers of the form type/method(parameter types), each mapping
            // a built-in sentence to its op code.
            Dictionary<string, DTPredicateOpCode> predicateOpCodes = new Dictionary<string, DTPredicateOpCode>();

            predicateOpCodes["ilog.rules.brl.Object/is(ilog.rules.brl.Object)"] = DTPredicateOpCode.Equals;
            predicateOpCodes["ilog.rules.brl.Object/isNot(ilog.rules.brl.Object)"] = DTPredicateOpCode.DoesNotEqual;
            predicateOpCodes["ilog.rules.brl.Object/isIn(ilog.rules.brl.Object[])"] = DTPredicateOpCode.IsIn;
            predicateOpCodes["ilog.rules.brl.Object/isNotIn(ilog.rules.brl.Object[])"] = DTPredicateOpCode.IsNotIn;

            predicateOpCodes["ilog.rules.brl.Number/equals(ilog.rules.brl.Number)"] = DTPredicateOpCode.Equals;
            predicateOpCodes["ilog.rules.brl.Number/doesNotEqual(ilog.rules.brl.Number)"] = DTPredicateOpCode.DoesNotEqual;
            predicateOpCodes["ilog.rules.brl.Number/isLessThan(ilog.rules.brl.Number)"] = DTPredicateOpCode.IsLessThan;
            predicateOpCodes["ilog.rules.brl.Number/isLessThanOrEquals(ilog.rules.brl.Number)"] = DTPredicateOpCode.IsLessThanOrEquals;
            predicateOpCodes["ilog.rules.brl.Number/isGreaterThan(ilog.rules.brl.Number)"] = DTPredicateOpCode.IsGreaterThan;
            predicateOpCodes["ilog.rules.brl.Number/isGreaterThanOrEquals(ilog.rules.brl.Number)"] = DTPredicateOpCode.IsGreaterThanOrEquals;
            predicateOpCodes["ilog.rules.brl.Number/isBetweenII(ilog.rules.brl.Number,ilog.rules.brl.Number)"] = DTPredicateOpCode.IsBetweenII;
            predicateOpCodes["ilog.rules.brl.Number/isBetweenIE(ilog.rules.brl.Number,ilog.rules.brl.Number)"] = DTPredicateOpCode.IsBetweenIE;
            predicateOpCodes["ilog.rules.brl.Number/isBetweenEI(ilog.rules.brl.Number,ilog.rules.brl.Number)"] = DTPredicateOpCode.IsBetweenEI;
            predicateOpCodes["ilog.rules.brl.Number/isBetweenEE(ilog.rules.brl.Number,ilog.rules.brl.Number)"] = DTPredicateOpCode.IsBetweenEE;

            // Date comparisons reuse the numeric ordering codes: after maps to IsGreaterThan and
            // beforeOrEquals to IsLessThanOrEquals.
            predicateOpCodes["ilog.rules.brl.Date/after(ilog.rules.brl.Date)"] = DTPredicateOpCode.IsGreaterThan;
            predicateOpCodes["ilog.rules.brl.Date/afterOrEquals(ilog.rules.brl.Date)"] = DTPredicateOpCode.IsGreaterThanOrEquals;
            predicateOpCodes["ilog.rules.brl.Date/before(ilog.rules.brl.Date)"] = DTPredicateOpCode.IsLessThan;
            predicateOpCodes["ilog.rules.brl.Date/beforeOrEquals(ilog.rules.brl.Date)"] = DTPredicateOpCode.IsLessThanOrEquals;
            predicateOpCodes["ilog.rules.brl.Date/isBetweenII(ilog.rules.brl.Date,ilog.rules.brl.Date)"] = DTPredicateOpCode.IsBetweenII;
            predicateOpCodes["ilog.rules.brl.Date/isBetweenIE(ilog.rules.brl.Date,ilog.rules.brl.Date)"] = DTPredicateOpCode.IsBetweenIE;
            predicateOpCodes["ilog.rules.brl.Date/isBetweenEI(ilog.rules.brl.Date,ilog.rules.brl.Date)"] = DTPredicateOpCode.IsBetweenEI;
            predicateOpCodes["ilog.rules.brl.Date/isBetweenEE(ilog.rules.brl.Date,ilog.rules.brl.Date)"] = DTPredicateOpCode.IsBetweenEE;
            DTCheckUtilities._predicateOpCodes = predicateOpCodes;
        }

        public static DTPredicateOpCode GetPredicateOpCode(IlrDTExpressionInstance predicate)
        {
            // The predicate is reduced to its sentence identifier, which is the only key used for
            // lookup and caching.
            String sentenceId = IlrDTPredicateHelper.GetSentenceIdentifier(predicate);
            DTPredicateOpCode predicateOpCode;
            // The shared dictionary is read and written under the lock of its lazy creation, as
            // concurrent compilations classify unseen sentence ids.
            lock (typeof(DTCheckUtilities))
            {
                if (DTCheckUtilities.PredicateOpCodes.TryGetValue(sentenceId, out predicateOpCode))
                {
                    return predicateOpCode;
                }
                predicateOpCode = DTCheckUtilities.ComputePredicateOpCode(sentenceId);
                // The computed code is stored even when it is Undefined, so an unrecognized
                // sentence is classified only once.
                DTCheckUtilities.PredicateOpCodes[sentenceId] = predicateOpCode;
                return predicateOpCode;
            }
        }

        private static DTPredicateOpCode ComputePredicateOpCode(string sentenceId)
        {
            // Tests run in a fixed order and the first match wins; an id matched by none yields
            // Undefined.
            if (IlrDTPredicateHelper.IsIsEquals(sentenceId))
                return DTPredicateOpCode.Equals;
            if (IlrDTPredicateHelper.IsDoesNotEquals(sentenceId))
                return DTPredicateOpCode.DoesNotEqual;
            if (IlrDTPredicateHelper.IsIsLessThan(sentenceId))
                return DTPredicateOpCode.IsLessThan;
            if (IlrDTPredicateHelper.IsIsLessThanOrEquals(sentenceId))
                return DTPredicateOpCode.IsLessThanOrEquals;
            if (IlrDTPredicateHelper.IsIsGreaterThan(sentenceId))
                return DTPredicateOpCode.IsGreaterThan;
            if (IlrDTPredicateHelper.IsIsGreaterThanOrEquals(sentenceId))
                return DTPredicateOpCode.IsGreaterThanOrEquals;
            if (IlrDTPredicateHelper.IsIsBetweenII(sentenceId))
                return DTPredicateOpCode.IsBetweenII;
            if (IlrDTPredicateHelper.IsIsBetweenIE(sentenceId))
                return DTPredicateOpCode.IsBetweenIE;
            if (IlrDTPredicateHelper.IsIsBetweenEI(sentenceId))
                return DTPredicateOpCode.IsBetweenEI;
            if (IlrDTPredicateHelper.IsIsBetweenEE(sentenceId))
                return DTPredicateOpCode.IsBetweenEE;
            if (IlrDTPredicateHelper.IsIsIn(sentenceId))
                return DTPredicateOpCode.IsIn;
            if (IlrDTPredicateHelper.IsIsNotIn(sentenceId))
                return DTPredicateOpCode.IsNotIn;

            return DTPredicateOpCode.Undefined;
        }

        public static IEnumerable<String> GetValueProposals(IlrDTExpressionDefinition definition, int index)
        {
            // A fresh expression instance is built from the definition so proposals can be
            // computed without an existing cell expression.
            IlrDTExpressionInstance expression = definition.GetDTContext().GetExpressionManager().NewExpressionInstance(definition);
            return DTCheckUtilities.GetValueProposals(expression, index);
        }

        public static IEnumerable<string> GetValueProposals(IlrDTExpressionInstance expression, int index)
        {
            IlrDTExpressionParameter parameter = expression.GetParameter(index);
            // The parser prediction for the parameter at the given index supplies the candidate
            // values.
            ISet predictions = expression.GetDTContext().GetExpressionManager().PredictParameter(parameter, true);
            if (predictions == null)
            {
                // A null prediction set becomes an empty sequence, so callers can always enumerate
                // the result.
                return new string[0];
            }
            // The query is deferred: each element is cast to IlrParserPrediction only as the
            // caller iterates, and a non-prediction element throws at that point.
            return from IlrParserPrediction prediction in (IEnumerable)predictions select prediction.GetProposal();
        }


        /*
         * Predicate overlap
         */

        /**
         * Get the overlap of the given condition.
         * If <code>create</code> is <code>true</code>, the overlap set is created when needed.
         * However, the creation does not mean that the <code>isOverlapped</code> status is computed.
         */
        public static DTOverlapSet GetOverlapSet(this DTCondition condition, bool create)
        {
            // The set is kept in the condition's transient properties under a fixed key shared
            // with SetOverlapSet.
            DTOverlapSet overlapSet = (DTOverlapSet)condition.GetTransientProperty("*:OverlapSet");
            // With create false a missing set stays null, so read-only callers never attach one.
            if (overlapSet == null && create)
            {
                overlapSet = new DTOverlapSet(condition);
                DTCheckUtilities.SetOverlapSet(condition, overlapSet);
            }
            return overlapSet;
        }

        private static void SetOverlapSet(DTCondition condition, DTOverlapSet overlapSet)
        {
            condition.SetTransientProperty("*:OverlapSet", overlapSet);
        }

        /**
         * Return <code>true</code> if the condition's <code>isOverlapped</code> status is <code>yes</code>
         */
        public static bool IsOverlapped(this DTCondition condition)
        {
            DTOverlapSet overlapSet = condition.GetOverlapSet(false);
            // A condition without a set reports false, and the lookup never creates one.
            return overlapSet != null ? overlapSet.IsOverlapped : false;
        }

        /**
         * Force the <code>isOverlapped</code> status to be recomputed later.
         * Clear the currently existing overlap set if <code>clearSet</code> is <code>true</code>.
         */
        public static void ClearOverlapSet(this DTCondition condition, bool clearSet)
        {
            if (clearSet)
            {
                // Emptying the set first means any other holder of the same set object sees it
                // empty.
                DTOverlapSet overlapSet = condition.GetOverlapSet(false);
                if (overlapSet != null)
                {
                    overlapSet.Clear();
                }
            }
            // Detached in every case, so the next GetOverlapSet(condition, true) builds a new set.
            DTCheckUtilities.SetOverlapSet(condition, null);
        }

        /**
         * Check whether the given predicate satisfies the conditions to participate in an overlap check
         */
        public static bool CanCheckOverlap(DTExpressionInstance predicate)
        {
            return CanCheckOverlap(predicate.PlaceHolders);
        }

        /**
         * Check whether the given condition column definition can participate in an overlap check
         */
        public static bool CanCheckOverlap(DTConditionDefinition definition)
        {
            // An unspecified expression definition excludes the column; otherwise the placeholder
            // test decides.
            return definition.ExpressionDefinition.IsSpecified && CanCheckOverlap(definition.ExpressionDefinition.PlaceHolders);
        }

        private static bool CanCheckOverlap(IList<IlrDTExpressionPlaceHolder> placeHolders)
        {
            // Accepts any placeholder list, so overlap eligibility rests only on the definition
            // being specified, and every predicate qualifies.
            return true;
        }

        /**
         * Check whether the given condition column definition can participate in a gap check
         */
        public static bool CanCheckGap(DTConditionDefinition definition)
        {
            // Gap checking uses exactly the overlap eligibility rule.
            if (DTCheckUtilities.CanCheckOverlap(definition))
            {
                return true;
            }
            return false;
        }

        public static bool IsDependentElement(DTElement element, DTElement refElement)
        {
            // Every element depends on the table body element.
            if (refElement == element.DTDocument.BodyElement)
            {
                return true;
            }
            DTDefinition refDefinitionElement = refElement as DTDefinition;
            if (refDefinitionElement != null)
            {
                // For a definition reference, conditions, partitions and actions depend on it when
                // their Definition is that same object; other element kinds do not.
                if (element is DTCondition)
                {
                    return ((DTCondition)element).Definition == refDefinitionElement;
                }
                else if (element is DTPartition)
                {
                    return ((DTPartition)element).Definition == refDefinitionElement;
                }
                else if (element is DTAction)
                {
                    return ((DTAction)element).Definition == refDefinitionElement;
                }
            }
            else
            {
                // For a partition reference, only a condition whose From is that partition depends
                // on it.
                DTPartition refPartitionElement = refElement as DTPartition;
                if (refPartitionElement != null)
                {
                    DTCondition condition = element as DTCondition;
                    if (condition != null)
                    {
                        return condition.From == refPartitionElement;
                    }
                }
            }
            // Any other pairing, including unlisted reference kinds, is not dependent.
            return false;
        }
    }
}
