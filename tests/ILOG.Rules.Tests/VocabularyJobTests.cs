using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ILOG.CoreRuleEngine.Bom;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;
using Xunit;

namespace ILOG.Rules.Tests
{
    /// <summary>One test for each job of the business model and the vocabulary (J12-J17), and a rule parsed over such a vocabulary.</summary>
    public class VocabularyJobTests
    {
        /// <summary>
        /// Member identifiers are this name plus "." and the member name. Methods also carry their
        /// parameter types, as in "AddPoints(System.Int32)".
        /// </summary>
        private const string ShopperType = "ILOG.Rules.Tests.Shopper";
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        /// <summary>A model with Shopper imported and, as an author does in the model, made visible.</summary>
        internal static BomModel ShopperModel(bool visible)
        {
            // An imported type starts hidden (asserted below), so no sentences are made for it
            // until it is made visible.
            BomModel model = new BomModel();
            new BomReflectionBuilder(model).ImportType(typeof(Shopper));
            if (visible)
            {
                BomType type = model.FindType(ShopperType);
                BomMemberProperties.SetVisible(type, true);
                foreach (BomRuntimeMember member in type.RuntimeMembers)
                {
                    // Property accessors are members of their own with their own visibility flag,
                    // and they are set here too. The object model test expects get_Age and
                    // set_Age.
                    BomMemberProperties.SetVisible(member, true);
                    BomProperty property = member as BomProperty;
                    if (property != null && property.GetMethod != null)
                        BomMemberProperties.SetVisible(property.GetMethod, true);
                    if (property != null && property.SetMethod != null)
                        BomMemberProperties.SetVisible(property.SetMethod, true);
                }
            }
            return model;
        }

        internal static Dictionary<string, string> Sentences(IlrVocabulary vocabulary, string prefix)
        {
            // Sentences are keyed by template, so a template repeated in another fact type
            // overwrites the earlier category.
            Dictionary<string, string> sentences = new Dictionary<string, string>();
            foreach (IlrFactType factType in vocabulary.GetFactTypes())
                if (factType.GetIdentifier().StartsWith(prefix))
                    foreach (IlrSentence sentence in factType.GetSentences())
                        sentences[sentence.GetTextTemplate()] = sentence.GetCategory().ToString();
            return sentences;
        }

        [Fact]
        public void ReflectionBuilderImportsClrTypes()
        {
            BomModel model = ShopperModel(false);
            BomType type = model.FindType(ShopperType);
            Assert.NotNull(type);
            BomProperty age = (BomProperty)type.RuntimeMembers[ShopperType + ".Age"];
            Assert.NotNull(age.GetMethod);
            Assert.NotNull(age.SetMethod);
            Assert.NotNull(model.FindRuntimeMember(ShopperType + ".AddPoints(System.Int32)"));
            Assert.False(BomMemberProperties.IsVisible(type));
            // Platform types such as System.String are visible without being set.
            Assert.True(BomMemberProperties.IsVisible(model.FindType("System.String")));
        }

        [Fact]
        public void BusinessModelBecomesDynamicObjectModel()
        {
            IlrObjectModel objectModel = DynamicObjectModelBuilder.CreateDynamicObjectModel(ShopperModel(true));
            IlrClass shopper = objectModel.GetClass(ShopperType);
            Assert.NotNull(shopper);
            List<string> methods = shopper.GetMethods().Cast<IlrMethod>().Select(m => m.GetName()).ToList();
            Assert.Contains("get_Age", methods);
            Assert.Contains("set_Age", methods);
            Assert.Contains("AddPoints", methods);
        }

