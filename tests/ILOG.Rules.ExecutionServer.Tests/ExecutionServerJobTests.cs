using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ILOG.Rules.ExecutionServer.Session;
using ILOG.Rules.ExecutionServer.Trace;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ILOG.Rules.ExecutionServer.Tests
{
    /// <summary>
    /// One test for each job of the execution server, through the started host as clients reach it.
    /// </summary>
    public class ExecutionServerJobTests : IClassFixture<ServerFixture>
    {
        private static readonly XNamespace DecisionService = "http://www.ilog.com/rules/DecisionService";
        private readonly ServerFixture server;

        public ExecutionServerJobTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// limit 3 over the words Ann, Bo and Chris: the rule fires for Ann and Chris.
        /// </summary>
        private static ExecutionRequest Request(string path, TraceFilter filter)
        {
            return new ExecutionRequest
            {
                RuleSetPath = path,
                RulesetParameters = new Hashtable { { "limit", 3 } },
                InternalWorkingMemory = new List<object> { "Ann", "Bo", "Chris" },
                InternalTraceFilter = filter
            };
        }

        [Fact]
        public void TypedExecuteReturnsOutParametersAndFiredRules()
        {
            ExecutionResponse response = server.Client().Execute(Request("/app/words", null));
            Assert.Equal(2, response.RuleInstanceCount);
            Assert.Equal(2, response.RulesetParameters["accepted"]);
            Assert.Null(response.Trace);
        }

        [Fact]
        public void TraceFilterBringsBackATraceThatReadsRulesTasksAndEvents()
        {
            TraceFilter filter = new TraceFilterDecisionService { All = true }.ToTraceFilter();
            Trace.Trace trace = server.Client().Execute(Request("/app/words", filter)).Trace;
            Assert.Equal(2, trace.TotalExecutedRules);
            Assert.Equal("/app/1.0/words/1.0", trace.CanonicalRuleSetPath);
            RuleInfo rule = Assert.Single(trace.Rules);
            Assert.Equal("words", rule.Package);
            Assert.Equal("Long", rule.Name);
            RuleflowInfo ruleflow = Assert.Single(trace.Tasks);
            Assert.Equal("main", ruleflow.Name);
            Assert.Equal(new[] { "Count" }, ruleflow.Tasks.Select(t => t.Name));
            Assert.Equal(1, trace.TotalExecutedTasks);
            RuleflowEvent started = Assert.IsType<RuleflowEvent>(Assert.Single(trace.ExecutionEvents));
            Assert.Equal("main", started.RuleflowInfo.Name);
            Assert.True(started.Duration >= TimeSpan.Zero);
            TaskEvent task = Assert.Single(started.TaskEvents);
            Assert.Equal("Count", task.TaskInfo.Name);
            Assert.Equal(new[] { "Long", "Long" }, task.RuleEvents.Select(r => r.RuleInfo.Name));
            Assert.Contains(">3<", trace.InputParameters["limit"]);
        }

        [Fact]
        public void DecisionServiceGivesItsWsdlAndExecutesSoapRequests()
        {
            using (HttpClient http = new HttpClient())
            {
                string wsdl = http.GetStringAsync(ServerFixture.DecisionServiceAddress + "/app/sum?wsdl").Result;
                XDocument description = XDocument.Parse(wsdl);
                string address = description.Descendants(XName.Get("address", "http://schemas.xmlsoap.org/wsdl/soap/")).Single().Attribute("location").Value;
                Assert.Equal(ServerFixture.DecisionServiceAddress + "/htds/app/sum", address);
                Assert.Contains(description.Descendants(XName.Get("element", "http://www.w3.org/2001/XMLSchema")), e => (string)e.Attribute("name") == "limit");

                HttpResponseMessage reply = Post(http, address, "<limit>3</limit>");
                Assert.Equal(HttpStatusCode.OK, reply.StatusCode);
                XElement response = XDocument.Parse(reply.Content.ReadAsStringAsync().Result).Descendants(DecisionService + "DecisionServiceResponse").Single();
                Assert.Equal("/app/1.0/sum/1.0", (string)response.Element(DecisionService + "ILOG.Rules.RulesetPath"));
                Assert.Equal(1, (int)response.Element(DecisionService + "ILOG.Rules.FiredRulesCount"));
                Assert.Equal(8, (int)response.Element(DecisionService + "accepted"));
            }
        }

        private static HttpResponseMessage Post(HttpClient http, string address, string parameters)
        {
            string body = "<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body>"
                + "<DecisionServiceRequest xmlns='http://www.ilog.com/rules/DecisionService'>" + parameters + "</DecisionServiceRequest></s:Body></s:Envelope>";
            StringContent content = new StringContent(body, Encoding.UTF8, "text/xml");
            content.Headers.Add("SOAPAction", "\"ExecuteDecisionService\"");
            return http.PostAsync(address, content).Result;
        }

        [Fact]
        public void InProcessSessionsExecuteWithoutWcf()
        {
            IRuleSessionContract direct = DirectRuleSessionProvider.Provider.CreateSession();
            Assert.Equal(2, direct.Execute(Request("/app/words", null)).RuleInstanceCount);
            IRuleSessionContract local = LocalRuleSessionProvider.Provider.CreateSession();
            Assert.Equal(2, local.Execute(Request("/app/1.0/words/1.0", null)).RulesetParameters["accepted"]);
            LocalRuleSessionProvider.Provider.ReleaseSession();
        }

        [Fact]
        public void ChangedOrNewerRulesetIsTakenAndDisabledOneIsRefused()
        {
            string directory = TestRuleset.Deploy(server.Folder, "redeployed", TestRuleset.Brc(1), "status=enabled");
            IRuleSessionContract client = server.Client();
            Assert.Equal(2, client.Execute(Request("/app/redeployed", null)).RulesetParameters["accepted"]);
            // A call that meets the swap of the ruleset domains may fail (the service says so of its own locking).
            Func<int, bool> accepted = expected =>
            {
                try
                {
                    return (int)client.Execute(Request("/app/redeployed", null)).RulesetParameters["accepted"] == expected;
                }
                catch (FaultException<RuleSessionExceptionDetail>)
                {
                    return false;
                }
            };

            // A newer version deployed beside it is taken by the path without versions, then its changes.
            string newer = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(directory), "1.1")).FullName;
            File.WriteAllLines(Path.Combine(newer, "ruleset.properties"), new[] { "status=enabled" });
            File.WriteAllBytes(Path.Combine(newer, "ruleset.brc"), TestRuleset.Brc(100));
            Assert.True(Eventually(() => accepted(200)));
            File.WriteAllBytes(Path.Combine(newer, "ruleset.brc"), TestRuleset.Brc(10));
            Assert.True(Eventually(() => accepted(20)));

            File.WriteAllLines(Path.Combine(newer, "ruleset.properties"), new[] { "status=disabled" });
            Assert.True(Eventually(() =>
            {
                try
                {
                    client.Execute(Request("/app/redeployed", null));
                    return false;
                }
                catch (FaultException<RuleSessionExceptionDetail> e)
                {
                    return e.Message.Contains("RESES_EXECUTION_0011");
                }
            }));
        }

        private static bool Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (condition())
                    return true;
                Thread.Sleep(200);
            }
            return false;
        }

        [Fact]
        public void RulesetDomainsLogIntoTheServiceLogAtTheLevelOfTheConfigurationFile()
        {
            Assert.Contains("RESES_EXECUTION_0004: The ruleset /app/1.0/words/1.0 has been executed.", ExecuteAndReadLog());

            // The configuration file replaced while the server runs, with the level Error: executions log no more.
            string config = Path.GetFullPath("ExecutionServerHost.exe.config");
            string text = File.ReadAllText(config);
            try
            {
                File.WriteAllText(config + ".new", text.Replace("switchValue=\"Information\"", "switchValue=\"Error\""));
                File.Replace(config + ".new", config, null);
                Assert.True(Eventually(() => ExecuteAndReadLog() == ""));
            }
            finally
            {
                File.WriteAllText(config, text);
            }
            Assert.True(Eventually(() => ExecuteAndReadLog() != ""));
        }

        /// <summary>
        /// What the service log gets while a ruleset executes.
        /// </summary>
        private string ExecuteAndReadLog()
        {
            string log = Path.GetFullPath("ExecutionServer.log");
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            server.Client().Execute(Request("/app/words", null));
            using (FileStream stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(before, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }

        [Fact]
        public void UnknownRulesetAndMissingParameterGiveTheServiceFaults()
        {
            FaultException<RuleSessionExceptionDetail> fault = Assert.Throws<FaultException<RuleSessionExceptionDetail>>(
                () => server.Client().Execute(Request("/app/nothing", null)));
            Assert.Equal("RESES_SESSION_0001", fault.Detail.ErrorCode);
            Assert.Contains("RESES_PERSISTENCE_0002", fault.Message);

            using (HttpClient http = new HttpClient())
            {
                HttpResponseMessage reply = Post(http, ServerFixture.DecisionServiceAddress + "/htds/app/words", "");
                Assert.Equal(HttpStatusCode.InternalServerError, reply.StatusCode);
                Assert.Contains("ruleset signature contain 1", reply.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void DecisionServiceWritesAnOutParameterLeftNullAsNil()
        {
            // A ruleset without rules: in int limit, out string note, which nothing sets.
            MemoryStream brc = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(new System.IO.Compression.GZipStream(brc, System.IO.Compression.CompressionMode.Compress)))
            {
                writer.Write(new byte[] { (byte)'B', (byte)'R', (byte)'C', 0x31 });
                writer.Write("");
                writer.Write(0);
                foreach (string[] table in new[] { new[] { "limit", "System.Int32" }, new[] { "note", "System.String" }, new string[0] })
                {
                    writer.Write(table.Length / 2);
                    foreach (string s in table)
                        writer.Write(s);
                }
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
            }
            TestRuleset.Deploy(server.Folder, "note", brc.ToArray(), "status=enabled");
            using (HttpClient http = new HttpClient())
            {
                HttpResponseMessage reply = Post(http, ServerFixture.DecisionServiceAddress + "/htds/app/note", "<limit>3</limit>");
                Assert.Equal(HttpStatusCode.OK, reply.StatusCode);
                XElement response = XDocument.Parse(reply.Content.ReadAsStringAsync().Result).Descendants(DecisionService + "DecisionServiceResponse").Single();
                Assert.Equal("true", (string)response.Element(DecisionService + "note").Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")));
            }
        }
    }
}
