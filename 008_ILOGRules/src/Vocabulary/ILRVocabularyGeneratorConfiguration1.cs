/*
 * Narrows class verbalization: a class passes only if the base configuration accepts it and its
 * name is not "System".
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.Rules.Vocabulary.Model.Bom.Generator;

namespace ILOG.Rules.Vocabulary
{
  class IlrVocabularyGeneratorConfiguration1 : IlrVocabularyGeneratorConfiguration
  {
    public override bool VerbalizeClass(IlrClass cl)
    {
      if(!base.VerbalizeClass(cl))
        return false;

      return !"System".Equals(cl.GetName());
    }
  }
}
