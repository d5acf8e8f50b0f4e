using ILOG.CoreRuleEngine.Datasource;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.Rules;
using Xunit;

namespace ILOG.CoreRuleEngine.Tests
{
    /// <summary>
    /// Lookup tables: a ruleset asks for one by a function whose body is a table model
    /// (IlrFunctionFactory with an IlrLutModel, given to RuleSetBase.ParseFactory); rules then call it by name.
    /// </summary>
    public class LookupTableTests
    {
        /// <summary>
        /// row.rate and row.accept are the table's output parameters.
        /// </summary>
        private const string Rules = @"
using ILOG.CoreRuleEngine.Tests;
ruleset Rates { out int total = 0; }
rule Rate {
  when { ?p: Person(); }
  then { RateOutputTuple row = rate(?p.Age); ?p.Accepted = row.accept; total = total + row.rate; }
}
";

        /// <summary>A decision table on age: [min, max) gives rate and accept; no data source when rows is null.</summary>
        private static IlrTableLutModel RateTable(IlrReflect reflect, object[][] rows)
        {
            // This stays null when rows is null, and ParseFactory then refuses the table.
            IlrMemTableDataSource ds = null;
            if (rows != null)
            {
                IlrDefaultDataSourceModel dsModel = new IlrDefaultDataSourceModel();
                // The same table name, Rates, is used here, in AddRow and in the IlrTableLutModel.
                IlrDefaultTableModel table = (IlrDefaultTableModel)dsModel.CreateTable("Rates");
                table.AddColumn(table.CreateColumn("min", typeof(int)));
                table.AddColumn(table.CreateColumn("max", typeof(int)));
                table.AddColumn(table.CreateColumn("rate", typeof(int)));
                table.AddColumn(table.CreateColumn("accept", typeof(bool)));
                dsModel.AddTable(table);
                ds = new IlrMemTableDataSource("rates", dsModel);
                foreach (object[] row in rows)
                {
                    // Cells are given in column order: min, max, rate, accept.
                    ds.AddRow("Rates").SetCells(row);
                }
            }
            IlrTableLutModel lut = new IlrTableLutModel("rate", "Rates", ds);
            // true, false includes min and excludes max, so age 18 falls in the second row, not
            // the first.
            lut.AddInputParameter(lut.CreateParameter("age", reflect.IntType(), new IlrIntervalOperator("min", "max", true, false)));
            lut.AddOutputParameter(lut.CreateParameter("rate", reflect.IntType(), new IlrConstantOperator("rate")));
            lut.AddOutputParameter(lut.CreateParameter("accept", reflect.BooleanType(), new IlrConstantOperator("accept")));
            return lut;
        }

        /// <summary>
        /// The tests call this before parsing any rules that call rate.
        /// </summary>
        private static bool DeclareTable(RuleSet ruleset, IlrTableLutModel lut)
        {
            IlrRulesetFactory factory = new IlrRulesetFactory(ruleset.GetReflect());
            // rate goes in the factory's default package, and rules call it by its bare name.
            factory.AddFunction(new IlrFunctionFactory(ruleset.GetReflect(), factory.GetDefaultPackage(), "rate", lut));
            return ruleset.ParseFactory(factory);
        }

