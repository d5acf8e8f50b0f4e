using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using ILOG.Rules.ExecutionServer.Session;

namespace ILOG.Rules.ExecutionServer.Tests
{
    /// <summary>
    /// The started host of the tests: the ruleset folder with the rulesets /app/1.0/words/1.0 and /app/1.0/sum/1.0 (its
    /// rule tests the parameter only), and the host program
    /// (persistence service, rule session service, decision service) started beside the tests with its app.config.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string SessionAddress = "http://127.0.0.1:8710/RuleSession";
        public const string DecisionServiceAddress = "http://127.0.0.1:8710/DecisionService";

        private readonly Process host;
        private readonly ChannelFactory<IRuleSessionContract> factory;

        public ServerFixture()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Folder = Path.GetFullPath("rulesets");
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            TestRuleset.Deploy(Folder, "words", TestRuleset.Brc(1), "status=enabled", "ruleset.debug.enabled=true");
            TestRuleset.Deploy(Folder, "sum", TestRuleset.Brc(5, false), "status=enabled");
            string program = Path.GetFullPath("ExecutionServerHost.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            host = Process.Start(new ProcessStartInfo(mono ? "mono" : program, mono ? "\"" + program + "\"" : "")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            string line;
            while ((line = host.StandardOutput.ReadLine()) != null && !line.StartsWith("Press Enter"))
            {
            }
            if (line == null)
                throw new InvalidOperationException("The host program stopped at its start.");
            factory = new ChannelFactory<IRuleSessionContract>(new BasicHttpBinding { MaxReceivedMessageSize = 1 << 24 }, SessionAddress);
        }

        public string Folder { get; private set; }

        /// <summary>
        /// A WCF client of the rule session service.
        /// </summary>
        public IRuleSessionContract Client()
        {
            return factory.CreateChannel();
        }

        public void Dispose()
        {
            factory.Abort();
            host.StandardInput.WriteLine();
            if (!host.WaitForExit(20000))
                host.Kill();
        }
    }
}
