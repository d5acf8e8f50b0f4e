using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Xml;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Compilers;
using ILOG.Rules.Compilers.Blx;
using ILOG.Rules.Compilers.Dtx;
using ILOG.Rules.Compilers.Rfx;
using ILOG.Rules.Dtx;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;
using Xunit;

namespace ILOG.Rules.Tests
{
    /// <summary>
    /// The jobs of the business rule language, ruleflows and the ruleset compiler, on the small rule project in
    /// CompilerJobs: a business model of <see cref="Customer"/>, a business rule, a decision table and a ruleflow.
    /// </summary>
    public class CompilerJobTests
    {
        private const string AdultsRule = "if the age of 'the customer' is at least 18 then set the category of 'the customer' to \"adult\";";
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        private readonly BomModel bom = new BomModel();
        private readonly RuleModel ruleModel = new RuleModel();

        public CompilerJobTests()
        {
            bom.LoadModel(Data("customer.bmx"));
            ruleModel.Parameters.Add(new RuleSetParameter("the customer", typeof(Customer).FullName, RuleSetParameterModes.In));
        }

        private static string Data(string file)
        {
            // The test assembly may run from a shadow copy; its data stays beside the original.
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(CompilerJobTests).Assembly.CodeBase).LocalPath), "CompilerJobs", file);
        }

        private static XmlElement Load(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Data(file));
            return document.DocumentElement;
        }

        private CompilerEnvironment Environment(IRuleSetBuilder builder)
        {
            return new CompilerEnvironment(bom, ruleModel) { RuleSetBuilder = builder };
        }

        private static List<ErrorMessage> Validate(IValidator validator, CompilerEnvironment env, XmlElement input)
        {
            List<ErrorMessage> errors = new List<ErrorMessage>();
            validator.ValidationEvent += (sender, e) => errors.Add(e.Error);
            validator.Validate(env, input);
            return errors;
        }

        /// <summary>Records the builder calls, one "Name(arg,...)" each, separated by spaces.</summary>
        private class Recorder : RealProxy
        {
            public readonly StringBuilder Log = new StringBuilder();

            public Recorder() : base(typeof(IRuleSetBuilder)) { }

            public IRuleSetBuilder Builder { get { return (IRuleSetBuilder)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                Log.Append(call.MethodName);
                if (call.ArgCount > 0)
                    Log.Append('(').Append(string.Join(",", call.Args)).Append(')');
                Log.Append(' ');
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void J10_ParsesARuleAgainstTheBusinessModelAndPredictsTheNextWords()
        {
            RuleParser parser = RuleParser.Create(bom, ruleModel, English);
            SimpleParserInput input = new SimpleParserInput(AdultsRule, true);
            parser.Parse(input, true);
            Assert.Empty(input.Errors);
            Assert.Equal("T-rule", input.SyntaxTree.GetRoot().GetName());
            SimpleParserInput quick = new SimpleParserInput(AdultsRule, true);
            parser.QuickParse(quick, true);
            Assert.NotNull(quick.SyntaxTree);

            string partial = "if the age of 'the customer' is ";
            IlrBRLPredictions predictions = new IlrBRLPredictions();
            parser.Predict(new SimpleParserInput(partial, false), partial.Length, null, false, predictions);
            List<string> proposals = predictions.Cast<IlrParserPrediction>().Select(p => p.GetProposal()).ToList();
            Assert.Contains("at", proposals);
            Assert.Contains("more", proposals);
            Assert.DoesNotContain("set", proposals);
        }

        [Fact]
        public void CompletionListsEachProposalOnce()
        {
            // Kept unmerged, as the Word add-in's completion menu asks; several parse paths expect "(", "the", ...
            RuleParser parser = RuleParser.Create(bom, ruleModel, English);
            IlrBRLPredictions predictions = new IlrBRLPredictions();
            predictions.SetMergeProposal(false);
            parser.Predict(new SimpleParserInput("if ", false), 3, null, false, predictions);
            List<string> proposals = predictions.Cast<IlrParserPrediction>().Select(p => p.GetProposal()).ToList();
            Assert.Contains("(", proposals);
            Assert.Contains("'the customer'", proposals);
            Assert.Equal(proposals.Distinct(), proposals);
        }

        [Fact]
        public void J11_BuildsTokensForSyntaxColouring()
        {
            RuleParser parser = RuleParser.Create(bom, ruleModel, English);
            SimpleParserInput input = new SimpleParserInput(AdultsRule, true);
            parser.Parse(input, true);
            IList<RuleTextToken> tokens = new RuleTextTokenBuilder().BuildTokens(AdultsRule, input.SyntaxTree, new RuleTextRegion[0], RuleTextTokenBuilderModes.Syntax);
            Dictionary<string, string> styles = new Dictionary<string, string>();
            foreach (RuleTextToken token in tokens)
                styles[token.GetText(AdultsRule).Trim()] = token.StyleName;
            Assert.Contains("if", styles.Keys);
            Assert.Contains("'the customer'", styles.Keys);
            Assert.NotEqual(styles["if"], styles["'the customer'"]);
        }

        [Fact]
        public void J8_TurnsRuleTextIntoStructuredBlx()
        {
            XmlElement rule = Load("adults.brl");
            Assert.Null(rule.Element("Actions"));
            BlxConverterService service = new BlxConverterService(English) { BusinessObjectModel = bom, RuleModel = ruleModel };
            ConversionResult text = service.ConvertRule(rule);
            Assert.True(text.IsTextValid);
            service.BlxConverter.FromSyntaxTree(text.TextSyntaxTree, rule);
            Assert.NotNull(rule.Element("Conditions"));
            Assert.NotNull(rule.Element("Actions"));
            ConversionResult both = service.ConvertRule(rule, true);
            Assert.True(both.IsBlxTextValid);
            Assert.True(both.IsCompatible);
        }

        private XmlElement StructuredRule()
        {
            XmlElement rule = Load("adults.brl");
            BlxConverterService service = new BlxConverterService(English) { BusinessObjectModel = bom, RuleModel = ruleModel };
            service.BlxConverter.FromSyntaxTree(service.ConvertRule(rule).TextSyntaxTree, rule);
            return rule;
        }

        [Fact]
        public void J3_ValidatesABusinessRuleAndReportsAnUnknownMember()
        {
            XmlElement rule = StructuredRule();
            Assert.Empty(Validate(new BlxCodeValidator(), Environment(null), rule));

            XmlElement member = rule.SelectNodes("//*[local-name()='Member']").Cast<XmlElement>().First(m => m.InnerText.EndsWith(".Category"));
            member.InnerText = member.InnerText.Replace(".Category", ".Rank");
            ErrorMessage error = Assert.Single(Validate(new BlxCodeValidator(), Environment(null), rule));
            Assert.Equal((int)BlxCodeValidator.ErrorCode.MemberNotFound, error.Code);
            Assert.Contains("Rank", error.MessageText);
        }

        [Fact]
        public void ACommentAfterAnArgumentIsNoArgument()
        {
            XmlElement rule = StructuredRule();
            XmlElement argument = rule.SelectNodes("//*[local-name()='Argument']").Cast<XmlElement>().Single();
            argument.ParentNode.InsertAfter(rule.OwnerDocument.CreateComment("the age of majority"), argument);
            Assert.Empty(Validate(new BlxCodeValidator(), Environment(null), rule));
        }

        [Fact]
        public void J2_TurnsABusinessRuleIntoBuilderCalls()
        {
            Recorder recorder = new Recorder();
            CompilerEnvironment env = Environment(recorder.Builder);
            new BlxRuleSetGenerator().Generate(env, Load("adults.brl"));
            string calls = recorder.Log.ToString();
            Assert.StartsWith("StartRule(rule_8a6e0f521c3b4d2eb7a95e4d3c2b1a01) Property(Uuid,8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01)", calls);
            Assert.Contains("Parameter(the_customer) Property(Age)", calls);
            Assert.Contains("StartThen Parameter(the_customer) Property(Category) Constant(System.String,adult) Assign", calls);
            Assert.Contains("StartElse Parameter(the_customer) Property(Category) Constant(System.String,minor) Assign", calls);
            Assert.EndsWith("EndRule ", calls);
            Assert.Equal("eligibility", Assert.Single(env.CompiledRules).Package);
        }

        [Fact]
        public void J4_ValidatesAndCompilesARuleflow()
        {
            Recorder recorder = new Recorder();
            CompilerEnvironment env = Environment(recorder.Builder);
            new BlxRuleSetGenerator().Generate(env, Load("adults.brl"));
            XmlElement flow = Load("main.rfx");
            Assert.Empty(Validate(new RfxValidator(), env, flow));
            recorder.Log.Clear();
            RfxRuleSetGenerator generator = new RfxRuleSetGenerator();
            generator.Prepare(env, flow);
            generator.Generate(env, flow);
            string calls = recorder.Log.ToString();
            Assert.Contains("StartRuleTask(ruleflow_c47d9e215b8a4f3ca1d62e9b8c7f6a01_task_eligibility) Ordering(Default) StartRuleList AddRule(rule_8a6e0f521c3b4d2eb7a95e4d3c2b1a01) EndRuleList", calls);
            Assert.Contains("StartFlowTask(ruleflow_c47d9e215b8a4f3ca1d62e9b8c7f6a01)", calls);
            Assert.Contains("Parameter(the_customer) Property(Category) Constant(System.String,adult) EqualTest", calls);

            flow.SelectNodes("//*[local-name()='Transition']").Cast<XmlElement>().First().SetAttribute("Target", "nowhere");
            Assert.NotEmpty(Validate(new RfxValidator(), env, flow));
        }

        [Fact]
        public void J5_CompilesADecisionTableIntoOneRuleARow()
        {
            Recorder recorder = new Recorder();
            CompilerEnvironment env = Environment(recorder.Builder);
            // A date column: the cell holds the date as the table editors write it.
            ruleModel.Parameters.Add(new RuleSetParameter("the day", "System.DateTime", RuleSetParameterModes.In));
            XmlElement table = Load("discounts.dtx");
            table.InnerXml = table.InnerXml.Replace("</ConditionDefinitions>", "<ConditionDefinition Id=\"C2\"><ExpressionDefinition><Text>'the day' is after &lt;a date&gt;</Text></ExpressionDefinition></ConditionDefinition></ConditionDefinitions>")
                .Replace("<ActionSet>", "<Partition DefId=\"C2\"><Condition><Expression><Param>12/31/2022</Param></Expression><ActionSet>").Replace("</ActionSet>", "</ActionSet></Condition></Partition>");
            Assert.Empty(Validate(new DtxValidator(), env, table));
            new DtxRuleSetGenerator().Generate(env, table);
            string calls = recorder.Log.ToString();
            Assert.Contains("Constant(System.String,System.DateTime) Variable(context) StaticMethodCall(ConvertFromString", calls);
            Assert.Equal(3, env.CompiledRules.Count);
            Assert.All(env.CompiledRules, r => Assert.Equal("pricing", r.Package));
            Assert.Equal(3, calls.Split(new[] { "StartRule(dt_3f1c2b6e0d7a4c559a1e6b2f4e8d9c01_" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("Property(DtUuid,3f1c2b6e-0d7a-4c55-9a1e-6b2f4e8d9c01)", calls);
            Assert.Contains("Parameter(the_customer) Property(Discount) Constant(System.Int32,20)", calls);
        }

        [Fact]
        public void ADecisionTableWithAGapGetsTheGapMessage()
        {
            XmlElement table = Load("discounts.dtx");
            XmlElement middle = (XmlElement)table.SelectNodes("//*[local-name()='Partition']/*[local-name()='Condition']")[1];
            middle.ParentNode.RemoveChild(middle);
            ErrorMessage error = Assert.Single(Validate(new DtxValidator(), Environment(null), table));
            Assert.Contains("gap", error.MessageText, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void EachRowOfADecisionTableHasAPathToItself()
        {
            DTDocument table = new DTDocument(new DTEnvironment(bom, ruleModel, English));
            table.Load(Data("discounts.dtx"));
            foreach (DTActionSet row in table.ActionSets)
                Assert.Same(row, DTUtilities.GetNodeFromPath(table, DTUtilities.GetNodePath(row)));
        }

        [Fact]
        public void AWarningOfACombinedResultFailsWhenWarningsAreErrors()
        {
            CompilerResults results = new CompilerResults();
            results.Combine(new CompilerResults(new ErrorMessage(ErrorMessageSeverity.Warning, "adults", "A warning.")));
            Assert.True(results.Failed(new CompilerParameters { TreatWarningsAsErrors = true }));
        }

        private CompilerResults Compile(CompilerOutputTypes outputs, params string[] files)
        {
            RuleSetCompiler compiler = new RuleSetCompiler { LoaderEnvironment = new LoaderEnvironment(bom, ruleModel, English) };
            CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true, OutputTypes = outputs };
            return compiler.Compile(parameters, files.Select(Data));
        }

        private static void Run(RuleSet ruleset, params Customer[] customers)
        {
            RuleEngine engine = new RuleEngine(ruleset);
            engine.Ruleflow = ruleset.Ruleflows.First(f => f.Name == "main");
            foreach (Customer customer in customers)
            {
                engine.SetParameterValue("the_customer", customer);
                engine.Execute();
                engine.Reset();
            }
        }

        [Theory]
        [InlineData(null)]
        // The pricing task picks by a select, among the rules of its package, the rows of the table.
        [InlineData("the name of 'rule' is \"discounts\"")]
        public void J1_CompilesAProjectIntoABinaryRulesetThatTheEngineRuns(string select)
        {
            string flow = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rfx");
            File.WriteAllText(flow, File.ReadAllText(Data("main.rfx")).Replace("<RuleTask Identifier=\"pricing\">",
                "<RuleTask Identifier=\"pricing\">" + (select == null ? "" : "<Select><![CDATA[" + select + "]]></Select>")));
            CompilerResults results = Compile(CompilerOutputTypes.Brc, "adults.brl", "discounts.dtx", flow);
            File.Delete(flow);
            Assert.Empty(results.Errors);
            RuleSet ruleset = new RuleSet();
            ruleset.LoadBinaryRuleSet(results.CompiledBrc);
            Assert.Equal(new[] { "adults", "discounts", "discounts", "discounts" }, ruleset.Rules.Select(r => r.Name).ToArray());
            Customer ann = new Customer("Ann", 34), bob = new Customer("Bob", 15), eve = new Customer("Eve", 70);
            Run(ruleset, ann, bob, eve);
            Assert.Equal(new[] { "adult", "minor", "adult" }, new[] { ann.Category, bob.Category, eve.Category });
            // The pricing task runs only for adults.
            Assert.Equal(new[] { 5, 0, 20 }, new[] { ann.Discount, bob.Discount, eve.Discount });
        }

        [Fact]
        public void J1_CompilesAProjectIntoAClassLibrary()
        {
            // The class library embeds the BRC file, so this output goes to files.
            string folder = Path.Combine(Path.GetTempPath(), "t008-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                RuleSetCompiler compiler = new RuleSetCompiler { LoaderEnvironment = new LoaderEnvironment(bom, ruleModel, English) };
                CompilerParameters parameters = new CompilerParameters { OutputTypes = CompilerOutputTypes.Assembly, OutputDirectory = folder, OutputBaseName = "customers", RuleSetQualifiedName = "Tests.Compiled.CustomerRules" };
                CompilerResults results = compiler.Compile(parameters, new[] { "adults.brl", "discounts.dtx", "main.rfx" }.Select(Data));
                Assert.Empty(results.Errors);
                Assert.True(File.Exists(Path.Combine(folder, "customers.brc")));
                Type type = results.CompiledAssembly.GetType("Tests.Compiled.CustomerRules");
                Customer eve = new Customer("Eve", 70);
                Run((RuleSet)Activator.CreateInstance(type), eve);
                Assert.Equal("adult", eve.Category);
                Assert.Equal(20, eve.Discount);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ARuleNamingAnUnknownPhraseGetsTheParserMessage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "t008-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, "height.brl");
                File.WriteAllText(file, File.ReadAllText(Data("adults.brl")).Replace("the age of", "the height of"));
                RuleSetCompiler compiler = new RuleSetCompiler { LoaderEnvironment = new LoaderEnvironment(bom, ruleModel, English) };
                CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true, OutputTypes = CompilerOutputTypes.Brc };
                CompilerResults results = compiler.Compile(parameters, new[] { file });
                Assert.True(results.Failed(parameters));
                // The parser's own message, raised while the rule is validated, names the phrase it cannot read.
                ErrorMessage error = Assert.Single(results.Errors);
                Assert.StartsWith("Unexpected 'height'; expected: ", error.MessageText);
                Assert.Contains("age of", error.MessageText);
                Assert.Equal(file, error.Url);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Theory]
        [InlineData("int", "'the value' is more than 10", 20, 5)]
        [InlineData("int", "'the value' is more than 10", 20, 5, "set 'the value' to 'the value' + 1;")]
        // A value neither a string, a character nor a number is converted from its text as the ruleset runs.
        [InlineData("bool", "'the value' is true", true, false)]
        public void ARuleComparesARulesetParameterOfASimpleType(string type, string condition, object annValue, object bobValue, string action = "")
        {
            // A parameter of a simple type has the sentences of its type, as a member of that type.
            string folder = Path.Combine(Path.GetTempPath(), "t008-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, "value.brl");
                File.WriteAllText(file, File.ReadAllText(Data("adults.brl")).Replace("the age of 'the customer' is at least 18", condition).Replace("then ", "then " + action));
                ruleModel.Parameters.Add(new RuleSetParameter("the value", type, RuleSetParameterModes.In));
                CompilerResults results = new RuleSetCompiler { LoaderEnvironment = new LoaderEnvironment(bom, ruleModel, English) }
                    .Compile(new CompilerParameters { GenerateInMemory = true, OutputTypes = CompilerOutputTypes.Brc }, new[] { file });
                Assert.Empty(results.Errors);
                RuleSet ruleset = new RuleSet();
                ruleset.LoadBinaryRuleSet(results.CompiledBrc);
                RuleEngine engine = new RuleEngine(ruleset);
                Customer ann = new Customer("Ann", 34), bob = new Customer("Bob", 15);
                foreach (Tuple<Customer, object> run in new[] { Tuple.Create(ann, annValue), Tuple.Create(bob, bobValue) })
                {
                    engine.SetParameterValue("the_customer", run.Item1);
                    engine.SetParameterValue("the_value", run.Item2);
                    engine.Execute();
                    engine.Reset();
                }
                Assert.Equal(new[] { "adult", "minor" }, new[] { ann.Category, bob.Category });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void J6_ReplaysABuiltRulesetIntoABuilder()
        {
            // The encoder and the replaying generator are internal to the compiler.
            Assembly compilers = typeof(RuleSetCompiler).Assembly;
            Type encoderType = compilers.GetType("ILOG.Rules.Compilers.BinaryRuleSetEncoder");
            Func<IRuleSetBuilder> encoder = () => (IRuleSetBuilder)Activator.CreateInstance(encoderType, bom);
            Func<IRuleSetBuilder, byte[]> bytes = e =>
            {
                MemoryStream stream = new MemoryStream();
                using (BinaryWriter writer = new BinaryWriter(stream))
                    encoderType.GetMethod("WriteTo").Invoke(e, new object[] { writer });
                return stream.ToArray();
            };
            XmlElement rule = Load("adults.brl");
            IRuleSetBuilder built = encoder();
            new BlxRuleSetGenerator().Generate(Environment(built), rule);
            byte[] builtBytes = bytes(built);
            string output = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(output, builtBytes);
                IRuleSetBuilder replayed = encoder();
                CompilerEnvironment env = Environment(replayed);
                Type generatorType = compilers.GetType("ILOG.Rules.Compilers.BuildOutputRuleSetGenerator");
                object generator = Activator.CreateInstance(generatorType, true);
                CompilerResults results = (CompilerResults)generatorType.GetMethod("Generate").Invoke(generator, new object[] { env, rule, output, Data("adults.brl") });
                Assert.Empty(results.Errors);
                Assert.Equal("adults", Assert.Single(env.CompiledRules).Name);
                Assert.Equal(builtBytes, bytes(replayed));
            }
            finally
            {
                File.Delete(output);
            }
        }

        [Fact]
        public void J1_CompilesAProjectIntoAClassLibraryInMemory()
        {
            RuleSetCompiler compiler = new RuleSetCompiler { LoaderEnvironment = new LoaderEnvironment(bom, ruleModel, English) };
            CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true, OutputTypes = CompilerOutputTypes.Assembly, OutputBaseName = "customers", RuleSetQualifiedName = "Tests.InMemory.CustomerRules" };
            CompilerResults results = compiler.Compile(parameters, new[] { "adults.brl", "discounts.dtx", "main.rfx" }.Select(Data));
            Assert.Empty(results.Errors);
            Customer eve = new Customer("Eve", 70);
            Run((RuleSet)Activator.CreateInstance(results.CompiledAssembly.GetType("Tests.InMemory.CustomerRules")), eve);
            Assert.Equal("adult", eve.Category);
            Assert.Equal(20, eve.Discount);
        }
    }
}
