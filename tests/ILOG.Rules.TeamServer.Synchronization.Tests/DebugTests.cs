using System;
using System.IO;
using System.Linq;
using ILOG.Rules.Model;
using Xunit;
namespace ILOG.Rules.TeamServer.Synchronization.Tests
{
    public class DebugTests
    {
        [Fact]
        public void Dbg()
        {
            var t = new SynchronizationJobTests();
            var dir = t.Folder("dbg");
            t.AddRule(SynchronizationJobTests.FolderManager(dir), SynchronizationJobTests.Rule("adults.brl"));
            string files = string.Join(",", Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => f + ":" + new FileInfo(f).Length));
            File.Copy(Path.Combine(dir, "eligibility.docx"), "/tmp/dx/e.docx", true);
            var factory = SynchronizationJobTests.FileSystemFactory;
            factory.Directory = dir;
            var driver = factory.Get(null);
            var ds = driver.Lock(t.Notification);
            throw new Exception(files + " | " + ds.Count + " | " + string.Join(",", ds.Select(d => d.FullName + "=" + d.RuleArtifactDescriptors.Count())) + " | " + string.Join("\n", t.Messages));
        }
    }
}
