using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Refactor;
using ILOG.Rules.TeamServer;
using ILOG.Rules.Xml;
using Xunit;

namespace ILOG.Rules.TeamServer.Tests
{
    /// <summary>
    /// Changing an artifact's language: the refactoring run on the artifact's document gives the
    /// new content, which the artifact takes only when the run completed and changed it.
    /// </summary>
    public class LanguageTests
    {
        [Fact]
        public void ARuleTakesTheContentTranslatedByTheEngine()
        {
            RuleModel model = new RuleModel();
            BalArtifact rule = WordDocumentTests.NewRule(model, "discount");
            ILoaderEnvironment environment = new LoaderEnvironment(new BomModel(), model);
            string seenName = null;

            rule.ChangeCulture(environment, (document, env, name) =>
            {
                seenName = name;
                XmlElement translated = (XmlElement)document.DocumentElement.FirstChild;
                translated["Body", translated.NamespaceURI].InnerText = "si vrai alors";
                return new RefactoringResult(document, true);
            });
            Assert.Equal(rule.FullName, seenName);
            Assert.Equal("si vrai alors", rule.Content["Body", rule.Content.NamespaceURI].InnerText);

            rule.ChangeCulture(environment, (document, env, name) => new RefactoringResult(document, false) { Completed = true });
            Assert.Equal("si vrai alors", rule.Content["Body", rule.Content.NamespaceURI].InnerText);
        }
    }
}
