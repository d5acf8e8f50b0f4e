using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Dtx;
using ILOG.Rules.Model;
using ILOG.Rules.Query;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;
using Xunit;

namespace ILOG.Rules.Tests
{
    /// <summary>
    /// The model jobs of the authoring library on the small rule project in CompilerJobs: loading and migrating
    /// rule files (J7), the rule model (J9), decision tables (J18, J19) and property queries (J20).
    /// </summary>
    public class ModelJobTests
    {
        /// <summary>
        /// The Uuid, Name and Locale property elements live in this namespace, so lookups that omit
        /// it do not find them.
        /// </summary>
        private const string Props = "http://schemas.ilog.com/Rules/1.1/Properties";
        /// <summary>
        /// A fixed culture keeps the migrated Locale ("en_US") and the verbalized texts the same on
        /// any machine.
        /// </summary>
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from its own freshly
        /// loaded model and rule model.
        /// </summary>
        private readonly BomModel bom = new BomModel();
        private readonly RuleModel ruleModel = new RuleModel();

        public ModelJobTests()
        {
            bom.LoadModel(Data("customer.bmx"));
            // Rule texts and tables refer to this parameter as 'the customer', so the name must
            // match those texts exactly.
            ruleModel.Parameters.Add(new RuleSetParameter("the customer", typeof(Customer).FullName, RuleSetParameterModes.In));
        }

