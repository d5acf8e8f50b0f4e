using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ILOG.Rules;
using ILOG.Rules.Compilers.RuleSet;
using Xunit;

// Mono's runtime can deadlock loading types while the JIT's compiler runs beside another test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ILOG.CoreRuleEngine.Tests
{
    /// <summary>One test for each job of the engine, through RuleSet and RuleEngine as a program uses them.</summary>
    public class EngineJobTests
    {
        internal const string People = @"
using ILOG.CoreRuleEngine.Tests;
ruleset People { in int limit = 18; out int accepted = 0; }
rule Adult {
  priority = 10;
  when { ?p: Person(Age >= limit); }
  then { ?p.Accepted = true; accepted = accepted + 1; }
}
rule Minor {
  when { ?p: Person(Age < limit); }
  then { retract ?p; }
}
";

        internal static RuleEngine Engine(string text)
        {
            RuleSet ruleset = new RuleSet();
            Assert.True(ruleset.ParseString(text), string.Join("\n", ruleset.GetErrorMessages()));
            return new RuleEngine(ruleset);
        }

        [Fact]
        public void ParsedRulesRunOnInsertedObjects()
        {
            RuleEngine engine = Engine(People);
            Person ann = new Person("Ann", 30), bob = new Person("Bob", 12);
            engine.Insert(ann);
            engine.Insert(bob);
            Assert.Equal(2, engine.Execute());
            Assert.True(ann.Accepted);
            Assert.False(bob.Accepted);
            Assert.Equal(1, engine.GetReturnValues()["accepted"]);
            Assert.Equal(new object[] { ann }, engine.WorkingMemory.ToArray());
        }

        [Fact]
        public void ConstantsBindToLocalVariablesOfTheirTypeOnly()
        {
            // An empty array is a value like any other; a fraction does not fit an int.
            RuleEngine engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
rule Empty { when { ?p: Person(); } then { int[] none = new int[] {}; ?p.Age = none.Length; } }");
            Person ann = new Person("Ann", 30);
            engine.Insert(ann);
            Assert.Equal(1, engine.Execute());
            Assert.Equal(0, ann.Age);
            RuleSet ruleset = new RuleSet();
            Assert.False(ruleset.ParseString(@"
using ILOG.CoreRuleEngine.Tests;
rule Half { when { ?p: Person(); } then { int half = 2.5; ?p.Age = half; } }"));
        }

        /// <summary>The rule Adult of People, built by builder calls.</summary>
        private class BuiltRuleSet : RuleSet
        {
            public RuleSetBuilder Builder = null;

            public BuiltRuleSet()
            {
                Builder = CreateRuleSetBuilder();
                Builder.InParameter("limit", "System.Int32");
                Builder.InOutParameter("accepted", "System.Int32");
                Builder.StartRule("Adult");
                Builder.StartSimpleCondition("p", typeof(Person).FullName);
                Builder.Variable("this");
                Builder.Property("Age");
                Builder.Parameter("limit");
                Builder.GreaterOrEqualTest();
                Builder.EndSimpleCondition();
                Builder.StartThen();
                Builder.Variable("p");
                Builder.Property("Accepted");
                Builder.True();
                Builder.Assign();
                Builder.Parameter("accepted");
                Builder.Parameter("accepted");
                Builder.Constant("System.Int32", 1);
                Builder.Add();
                Builder.Assign();
                Builder.EndThen();
                Builder.EndRule();
            }

            public bool Load()
            {
                return LoadRuleSet(Builder);
            }
        }

        [Fact]
        public void BuiltRulesRunLikeParsedOnes()
        {
            BuiltRuleSet ruleset = new BuiltRuleSet();
            Assert.True(ruleset.Load(), string.Join("\n", ruleset.GetErrorMessages()));
            RuleEngine engine = new RuleEngine(ruleset);
            engine.SetParameterValue("limit", 18);
            engine.SetParameterValue("accepted", 0);
            Person ann = new Person("Ann", 30);
            engine.Insert(ann);
            engine.Insert(new Person("Bob", 12));
            Assert.Equal(1, engine.Execute());
            Assert.True(ann.Accepted);
            Assert.Equal(1, engine.GetParameterValue("accepted"));
            Assert.Equal("System.Int32", ruleset.InParameters["limit"]);
            Assert.Equal(new[] { "accepted" }, ruleset.InOutParameters.Keys.ToArray());
        }

        [Fact]
        public void WorkingMemoryFollowsInsertRetractUpdateAndLogicalInserts()
        {
            RuleEngine engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
rule Major {
  when { ?p: Person(Age >= 18); }
  then { insert logical new System.Text.StringBuilder(?p.Name); }
}");
            Person ann = new Person("Ann", 30);
            engine.Insert(ann);
            engine.FireAllRules();
            Assert.Equal(2, engine.GetWorkingMemorySize());
            // Counting with MoveNext alone, without reading Current, ends.
            System.Collections.IEnumerator items = engine.WorkingMemory.GetEnumerator();
            int count = 0;
            while (items.MoveNext() && count < 3)
                count++;
            Assert.Equal(2, count);
            ann.Age = 10;
            engine.Update(ann);
            Assert.Equal(new object[] { ann }, engine.WorkingMemory.ToArray());
            engine.Retract(ann);
            Assert.Empty(engine.WorkingMemory);
            engine.Insert(ann);
            engine.Reset();
            Assert.Empty(engine.WorkingMemory);
            // A join on equal ages, hashed for Person, follows an update.
            RuleSet pairs = new RuleSet();
            pairs.GetReflect().GetResources().PutBoolean(typeof(Person).FullName + ".useHashers", true);
            Assert.True(pairs.ParseString(@"using ILOG.CoreRuleEngine.Tests;
rule Pair { when { ?a: Person(); Person(Age == ?a.Age; Name != ?a.Name); } then { ?a.Accepted = true; } }"));
            engine = new RuleEngine(pairs);
            Person bob = new Person("Bob", 40);
            engine.Insert(ann);
            engine.Insert(bob);
            bob.Age = 10;
            engine.Update(bob);
            Assert.Equal(2, engine.FireAllRules());
        }

        [Fact]
        public void AgendaFiresByPriorityOnceAndThroughFilters()
        {
            RuleEngine engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
rule Low { priority = 1; when { ?p: Person(); } then { context.WriteNote(""low "" + ?p.Name); } }
rule High { priority = 5; when { ?p: Person(); } then { context.WriteNote(""high "" + ?p.Name); } }
rule Late { packet = late; when { ?p: Person(Age > 35); } then { context.WriteNote(""late "" + ?p.Name); } }
");
            List<string> notes = new List<string>();
            engine.NoteWritten += (sender, e) => notes.Add(e.Note);
            engine.Insert(new Person("Ann", 30));
            Assert.Equal(2, engine.FireAllRules());
            Assert.Equal(0, engine.FireAllRules());
            Assert.Equal(new[] { "high Ann", "low Ann" }, notes);
            engine.Insert(new Person("Bob", 40));
            Assert.Equal(1, engine.FireAllRules(new LowOnly()));
            Assert.Equal("low Bob", notes.Last());
            Assert.Equal(1, engine.FirePacket("late"));
            Assert.Equal("late Bob", notes.Last());
            // A one-rule task stops at the first instance that its filter rejects.
            engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
rule Low { priority = 1; when { ?p: Person(); } then { } }
rule High { priority = 5; when { ?p: Person(); } then { } }
ruletask OneRule { firing = rule; agendafilter = filter(?i) { return ?i.GetRule().GetShortName() == ""High""; } body = { Low, High } }
");
            engine.SetMainTask("OneRule");
            engine.Insert(new Person("Ann", 30));
            System.Threading.Tasks.Task<int> run = System.Threading.Tasks.Task.Run(() => engine.Execute());
            Assert.True(run.Wait(20000));
            Assert.Equal(1, run.Result);
        }

        private class LowOnly : ILOG.CoreRuleEngine.Engine.IlrAgendaFilter
        {
            public bool ToFire(RuleInstance instance)
            {
                return instance.GetRule().GetShortName() == "Low";
            }
        }

        internal const string Flow = @"
using ILOG.CoreRuleEngine.Tests;
ruleset Flow { out int accepted = 0; }
rule Adult { when { ?p: Person(Age >= 18); } then { ?p.Accepted = true; accepted = accepted + 1; } }
rule Minor { when { ?p: Person(Age < 18); } then { retract ?p; } }
ruletask Clean { body = { Minor } }
ruletask Accept { ALGORITHM body = { Adult } }
functiontask Count { body { accepted = accepted + 10; } }
flowtask main { body { Clean; if (accepted == 0) { Accept; } Count; } }
";

        [Theory]
        [InlineData("algorithm = default;")]
        [InlineData("algorithm = sequential; ordering = literal;")]
        public void RuleflowRunsItsTasksWithEitherAlgorithm(string algorithm)
        {
            RuleEngine engine = Engine(Flow.Replace("ALGORITHM", algorithm));
            Ruleflow main = engine.RuleSet.Ruleflows["main"];
            Assert.Equal(new[] { "Clean", "Accept", "Count" }, main.Tasks.Select(t => t.Name).ToArray());
            List<string> events = new List<string>();
            engine.RuleflowStarted += (sender, e) => events.Add("flow " + e.Ruleflow.Name);
            // At its start the flow runs no task yet.
            engine.RuleflowStarted += (sender, e) => Assert.Null(engine.CurrentTask);
            engine.TaskStarted += (sender, e) => events.Add(e.Task.Name);
            engine.Ruleflow = main;
            Person ann = new Person("Ann", 30);
            engine.Insert(ann);
            engine.Insert(new Person("Bob", 12));
            engine.Execute();
            Assert.True(ann.Accepted);
            Assert.Equal(11, engine.GetReturnValues()["accepted"]);
            Assert.Equal(new[] { "flow main", "Clean", "Accept", "Count" }, events);
        }

        [Fact]
        public void AStructuralSequentialTaskRunsTheThenAndElsePartsThatHold()
        {
            RuleEngine engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset Seq { in Person p; out string log = """"; }
rule Young { when { ?q: Person(Age < 20) from p; } then { log = log + ""young;""; } }
rule Old { when { ?q: Person(Age > 20) from p; } then { log = log + ""old;""; } }
rule Baby { when { ?q: Person() from p; evaluate (?q.Age <= 0); } then { log = log + ""baby;""; } else { log = log + ""grown;""; } }
ruletask Main { property ilog.rules.engine.sequential.structural = true; algorithm = sequential; ordering = literal; body = { Young, Old, Baby } }
flowtask main { body { Main; } }
");
            engine.Ruleflow = engine.RuleSet.Ruleflows["main"];
            string log = "";
            foreach (int age in new[] { 0, 20, 30 })
            {
                engine.SetParameterValue("p", new Person("Ann", age));
                engine.SetParameterValue("log", "");
                engine.Execute();
                log += engine.GetReturnValues()["log"] + "|";
                engine.Reset();
            }
            Assert.Equal("young;baby;|grown;|old;grown;|", log);
        }

        [Fact]
        public void AMainRuleTaskRaisesItsTaskEvents()
        {
            RuleEngine engine = Engine(Flow.Replace("ALGORITHM", ""));
            List<string> events = new List<string>();
            engine.TaskStarted += (sender, e) => events.Add("start " + e.Task.Name);
            engine.TaskEnded += (sender, e) => events.Add("end " + e.Task.Name);
            engine.SetMainTask("Accept");
            Person ann = new Person("Ann", 30);
            engine.Insert(ann);
            engine.Execute();
            Assert.True(ann.Accepted);
            Assert.Equal(new[] { "start Accept", "end Accept" }, events);
        }

        /// <summary>A ruleset class of the shape the compiler generates for an assembly.</summary>
        private class CompiledRuleSet : RuleSet
        {
            public CompiledRuleSet(byte[] brc)
            {
                DeclareParameter("limit", "System.Int32", ParameterModifiers.In);
                LoadSchemas(new System.Xml.Schema.XmlSchema[0]);
                LoadBinaryRuleSet(new MemoryStream(brc));
            }
        }

        [Theory]
        [InlineData("System.Int32")]
        // A ruleset that fails to load tells why: its parameter is declared with two types.
        [InlineData("System.String")]
        public void BinaryRuleSetRunsLikeTheBuiltOne(string limitType)
        {
            MemoryStream brc = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(new GZipStream(brc, CompressionMode.Compress)))
            {
                writer.Write(new byte[] { (byte)'B', (byte)'R', (byte)'C', 0x31 });
                writer.Write("");
                writer.Write(0);
                foreach (string[] table in new[] { new[] { "limit", limitType }, new string[0], new[] { "accepted", "System.Int32" } })
                {
                    writer.Write(table.Length / 2);
                    foreach (string s in table)
                        writer.Write(s);
                }
                writer.Write(1);
                writer.Write("<Properties xmlns='urn:rule'><Uuid xmlns='http://schemas.ilog.com/Rules/1.1/Properties'>0123456789abcdef0123456789abcdef</Uuid>"
                    + "<Package xmlns='http://schemas.ilog.com/Rules/1.1/Properties'>loans</Package><Name xmlns='http://schemas.ilog.com/Rules/1.1/Properties'>Adult</Name></Properties>");
                string[] pool = { "rule_0123456789abcdef0123456789abcdef", "p", typeof(Person).FullName, "this", "Age", "limit", "System.Int32" };
                writer.Write(pool.Length);
                foreach (string s in pool)
                    writer.Write(s);
                object[] ops = { OpCode.startRule, 0, OpCode.startSimpleCondition, 1, 2, OpCode.variable, 3, OpCode.property, 4,
                    OpCode.parameter, 5, OpCode.greaterOrEqualTest, OpCode.endSimpleCondition, OpCode.endRule };
                writer.Write(ops.Count(o => o is OpCode));
                foreach (object o in ops)
                {
                    if (o is OpCode)
                        writer.Write((byte)(OpCode)o);
                    else
                        writer.Write((int)o);
                }
            }
            if (limitType != "System.Int32")
            {
                Assert.Contains("The variable limit is declared with the types System.Int32 and System.String", Assert.Throws<ParsingException>(() => new CompiledRuleSet(brc.ToArray())).Message);
                return;
            }
            RuleSet ruleset = new CompiledRuleSet(brc.ToArray());
            Rule rule = ruleset.Rules.Single();
            Assert.Equal("loans", rule.Package);
            Assert.Equal("Adult", rule.Name);
            Assert.Equal(new Guid("0123456789abcdef0123456789abcdef"), rule.Uuid);
            RuleEngine engine = new RuleEngine(ruleset);
            engine.SetParameterValue("limit", 18);
            engine.Insert(new Person("Ann", 30));
            engine.Insert(new Person("Bob", 12));
            Assert.Equal(1, engine.Execute());
        }

        [Fact]
        public void HashedJoinsOnOneHasherKeepTheirOwnKeys()
        {
            // Both joins use the hasher on Age, one on the spouse's own age and one on its partner's.
            RuleEngine engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset Keys { hasher(Spouse s) = s.Age; }
rule Own { when { ?a: Person(Name == ""Ann""); Spouse(Age == ?a.Age); } then { context.WriteNote(""own""); } }
rule OfPartner { when { ?a: Person(Name == ""Ann""); Spouse(Partner.Age == ?a.Age); } then { context.WriteNote(""partner""); } }
");
            List<string> notes = new List<string>();
            engine.NoteWritten += (sender, e) => notes.Add(e.Note);
            engine.Insert(new Person("Ann", 30));
            engine.Insert(new Spouse("Pat", 60) { Partner = new Spouse("Kim", 30) });
            engine.FireAllRules();
            Assert.Equal(new[] { "partner" }, notes);
        }

        [Fact]
        public void AnAccurateHasherTakesANullKey()
        {
            // The key of a person without a name is null; both people are hashed under it.
            RuleEngine engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset Keys { hasher(Person p) = p.Name { property accurate = true; }; }
rule Namesake { when { ?a: Person(Age == 30); Person(Name == ?a.Name; Age != 30); } then { context.WriteNote(""namesake""); } }
");
            List<string> notes = new List<string>();
            engine.NoteWritten += (sender, e) => notes.Add(e.Note);
            engine.Insert(new Person(null, 30));
            engine.Insert(new Person(null, 40));
            engine.FireAllRules();
            Assert.Equal(new[] { "namesake" }, notes);
        }

        [Fact]
        public void AHasherTakesALongKey()
        {
            // The hasher's key is a long past the int range.
            RuleEngine engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset Keys { hasher(Person p) = p.Age * 100000000000L; }
rule Peer { when { ?a: Person(Name == ""Ann""); Person(Age == ?a.Age; Name != ""Ann""); } then { context.WriteNote(""peer""); } }
");
            List<string> notes = new List<string>();
            engine.NoteWritten += (sender, e) => notes.Add(e.Note);
            engine.Insert(new Person("Ann", 30));
            engine.Insert(new Person("Bob", 30));
            engine.FireAllRules();
            Assert.Equal(new[] { "peer" }, notes);
        }

        [Fact]
        public void ASequentialTaskWithValueCachingFiresItsRules()
        {
            // Name.ToUpper() is shared by both rules, so value caching keeps it in a cache method.
            RuleEngine engine = Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset Cached { out string log = """";
  property ilog.rules.engine.sequential.value.optimization.level = 1; }
rule Long { when { ?p: Person(Name.ToUpper().Length > 2); } then { log = log + ?p.Name.ToUpper() + "";""; } }
rule LongA { when { ?p: Person(Name.ToUpper().Length > 2; Name.ToUpper().StartsWith(""A"")); } then { log = log + ?p.Name.ToUpper() + "";""; } }
ruletask Main { algorithm = sequential; ordering = literal; body = { Long, LongA } }
flowtask main { body { Main; } }
");
            engine.Ruleflow = engine.RuleSet.Ruleflows["main"];
            engine.Insert(new Person("Ann", 30));
            engine.Insert(new Person("Al", 30));
            engine.Execute();
            Assert.Equal("ANN;ANN;", engine.GetReturnValues()["log"]);
        }
    }

    /// <summary>Test data: a person with a partner, whose age a rule reaches through a path.</summary>
    public class Spouse : Person
    {
        public Spouse(string name, int age)
            : base(name, age)
        {
        }

        public Spouse Partner { get; set; }
    }
}