        [Fact]
        public void VocabularyVerbalizesVisibleMembers()
        {
            IlrVocabulary vocabulary = VocabularyBuilder.CreateVocabulary(ShopperModel(true), English);
            IlrConcept concept = vocabulary.GetConcept(ShopperType);
            Assert.Equal("shopper", concept.GetLabel());
            Assert.Contains(IlrVocabularyHelper.OBJECT_CONCEPT, concept.GetParentConceptIdentifiers().Cast<string>());
            Dictionary<string, string> sentences = Sentences(vocabulary, ShopperType);
            Assert.Equal("navigation", sentences["the age of {0}"]);
            Assert.Equal("action", sentences["set the age of {0} to {1}"]);
            // A boolean property gives a predicate and a "make it {1} that" action, where {0} is
            // the subject and {1} the value.
            Assert.Equal("predicate", sentences["{0} is minor"]);
            Assert.Equal("action", sentences["make it {1} that {0} is minor"]);
            Assert.Equal("predicate", sentences["{0} is vip"]);
            Assert.Equal("action", sentences["make it {1} that {0} is vip"]);
            Assert.Equal("action", sentences["add points {0} with {1}"]);
        }

        [Fact]
        public void HiddenMembersGetNoSentences()
        {
            IlrVocabulary vocabulary = VocabularyBuilder.CreateVocabulary(ShopperModel(false), English);
            Assert.Empty(Sentences(vocabulary, ShopperType));
            // The built-in vocabulary under "ilog.rules.brl." still verbalizes when the imported
            // type is hidden.
            Assert.NotEmpty(Sentences(vocabulary, "ilog.rules.brl."));
        }

        [Fact]
        public void SentencesComeFromDisplayTexts()
        {
            BomModel model = ShopperModel(true);
            // "{this}" in the display text becomes {0}, and the setter sentence is built from the
            // same text.
            BomMemberProperties.SetDisplayText(model.FindRuntimeMember(ShopperType + ".Age"), "the years of {this}");
            IlrVocabulary vocabulary = VocabularyBuilder.CreateVocabulary(model, English);
            Dictionary<string, string> sentences = Sentences(vocabulary, ShopperType);
            Assert.True(sentences.ContainsKey("the years of {0}"));
            Assert.True(sentences.ContainsKey("set the years of {0} to {1}"));
            Dictionary<string, string> boot = Sentences(vocabulary, "ilog.rules.brl.");
            Assert.True(boot.ContainsKey("the length of {0}"));
            Assert.True(boot.ContainsKey("{0} is at least {1}"));
        }

        [Fact]
        public void RuleParsesOverTheVocabulary()
        {
            IlrVocabulary vocabulary = VocabularyBuilder.CreateVocabulary(ShopperModel(true), English);
            RuleModel ruleModel = new RuleModel();
            ruleModel.Parameters.Add(new RuleSetParameter("the shopper", ShopperType, RuleSetParameterModes.In));
            RuleParser parser = RuleParser.Create(vocabulary, ruleModel, "ILOG/Rules/Brl/Bal60/bal");
            SimpleParserInput input = new SimpleParserInput("if the age of 'the shopper' is at least 18 then set the age of 'the shopper' to 3;", true);
            parser.Parse(input, true);
            Assert.Empty(input.Errors);
            // The printed syntax tree of a parsed rule starts with its rule node.
            Assert.StartsWith("(T-rule", input.SyntaxTree.ToString());
        }

        [Fact]
        public void AnErrorOverSeveralTokensKeepsTheTextAfterIt()
        {
            RuleModel ruleModel = new RuleModel();
            ruleModel.Parameters.Add(new RuleSetParameter("the shopper", ShopperType, RuleSetParameterModes.In));
            RuleParser parser = RuleParser.Create(VocabularyBuilder.CreateVocabulary(ShopperModel(true), English), ruleModel, "ILOG/Rules/Brl/Bal60/bal");
            string text = "if the age of 'the shopper' is at least 18 then set the age of 'the shopper' to 3;";
            SimpleParserInput input = new SimpleParserInput(text, true);
            parser.Parse(input, true);
            // The region ends inside "age". Offset 9 is the final "e", so the last token starting
            // at or before 9 holds the rest of that word, which must not be styled as an error.
            IList<RuleTextToken> tokens = new RuleTextTokenBuilder().BuildTokens(text, input.SyntaxTree,
                new[] { new RuleTextRegion(1, 8) }, RuleTextTokenBuilderModes.Syntax | RuleTextTokenBuilderModes.Errors);
            // The error ends inside "age"; the rest of that word is not shown as an error.
            Assert.NotEqual("error", tokens.Last(t => t.Offset <= 9).StyleName);
        }

