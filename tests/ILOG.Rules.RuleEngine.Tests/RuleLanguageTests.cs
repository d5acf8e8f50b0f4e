using System;
using System.IO;
using System.Linq;
using ILOG.Rules;
using Xunit;

namespace ILOG.CoreRuleEngine.Tests
{
    /// <summary>Rulesets written in the rule language: each way of reading the text, then the constructs the text holds.</summary>
    public class RuleLanguageTests
    {
        /// <summary>
        /// Adult's priority 10 makes it fire before Minor, so decision is set to accepted first and
        /// Minor appends to it. For Ann (30), score = 0 + Score 60 + bonus 1 = 61.
        /// </summary>
        private const string Loans = @"
using System;
using ILOG.CoreRuleEngine.Tests;
ruleset Loans { in int minimumAge = 18; out string decision = ""none""; inout int score = 0; int bonus = 1; }
function int Score(Client c) { return c.Age * 2; }
rule Adult {
  priority = 10;
  when { ?c: Client(Age >= minimumAge; ?n: Name); not Flag(Name == ?n); }
  then { ?c.Accepted = true; score = score + Score(?c) + bonus; decision = ""accepted""; retract ?c; }
}
rule Minor {
  when { ?c: Client(Age < minimumAge); }
  then { decision = decision + "" rejected "" + ?c.Name; }
}
";

        /// <summary>
        /// Inserts the objects in order, runs once, and returns the engine for its results.
        /// </summary>
        private static RuleEngine Run(RuleSet ruleset, params object[] objects)
        {
            RuleEngine engine = new RuleEngine(ruleset);
            foreach (object o in objects)
                engine.Insert(o);
            engine.Execute();
            return engine;
        }

        private static RuleEngine Run(string text, params object[] objects)
        {
            RuleSet ruleset = new RuleSet();
            Assert.True(ruleset.ParseString(text), string.Join("\n", ruleset.GetErrorMessages()));
            return Run(ruleset, objects);
        }

        [Fact]
        public void ParseStringGivesRulesWithTestsBindingsFunctionsAndParameters()
        {
            Client ann = new Client("Ann", 30), bob = new Client("Bob", 12), eve = new Client("Eve", 40);
            RuleEngine engine = Run(Loans, ann, bob, eve, new Flag("Eve"));
            Assert.True(ann.Accepted);
            Assert.False(eve.Accepted);
            Assert.Equal("accepted rejected Bob", engine.GetReturnValues()["decision"]);
            // Only Ann is accepted; Eve is 40 but flagged.
            Assert.Equal(61, engine.GetReturnValues()["score"]);
            Assert.DoesNotContain(ann, engine.WorkingMemory);
        }

        [Theory]
        [InlineData("reader")]
        [InlineData("stream")]
        [InlineData("file")]
        [InlineData("filename")]
        public void EveryParseEntryReadsTheSameRuleset(string entry)
        {
            // Each entry writes its own file, named after the entry.
            string path = Path.Combine(Path.GetTempPath(), "loans-" + entry + ".irl");
            File.WriteAllText(path, Loans);
            RuleSet ruleset = new RuleSet();
            bool parsed;
            using (FileStream stream = File.OpenRead(path))
            {
                switch (entry)
                {
                    case "reader": parsed = ruleset.ParseReader(new StreamReader(stream)); break;
                    case "stream": parsed = ruleset.ParseStream(stream); break;
                    case "file": parsed = ruleset.ParseFile(new FileInfo(path)); break;
                    default: parsed = ruleset.ParseFileName(path); break;
                }
            }
            File.Delete(path);
            Assert.True(parsed, string.Join("\n", ruleset.GetErrorMessages()));
            Client ann = new Client("Ann", 30);
            Assert.Equal("accepted", Run(ruleset, ann).GetReturnValues()["decision"]);
            Assert.True(ann.Accepted);
        }

