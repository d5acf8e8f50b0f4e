using System.Globalization;
using System.Linq;
using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Refactor;
using ILOG.Rules.Xml;
using Xunit;

namespace ILOG.Rules.TeamServer.Synchronization.Tests
{
    /// <summary>
    /// The change of culture that a synchronization applies to an artifact written in another
    /// culture than the target's.
    /// </summary>
    public class RefactoringTests
    {
        /// <summary>
        /// Gives the refactoring engine the customer object model, a rule model with the parameter
        /// "the customer", and en-GB as the current culture.
        /// </summary>
        private class Environment : ILoaderEnvironment
        {
            private readonly BomModel _bom = new BomModel();
            private readonly RuleModel _ruleModel = new RuleModel();

            public Environment()
            {
                _bom.LoadModel(SynchronizationJobTests.Data("customer.bmx"));
                _ruleModel.Parameters.Add(new RuleSetParameter("the customer", typeof(Customer).FullName, RuleSetParameterModes.In));
            }

            /// <summary>
            /// The target culture; the rule of adults.brl is en-US, as the second test shows.
            /// </summary>
            public CultureInfo CurrentCulture { get { return CultureInfo.GetCultureInfo("en-GB"); } }
            public BomModel BusinessObjectModel { get { return _bom; } }
            public RuleModel RuleModel { get { return _ruleModel; } }

            public RuleParser GetRuleParser(CultureInfo ci, string definition)
            {
                return RuleParser.Create(_bom, _ruleModel, ci, definition);
            }
        }

        /// <summary>
        /// Wraps adults.brl in a Rules element of the rule-language namespace; a non-null body
        /// replaces the rule's text. The engine goes through Start, prepare, session, refactor, end
        /// and stop in that order.
        /// </summary>
        private static RefactoringResult ChangeCulture(string body)
        {
            XmlDocument document = new XmlDocument();
            XmlElement rules = (XmlElement)document.AppendChild(document.CreateElement("Rules", "http://schemas.ilog.com/Rules/7.0/RuleLanguage"));
            XmlElement rule = (XmlElement)rules.AppendChild(document.ImportNode(SynchronizationJobTests.Rule("adults.brl"), true));
            if (body != null)
                rule.GetChildElement("Body").InnerText = body;
            RefactoringEngine engine = RefactoringEngine.CreateRefactoringEngine();
            engine.Start(new Environment());
            engine.PrepareRefactoring(document);
            // Off, so the rule's own locale is set apart from the target culture.
            engine.TreatLocaleAsInvariant = false;
            engine.BeginSession();
            RefactoringResult result = engine.Refactor(document, RefactoringTask.CultureChanged);
            engine.EndSession();
            engine.Stop();
            return result;
        }

        [Fact]
        public void RewritesARuleInTheTargetCulture()
        {
            RefactoringResult result = ChangeCulture(null);
            Assert.True(result.Succeeded);
            Assert.True(result.DocumentChanged);
            XmlElement rule = XmlRuleUtilities.SelectRuleArtifacts(result.Document).Single();
            // The Locale keeps its form, and the Body its CDATA section.
            Assert.Equal("en-GB", rule.SelectSingleNode("*/*[local-name()='Locale']").InnerText);
            Assert.IsType<XmlCDataSection>(rule.GetChildElement("Body").FirstChild);
            string body = rule.GetChildElement("Body").InnerText;
            Assert.Contains("if", body);
            Assert.Contains("the age of 'the customer' is at least 18", body);
            Assert.Contains("set the category of 'the customer' to \"minor\"", body);
        }

        [Fact]
        public void KeepsARuleThatDoesNotParseAndReportsIt()
        {
            // A body that does not parse leaves the document unchanged, the rule still in en-US.
            RefactoringResult result = ChangeCulture("if the height of 'the customer' is more than 2 then");
            Assert.False(result.Succeeded);
            Assert.NotEmpty(result.Errors);
            Assert.False(result.DocumentChanged);
            Assert.Equal("en-US", XmlRuleUtilities.SelectRuleArtifacts(result.Document).Single().GetRuleArtifactLocale().Name);
        }
    }
}