        [Fact]
        public void AParserIsMadeWithoutARuleModel()
        {
            // A null rule model is accepted.
            Assert.NotNull(RuleParser.Create(VocabularyBuilder.CreateVocabulary(ShopperModel(true), English), null, "ILOG/Rules/Brl/Bal60/bal"));
        }

        [Fact]
        public void ModelIsSavedLoadedCheckedAndMerged()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmx");
            try
            {
                BomModel model = ShopperModel(true);
                BomMemberProperties.SetDisplayText(model.FindRuntimeMember(ShopperType + ".Age"), "the years of {this}");
                model.SaveModel(file);
                BomModel loaded = new BomModel();
                loaded.LoadModel(file);
                BomType type = loaded.FindType(ShopperType);
                Assert.True(BomMemberProperties.IsVisible(type));
                Assert.Equal("the years of {this}", BomMemberProperties.GetDisplayText(loaded.FindRuntimeMember(ShopperType + ".Age")));

                // Checking against a freshly reflected, hidden model keeps the loaded visibility
                // and leaves Age resolved.
                loaded.CheckModel(ShopperModel(false));
                Assert.True(BomMemberProperties.IsVisible(loaded.FindType(ShopperType)));
                Assert.False(BomMemberProperties.IsUnresolved(loaded.FindRuntimeMember(ShopperType + ".Age")));

                BomModel merged = new BomModel();
                // Merging into an empty model copies members across, including methods.
                merged.MergeModel(loaded);
                Assert.NotNull(merged.FindRuntimeMember(ShopperType + ".AddPoints(System.Int32)"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LoaderChecksModelInSeparateDomain()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmx");
            try
            {
                ShopperModel(true).SaveModel(file);
                AssemblyNameCollection assemblies = new AssemblyNameCollection();
                assemblies.Add(typeof(Shopper).Assembly.GetName());
                // The loader is disposable, and using releases it even when an assertion fails.
                using (BomLoader loader = new BomLoader(AppDomain.CurrentDomain.BaseDirectory))
                {
                    // The checked model comes back as text and is read into a new model.
                    string text = loader.CheckModel(file, assemblies, null);
                    BomModel model = BomUtilities.LoadModelFromString(new BomModel(), text);
                    Assert.True(BomMemberProperties.IsVisible(model.FindType(ShopperType)));
                    Assert.NotNull(model.FindRuntimeMember(ShopperType + ".AddPoints(System.Int32)"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GlossaryIsSavedLoadedAndMerged()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".resx");
            try
            {
                Glossary glossary = new Glossary();
                IlrTerm term = IlrGlossaryHelper.CreateTerm("customer");
                term.SetPluralLabel("customers");
                term.SetGender(IlrGender.FEMININE);
                glossary.AddTerm(term);
                GlossaryHelper.SaveGlossary(glossary, file);

                Glossary loaded = new Glossary();
                GlossaryHelper.LoadGlossary(loaded, file);
                IlrTerm read = loaded.GetTerm("customer");
                Assert.Equal("customers", read.GetPluralLabel());
                // Gender values are compared by reference, so loading must return the shared
                // instance.
                Assert.Same(IlrGender.FEMININE, read.GetGender());

                Glossary other = new Glossary();
                IlrTerm old = IlrGlossaryHelper.CreateTerm("customer");
                old.SetPluralLabel("clients");
                other.AddTerm(old);
                other.AddTerm(IlrGlossaryHelper.CreateTerm("order"));
                // The term of the first glossary replaces the same term in the second ("clients"
                // becomes "customers"), and terms found only in the second are kept.
                GlossaryHelper.MergeGlossary(loaded, other);
                Assert.Equal("customers", other.GetTerm("customer").GetPluralLabel());
                Assert.NotNull(other.GetTerm("order"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
