using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ILOG.Rules.Compilers.RuleSet;

namespace ILOG.Rules.ExecutionServer.Tests
{
    /// <summary>
    /// The binary ruleset the tests deploy, as a compiler would write it: in int limit, out int accepted; rule
    /// words.Long: when ?s: String(Length >= limit) then accepted = accepted + increment (without strings: when
    /// ?n: Int32() from limit then accepted = limit + increment); rule task Count { Long }; ruleflow main { Count; }.
    /// </summary>
    public static class TestRuleset
    {
        /// <summary>
        /// This goes into the rule's properties and, prefixed with rule_, names the rule inside the
        /// code.
        /// </summary>
        public const string RuleUuid = "0123456789abcdef0123456789abcdef";

        /// <summary>
        /// The increment becomes the constant added in the action. strings = false gives the
        /// variant that matches the limit itself, with no working memory.
        /// </summary>
        public static byte[] Brc(int increment, bool strings = true)
        {
            MemoryStream brc = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(new GZipStream(brc, CompressionMode.Compress)))
            {
                // The four header bytes go out raw; the byte[] overload writes no length prefix.
                writer.Write(new byte[] { (byte)'B', (byte)'R', (byte)'C', 0x31 });
                writer.Write("");
                writer.Write(0);
                // Each table is written as its pair count and then its name and type strings. Here
                // these are the in parameter, the out parameter and a third, empty table with
                // count 0.
                foreach (string[] table in new[] { new[] { "limit", "System.Int32" }, new[] { "accepted", "System.Int32" }, new string[0] })
                {
                    writer.Write(table.Length / 2);
                    foreach (string s in table)
                        writer.Write(s);
                }
                const string ns = "xmlns='http://schemas.ilog.com/Rules/1.1/Properties'";
                // One rule property block follows.
                writer.Write(1);
                writer.Write("<Properties xmlns='urn:rule'><Uuid " + ns + ">" + RuleUuid + "</Uuid><Package " + ns + ">words</Package><Name " + ns + ">Long</Name></Properties>");
                List<string> pool = new List<string>();
                List<object> ops = new List<object>();
                // Each string operand is added to the pool on first use and written as its index.
                // The rule name gets 0, "s" 1 and "System.String" 2.
                Action<OpCode, string[]> op = (code, strings) => { ops.Add(code); foreach (string s in strings) { if (!pool.Contains(s)) pool.Add(s); ops.Add(pool.IndexOf(s)); } };
                string rule = "rule_" + RuleUuid;
                op(OpCode.startRule, new[] { rule });
                if (strings)
                {
                    op(OpCode.startSimpleCondition, new[] { "s", "System.String" });
                    op(OpCode.variable, new[] { "this" });
                    op(OpCode.property, new[] { "Length" });
                    op(OpCode.parameter, new[] { "limit" });
                    op(OpCode.greaterOrEqualTest, new string[0]);
                }
                else
                {
                    op(OpCode.startSimpleCondition, new[] { "n", "System.Int32" });
                    op(OpCode.startFromClause, new string[0]);
                    op(OpCode.parameter, new[] { "limit" });
                    op(OpCode.endFromClause, new string[0]);
                }
                op(OpCode.endSimpleCondition, new string[0]);
                op(OpCode.startThen, new string[0]);
                op(OpCode.parameter, new[] { "accepted" });
                // With strings the action is accepted = accepted + increment; without, accepted =
                // limit + increment.
                op(OpCode.parameter, new[] { strings ? "accepted" : "limit" });
                // The constant is passed as a type name, a converter's assembly-qualified name and
                // the increment as text.
                op(OpCode.then_constant, new[] { "System.Int32", typeof(System.ComponentModel.Int32Converter).AssemblyQualifiedName, increment.ToString() });
                op(OpCode.add, new string[0]);
                op(OpCode.assign, new string[0]);
                op(OpCode.endThen, new string[0]);
                op(OpCode.endRule, new string[0]);
                op(OpCode.DECLARE_RULE_TASK, new[] { "Count" });
                op(OpCode.declareFlowTask, new[] { "main" });
                op(OpCode.START_RULE_TASK, new[] { "Count" });
                op(OpCode.startRuleList, new string[0]);
                op(OpCode.addRule, new[] { rule });
                op(OpCode.endRuleList, new string[0]);
                op(OpCode.END_RULE_TASK, new string[0]);
                op(OpCode.startFlowTask, new[] { "main" });
                op(OpCode.startFlow, new string[0]);
                op(OpCode.flowTask, new[] { "count", "Count" });
                op(OpCode.endFlow, new string[0]);
                op(OpCode.endFlowTask, new string[0]);
                // The pool is written before the code, since operands are indexes into it.
                writer.Write(pool.Count);
                foreach (string s in pool)
                    writer.Write(s);
                // The count covers opcodes only, not operands. Opcodes are written as single bytes
                // and operands as Int32 indexes.
                writer.Write(ops.Count(o => o is OpCode));
                foreach (object o in ops)
                {
                    if (o is OpCode)
                        writer.Write((byte)(OpCode)o);
                    else
                        writer.Write((int)o);
                }
            }
            // This runs after the using block, because the gzip stream writes its last bytes only
            // when it is closed.
            return brc.ToArray();
        }

        /// <summary>
        /// Deploys the binary ruleset at folder/app/1.0/name/1.0 with the given properties file lines.
        /// </summary>
        public static string Deploy(string folder, string name, byte[] brc, params string[] properties)
        {
            // The path /app/name resolves to this app/1.0/name/1.0 layout.
            string directory = Path.Combine(folder, "app", "1.0", name, "1.0");
            Directory.CreateDirectory(directory);
            File.WriteAllBytes(Path.Combine(directory, "ruleset.brc"), brc);
            File.WriteAllLines(Path.Combine(directory, "ruleset.properties"), properties);
            return directory;
        }
    }
}