        [Fact]
        public void SyntaxErrorIsReportedWithItsLineAndColumn()
        {
            RuleSet ruleset = new RuleSet();
            StringWriter output = new StringWriter();
            ruleset.SetMessageWriter(output);
            Assert.False(ruleset.ParseString("using ILOG.CoreRuleEngine.Tests;\nrule Bad {\n  when { ?c: Client(Age >= ); }\n  then { }\n}\n"));
            string message = ruleset.GetErrorMessages().Single();
            Assert.Contains("expected instead of \")\" at line 3, column 28", message);
            // The message writer gets the error prefixed with the entry and the line.
            Assert.Contains("parseString, line 3: error: " + message, output.ToString());
        }

        [Fact]
        public void UnknownClassIsReportedByTheParser()
        {
            RuleSet ruleset = new RuleSet();
            Assert.False(ruleset.ParseString("rule Bad { when { Nobody(); } then { } }"));
            Assert.Equal(new[] { "Unknown name Nobody" }, ruleset.GetErrorMessages());
            ruleset = new RuleSet();
            StringWriter output = new StringWriter();
            ruleset.SetMessageWriter(output);
            Assert.False(ruleset.ParseString("rule Bad { when { } then {\n  object o = new System.Collections.Generic.Dictionary<string,\n    Nope.Missing>(); } }"));
            Assert.Equal(new[] { "Unknown name Nope.Missing" }, ruleset.GetErrorMessages());
            // The line given is that of Nope.Missing, the third, not the line where the statement
            // starts.
            Assert.Contains("parseString, line 3: error: Unknown name Nope.Missing", output.ToString());
        }

