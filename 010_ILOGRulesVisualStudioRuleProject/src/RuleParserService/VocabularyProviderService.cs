using System;
using ILOG.Rules.Model;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.VisualStudio.RuleProject.RuleParserService
{
    /// <summary>
    /// Gives the vocabulary of a rule model element: the one built from the business model of the
    /// open rule project whose rule model holds the element, in the project's culture.
    /// </summary>
    public class VocabularyProviderService : IVocabularyProviderService
    {
        private readonly Package _package;

        public VocabularyProviderService(Package package)
        {
            _package = package;
        }

        public IlrVocabulary GetVocabulary(RuleModelElement element)
        {
            foreach (Project project in _package.Projects)
            {
                if (project.RuleModel == element.Model)
                {
                    return VocabularyBuilder.CreateVocabulary(project.BusinessObjectModel, project.CurrentCulture);
                }
            }
            return null;
        }
    }
}
