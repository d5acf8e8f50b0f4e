using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ILOG.Rules;
using Xunit;

namespace ILOG.CoreRuleEngine.Tests
{
    /// <summary>The rules that the engine jobs rest on: how rules and ruleflows are named, and what a bad stream gives.</summary>
    public class EngineRuleTests
    {
        [Fact]
        public void EventsNameTheRulesTasksAndRuleflowOfATextRuleset()
        {
            RuleEngine engine = EngineJobTests.Engine(EngineJobTests.Flow.Replace("ALGORITHM", ""));
            List<string> events = new List<string>();
            engine.Agenda.RuleInstanceExecuted += (sender, e) => events.Add(Rule.GetRule(e.Instance).Name);
            engine.TaskEnded += (sender, e) => events.Add("end " + e.Task.Name + " of " + e.Ruleflow.FullName);
            engine.RuleflowEnded += (sender, e) => events.Add("end flow");
            engine.Insert(new Person("Bob", 12));
            engine.Execute();
            Assert.Equal(new[] { "Minor", "end Clean of main", "end Accept of main", "end Count of main", "end flow" }, events);
            Assert.Null(engine.RuleSet.Ruleflows["nothing"]);
            Assert.Equal(Guid.Empty, engine.RuleSet.Rules.First().Uuid);
        }

        [Fact]
        public void LoadBinaryRuleSetRefusesAStreamWithoutTheSignature()
        {
            MemoryStream bytes = new MemoryStream();
            using (GZipStream zip = new GZipStream(bytes, CompressionMode.Compress))
                zip.Write(new byte[] { (byte)'I', (byte)'R', (byte)'L', 0x31 }, 0, 4);
            Assert.Throws<InvalidDataException>(() => new RuleSet().LoadBinaryRuleSet(new MemoryStream(bytes.ToArray())));
        }

        [Fact]
        public void AfterResetOnlyTheNewParameterMatches()
        {
            RuleEngine engine = EngineJobTests.Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset R { in Person p; }
rule Senior { when { Person(?a: Age; ?a > 65) from p; } then { p.Accepted = true; } }
rule Minor { when { Person(?a: Age; ?a < 18) from p; } then { } }");
            List<string> fired = new List<string>();
            engine.Agenda.RuleInstanceExecuted += (sender, e) => fired.Add(Rule.GetRule(e.Instance).Name);
            engine.SetParameterValue("p", new Person("Eve", 70));
            engine.Execute();
            engine.Reset();
            Person bob = new Person("Bob", 15);
            engine.SetParameterValue("p", bob);
            engine.Execute();
            Assert.Equal(new[] { "Senior", "Minor" }, fired);
            Assert.False(bob.Accepted);
        }

        [Fact]
        public void ARuleCreatesAGenericListWithNew()
        {
            RuleEngine engine = EngineJobTests.Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset R { out int count = 0; }
rule Names { when { ?p: Person(?n: Name); } then {
  System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
  names.Add(?n); names.Add(?n); count = names.Count; } }");
            engine.Insert(new Person("Ann", 30));
            engine.Execute();
            Assert.Equal(2, engine.GetReturnValues()["count"]);
        }

        [Fact]
        public void AGenericMethodBindsATypeParameterRepeatedInItsBound()
        {
            RuleEngine engine = EngineJobTests.Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset R { out string map = null; }
rule Map { when { ?p: Person(); } then { map = GenericHelpers.MapName(?p.Age); } }");
            engine.Insert(new Person("Ann", 30));
            engine.Execute();
            Assert.Equal(typeof(Dictionary<IComparable, IComparable>).ToString(), engine.GetReturnValues()["map"]);
        }

        [Fact]
        public void AnIntConstantThatFitsIsAssignedToAByteOrSignedByte()
        {
            RuleEngine engine = EngineJobTests.Engine(@"
using ILOG.CoreRuleEngine.Tests;
rule Fill { when { ?b: ByteHolder(); } then { ?b.Unsigned = 200; ?b.Signed = 100; } }");
            ByteHolder holder = new ByteHolder();
            engine.Insert(holder);
            engine.Execute();
            Assert.Equal(200, holder.Unsigned);
            Assert.Equal(100, holder.Signed);
        }

        [Theory]
        // Two inequalities to different objects both hold for a third one.
        [InlineData("(object)Name != null", "(object)Name != \"a\"", "one;two;")]
        // Half of 7 lies between the neighbouring whole numbers 3 and 4.
        [InlineData("Age / 2.0 <= 3", "Age / 2.0 < 4", "two;")]
        // Every string is comparable, but not every comparable object is a string.
        [InlineData("(object)Age instanceof string", "(object)Age instanceof System.IComparable", "two;")]
        [InlineData("(object)Age instanceof System.IComparable", "(object)Age instanceof string", "one;")]
        // An object may implement two unrelated interfaces.
        [InlineData("(object)Age instanceof System.IConvertible", "(object)Age instanceof System.IComparable", "one;two;")]
        // A negative int and an unsigned constant on one value.
        [InlineData("Age > -1", "Age < 5u", "one;")]
        public void AStructuralSequentialTaskRunsTheRulesWhoseTestsHoldOnOneValue(string first, string second, string fired)
        {
            RuleEngine engine = EngineJobTests.Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset Seq { in Person p; out string log = """"; }
rule One { when { ?q: Person(FIRST) from p; } then { log = log + ""one;""; } }
rule Two { when { ?q: Person(SECOND) from p; } then { log = log + ""two;""; } }
ruletask Main { property ilog.rules.engine.sequential.structural = true; algorithm = sequential; ordering = literal; body = { One, Two } }
flowtask main { body { Main; } }
".Replace("FIRST", first).Replace("SECOND", second));
            engine.Ruleflow = engine.RuleSet.Ruleflows["main"];
            engine.SetParameterValue("p", new Person("Ann", 7));
            engine.Execute();
            Assert.Equal(fired, engine.GetReturnValues()["log"]);
        }

        [Fact]
        public void AWaitLabelStaysHiddenFromTheConditionsAfterIt()
        {
            // ?name is bound only once the wait is over, so the test on Name reads the ruleset parameter name.
            EngineJobTests.Engine(@"
using ILOG.CoreRuleEngine.Tests;
ruleset R { in string name = ""Ann""; }
rule W { when { ?q: Person(); ?name: wait 10 { Person(); } ?p: Person(Name == name); } then { } }");
        }

        [Fact]
        public void ACompareToTestedEqualToOneIsNotTakenForAnOrdering()
        {
            // Byte.CompareTo returns the difference, here 7 - 3 = 4, so only the ordering holds.
            AStructuralSequentialTaskRunsTheRulesWhoseTestsHoldOnOneValue(
                "((byte)Age).CompareTo((object)(byte)3) == 1", "((byte)3).CompareTo((object)(byte)Age) < 0", "two;");
        }
    }

    /// <summary>Test data: a byte and a signed byte for the rules to set.</summary>
    public class ByteHolder
    {
        public byte Unsigned { get; set; }
        public sbyte Signed { get; set; }
    }

    /// <summary>Generic methods the rules call.</summary>
    public static class GenericHelpers
    {
        /// <summary>T is bound by no argument, so the engine takes its bound, where K comes twice.</summary>
        public static string MapName<K, T>(int size) where K : IComparable where T : Dictionary<K, K>, new()
        {
            return typeof(T).ToString();
        }
    }
}
