/*
 * Supplies a sentence category manager whose policies split members by whether they are arithmetic
 * or logical operators. Manager.Initializes registers five policies: the operator policy accepts
 * only members that IsOperator recognizes, while the navigation, collection add, collection remove
 * and predicate policies accept exactly the complement. Every policy ignores its configuration and
 * property arguments and relies only on the shared static IsOperator check, so editing the
 * OPERATORS table moves members between the operator category and the four others.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Bom;
using ILOG.Rules.Vocabulary.Model.Bom.Generator;

namespace ILOG.Rules.Vocabulary
{
  class SentencePolicies
  {    
    #region Sentence generator policies
    class OperatorSentenceCategoryPolicy : IlrSentenceCategoryPolicy
    {
      public bool Accept(IlrMember member, IlrVocabularyGeneratorConfiguration config, IDictionary props)
      {
        return IsOperator(member);
      }
    }

    class PredicateSentenceCategoryPolicy : IlrSentenceCategoryPolicy
    {
      public bool Accept(IlrMember member, IlrVocabularyGeneratorConfiguration config, IDictionary props)
      {
        return !IsOperator(member);
      }
    }

    class NavigationSentenceCategoryPolicy : IlrSentenceCategoryPolicy
    {
      public bool Accept(IlrMember member, IlrVocabularyGeneratorConfiguration config, IDictionary props)
      {
        return !IsOperator(member);
      }
    }

    class CollectionAddSentenceCategoryPolicy : IlrSentenceCategoryPolicy
    {
      public bool Accept(IlrMember member, IlrVocabularyGeneratorConfiguration config, IDictionary props)
      {
        return !IsOperator(member);
      }
    }

    class CollectionRemoveSentenceCategoryPolicy : IlrSentenceCategoryPolicy
    {
      public bool Accept(IlrMember member, IlrVocabularyGeneratorConfiguration config, IDictionary props)
      {
        return !IsOperator(member);
      }
    }

    public class Manager : IlrSentenceCategoryManager
    {
      protected override void Initializes()
      {
        base.Initializes();

        // The operator category takes only listed operators, and the four categories registered
        // after it take every other member, so no member qualifies for both sides.
        AddSentenceCategoryPolicy(IlrSentenceCategory.OPERATOR_LITERAL, new OperatorSentenceCategoryPolicy());
        AddSentenceCategoryPolicy(IlrSentenceCategory.NAVIGATION_LITERAL, new NavigationSentenceCategoryPolicy());
        AddSentenceCategoryPolicy(IlrSentenceCategory.COLLECTION_ADD_LITERAL, new CollectionAddSentenceCategoryPolicy());
        AddSentenceCategoryPolicy(IlrSentenceCategory.COLLECTION_REMOVE_LITERAL, new CollectionRemoveSentenceCategoryPolicy());
        AddSentenceCategoryPolicy(IlrSentenceCategory.PREDICATE_LITERAL, new PredicateSentenceCategoryPolicy());
      }
    }

    #endregion

    #region Operator's policies
    /// <summary>
    /// Entries are matched by exact string equality against the signature from
    /// IlrBOMVocabularyHelper.GetMethodSignature, so full type names, argument order and the
    /// absence of spaces must agree with that output; an entry that differs in any character is
    /// never matched.
    /// </summary>
    private static readonly string[] OPERATORS = {
                                                   "ilog.rules.brl.Boolean.and(ilog.rules.brl.Boolean)",
                                                   "ilog.rules.brl.Boolean.or(ilog.rules.brl.Boolean)",
                                                   "ilog.rules.brl.Boolean.not()",
                                                   "ilog.rules.brl.Number.minus(ilog.rules.brl.Number)",
                                                   "ilog.rules.brl.Number.minus()",
                                                   "ilog.rules.brl.Number.plus(ilog.rules.brl.Number)",
                                                   "ilog.rules.brl.Number.plus()",
                                                   "ilog.rules.brl.Number.div(ilog.rules.brl.Number)",
                                                   "ilog.rules.brl.Number.mult(ilog.rules.brl.Number)",
                                                   "ilog.rules.brl.String.plus(ilog.rules.brl.String)",
                                                   "ilog.rules.brl.String.concat(ilog.rules.brl.String,ilog.rules.brl.Number)",
                                                   "ilog.rules.brl.String.concat(ilog.rules.brl.Number,ilog.rules.brl.String)",
                                                   "ilog.rules.brl.String.concat(ilog.rules.brl.String,ilog.rules.brl.Character)",
                                                   "ilog.rules.brl.String.concat(ilog.rules.brl.Character,ilog.rules.brl.String)"};

    /// <summary>
    /// Is the member an operator ?
    /// </summary>
    /// <returns>True if the method is an operator.</returns>
    private static bool IsOperator(IlrMember member)
    {
      // Members that are not methods are never operators, so they fail the operator policy and
      // pass the other four.
      if (member is IlrMethod)
      {
        IlrMethod m = (IlrMethod)member;
        string signature = IlrBOMVocabularyHelper.GetMethodSignature(m);
        // Linear scan of the table; for example, a method whose signature is
        // "ilog.rules.brl.Number.plus()" matches the seventh entry and returns true.
        for (int i = 0; i < OPERATORS.Length; i++)
        {
          if (signature.Equals(OPERATORS[i]))
            return true;
        }
      }

      return false;
    }
    #endregion
  }
}