        [Fact]
        public void TestsCombineWithAndOrAndNegation()
        {
            RuleEngine engine = Run(@"
using ILOG.CoreRuleEngine.Tests;
ruleset Tests { out string names = """"; }
rule Pick { when { ?c: Client(Age > 20 && Age < 35 || Name == ""Eve""; !(Name == ""Ann"" || Age < 18)); } then { names = names + ?c.Name + "" ""; } }
", new Client("Ann", 30), new Client("Bob", 12), new Client("Cid", 25), new Client("Eve", 40));
            // && binds before ||. Ann fails the negation and Bob fails the first test, while Cid
            // (25) passes and Eve passes by name and is not under 18.
            string[] names = engine.GetReturnValues()["names"].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Sorted, since the firing order is not asserted.
            Assert.Equal(new[] { "Cid", "Eve" }, names.OrderBy(n => n).ToArray());
        }

        [Fact]
        public void NotExistsAndCollectConditions()
        {
            RuleEngine engine = Run(@"
using ILOG.CoreRuleEngine.Tests;
ruleset Counts { out int adults = 0; out string flagged = """"; out string unflagged = """"; }
rule CountAdults { when { ?all: collect Client(Age >= 18) where (Count > 1); } then { adults = ?all.Count; } }
rule Flagged { when { ?c: Client(); exists Flag(Name == ?c.Name); } then { flagged = flagged + ?c.Name; } }
rule Unflagged { when { ?c: Client(); not Flag(Name == ?c.Name); } then { unflagged = unflagged + ?c.Name; } }
", new Client("Ann", 30), new Client("Eve", 40), new Flag("Eve"), new Flag("Eve"));
            // There are two adults, so Count > 1 holds. Eve has two flags, but exists fires only
            // once for her.
            Assert.Equal(2, engine.GetReturnValues()["adults"]);
            Assert.Equal("Eve", engine.GetReturnValues()["flagged"]);
            Assert.Equal("Ann", engine.GetReturnValues()["unflagged"]);
        }

        [Fact]
        public void ActionsInsertModifyUpdateAndControlStatements()
        {
            Client bob = new Client("Bob", 12), kid = new Client("Kid", 0);
            RuleEngine engine = Run(@"
using System;
using ILOG.CoreRuleEngine.Tests;
ruleset Actions { out string log = """"; }
function int Same(int n) { try { return n; } finally { n = 0; } }
setup { log = log + ""setup;""; }
rule Birthday {
  when { ?c: Client(Age == 12); }
  then { modify ?c { Age = Age + 1; } }
}
rule Teen {
  when { ?c: Client(Age == 13); }
  then {
    int n = 0;
    string none = null;
    if (none == null) log = log + ""none;"";
    for (int i = 0; i < 10; i++) { if (i == 4) break; if (i == 1) continue; n = n + 1; }
    while (n < 5) { n = n + 1; }
    foreach (string s in new string[] { ""a"", ""b"" }) { log = log + s; }
    try { log = log + (10 / (n - 5)); } catch (DivideByZeroException e) { log = log + "";caught""; } finally { log = log + "";""; }
    insert Flag(?c.Name);
    ?c.Accepted = true;
    update ?c;
    log = log + Same(n);
  }
}
rule Flagged { when { ?f: Flag(); } then { log = log + "";flag "" + ?f.Name; } }
rule Grow { when { ?c: Client(Age < 3); } then { modify refresh ?c { Age = Age + 1; } } }
", bob, kid);
            // Birthday makes Bob 13, and then Teen fires. The for loop adds at i = 0, 2 and 3 (n =
            // 3), the while brings n to 5, 10 / 0 is caught, and Same returns 5 because its
            // finally changes only its own n. Flagged then sees the inserted Flag.
            Assert.Equal("setup;none;ab;caught;5;flag Bob", engine.GetReturnValues()["log"]);
            Assert.Equal(13, bob.Age);
            Assert.True(bob.Accepted);
            // Grow fires for Kid at 0, 1 and 2, and stops at 3.
            Assert.Equal(3, kid.Age);
            // Bob, Kid and the inserted Flag.
            Assert.Equal(3, engine.GetWorkingMemorySize());
        }

        [Fact]
        public void RuleflowWithFunctionTaskLoopsSwitchForkAndGoto()
        {
            RuleEngine engine = Run(@"
using System;
using ILOG.CoreRuleEngine.Tests;
ruleset Flow { out string log = """"; out int k = 0; }
rule Old {
  when { ?c: Client(Age > 20; Name in { ""Ann"", ""Eve"" }); }
  then { foreach (System.Collections.Generic.List<string> l in new System.Collections.ArrayList()) { } log = log + ""old "" + ?c.Name + "";""; }
}
rule Rich { when { ?c: Client(Age > 20; Name in { ""Max"", ""Zed"" }); } then { log = log + ""rich;""; } }
rule Young { when { ?c: Client(Age < 20); } then { log = log + ""young "" + ?c.Name + "";""; } }
rule Fresh { when { ?c: Client(Age > 20; Since.Equals(TimeSpan.Zero)); } then { foreach (string s in collect string() from ?c.Name) { log = log + ""fresh "" + s + "";""; } } }
rule Stale { when { ?c: Client(Age > 20; Since.Equals(TimeSpan.MaxValue)); } then { log = log + ""stale;""; } }
ruletask OldTask { algorithm = sequential; ordering = literal; body = { Old, Rich } }
ruletask FreshTask { property ilog.rules.engine.sequential.fastpath = true; algorithm = sequential; ordering = literal; body = { Fresh, Stale } }
ruletask YoungTask { body = { Young } }
functiontask Count { body { k = k + 1; log = log + k + "";""; } }
flowtask main {
  body {
    switch (k) { case 9: { Count; } }
    while (k < 2) { Count; }
    switch (k) { case 2: { OldTask; FreshTask; } default: { YoungTask; } }
    fork { Count; } && { YoungTask; }
    if (k == 3) { goto last; }
    Count;
    last: Count;
  }
}
", new Client("Ann", 30), new Client("Bob", 12));
            // The while runs Count twice (1;2;), and k = 2 runs OldTask and FreshTask for Ann. The
            // fork gives 3 and young Bob. k == 3 skips the unlabelled Count, so last gives 4.
            Assert.Equal("1;2;old Ann;fresh Ann;3;young Bob;4;", engine.GetReturnValues()["log"]);
        }
    }

    /// <summary>Test data: a client that the rules match and change.</summary>
    public class Client
    {
        public Client(string name, int age)
        {
            Name = name;
            Age = age;
        }

        public string Name { get; set; }
        public int Age { get; set; }
        public bool Accepted { get; set; }
        /// <summary>
        /// The tests never set this, so it stays TimeSpan.Zero, and Fresh, not Stale, fires.
        /// </summary>
        public TimeSpan Since { get; set; }
    }

    /// <summary>Test data: a name flagged for the rules.</summary>
    public class Flag
    {
        public Flag(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
