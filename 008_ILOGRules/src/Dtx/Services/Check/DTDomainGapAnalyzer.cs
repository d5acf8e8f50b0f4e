/*
 * Decides whether the conditions of a decision-table partition cover every value its expression
 * can take. GetMissingValues starts from the value proposals for the definition's first parameter
 * and removes the values each condition covers. CheckGap turns a null result into Undefined, an
 * empty set into NoGap and any leftover values into Gap. Any condition the analysis cannot reason
 * about yields null, and so Undefined. One shared instance is exposed through Instance.
 */
using System;
using System.Collections.Generic;
using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dt.Model.Expression;
using System.Linq;

namespace ILOG.Rules.Dtx.Services.Check
{
    ///<summary>
    /// Analyzer that checks partition has gaps.
    ///</summary>
    /// @since 7.0
    internal class DTDomainGapAnalyzer : IDTGapAnalyzer
    {   
        // Singleton instance.
        private static DTDomainGapAnalyzer _instance;

        /// <summary>
        /// Returns the instance of DTDomainGapAnalyzer.
        /// </summary>
        public static DTDomainGapAnalyzer Instance
        {
            get
            {
                if (_instance == null)
                {
                    // A double-checked lock on the type object: the second null check stops two
                    // threads that both saw null from each creating an instance.
                    lock (typeof(DTDomainGapAnalyzer))
                    {
                        if (_instance == null)
                            _instance = new DTDomainGapAnalyzer();
                    }
                }
                return _instance;
            }
        }

        public GapCheckResult CheckGap(DTPartition partition)
        {
            HashSet<String> missingValues = GetMissingValues(partition);
            if (missingValues == null)
                return GapCheckResult.Undefined;

            return missingValues.Count == 0
                       ? GapCheckResult.NoGap
                       : GapCheckResult.Gap;
        }

        /// <summary>
        ///  For a specified partition, returns all possible values missed in the conditions.
        /// </summary>
        protected static HashSet<String> GetMissingValues(DTPartition partition)
        {
            IlrDTExpressionDefinition definition = ((DTExpressionDefinitionHolder)((ILOG.Rules.Dt.Model.Common.DTPartition)partition).GetDefinition()).GetExpressionDefinition();
            IEnumerable<String> valueProposals = DTCheckUtilities.GetValueProposals(definition, 0);
            // Without value proposals the domain is unknown, so no gap can be computed.
            if (!valueProposals.Any()) return null;
            var missingValues = new HashSet<string>(valueProposals);
            var conditionsEnumerator = partition.Conditions.GetEnumerator();
            // The loop stops early once every value is covered, so later conditions are not
            // examined.
            while (missingValues.Count > 0 && conditionsEnumerator.MoveNext())
            {
                DTCondition condition = conditionsEnumerator.Current;
                // An otherwise condition gives up on the analysis, so the whole result becomes
                // Undefined.
                if (condition.Expression.IsOtherwisePredicate)
                    return null;
                IlrDTExpressionInstance instance = condition.Expression.BrlExpressionInstance;
                // A condition with no expression instance, or whose first parameter has no text,
                // covers nothing and is skipped.
                if (!ReferenceEquals(instance, null))
                {
                    IlrDTExpressionParameter parameter = instance.GetParameter(0);
                    if (parameter.GetText() != null)
                    {
                        DTPredicateOpCode opCode = DTCheckUtilities.GetPredicateOpCode(instance);
                        if (opCode == DTPredicateOpCode.Undefined)
                            return null;
                        switch (opCode)
                        {
                            case DTPredicateOpCode.Equals:
                                // Only a literal can be matched against the proposed values, so an
                                // Equals on any other expression makes the result Undefined.
                                if (!parameter.IsLiteral())
                                    return null;
                                missingValues.Remove(parameter.GetText());
                                break;
                            case DTPredicateOpCode.DoesNotEqual:
                                // A literal x in a does-not-equal condition covers every value
                                // except x, so only x can remain missing. With domain {A,B,C} and
                                // x = B, the set becomes {B}. If x was already covered, the result
                                // is Undefined, and a non-literal x leaves the set unchanged.
                                if (parameter.IsLiteral())
                                {
                                    if (missingValues.Contains(parameter.GetText()))
                                    {
                                        missingValues.Clear();
                                        missingValues.Add(parameter.GetText());
                                    }
                                    else
                                        return null;
                                } break;
                            case DTPredicateOpCode.IsIn:
                                IList<string> values = ExpressionHelper.GetParameterValues(parameter);
                                if (values == null)
                                    return null;
                                // Each listed value is trimmed before removal. With domain {A,B,C}
                                // and the list "A, B", the set becomes {C}.
                                foreach (string @string in values)
                                    missingValues.Remove(@string.Trim());
                                break;
                            case DTPredicateOpCode.IsNotIn:
                                IList<string> values2 = ExpressionHelper.GetParameterValues(parameter);
                                if (values2 == null)
                                    return null;
                                // Not-in covers everything except the listed values, so only
                                // listed values that are still missing remain. With {B,C} missing
                                // and a list of C and D, the set becomes {C}.
                                missingValues = new HashSet<string>(values2.Select(s => s.Trim()).Where(missingValues.Contains));
                                break;
                            // Any other operator makes the result Undefined.
                            default:
                                return null;
                        }
                    }
                }
            }
            return missingValues;
        }
    }
}