        private static string Data(string file)
        {
            // Data files are found next to the test assembly rather than in the current directory,
            // so the result does not depend on where the runner starts.
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(ModelJobTests).Assembly.CodeBase).LocalPath), "CompilerJobs", file);
        }

        private static XmlDocument Xml(string text)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(text);
            return document;
        }

        private static string Properties(string uuid, string name)
        {
            // Uuid and name are pasted in unescaped, so callers must pass text without XML markup
            // characters.
            return "<Properties><Uuid xmlns='" + Props + "'>" + uuid + "</Uuid><Name xmlns='" + Props + "'>" + name + "</Name></Properties>";
        }

        [Fact]
        public void J7_LoadsValidatesAndMigratesRuleFiles()
        {
            DocumentLoader loader = DocumentLoader.CreateDefaultLoader();
            loader.Environment = new LoaderEnvironment(bom, ruleModel, English);
            DocumentLoaderResult current = loader.Load(Data("discounts.dtx"));
            Assert.True(current.Succeeded);
            Assert.False(current.MigrationPerformed);

            // A 3.0 rule set: the rule text sits in a Text element and becomes the 7.0 Body.
            DocumentLoaderResult rule = loader.Migrate(Xml("<RuleSet xmlns='http://schemas.ilog.com/Rules/3.0/RuleLanguage'><Rule>"
                + Properties("8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01", "adults")
                + "<Text Lcid='1033'>if the age of 'the customer' is at least 18 then set the category of 'the customer' to \"adult\";</Text></Rule></RuleSet>"));
            // Errors can be null, so the failure message falls back to an empty list rather than
            // throwing inside the assertion.
            Assert.True(rule.Succeeded, string.Join("; ", (rule.Errors ?? new ErrorMessage[0]).Select(e => e.MessageText)));
            Assert.True(rule.MigrationPerformed);
            XmlElement migrated = rule.Document.DocumentElement.Element("Rule");
            Assert.Equal("http://schemas.ilog.com/Rules/7.0/RuleLanguage", migrated.NamespaceURI);
            Assert.Contains("the age of 'the customer' is at least 18", migrated.Element("Body").InnerText);
            // The migrated locale uses an underscore, not the hyphen of the culture name.
            Assert.Equal("en_US", migrated.Element("Properties").Element("Locale", Props).InnerText);

            // A 3.0 ruleflow going straight from its start to its end gets start and stop tasks.
            DocumentLoaderResult flow = loader.Migrate(Xml("<Ruleflow xmlns='http://schemas.ilog.com/Rules/3.0/Ruleflow'>"
                + Properties("c47d9e21-5b8a-4f3c-a1d6-2e9b8c7f6a01", "main")
                + "<LinkList><Link Source='[start]' Target='[end]'/></LinkList></Ruleflow>"));
            Assert.True(flow.Succeeded, string.Join("; ", (flow.Errors ?? new ErrorMessage[0]).Select(e => e.MessageText + " " + e.Exception)));
            Assert.Equal("http://schemas.ilog.com/Rules/7.0/Ruleflow", flow.Document.DocumentElement.NamespaceURI);
            // local-name() matches the element whatever its namespace, and Single also checks that
            // the one link becomes exactly one transition.
            XmlElement transition = flow.Document.SelectNodes("//*[local-name()='Transition']").Cast<XmlElement>().Single();
            Assert.Equal("startTaskNode1", transition.GetAttribute("Source"));
            Assert.Equal("stopTaskNode1", transition.GetAttribute("Target"));
        }

        [Fact]
        public void AMalformedRuleFileGetsTheLoaderMessage()
        {
            // A unique name keeps parallel or repeated runs from sharing the file.
            string file = Path.Combine(Path.GetTempPath(), "t008m-" + Guid.NewGuid().ToString("N") + ".dtx");
            try
            {
                // A decision table without its Body element.
                File.WriteAllText(file, "<DecisionTable xmlns='http://schemas.ilog.com/Rules/7.0/DecisionTable'>" + Properties("3f1c2b6e-0d7a-4c55-9a1e-6b2f4e8d9c01", "discounts") + "</DecisionTable>");
                // No environment is set, because the missing Body is found without the model.
                DocumentLoaderResult result = DocumentLoader.CreateDefaultLoader().Load(file);
                Assert.False(result.Succeeded);
                ErrorMessage error = Assert.Single(result.Errors);
                // The message names the table by its Name property, not by its file name.
                Assert.Equal("The element 'Body' is missing in 'discounts'.", error.MessageText);
            }
            finally
            {
                // Runs even when an assertion fails, so no temp file is left behind.
                File.Delete(file);
            }
        }

        [Fact]
        public void ARuleflowWithTasksButNoNodesIsMigratedIntoItsBody()
        {
            DocumentLoader loader = DocumentLoader.CreateDefaultLoader();
            loader.Environment = new LoaderEnvironment(bom, ruleModel, English);
            DocumentLoaderResult flow = loader.Migrate(Xml("<Ruleflow xmlns='http://schemas.ilog.com/Rules/3.0/Ruleflow'>"
                + Properties("c47d9e21-5b8a-4f3c-a1d6-2e9b8c7f6a02", "main") + "<TaskList/>"
                + "<LinkList><Link Source='[start]' Target='[end]'/></LinkList></Ruleflow>"));
            Assert.True(flow.Succeeded, string.Join("; ", (flow.Errors ?? new ErrorMessage[0]).Select(e => e.MessageText + " " + e.Exception)));
            // The two nodes are the generated start and stop tasks; the empty TaskList adds none.
            Assert.Equal(2, flow.Document.SelectNodes("//*[local-name()='Body']/*[local-name()='NodeList']/*").Count);
        }

        [Fact]
        public void TheModelHoldsItsChangeEventUntilTheUpdateEnds()
        {
            RuleModel model = new RuleModel();
            int changes = 0;
            model.ModelChanged += (sender, e) => changes++;
            // The failed reload comes first. If it left an update pending, EndUpdate below would
            // not raise the event and the final assertion would fail. The counter is reset
            // afterwards in case the failed reload raised an event.
            Assert.ThrowsAny<Exception>(() => model.ReloadRuleArtifacts(Data("missing.brl")));
            changes = 0;
            model.BeginUpdate();
            model.LoadRuleArtifacts(Data("adults.brl"));
            // While an update is open, loading raises no change event.
            Assert.Equal(0, changes);
            model.EndUpdate();
            // EndUpdate raises the held change exactly once.
            Assert.Equal(1, changes);
        }

        [Fact]
        public void APackageTakesItsDirectSubpackage()
        {
            RulePackage pricing = new RuleModel().Packages.Add("pricing");
            RulePackage seasonal = pricing.Packages.Add("pricing.seasonal");
            // A subpackage added under its dotted full name is indexed by its last segment only.
            Assert.Same(seasonal, pricing.Packages["seasonal"]);
        }

        [Fact]
        public void J9_ReadsQueriesAndSerializesTheRuleModel()
        {
            RuleModel model = new RuleModel();
            RuleModelBuilder builder = new RuleModelBuilder(model);
            // The .bmx file is the business model, not a rule artifact. Sorting fixes the import
            // order across file systems.
            foreach (string file in Directory.GetFiles(Data(".")).Where(f => Path.GetExtension(f) != ".bmx").OrderBy(f => f))
                builder.ImportArtifacts(builder.ReadArtifacts(file), file);
            Assert.Equal(new[] { "adults", "discounts", "main" }, model.AllArtifacts.Select(a => a.Name).ToArray());

            RuleQueryCriteriaCollection criteria = new RuleQueryCriteriaCollection(new RuleQueryContext(model.AllArtifacts.First().Properties.GetProperties()));
            // The descriptor is looked up first because the operator "Is" is resolved for that
            // property.
            PropertyDescriptor package = criteria.Context.GetProperty(new RuleQueryCriteria(RuleArtifact.GetBuiltInPropertyQName("Package"), null, null));
            criteria.Add(new RuleQueryCriteria(criteria.Context, RuleArtifact.GetBuiltInPropertyQName("Package"), RuleQueryCriteria.GetOperator(package, "Is"), "pricing"));
            // Only the decision table is in the "pricing" package.
            Assert.Equal("discounts", model.FindRuleArtifacts(new RuleQuery(criteria)).Single().Name);

            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
                new RuleModelSerializer(model, null).Serialize(writer, "RuleModel");
            RuleModel copy = new RuleModel();
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
                new RuleModelSerializer(copy, null).DeSerialize(reader);
            // The round trip must keep every full name and Guid, in the same order.
            Assert.Equal(model.AllArtifacts.Select(a => a.FullName + " " + a.Guid), copy.AllArtifacts.Select(a => a.FullName + " " + a.Guid));
        }

        /// <summary>
        /// Each call loads a new table, so edits made by one test never reach another.
        /// </summary>
        private DTDocument Discounts()
        {
            DTDocument table = new DTDocument(new DTEnvironment(bom, ruleModel, English));
            table.Load(Data("discounts.dtx"));
            return table;
        }

        [Fact]
        public void J18_OpensEditsAndSavesADecisionTable()
        {
            DTDocument table = Discounts();
            Assert.Equal("Age", table.ConditionDefinitions.Single().DefinitionName);
            DTPartition ages = table.RootPartition;
            Assert.Equal(3, ages.Conditions.Count);
            // Parameter 1 is the upper bound of "between <a number> and <a number>". The last row
            // now ends at 120 and the new row covers 121 to 150, so the table stays free of gaps
            // and overlaps.
            ages.LastCondition.Expression.SetParameterText(1, "120");
            DTCondition oldest = ages.AddCondition(null, "121", "150");
            ((DTActionSet)oldest.To).AddAction(0, "30");

            StringWriter saved = new StringWriter();
            table.Save(saved);
            DTDocument reopened = new DTDocument(new DTEnvironment(bom, ruleModel, English));
            reopened.Load(new StringReader(saved.ToString()));
            List<DTCondition> rows = reopened.RootPartition.Conditions.ToList();
            // The three loaded rows plus the one added.
            Assert.Equal(4, rows.Count);
            Assert.Equal("120", rows[2].Expression.GetParameterText(1));
            Assert.Equal("30", ((DTActionSet)rows[3].To).GetActionForDefinition(0).Expression.GetParameterText(0));
            // Null, not an empty collection, means the table has no errors.
            Assert.Null(reopened.ValidateDocument());
        }

        [Fact]
        public void J19_ChecksADecisionTableForGapsAndOverlaps()
        {
            DTDocument table = Discounts();
            DTPartition ages = table.RootPartition;
            // Raising the first row's upper bound from 17 to 20 makes it overlap the next row.
            // Changing the second row's bound to 60 opens the gap asserted below.
            ages.Conditions[1].Expression.SetParameterText(1, "60");
            ages.Conditions[0].Expression.SetParameterText(1, "20");
            List<DTElement> reported = new List<DTElement>();
            table.ElementChecked += (sender, e) => reported.Add(e.Element);
            // Running the check raises ElementChecked for the elements it reports.
            table.UpdateCheck(true);
            Assert.True(ages.HasGap);
            Assert.NotEmpty(reported);
            ICollection<DTError> errors = table.ValidateDocument();
            Assert.Contains(errors, e => e.Cause == DTErrorCause.Gap);
            Assert.Contains(errors, e => e.Cause == DTErrorCause.Overlap);
        }

        [Fact]
        public void J20_FiltersArtifactsByPropertyCriteria()
        {
            RuleModel model = new RuleModel();
            model.LoadRuleArtifacts(Data("adults.brl"));
            RuleProperties adults = model.AllArtifacts.Single().Properties;
            // MatchAnyCriteria='false' means every criterion must hold.
            string query = "<brq:Query xmlns:brq='http://schemas.ilog.com/Rules/1.1/RuleQuery' MatchAnyCriteria='false'>"
                + "<brq:Criteria PropertyName='" + RuleArtifact.GetBuiltInPropertyQName("Name") + "' Condition='StartsWith' Operand='adu'/>"
                + "<brq:Criteria PropertyName='" + RuleArtifact.GetBuiltInPropertyQName("Package") + "' Condition='Is' Operand='eligibility'/></brq:Query>";
            RuleQuery filter = RuleQuery.Create(model, new MemoryStream(Encoding.UTF8.GetBytes(query)));
            Assert.Equal(2, filter.CriteriaList.Count);
            Assert.True(filter.CriteriaList[0].Evaluate(adults));
            Assert.True(filter.Validate(adults));
            // The indexer takes the short name, while the criteria use the qualified name.
            adults["Package"] = "pricing";
            Assert.False(filter.CriteriaList[1].Evaluate(adults));
            Assert.False(filter.Validate(adults));
            filter.MatchAnyCriteria = true;
            // With any-of matching, the Name criterion alone still passes.
            Assert.True(filter.Validate(adults));
            XmlElement written = filter.CriteriaList[0].ToXml(new XmlDocument());
            Assert.Equal("StartsWith", written.GetAttribute("Condition"));
            Assert.Equal("adu", written.GetAttribute("Operand"));
        }
        [Fact]
        public void ACellWithItsOwnOperatorKeepsTheColumnSubject()
        {
            DTDocument table = new DTDocument(new DTEnvironment(bom, ruleModel, English));
            // The column drops its shared operator, and the first cell carries "is less than" with
            // 18. The rule text must still start with the column's subject.
            table.LoadXml(File.ReadAllText(Data("discounts.dtx"))
                .Replace("is between <a number> and <a number>", "")
                .Replace("<Expression><Param>0</Param><Param>17</Param></Expression>", "<Expression><Text><![CDATA[is less than <a number>]]></Text><Param>18</Param></Expression>"));
            Assert.StartsWith("if\n\tthe age of 'the customer' is less than 18\nthen", DTUtilities.GetRuleText((DTActionSet)table.RootPartition.FirstCondition.To));
        }
    }
}