        [Fact]
        public void RulesRunTheMatchingRowOfALookupTable()
        {
            RuleSet ruleset = new RuleSet();
            IlrTableLutModel lut = RateTable(ruleset.GetReflect(), new[]
            {
                new object[] { 0, 18, 5, false },
                new object[] { 18, 65, 10, true },
                new object[] { 65, 200, 7, true },
            });
            Assert.True(DeclareTable(ruleset, lut), string.Join("\n", ruleset.GetErrorMessages()));
            Assert.True(ruleset.ParseString(Rules), string.Join("\n", ruleset.GetErrorMessages()));
            RuleEngine engine = new RuleEngine(ruleset);
            Person ann = new Person("Ann", 30), bob = new Person("Bob", 12), cy = new Person("Cy", 70);
            engine.Insert(ann);
            engine.Insert(bob);
            engine.Insert(cy);
            // Ann (30) gets rate 10 and is accepted; Bob (12) gets 5 and is not; Cy (70) gets 7
            // and is accepted. Total is 10 + 5 + 7 = 22.
            Assert.Equal(3, engine.Execute());
            Assert.True(ann.Accepted);
            Assert.False(bob.Accepted);
            Assert.True(cy.Accepted);
            Assert.Equal(22, engine.GetReturnValues()["total"]);
            // The function can also be called outside rules, and 70 falls in [65, 200).
            object row = engine.InvokeFunction("rate", new object[] { 70 });
            Assert.Equal(7, ((ILOG.CoreRuleEngine.Factory.IlrDynamicTuple)row).GetIntValue("rate"));
        }

        [Fact]
        public void SequentialTasksRunBesideALookupTable()
        {
            RuleSet ruleset = new RuleSet();
            // A single row covers ages 0 to 199 with rate 5.
            Assert.True(DeclareTable(ruleset, RateTable(ruleset.GetReflect(), new[] { new object[] { 0, 200, 5, true } })));
            string flow = EngineJobTests.Flow.Replace("ALGORITHM", "algorithm = sequential; ordering = literal;")
                .Replace("accepted = accepted + 1;", "accepted = accepted + rate(?p.Age).rate;");
            Assert.True(ruleset.ParseString(flow), string.Join("\n", ruleset.GetErrorMessages()));
            RuleEngine engine = new RuleEngine(ruleset);
            engine.Ruleflow = ruleset.Ruleflows["main"];
            Person ann = new Person("Ann", 30);
            engine.Insert(ann);
            engine.Execute();
            Assert.True(ann.Accepted);
            // Ann adds rate 5 in Accept, then Count adds 10: 15.
            Assert.Equal(15, engine.GetReturnValues()["accepted"]);
        }

        [Fact]
        public void ALongInputBelowARowLimitFindsThatRow()
        {
            RuleSet ruleset = new RuleSet();
            IlrDefaultDataSourceModel dsModel = new IlrDefaultDataSourceModel();
            IlrDefaultTableModel table = (IlrDefaultTableModel)dsModel.CreateTable("Rates");
            table.AddColumn(table.CreateColumn("limit", typeof(long)));
            table.AddColumn(table.CreateColumn("rate", typeof(int)));
            dsModel.AddTable(table);
            IlrMemTableDataSource ds = new IlrMemTableDataSource("rates", dsModel);
            // 5,000,000,000 and the input 3,000,000,000 are both above int's maximum of
            // 2,147,483,647, so the column and the input are long.
            ds.AddRow("Rates").SetCells(new object[] { 5000000000L, 3 });
            IlrTableLutModel lut = new IlrTableLutModel("rate", "Rates", ds);
            // LOWER matches an input below the row's limit: 3,000,000,000 < 5,000,000,000 finds
            // rate 3.
            lut.AddInputParameter(lut.CreateParameter("amount", ruleset.GetReflect().LongType(), new IlrComparisonOperator("limit", IlrComparisonOperator.LOWER)));
            lut.AddOutputParameter(lut.CreateParameter("rate", ruleset.GetReflect().IntType(), new IlrConstantOperator("rate")));
            Assert.True(DeclareTable(ruleset, lut), string.Join("\n", ruleset.GetErrorMessages()));
            Assert.Equal(3, new RuleEngine(ruleset).InvokeFunction("rate", new object[] { 3000000000L }));
        }

        [Fact]
        public void ATableWithoutDataSourceIsRefusedWithTheEngineMessage()
        {
            RuleSet ruleset = new RuleSet();
            Assert.False(DeclareTable(ruleset, RateTable(ruleset.GetReflect(), null)));
            Assert.Contains(ruleset.GetErrorMessages(), m => m.Contains("ERROR_LUT_016: The lookup table has no data source"));
        }
    }
}
